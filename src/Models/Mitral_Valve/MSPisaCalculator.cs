/*
 * Holds PISA inputs with a mitral leaflet angle, plus a mitral valve area result and its range
 * text. It has properties only and performs no calculation.
 */
namespace SharedPages.Models.Mitral_Valve;

public class MSPisaCalculator
{
    public double? FlowConvergenceRadius { get; set; }

    public double? AliasingVelocity { get; set; }

    public double? MVVmax { get; set; }

    public double? MVVTI { get; set; }

    public double? MitralLeafletAngle { get; set; }

    public double? MitralValveArea { get; set; }

    public string MitralValveAreaRange { get; set; }
}
