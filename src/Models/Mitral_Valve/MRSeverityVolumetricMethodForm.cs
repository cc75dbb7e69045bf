/*
 * Holds LV end-diastolic and end-systolic values with LVOT diameter, area and VTI. It has no
 * result members.
 */
namespace SharedPages.Models.Mitral_Valve;

public class MRSeverityVolumetricMethodForm
{
    public double? LVEndDiastolic { get; set; }

    public double? LVEndSystolic { get; set; }

    public double? LVOTDiameter { get; set; }

    public double? LVOTArea { get; set; }

    public double? LVOTVTI { get; set; }
}
