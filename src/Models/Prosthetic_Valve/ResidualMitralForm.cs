/*
 * Holds eight text answers for residual mitral criteria. Each starts as an empty string, so none
 * is null on a new instance.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class ResidualMitralForm
{
    public string CentralJet { get; set; } = "";

    public string VenaContractaWidth { get; set; } = "";

    public string VenaContractaArea { get; set; } = "";

    public string CWDoppler { get; set; } = "";

    public string MitralInflow { get; set; } = "";
    public string FlowConvergenceSize { get; set; } = "";

    public string AbnormalDevice { get; set; } = "";

    public string PulmonaryVein { get; set; } = "";
}
