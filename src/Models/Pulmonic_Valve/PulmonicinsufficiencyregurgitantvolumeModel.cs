/*
 * Holds RVOT and LVOT diameter and VTI inputs. Unlike RegurgitantFractionForm, it also carries a
 * regurgitation fraction, its range text and RVOL.
 */
namespace SharedPages.Models.Pulmonic_Valve;

public class PulmonicinsufficiencyregurgitantvolumeModel
{
    public double? RVOTdiameter { get; set; }

    public double? RVOTVTI { get; set; }

    public double? LVOTdiameter { get; set; }

    public double? LVOTVTI { get; set; }

    public string RegurgitationFractionRange { get; set; }

    public double? RegurgitationFraction { get; set; }

    public double? RVOL { get; set; }
}
