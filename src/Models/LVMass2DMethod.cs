/*
 * Holds 2D LV mass inputs with gender and body size. Results are mass and mass per BSA, each with
 * a range text.
 */
namespace SharedPages.Models;

public class LVMass2DMethod
{
    public LVMass2DMethod() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    /// <summary>
    /// Non-nullable, unlike Gender in most forms here, so it reads false before any choice is made.
    /// </summary>
    public bool Gender { get; set; }
    public double? Epicardial { get; set; }
    public double? Endocardial { get; set; }
    public double? Apex { get; set; }
    public double? MitralValue { get; set; }
    public double? LVMass { get; set; }
    public string LVMassRange { get; set; }
    public double? LVMassBSA { get; set; }
    public string LVMassBSARange { get; set; }
}
