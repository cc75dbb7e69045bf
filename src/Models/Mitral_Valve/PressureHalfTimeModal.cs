/*
 * Holds a PHT input and an MVA result whose range text starts empty.
 */
namespace SharedPages.Models.Mitral_Valve;

public class PressureHalfTimeModal
{
    public double? PHT { get; set; }

    public double? MVA { get; set; }

    public string MVARange { get; set; } = "";
}
