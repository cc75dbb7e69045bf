/*
 * Holds a biplane volume with gender, a separate gender-selected flag and body size, plus an RAVI
 * result and its range text.
 */
namespace SharedPages.Models;

public class RAVolumeByBiplaneForm
{
    public RAVolumeByBiplaneForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    public bool IsGenderSelected { get; set; }
    public double? RABiplane { get; set; }
    public double? RAVI { get; set; }
    public string RAVIRange { get; set; }
}
