/*
 * Holds an RA area and a long-axis length with gender and body size, plus an RAVI result and its
 * range text.
 */
namespace SharedPages.Models;

public class RAVolumeByAreaLengthMethodForm
{
    public RAVolumeByAreaLengthMethodForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    public double? RAArea { get; set; }
    public double? LALongAxis { get; set; }
    public double? RAVI { get; set; }
    public string RAVIRange { get; set; }
}
