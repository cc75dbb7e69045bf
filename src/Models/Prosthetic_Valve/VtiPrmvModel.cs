/*
 * Holds LVOT and MV VTI inputs, a VTIVTI result and its range text.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class VtiPrmvModel
{
    public double? LvotVti { get; set; }

    public double? MVVti { get; set; }

    public double? VTIVTI { get; set; }

    public string VtiVtiRange { get; set; }
}
