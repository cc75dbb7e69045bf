/*
 * Holds aortic root diameters at four levels, with gender and body-size inputs. Each level also
 * has a value per BSA and a range text.
 */
namespace SharedPages.Models;

public class AorticRootDimensionsAtMultipleLevelsForm
{
    /// <summary>
    /// BsaForm is created on construction, so height and weight can be bound on a fresh instance
    /// without a null check.
    /// </summary>
    public AorticRootDimensionsAtMultipleLevelsForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    /// <summary>
    /// Kept apart from BsaForm; nothing in this class keeps it in step with Height and Weight.
    /// </summary>
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    /// <summary>
    /// Each level repeats the same three members in the same order: the measured value, its ByBsa
    /// double and its Range text.
    /// </summary>
    public double? Annulus { get; set; }
    public double? AnnulusByBsa { get; set; }
    public string AnnulusRange { get; set; }
    public double? SinusesOfValsalva { get; set; }
    public double? SinusesOfValsalvaByBsa { get; set; }
    public string SinusesOfValsalvaRange { get; set; }
    public double? SinotubularJunction { get; set; }
    public double? SinotubularJunctionByBsa { get; set; }
    public string SinotubularJunctionRange { get; set; }
    public double? ProximalAscendingAorta { get; set; }
    public double? ProximalAscendingAortaByBsa { get; set; }
    public string ProximalAscendingAortaRange { get; set; }
}
