/*
 * Holds the same five inputs as MRSeverityVolumetricMethodForm, plus RF and RVOL results.
 */
namespace SharedPages.Models.Mitral_Valve;

public class MRVolumetricMethodModel
{
    public double? LVEndDiastolic { get; set; }

    public double? LVEndSystolic { get; set; }

    public double? LVOTDiameter { get; set; }

    public double? LVOTArea { get; set; }

    public double? LVOTVTI { get; set; }

    public double? RF { get; set; }

    public double? RVOL { get; set; }

    /// <summary>
    /// Both range texts start empty rather than null.
    /// </summary>
    public string RFRange { get; set; } = "";

    public string RVolRange { get; set; } = "";
}
