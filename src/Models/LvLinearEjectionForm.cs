/*
 * Holds LV end-diastolic and end-systolic volumes with gender and body size. Results are the two
 * volumes, raw and per BSA, plus LVEF, each with a range text except the two raw inputs.
 */
namespace SharedPages.Models;

public class LvLinearEjectionForm
{
    public LvLinearEjectionForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    /// <summary>
    /// A plain bool, so it reads false until set, unlike the nullable Gender in most other forms.
    /// </summary>
    public bool Gender { get; set; }
    public double? LVEDV { get; set; }
    public double? LVESV { get; set; }
    public double? LVDV { get; set; }
    public double? LVSV { get; set; }
    public string LVDVRange { get; set; }
    public string LVSVRange { get; set; }
    public double? LVEF { get; set; }
    public string LVEFRange { get; set; }
    public double? LVDVBSA { get; set; }
    public double? LVSVBSA { get; set; }

    public string LVDVBSARange { get; set; }
    public string LVSVBSARange { get; set; }
}
