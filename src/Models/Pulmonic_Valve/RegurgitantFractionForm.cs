/*
 * Holds the same four RVOT and LVOT inputs as PulmonicinsufficiencyregurgitantvolumeModel, without
 * any results.
 */
namespace SharedPages.Models.Pulmonic_Valve;

public class RegurgitantFractionForm
{
    public double? RVOTdiameter { get; set; }

    public double? RVOTVTI { get; set; }

    public double? LVOTdiameter { get; set; }

    public double? LVOTVTI { get; set; }
}
