/*
 * Holds LV diastolic and systolic values with LVOT diameter and VTI. All are optional, and there
 * are no results.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class ResidualMitralModalForm
{
    public double? LVDistolic { get; set; }

    public double? LVSystolic { get; set; }

    public double? LVOTDiameter { get; set; }

    public double? LVOTVTI { get; set; }
}
