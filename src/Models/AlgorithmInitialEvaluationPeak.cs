/*
 * Groups six optional numbers: four measurements plus ATETValue and DVIValue. Each stays null
 * until something assigns it.
 */
namespace SharedPages.Models;

public class AlgorithmInitialEvaluationPeak
{
    public double? AccelerationTime { get; set; }

    public double? EjectionTime { get; set; }

    public double? LvotVti { get; set; }

    public double? AorticValve { get; set; }

    public double? ATETValue { get; set; }

    public double? DVIValue { get; set; }
}
