/*
 * Declared internal, so only code in the same assembly can use it. It holds PISA inputs, EROA and
 * RVOL, and two range texts.
 */
namespace SharedPages.Models.TV;

internal class TREroaPisaMethodModel
{
    public double? FlowConvergenceRadius { get; set; }

    public double? AliasingVelocity { get; set; }

    public double? MRVMax { get; set; }

    public double? MRVTI { get; set; }

    public string EROARvolRange { get; set; }

    public string EroaRange { get; set; }

    public double? EROA { get; set; }

    public double? RVOL { get; set; }
}
