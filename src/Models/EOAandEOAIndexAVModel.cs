/*
 * Holds LVOT and AV VTI inputs with LVOT diameter and body size. EOA results are kept both raw and
 * indexed, each with a range text.
 */
namespace SharedPages.Models;

public class EOAandEOAIndexAVModel
{
    /// <summary>
    /// BsaForm is pre-created so a new instance has one ready to bind.
    /// </summary>
    public EOAandEOAIndexAVModel() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public double? LVOTVTI { get; set; }
    public double? AVVTI { get; set; }
    public double? LVOTD { get; set; }
    public double? IndexEOA { get; set; }
    public double? EOA { get; set; }
    public string IndexEOARange { get; set; }

    public string EOARange { get; set; }
    /// <summary>
    /// BMI and LVOTArea sit after the range texts as further optional numbers.
    /// </summary>
    public double? BMI { get; set; }
    public double? LVOTArea { get; set; }
}
