/*
 * Holds six text answers for pulmonic valve severity criteria. None is initialized, so each starts
 * null.
 */
namespace SharedPages.Models.Pulmonic_Valve;

public class PRSeverityForm
{
    public string JetSize { get; set; }

    public string Jetwidth { get; set; }

    public string CWDopplerJet { get; set; }

    public string PHT { get; set; }

    public string RVsize { get; set; }

    public string Diastolicflowreversal { get; set; }
}
