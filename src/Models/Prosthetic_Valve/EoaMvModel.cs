/*
 * Mirrors EOAandEOAIndexAVModel but uses MVVTI in place of AVVTI. It holds body size, LVOT inputs,
 * raw and indexed EOA with range texts, LVOT area and BMI.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class EoaMvModel
{
    /// <summary>
    /// Pre-creating BsaForm keeps a new instance from exposing a null BsaForm.
    /// </summary>
    public EoaMvModel() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public double? LVOTVTI { get; set; }

    public double? MVVTI { get; set; }

    public double? LVOTD { get; set; }

    public double? EOA { get; set; }

    public string EOARange { get; set; }

    public double? IndexEOA { get; set; }

    public string IndexEOARange { get; set; }

    public double? LVOTArea { get; set; }

    public double? BMI { get; set; }
}
