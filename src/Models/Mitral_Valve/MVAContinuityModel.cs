/*
 * Holds LVOT diameter, area and VTI with a mitral VTI, plus an MVA result whose range text starts
 * empty.
 */
namespace SharedPages.Models.Mitral_Valve;

public class MVAContinuityModel
{
    public double? LVOTD { get; set; }

    public double? LVOTArea { get; set; }

    public double? LVOTVTI { get; set; }

    public double? MitralValueVTI { get; set; }

    public double? MVA { get; set; }

    public string MVARange { get; set; } = "";
}
