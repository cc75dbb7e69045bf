/*
 * Holds ten text answers for a diastology algorithm. Each starts as an empty string rather than
 * null, so reading a fresh instance needs no null check.
 */
namespace SharedPages.Models.Diastology;

public class DiastologyAlgorithmForm
{
    public string EjectionFraction { get; set; } = "";

    public string Evidence { get; set; } = "";

    public string Average { get; set; } = "";

    public string SeptalVelocity { get; set; } = "";

    public string TRVelocity { get; set; } = "";

    public string LVVolumeIndex { get; set; } = "";

    public string MitralInflow { get; set; } = "";

    public string EVelocity { get; set; } = "";

    public string AccessPulmonary { get; set; } = "";

    public string Disgnosys { get; set; } = "";
}
