/*
 * Renders the LV and RV calculation pages with bUnit, types into their inputs by position and
 * reads the graded result in each .result-row. The tests trace the formulas and grading bands with
 * worked numbers. They also cover regrading on a gender switch, out-of-range warnings, empty or
 * zero inputs, and reset through ResetFormService. The BSA dialog's values are stored in the
 * in-memory IndexedDB and picked up by the next page rendered in the same test.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Pages.Calculations.LV;
using SharedPages.Pages.Calculations.RV;

namespace SharedPages.Tests;

public class LvRvPageTests : PageTestContext
{
    // Input order is the page's: BSA first on the LV pages, then the measurements, then the BSA dialog.
    private static void Type<T>(IRenderedComponent<T> page, int input, string text) where T : IComponent
        => page.FindAll("input.form-control")[input].Input(text);

    /// <summary>
    /// Finds the one row whose heading starts with the given text, then joins its value and range
    /// with a space; Single throws if no heading or more than one heading matches the prefix.
    /// </summary>
    private static string Shown<T>(IRenderedComponent<T> page, string heading) where T : IComponent
    {
        var row = page.FindAll(".result-row").Single(r => r.QuerySelector(".result-heading").TextContent.StartsWith(heading));
        // Trimming turns an empty value plus an empty range into "", which the tests read as no
        // result, and a value without a range into just the value.
        return (row.QuerySelector(".result-value").TextContent + " " + row.QuerySelector(".result-range").TextContent).Trim();
    }

    [Fact]
    public void LvDimensionsIndexesBothDiametersByBsa()
    {
        // First visit: nothing stored yet.
        var page = Render<LV>();
        // Gender is chosen first, then inputs 1 and 2 take the diastolic and systolic diameters in
        // cm.
        page.Find("#rbMale").Click();
        Type(page, 0, "1.9");
        Type(page, 1, "5.0");
        Type(page, 2, "3.5");

        // 5.0 / 1.9 = 2.63 -> 2.6 (male 2.2-3.0); 3.5 / 1.9 = 1.84 -> 1.8 (1.3-2.1)
        Assert.Equal("2.6 Normal Range", Shown(page, "LV diastolic diameter/BSA"));
        Assert.Equal("1.8 Normal Range", Shown(page, "LV systolic diameter/BSA"));
    }

    [Fact]
    public void LvEjectionFractionGradesVolumesAndEf()
    {
        var page = Render<LVVolumesAndEjectionFraction>();
        page.Find("#rbFemale").Click();
        // Typing starts at index 1, so the BSA field stays empty.
        Type(page, 1, "120");
        Type(page, 2, "50");

        // No BSA: plain volumes. Female EDV 106-120 mild, ESV 42-55 mild;
        // EF (120 - 50) / 120 x 100 = 58.3 -> 58 (female 54-74 normal)
        Assert.Equal("120 Mildly Abnormal", Shown(page, "LV diastolic volume (mL)"));
        Assert.Equal("50 Mildly Abnormal", Shown(page, "LV systolic volume (mL)"));
        Assert.Equal("58 Normal Range", Shown(page, "LV EF"));
    }

    [Fact]
    public void LvMassLinearGivesMassIndexAndGeometry()
    {
        var page = Render<LVMassLinearMethod>();
        page.Find("#rbMale").Click();
        // BSA 2 m², then two wall thicknesses of 1.0 cm around a 5.0 cm diameter, which gives the
        // 1 + 5 + 1 sum in the formula below.
        Type(page, 0, "2");
        Type(page, 1, "1.0");
        Type(page, 2, "5.0");
        Type(page, 3, "1.0");

        // 0.832 x ((1 + 5 + 1)^3 - 5^3) + 0.6 = 0.832 x 218 + 0.6 = 181.98 g; / 2 = 90.99 -> 91 (male 49-115)
        // RWT 2 x 1.0 / 5.0 = 0.40 <= 0.42 with normal mass: normal geometry, no note
        Assert.Equal("1 Normal Range", Shown(page, "Posterior wall thickness"));
        Assert.Equal("91 Normal Range", Shown(page, "LV mass/BSA"));
        // The geometry class is read off the algorithm SVG rather than from text.
        Assert.Contains("normal_geometry", page.Find("#linear-method-algo-svg svg").GetAttribute("class"));
        // A missing class attribute counts as empty, so the check passes when the overlay has no
        // classes at all.
        Assert.DoesNotContain("show", page.Find("#msg-overlay").GetAttribute("class") ?? "");
    }

    [Fact]
    public void LvMass2DGivesMassFromAreasAndLengths()
    {
        var page = Render<LVMass2DMethodPage>();
        page.Find("#rbFemale").Click();
        // BSA is left empty, so the mass is shown in grams, under the "LV mass (g)" heading.
        Type(page, 1, "40");
        Type(page, 2, "20");
        Type(page, 3, "6");
        Type(page, 4, "3");

        // radii sqrt(40/pi) = 3.57, sqrt(20/pi) = 2.52; wall 1.05 -> 1
        // 1.05 x (0.85 x 40 x (6 + 3 + 1) - 0.85 x 20 x (6 + 3)) = 1.05 x (340 - 153) = 196.35 -> 196 (female > 182)
        Assert.Equal("196 Severely Abnormal", Shown(page, "LV mass (g)"));

        // 39 cm2: wall sqrt(39/pi) - 2.52 = 1.0; 1.05 x (331.5 - 153) = 187.4 -> 187, severe from 183 g
        Type(page, 1, "39");
        // Retyping one area recomputes the mass at once, with no button press.
        Assert.Equal("187 Severely Abnormal", Shown(page, "LV mass (g)"));
    }

    [Theory]
    [InlineData(typeof(Dimensions), "RV basal diameter (mm)")]
    [InlineData(typeof(ParametersRVFunction), "TAPSE (mm)")]
    public void RvTablePagesRenderTheirTable(Type page, string firstRow)
    {
        // Opens the component type given at run time inside a render fragment, so one test body
        // serves several pages.
        var cut = Render(b => { b.OpenComponent(0, page); b.CloseComponent(); });

        // Only the first body row is checked, and only by prefix, since the row text also holds
        // its values.
        Assert.StartsWith(firstRow, cut.Find("table tbody tr").TextContent.Trim());
    }

    [Fact]
    public void RvFacGradesTheAreaChange()
    {
        var page = Render<RVFractionalAreaChange>();
        // Input 0 is the diastolic area and input 1 the systolic area, matching (24 - 17) / 24.
        Type(page, 0, "24");
        Type(page, 1, "17");

        // (24 - 17) / 24 x 100 = 29.2 -> 29, below 35
        Assert.Equal("29 RV systolic dysfunction", Shown(page, "FAC"));
    }

    [Fact]
    public void RvRimpUsesTheCutOffOfTheChosenDoppler()
    {
        var page = Render<PulsedDopplerMPI>();
        Type(page, 0, "200");
        Type(page, 1, "300");
        // With both times typed but no Doppler kind chosen, the RIMP row stays empty.
        Assert.Equal("", Shown(page, "RIMP"));

        // (300 - 200) / 200 = 0.5: tissue Doppler cut-off 0.54, pulsed Doppler 0.43
        page.Find("#rbMale").Click();
        // The rbMale radio selects tissue Doppler on this page, and 0.5 is under its 0.54 cut-off.
        Assert.Equal("0.5 normal", Shown(page, "RIMP"));
        page.Find("#rbFemale").Click();
        // rbFemale selects pulsed Doppler, where 0.5 exceeds 0.43.
        Assert.Equal("0.5 systolic dysfunction", Shown(page, "RIMP"));
    }

    [Fact]
    public void Rv3dRvefShowsTheFractionUntilAVolumeIsCleared()
    {
        var page = Render<RVEF3D>();
        Type(page, 0, "150");
        Type(page, 1, "60");

        // (150 - 60) / 150 x 100 = 60 (45-70 normal)
        Assert.Equal("60 Normal", Shown(page, "3D RVEF"));

        // Clearing one volume blanks the result instead of computing with zero.
        Type(page, 1, "");
        Assert.Equal("", Shown(page, "3D RVEF"));
    }

    [Fact]
    public async Task ResetEmptiesTheInputsAndTheResult()
    {
        var page = Render<RVEF3D>();
        Type(page, 0, "150");
        Type(page, 1, "90");
        // (150 - 90) / 150 x 100 = 40, which is below the 45 lower bound of normal.
        Assert.Equal("40 Abnormal", Shown(page, "3D RVEF"));

        // InvokeAsync runs the reset request on the renderer's dispatcher so the page can
        // re-render in response.
        await page.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());

        // An input without a value attribute counts as empty.
        Assert.All(page.FindAll("input.form-control"), i => Assert.Equal("", i.GetAttribute("value") ?? ""));
        Assert.Equal("", Shown(page, "3D RVEF"));
    }

    [Fact]
    public void SwitchingGenderRegradesWithThatGendersRanges()
    {
        var page = Render<LV>();
        // LVIDd is typed before any gender is picked, and each click below regrades the same
        // value.
        Type(page, 1, "5.5");

        // LVIDd 5.5: male 4.2-5.8 normal, female 5.2-5.6 mild
        page.Find("#rbMale").Click();
        Assert.Equal("5.5 Normal Range", Shown(page, "LV diastolic diameter (cm)"));
        page.Find("#rbFemale").Click();
        Assert.Equal("5.5 Mildly Abnormal", Shown(page, "LV diastolic diameter (cm)"));
    }

    [Fact]
    public async Task BsaFromHeightAndWeightCarriesToTheNextPage()
    {
        var page = Render<LVVolumesAndEjectionFraction>();
        page.Find("#rbMale").Click();
        // The calculator icon opens the BSA dialog, whose height and weight inputs come after the
        // page's own three at indexes 3 and 4.
        page.Find(".input-calc-icon").Click();
        Type(page, 3, "170");
        Type(page, 4, "70");
        page.Find("#calculateBsaModal .modal-save").Click();

        // sqrt(170 x 70 / 3600) = sqrt(3.306) = 1.818 -> 1.82
        Assert.Equal("1.82", page.FindAll("input.form-control")[0].GetAttribute("value"));
        // Saving the dialog stores height, weight, BSA and the chosen gender together in the user
        // details.
        var stored = await StoredUserDetails();
        Assert.Equal((170d, 70d, 1.82, "Male"), (stored.Height, stored.Weight, stored.BSA, stored.Gender));

        // A different page rendered afterwards starts from the stored BSA and gender.
        var next = Render<LVMass2DMethodPage>();
        Assert.Equal("1.82", next.FindAll("input.form-control")[0].GetAttribute("value"));
        Assert.True(next.Find("#rbMale").HasAttribute("checked"));
    }

    [Theory]
    [InlineData(typeof(LV), 1, "25")]
    [InlineData(typeof(RVFractionalAreaChange), 1, "600")]
    [InlineData(typeof(PulsedDopplerMPI), 1, "600")]
    [InlineData(typeof(RVEF3D), 0, "5")]
    public void OutOfRangeValueShowsTheWarningUntilCleared(Type page, int input, string value)
    {
        var cut = Render(b => { b.OpenComponent(0, page); b.CloseComponent(); });
        // No warning is shown before any input.
        Assert.Empty(cut.FindAll(".wronginput"));

        cut.FindAll("input.form-control")[input].Input(value);
        // One out-of-range value gives exactly one warning.
        Assert.Single(cut.FindAll(".wronginput"));

        cut.FindAll("input.form-control")[input].Input("");
        // Emptying the field removes the warning instead of treating the empty value as out of
        // range.
        Assert.Empty(cut.FindAll(".wronginput"));
    }

    [Theory]
    [InlineData(typeof(RVFractionalAreaChange), "FAC", "0")]
    [InlineData(typeof(PulsedDopplerMPI), "RIMP", "0")]
    [InlineData(typeof(RVEF3D), "3D RVEF", "")]
    public void EmptyOrZeroFieldLeavesTheResultEmpty(Type page, string heading, string first)
    {
        var cut = Render(b => { b.OpenComponent(0, page); b.CloseComponent(); });
        // On pages with radio buttons the first one is clicked so that only the two values decide
        // the result; the ?. skips pages with none.
        cut.FindAll("input[type=radio]").FirstOrDefault()?.Click();
        cut.FindAll("input.form-control")[0].Input(first);
        cut.FindAll("input.form-control")[1].Input("20");

        var row = cut.FindAll(".result-row").Single(r => r.TextContent.Contains(heading));
        // Only the value cell is checked; the range cell may still show text.
        Assert.Equal("", row.QuerySelector(".result-value").TextContent);
    }
}
