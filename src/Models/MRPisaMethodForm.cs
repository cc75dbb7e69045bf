/*
 * Holds four optional PISA inputs only; it has no result or range members.
 */
namespace SharedPages.Models;

public class MRPisaMethodForm
{
    public double? FlowConvergenceRadius { get; set; }

    public double? AliasingVelocity { get; set; }

    public double? PISAVMax { get; set; }

    public double? PISAVTI { get; set; }
}
