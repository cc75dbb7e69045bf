/*
 * Holds EDA and ESA inputs and an FCA result whose range text starts empty.
 */
namespace SharedPages.Models.RV;

public class RVFractionalAreaChangeModal
{
    public double? EDA { get; set; }

    public double? ESA { get; set; }

    public double? FCA { get; set; }

    public string FCARange { get; set; } = "";
}
