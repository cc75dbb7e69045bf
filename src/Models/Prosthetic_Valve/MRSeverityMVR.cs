/*
 * Holds eight text answers that start null. Compared with MRSeverityForm, it has VenaContractaArea
 * and no LVLASize.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class MRSeverityMVR
{
    public string VenaContractaWidth { get; set; }
    public string VenaContractaArea { get; set; }
    public string CentralJet { get; set; }
    public string PISARadius { get; set; }
    public string CWDopplerJet { get; set; }
    public string MitralInflow { get; set; }
    public string FlailLeaflet { get; set; }
    public string PulmonaryVein { get; set; }
}
