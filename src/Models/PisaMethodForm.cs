/*
 * Holds four optional PISA inputs; its members match MRPisaMethodForm and TRPisaMethodForm.
 */
namespace SharedPages.Models;

public class PisaMethodForm
{
    public double? FlowConvergenceRadius { get; set; }

    public double? AliasingVelocity { get; set; }

    public double? PISAVMax { get; set; }

    public double? PISAVTI { get; set; }
}
