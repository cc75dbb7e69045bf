/*
 * Holds LVOT diameter and VTI with mitral annulus inputs and areas. Results are RF and RVol, each
 * with its own range text, and none is initialized.
 */
namespace SharedPages.Models;

public class MitralRegurgitantStrokeMethodForm
{
    public double? LVOTDiameter { get; set; }

    public double? LVOTVTI { get; set; }

    public double? MitralArea { get; set; }

    public double? MitralAnnulusDiameter { get; set; }

    public double? MitralAnnulusVTI { get; set; }

    public double? LVOTArea { get; set; }

    public double? RF { get; set; }

    public double? RVol { get; set; }

    public string RFRange { get; set; }

    public string RVolRange { get; set; }
}
