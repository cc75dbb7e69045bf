/*
 * Holds one volume with gender and body size, plus a single Result and its range text. BsaForm is
 * pre-created.
 */
namespace SharedPages.Models;

public class LAVolumesForm
{
    public LAVolumesForm() => BsaForm = new BsaForm();

    public BsaForm BsaForm { get; set; }
    public double? BsaValue { get; set; }
    public bool? Gender { get; set; }
    public double? Volume { get; set; }
    public double? Result { get; set; }
    public string ResultRange { get; set; }
}
