/*
 * Holds diastolic and systolic LV dimensions with gender and body size. There are four results:
 * each phase as a raw value and per BSA, each with a range text.
 */
namespace SharedPages.Models;

public class LinearVariationForm
{
    public LinearVariationForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    /// <summary>
    /// A separate flag from the nullable Gender; nothing in this class derives one from the other.
    /// </summary>
    public bool IsGenderSelected { get; set; }
    public double? LVIDd { get; set; }
    public double? LVIDs { get; set; }
    public double? LV { get; set; }
    public string LVRange { get; set; }
    public double? LVbyBSA { get; set; }
    public string LVbyBSARange { get; set; }
    public double? LVSystolic { get; set; }
    public string LVSystolicRange { get; set; }
    public double? LVSystolicbyBSA { get; set; }
    public string LVSystolicbyBSARange { get; set; }
}
