/*
 * Pairs mitral diameter, area and VTI with RVOT diameter, area and VTI. It has no LVOT members.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class MitralLvotModel
{
    public double? MitralDiameter { get; set; }

    public double? MitralArea { get; set; }

    public double? MAVTI { get; set; }

    public double? RvotDiameter { get; set; }

    public double? RvotArea { get; set; }

    public double? RvotVTI { get; set; }
}
