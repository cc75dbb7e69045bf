/*
 * Holds RV diastolic and systolic values and an RVEF result whose range text starts empty; the
 * leading underscore is needed because a C# name cannot begin with a digit.
 */
namespace SharedPages.Models.RV;

public class _3DRVEFForm
{
    public double? RvDistolic { get; set; }

    public double? RvSystolic { get; set; }

    public double? RVEF { get; set; }

    public string RVEFRange { get; set; } = "";
}
