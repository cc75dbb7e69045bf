/*
 * Renders pages that other test classes do not cover and checks one behaviour of each. The
 * behaviours are the favourite star, the mitral stenosis PISA area under two cultures and on
 * out-of-range input, the decimal marker setting, DVI, the prosthetic aortic dysfunction
 * assessment with its reset, and the prosthetic tricuspid table. The culture test swaps
 * CurrentCulture and always restores it in a finally block.
 */
using System.Globalization;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Pages.Calculations.MitralValve;
using SharedPages.Pages.Calculations.ProstheticValve;
using SharedPages.Pages.Calculations.TV;
using SharedPages.Pages.Settings.Setting_Pages;

namespace SharedPages.Tests;

public class UnreachedPagesTests : PageTestContext
{
    [Theory]
    [InlineData(typeof(TREroaPisaMethod), 35)]
    [InlineData(typeof(MRMVRSeverity), 61)]
    [InlineData(typeof(ProstheticTricuspidValveRegurgitation), 59)]
    public void StarMarksThePagesOwnEntry(Type pageType, int id)
    {
        // The page type is only known at run time, so it is rendered through a fragment that opens
        // the component by Type.
        var page = Render(b => { b.OpenComponent(0, pageType); b.CloseComponent(); });
        page.Find("img[src='Images/iconfav.svg']").Click();

        page.WaitForElement("img[src='Images/iconfavsel.svg']");
        Assert.Contains($"\"Id\":{id},", LocalStorage.Items["ElleTecDB.Formulas"]);
        // Exactly one "Id": in the stored formulas JSON means only this page's entry was saved.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(LocalStorage.Items["ElleTecDB.Formulas"], "\"Id\":"));
    }

    [Theory]
    // 2π·1.0² · 30/150 · 120/180 = 6.283 · 0.2 · 0.667 = 0.838 → 0.8: ≤ 1.5 is severe
    [InlineData("en-US", "1.0", "30", "150", "120", "0.8", "Severe")]
    // 2π·1.2² · 35/120 · 150/180 = 9.048 · 0.2917 · 0.8333 = 2.199 → 2.2 (decimal comma read and shown)
    [InlineData("es-ES", "1,2", "35", "120", "150", "2,2", "Progressive (Moderate)")]
    public void MitralStenosisPisaComputesTheValveArea(string culture, string radius, string aliasing, string vmax, string angle, string area, string grade)
    {
        var previous = CultureInfo.CurrentCulture;
        // Under es-ES the comma is the decimal mark, so "1,2" is read as 1.2 and the area is shown
        // as "2,2". The finally block restores the prior culture for later tests even when an
        // assertion fails.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            var page = Render<MitralStenosisPisaCalculator>();
            var inputs = page.FindAll("input.form-control");
            inputs[0].Input(radius);
            inputs[1].Input(aliasing);
            inputs[2].Input(vmax);
            inputs[3].Input(angle);

            page.WaitForAssertion(() => Assert.Equal(area, page.Find(".result-value").TextContent));
            Assert.Equal(grade, page.Find(".result-range").TextContent);
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
    }

    [Fact]
    public void MitralStenosisPisaWarnsOutOfRangeAndLeavesAnEmptyFieldWithoutResult()
    {
        var page = Render<MitralStenosisPisaCalculator>();
        var inputs = page.FindAll("input.form-control");
        // The angle input is left empty, so besides the one range warning the page must show no
        // area.
        inputs[0].Input("8");   // radius above 5 cm
        inputs[1].Input("30");
        inputs[2].Input("150");

        page.WaitForAssertion(() => Assert.Single(page.FindAll(".wronginput")));
        Assert.Equal("", page.Find(".result-value").TextContent);
    }

    [Fact]
    public async Task DecimalMarkerStoresTheCommaAndSetsTheCulture()
    {
        var page = Render<PreferredDecimalMarker_cs>();
        // Clicking the radio with id rbFemale and then the button stores marker 2 and asks the
        // script to switch the culture to es-ES.
        page.Find("#rbFemale").Click();
        page.Find("button").Click();

        page.WaitForAssertion(() => JSInterop.VerifyInvoke("blazorCulture.set"));
        Assert.Equal("es-ES", JSInterop.VerifyInvoke("blazorCulture.set").Arguments[0]);
        Assert.Equal(2, (await StoredUserDetails()).PreferredDecimalMarker);
    }

    [Fact]
    public void DviAvDividesLvotVtiByAorticVti()
    {
        var page = Render<DviAv>();
        var inputs = page.FindAll("input.form-control");
        inputs[0].Input("50"); // aortic valve VTI
        // DVI is LVOT VTI over aortic VTI, so inputs go in page order: aortic first, then LVOT.
        inputs[1].Input("22"); // LVOT VTI

        // 22 / 50 = 0.44
        page.WaitForAssertion(() => Assert.Equal("0.44", page.Find(".result-value-only").TextContent));
    }

    [Fact]
    public async Task AorticDysfunctionGradesPatientProsthesisMismatch()
    {
        var page = Render<ProstheticAorticValveDysfunction>();
        var inputs = page.FindAll("input.form-control");
        inputs[0].Input("1.8"); // BSA
        inputs[1].Input("20");  // LVOT VTI
        inputs[2].Input("50");  // aortic valve VTI
        inputs[3].Input("2");   // LVOT diameter
        inputs[4].Input("80");  // AT
        // Input and change are both fired, as the Choose helper elsewhere does.
        page.Find("select").Input(">3");
        page.Find("select").Change(">3");

        // DVI 20/50 = 0.4 ≥ 0.30, AT 80 < 100; EOA 0.785·2²·0.4 = 1.256, index 1.256/1.8 = 0.70 ≤ 0.85
        page.WaitForAssertion(() => Assert.Contains("Suggests patient-prosthesis mismatch", page.Markup));

        // AT 120 >= 100: the assessment gets its three extra lines, and RESET clears them with it.
        inputs[4].Input("120");
        page.WaitForAssertion(() => Assert.Contains("Sub-valve narrowing", page.Markup));
        // The reset must also clear the extra lines added for an AT of 100 or more.
        await page.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());
        page.WaitForAssertion(() => Assert.DoesNotContain("Sub-valve narrowing", page.Markup));
    }

    [Fact]
    public void ProstheticTrAfterTvrShowsItsGradingTable()
    {
        var page = Render<ProstheticTricuspidValveRegurgitation>();

        // Only static table markup and the page heading are checked.
        Assert.Contains("Holosystolic reversal", page.Markup);
        Assert.Contains("Prosthetic tricuspid valve regurgitation", page.Find(".page-heading").TextContent);
    }
}
