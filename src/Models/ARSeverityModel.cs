/*
 * Holds eight text answers, one per severity criterion named by its properties; FlailLeaflet is
 * the only one marked nullable, and none is initialized.
 */
namespace SharedPages.Models;

public class ARSeverityModel
{
    public string VenaContractaWidth { get; set; }
    public string CentralJet { get; set; }
    public string FlowConvergence { get; set; }
    public string CWDopplerJet { get; set; }
    public string PHT { get; set; }
    public string LVSize { get; set; }
    public string? FlailLeaflet { get; set; }
    public string HolodiastolicFlow { get; set; }
}
