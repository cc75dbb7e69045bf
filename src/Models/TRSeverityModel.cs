/*
 * Holds eight text answers, one per severity criterion named by its properties, such as tricuspid
 * inflow and hepatic vein. All start null.
 */
namespace SharedPages.Models;

public class TRSeverityModel
{
    public string VenaContractaWidth { get; set; }
    public string CentralJet { get; set; }
    public string PISARadius { get; set; }
    public string CWDopplerJet { get; set; }
    public string TricuspidInflow { get; set; }
    public string RVSize { get; set; }
    public string FlailLeaflet { get; set; }
    public string HepaticVein { get; set; }
}
