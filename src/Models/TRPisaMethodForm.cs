/*
 * Holds four optional PISA inputs; its members match PisaMethodForm and MRPisaMethodForm.
 */
namespace SharedPages.Models;

public class TRPisaMethodForm
{
    public double? FlowConvergenceRadius { get; set; }

    public double? AliasingVelocity { get; set; }

    public double? PISAVMax { get; set; }

    public double? PISAVTI { get; set; }
}
