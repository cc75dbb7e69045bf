/*
 * Holds LVOT and mitral diameter and VTI inputs, plus an area for each site. All are optional.
 */
namespace SharedPages.Models;

public class MRStrokeVolumeMethodForm
{
    public double? LVOTDiameter { get; set; }

    public double? LVOTVTI { get; set; }

    public double? MitralDiameter { get; set; }

    public double? MitralVTI { get; set; }

    public double? LvotArea { get; set; }

    public double? MitralArea { get; set; }
}
