/*
 * Holds eight text answers, one per severity criterion named by its properties. None is
 * initialized, so each starts null.
 */
namespace SharedPages.Models;

public class MRSeverityForm
{
    public string VenaContractaWidth { get; set; }
    public string CentralJet { get; set; }
    public string PISARadius { get; set; }
    public string CWDopplerJet { get; set; }
    public string MitralInflow { get; set; }
    public string LVLASize { get; set; }
    public string FlailLeaflet { get; set; }
    public string PulmonaryVein { get; set; }
}
