/*
 * Holds LV diastolic and systolic values with RVOT diameter, area and VTI. It has no result
 * members.
 */
namespace SharedPages.Models;

public class VolumetricLvRvotModel
{
    public double? LVDistoic { get; set; }

    public double? LVSystolic { get; set; }

    public double? RvotDiameter { get; set; }

    public double? RvotArea { get; set; }

    public double? RvotVTI { get; set; }
}
