/*
 * Holds optional height and weight, the body-size inputs that many other forms here create and
 * embed.
 */
namespace SharedPages.Models;

public class BsaForm
{
    public double? Height { get; set; }
    public double? Weight { get; set; }
}
