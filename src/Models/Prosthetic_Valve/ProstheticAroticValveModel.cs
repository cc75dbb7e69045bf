/*
 * Holds a prosthetic aortic jet answer with body size, LVOT and AV VTI inputs, LVOT diameter and
 * AT.
 */
namespace SharedPages.Models.Prosthetic_Valve;

public class ProstheticAroticValveModel
{
    /// <summary>
    /// Declared before the constructor, but the empty-string initializer still runs on each new
    /// instance, before the constructor body.
    /// </summary>
    public string ProstheticAorticJet { get; set; } = "";

    public ProstheticAroticValveModel() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public double? LVOTVTI { get; set; }

    public double? AVVTI { get; set; }

    public double? LvotD { get; set; }

    public double? AT { get; set; }
}
