/*
 * Holds diameter, VTI and area for both LVOT and RVOT, all optional, with no result members.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class LvotRvotModel
{
    public double? RvotDiameter { get; set; }

    public double? RvotVTI { get; set; }

    public double? LvotArea { get; set; }

    public double? RvotArea { get; set; }

    public double? LvotDiameter { get; set; }

    public double? LvotVTI { get; set; }
}
