/*
 * Holds septal, internal-dimension and posterior-wall inputs with gender and body size. There are
 * two results, PWT and LvMassBSA, each with a range text.
 */
namespace SharedPages.Models;

public class LvMassLinearMethodForm
{
    public LvMassLinearMethodForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    public double? IVSd { get; set; }
    public double? LVIDd { get; set; }
    public double? PWTd { get; set; }
    public double? PWT { get; set; }
    public string PWTRange { get; set; }
    public double? LvMassBSA { get; set; }
    /// <summary>
    /// LvMsaaBSARange is the range text that pairs with LvMassBSA.
    /// </summary>
    public string LvMsaaBSARange { get; set; }
}
