/*
 * Holds ejection time and TCO inputs, a bool MPI member, and a RIMP result with its range text.
 */
namespace SharedPages.Models.RV;

public class PulsedDopplerMPIForm
{
    public double? EjectionTime { get; set; }

    public double? TCO { get; set; }

    public bool MPI { get; set; }

    public double? RIMP { get; set; }

    public string RIMPRange { get; set; }
}
