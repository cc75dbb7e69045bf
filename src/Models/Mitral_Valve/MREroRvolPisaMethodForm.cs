/*
 * Has the same members as AREroaPisaMethodForm: four PISA inputs, EROA and RVOL, and their range
 * texts, all starting null.
 */
namespace SharedPages.Models.Mitral_Valve;

public class MREroRvolPisaMethodForm
{
    public double? FlowConvergenceRadius { get; set; }

    public double? AliasingVelocity { get; set; }

    public double? MRVMax { get; set; }

    public double? MRVTI { get; set; }

    public string EROARange { get; set; }

    public string RVOLRange { get; set; }

    public double? EROA { get; set; }

    public double? RVOL { get; set; }
}
