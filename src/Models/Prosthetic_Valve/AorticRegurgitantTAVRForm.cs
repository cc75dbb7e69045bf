/*
 * Holds six text answers for regurgitation criteria after TAVR. All start as empty strings rather
 * than null.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class AorticRegurgitantTAVRForm
{
    public string VenaWidth { get; set; } = "";

    public string VenaArea { get; set; } = "";
    public string CircumferentialExtent { get; set; } = "";

    public string FlowSizeVisually { get; set; } = "";

    public string PHT { get; set; } = "";
    public string Holdistolic { get; set; } = "";
}
