/*
 * Holds LVOT and AV VTI inputs and a DVI result, all null until set.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class DviAvModel
{
    public double? LVOTVTI { get; set; }

    public double? AVVTI { get; set; }

    public double? DVI { get; set; }
}
