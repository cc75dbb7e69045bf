/*
 * Holds one aortic root dimension with age and body-size inputs, plus a single Range text. The
 * constructor creates BsaForm.
 */
namespace SharedPages.Models;

public class AorticRootDimensionsAtSinusesOfValsalvaForm
{
    public AorticRootDimensionsAtSinusesOfValsalvaForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public double? Age { get; set; }
    public double? AorticRootDimensions { get; set; }
    public string Range { get; set; }
}
