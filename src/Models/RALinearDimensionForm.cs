/*
 * Holds right atrial minor and major dimensions with gender and body size. Each dimension has a
 * value and a per-BSA value, and each of those has a range text.
 */
namespace SharedPages.Models;

public class RALinearDimensionForm
{
    public RALinearDimensionForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    /// <summary>
    /// A separate flag from the nullable Gender; this class does not link the two.
    /// </summary>
    public bool IsGenderSelected { get; set; }
    public double? RAMinor { get; set; }
    public double? RAMajor { get; set; }
    /// <summary>
    /// These result values are members distinct from the raw RAMajor and RAMinor inputs above.
    /// </summary>
    public double? RAMajorValue { get; set; }
    public double? RAMinorValue { get; set; }
    public double? RAMinorBSAValue { get; set; }
    public double? RAMajorBSAValue { get; set; }
    public string RAMinorRange { get; set; }
    public string RAMajorRange { get; set; }
    public string RAMinorBSARange { get; set; }
    public string RAMajorBsaRange { get; set; }
}
