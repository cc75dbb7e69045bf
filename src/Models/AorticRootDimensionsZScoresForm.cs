/*
 * Holds gender, age and body-size inputs with a sinus diameter. Results come in two
 * value-and-range pairs: one for the diameter, one for the z-score.
 */
namespace SharedPages.Models;

public class AorticRootDimensionsZScoresForm
{
    public AorticRootDimensionsZScoresForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    public double? Age { get; set; }
    /// <summary>
    /// The raw input; the Value member that follows is a separate number, and nothing here derives
    /// one from the other.
    /// </summary>
    public double? AorticRootDiameterSinusesValsalva { get; set; }
    public double? AorticRootDiameterSinusesValsalvaValue { get; set; }
    public string AorticRootDiameterSinusesValsalvaRange { get; set; }
    public double? ZScoresValue { get; set; }
    public string ZScoresRange { get; set; }
}
