/*
 * bUnit tests that render the aortic valve calculator pages, type into their inputs and compare
 * what they show with hand-worked numbers. Type and TypeInto fill inputs by position. Results
 * flattens each result row to one line and joins the rows with "|", so one assertion can check
 * several rows and their order. Later tests read the ARSeverity algorithm's state from CSS classes
 * on its svg, and modal opening from the recorded JSInterop calls. They check navigation through
 * NavigationManager, reset through ResetFormService, and kept values through StoredUserDetails
 * across pages rendered in the same test.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Pages.Calculations.Arotic_Valve;

namespace SharedPages.Tests;

public class AorticValvePageTests : PageTestContext
{
    /// <summary>
    /// The typed strings and expected numbers use a period as the decimal mark, so en-US is set in
    /// the constructor, which xUnit runs again for every test.
    /// </summary>
    public AorticValvePageTests() => CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");

    /// <summary>Types each value into the page's number inputs, in order; null skips one.</summary>
    private static void Type<T>(IRenderedComponent<T> page, params string[] values) where T : IComponent =>
        TypeInto(page, "input.form-control", values);

    /// <summary>
    /// The page is queried again for each value, so every input is taken from the latest render
    /// after the previous Input. Index i counts all matching elements, so a null keeps the later
    /// values at their positions.
    /// </summary>
    private static void TypeInto<T>(IRenderedComponent<T> page, string selector, params string[] values) where T : IComponent
    {
        for (var i = 0; i < values.Length; i++)
        {
            if (values[i] != null) page.FindAll(selector)[i].Input(values[i]);
        }
    }

    /// <summary>
    /// A row whose cells read "AVA (cm2)", "0.6" and "Severe" becomes "AVA (cm2) 0.6 Severe". A row
    /// with an empty value cell is trimmed to its label alone, which the low-flow test relies on
    /// with "AVA by Vmax (cm2)|".
    /// </summary>
    private static string Results<T>(IRenderedComponent<T> page) where T : IComponent =>
        string.Join("|", page.FindAll(".result-row").Select(r => Regex.Replace(string.Join(" ", r.Children.Select(c => c.TextContent)), @"\s+", " ").Trim()));

    // ---- one test per page ----

    [Fact]
    public void AorticStenosisCalculatorGradesAvaByVti()
    {
        var page = Render<AorticStenosisCalculator>();
        // Eight values in page order; the heart rate comes last, since the cardiac output trace
        // below multiplies by 70.
        Type(page, "1.8", "2.0", "20", "1.0", "4.5", "45", "100", "70");

        // area 0.785·2² = 3.14; VTI ratio 20/100 = 0.2; AVA 3.14·0.2 = 0.628 → 0.6 (<1 Severe);
        // indexed 0.6/1.8 = 0.33; SV 3.14·20 = 62.8; SVI 62.8/1.8 = 34.89; CO 62.8·70/1000 = 4.4; CI 4.4/1.8 = 2.44
        var results = Results(page);
        // Contains rather than Equal, because this page's result string also holds rows not
        // checked here, such as AVA by Vmax.
        Assert.Contains("AVA by VTI (cm2) 0.6 Severe", results);
        Assert.Contains("Indexed AVA by VTI (cm2/m2) 0.33 Severe", results);
        Assert.Contains("Aortic velocity ratio by VTI 0.2 Severe", results);
        // The four rows are matched as one string, which also pins them as adjacent and in this
        // order.
        Assert.Contains("Stroke volume (mL) 62.8|Stroke volume index (mL/m2) 34.89|Cardiac output (L/min) 4.4|Cardiac index (L/min/m2) 2.44", results);
    }

    [Fact]
    public async Task AvaByVtiTakesBsaFromTheDialog()
    {
        var page = Render<AVARatioVTI>();
        // The calculator icon opens the BSA dialog. Its height and weight inputs follow the page's
        // four inputs, so they are reached at positions 4 and 5.
        page.Find(".input-calc-icon").Click();
        Type(page, null, null, null, null, "170", "70");
        page.Find("button.modal-save").Click();
        // The page's fields are filled only after SAVE, leaving position 0 to the BSA the dialog
        // wrote.
        Type(page, null, "2.2", "22", "60");

        // BSA √(170·70/3600) = 1.82; AVA 0.785·2.2²·22/60 = 3.7994·0.3667 = 1.393 → 1.4 Moderate;
        // indexed 1.4/1.82 = 0.77 Moderate; velocity ratio 22/60 = 0.37 Moderate
        Assert.Equal("1.82", page.FindAll("input.form-control")[0].GetAttribute("value"));
        Assert.Equal("AVA (cm2) 1.4 Moderate|Indexed AVA (cm2/m2) 0.77 Moderate|Velocity Ratio 0.37 Moderate", Results(page));
        // SAVE also keeps the computed BSA: √(170·70/3600) = √3.306 = 1.818, stored as 1.82.
        Assert.Equal(1.82, (await StoredUserDetails()).BSA);
    }

    [Fact]
    public void AvaByVmaxGradesAreaIndexAndRatio()
    {
        var page = Render<AVARatioVMax>();
        // The area is Severe while the ratio 0.25 is only Moderate, so the two are graded against
        // different cut-offs.
        Type(page, "1.8", "2.0", "1.0", "4.0");

        // AVA 0.785·2²·(1.0/4.0) = 0.785 → 0.8 Severe; indexed 0.8/1.8 = 0.44 Severe; ratio 0.25 Moderate
        Assert.Equal("AVA (cm2) 0.8 Severe|Indexed AVA (cm2/m2) 0.44 Severe|Velocity Ratio 0.25 Moderate", Results(page));
    }

    [Fact]
    public void StrokeVolumeGivesIndexAndCardiacOutput()
    {
        var page = Render<StrokeVolumeIndexandCardicOutput>();
        // This page rounds SVI to one decimal and derives CI from the unrounded CO (4.396/1.8 =
        // 2.442 → 2.4), unlike the combined calculator's 34.89 and 2.44.
        Type(page, "1.8", "2.0", "20", "70");

        // SV 0.785·2²·20 = 62.8; SVI 62.8/1.8 = 34.9; CO 62.8·70/1000 = 4.396 → 4.4; CI 4.396/1.8 = 2.44 → 2.4
        Assert.Equal("Stroke Volume (mL) 62.8|Stroke Volume Index (mL/m2) 34.9|Cardiac Output (L/min) 4.4|Cardiac Index (L/min/m2) 2.4", Results(page));
    }

    [Fact]
    public void ArEroaByPisaGradesEroaAndRegurgitantVolume()
    {
        var page = Render<AREroaPisaMethod>();
        // RVol here is taken from the rounded EROA (0.3·150 = 45), whereas the ARSeverity PISA
        // dialog uses 0.3016·150 = 45.24.
        Type(page, "0.8", "30", "400", "150");

        // EROA 2π·0.8²·30/400 = 120.64/400 = 0.3016 → 0.3 (≥0.30 Grade IV); RVol 0.3·150 = 45 (45–59 Grade III)
        Assert.Equal("EROA (cm2) 0.3 Severe AR(Grade IV)|RVol (mL) 45 Moderate AR(Grade III)", Results(page));
    }

    [Theory]
    [InlineData(typeof(ASSeverity), "LOW GRADIENT AS")]
    [InlineData(typeof(RecommendationsGradingSeverity), "Peak velocity (m/s)")]
    [InlineData(typeof(Dobutamine), "Maximum dobutamine dose of 20 mcg/kg/min")]
    [InlineData(typeof(CriteriaThatIncreaseLikelihoodofSevereAS), "Calcium score by MSCT")]
    public void TablePageRendersItsTable(Type pageType, string text)
    {
        // The page type is only known at run time, so it is rendered through a render fragment
        // that opens it as a component.
        var page = Render(builder => { builder.OpenComponent(0, pageType); builder.CloseComponent(); });

        Assert.Contains(text, page.Markup);
    }

    // ---- the rules these pages rest on ----

    private static void Answer(IRenderedComponent<ARSeverity> page, string id, string value)
    {
        page.Find("#" + id).Input(value);
        page.Find("#" + id).Change(value);
    }

    /// <summary>
    /// The mild row gives four mild answers and the severe row four severe ones. The moderate row
    /// pairs a severe width with a 25% jet, and the conflict row gives all four mild answers plus
    /// four more findings.
    /// </summary>
    [Theory]
    [InlineData("mild-state", "vena-contracta-width=<0.3cm", "central-jet-width=25%", "flow-convergence-size=Small or None", "cw-doppler-jet-appearance=Faint or incomplete")]
    [InlineData("severe-state", "vena-contracta-width=>=0.6cm", "central-jet-width=>=65%", "flow-convergence-size=Large", "pht=<200")]
    [InlineData("moderate-state", "vena-contracta-width=>=0.6cm", "central-jet-width=25%")]
    [InlineData("conflict-state", "vena-contracta-width=<0.3cm", "central-jet-width=25%", "flow-convergence-size=Small or None", "cw-doppler-jet-appearance=Faint or incomplete",
        "lv-size=Enlarged with normal function", "pht=<200", "flail-leaflet=Present", "holodiastolic-flow-reversal=Present")]
    public void ArSeverityAnswersLeadToTheGrade(string state, params string[] answers)
    {
        var page = Render<ARSeverity>();
        foreach (var answer in answers)
        {
            // Only the first '=' splits, so "vena-contracta-width=>=0.6cm" gives the id
            // "vena-contracta-width" and the value ">=0.6cm".
            var parts = answer.Split('=', 2);
            Answer(page, parts[0], parts[1]);
        }

        Assert.Contains(state, page.Find("#ar-severity-algo svg").GetAttribute("class"));
        // Only four mild and four severe criteria together open the conflict modal.
        var conflictOpened = JSInterop.Invocations.Any(x => x.Identifier == "showModal" && (string)x.Arguments[0] == "arConflictModal");
        Assert.Equal(state == "conflict-state", conflictOpened);
    }

    [Fact]
    public async Task ArSeverityDialogsHandTheirResultBackToTheAlgorithm()
    {
        var page = Render<ARSeverity>();
        // Three severe criteria are given first, so each dialog's result can be seen adding to an
        // already severe picture.
        foreach (var (id, value) in new[] { ("vena-contracta-width", ">=0.6cm"), ("central-jet-width", ">=65%"), ("flow-convergence-size", "Large") }) Answer(page, id, value);

        // PISA: EROA 2π·0.8²·30/400 = 0.3016 → 0.3; RVol 0.3016·150 = 45.24 → Grade III, and with 3 severe criteria also severe.
        TypeInto(page, "#arEroPISASeverityModal input", "0.8", "30", "400", "150");
        page.Find("#arEroPISASeverityModal button.modal-save").Click();
        // TextContent joins the output's parts with no separator, so the RVol and EROA lines run
        // together.
        Assert.Equal("RVol = 45.24mLEROA = 0.3cm2", page.Find("#box04_btn01_output").TextContent);
        Assert.Contains("pisa-calculator moderate-tr-state-III severe-tr-state", page.Find("#ar-severity-algo svg").GetAttribute("class"));

        // Stroke volume: LVOT 0.785·2²·20 = 62.8 mL, mitral 0.785·3²·4 = 28.26 mL; RVol 34.54 (Grade II), RF 34.54/62.8 = 55% (severe).
        TypeInto(page, "#arSeverityStrokeDialogModal input", "2", "20", "3", "4");
        page.Find("#arSeverityStrokeDialogModal button.modal-save").Click();
        Assert.Equal("RVol = 34.54mLRF = 55%", page.Find("#box04_btn02_output").TextContent);
        // RF 55% is above 50% and so severe, even though RVol 34.54 alone is Grade II.
        Assert.Contains("stroke-calculator moderate-tr-state-II severe-tr-state", page.Find("#ar-severity-algo svg").GetAttribute("class"));

        // The dialog's values are kept for the next visit.
        Assert.Equal(2, (await StoredUserDetails()).LVOTDiameter);
        // Both diameters typed into the stroke dialog are kept, LVOT 2 and mitral 3.
        Assert.Equal(3, (await StoredUserDetails()).MitralDiameter);
    }

    [Fact]
    public void LowFlowLowGradientOpensItsModalAndLinksOn()
    {
        var page = Render<AorticStenosisCalculator>();
        // The female radio is chosen first, and only seven values are typed, so the heart rate
        // stays empty.
        page.Find("#rbFemale").Click();
        Type(page, "1.8", "2.0", "18", "0.8", "3.5", "30", "80");

        // ratio 0.8/3.5 = 0.23; AVA 0.785·4·0.23 = 0.72 (<1) with mean 30 (<40); SVI 0.785·4·18/1.8 = 31.4 (<35: low-flow table)
        Assert.DoesNotContain("hidden", page.Find(".custom-algo-box").ClassName);
        page.Find(".custom-algo-box .custom-algo-button").Click();
        Assert.Contains(JSInterop.Invocations, x => x.Identifier == "showModal" && (string)x.Arguments[0] == "lowflowgradient");
        // Among the .bsa-normal-flow labels, exactly one mentions Low Flow, and its parent is
        // shown.
        Assert.DoesNotContain("hidden", page.FindAll(".bsa-normal-flow").Single(x => x.TextContent.Contains("Low Flow")).ParentElement.ClassName);

        page.FindAll(".custom-algo-button").Single(x => x.TextContent.Contains("criteria")).Click();
        // The criteria button leads to the criteria page's route.
        Assert.EndsWith("/aortic-criteria-severe-as", Services.GetRequiredService<NavigationManager>().Uri);

        // Clearing an input takes the prompt and AVA by Vmax away with the other results.
        page.FindAll("input.form-control")[6].Input("");
        Assert.Contains("hidden", page.Find(".custom-algo-box").ClassName);
        Assert.Contains("AVA by Vmax (cm2)|", Results(page));
    }

    [Fact]
    public void OutOfRangeValueWarnsAndEmptyFieldLeavesNoResult()
    {
        var page = Render<StrokeVolumeIndexandCardicOutput>();
        // 6 cm is beyond the LVOT limit of 5 cm and 250 beyond the heart rate limit of 200 bpm.
        Type(page, "1.8", "6", "20", "250");

        // LVOT diameter 6 (> 5 cm) and heart rate 250 (> 200 bpm) warn, and still compute.
        Assert.Equal(2, page.FindAll(".wronginput").Count);
        Assert.StartsWith("Stroke Volume (mL) 565.2|", Results(page)); // 0.785·6²·20

        // Clearing the third input ("20") empties every result cell. The two warnings stay,
        // because the out-of-range values are still in their fields.
        page.FindAll("input.form-control")[2].Input("");
        Assert.All(page.FindAll(".result-row .html-reset"), r => Assert.Equal("", r.TextContent.Trim()));
        Assert.Equal(2, page.FindAll(".wronginput").Count);
    }

    [Fact]
    public async Task BsaCarriesOverToTheNextPageAndResetClearsIt()
    {
        var first = Render<AorticStenosisCalculator>();
        // The BSA is only typed, never saved by a button, yet the next page rendered in this test
        // shows it.
        first.FindAll("input.form-control")[0].Input("1.9");

        var next = Render<AVARatioVMax>();
        Assert.Equal("1.9", next.FindAll("input.form-control")[0].GetAttribute("value"));
        next.FindAll("input.form-control")[1].Input("2.0");

        // The reset runs on the renderer's dispatcher, so any render it causes happens there.
        await next.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());
        // The cleared values may appear only after a later render, so the assertion is retried
        // until it holds.
        next.WaitForAssertion(() => Assert.All(next.FindAll("input.form-control"), x => Assert.True(string.IsNullOrEmpty(x.GetAttribute("value")))));
        Assert.Equal(0, (await StoredUserDetails()).BSA);
    }

    [Fact]
    public async Task ResetOnTheAsSeverityPageKeepsTheBsaAnotherPageStored()
    {
        Render<AVARatioVMax>().FindAll("input.form-control")[0].Input("1.82");
        var severity = Render<ASSeverity>();

        // ASSeverity shows only tables; its reset leaves the BSA that AVARatioVMax stored
        // untouched.
        await severity.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());

        Assert.Equal(1.82, (await StoredUserDetails()).BSA);
    }

    [Fact]
    public void ArSeverityGradesRvolBetween59And60AndRfBetween49And50()
    {
        var page = Render<ARSeverity>();

        // LVOT 0.785·2²·38 = 119.32 mL, mitral 0.785·3²·8.47 = 59.84 mL; RVol 59.48 and RF 59.48/119.32 = 49.85%:
        // "RVol 45-59 OR RF 40-49%" (Grade III), not yet "RVol ≥60 OR RF ≥50%".
        TypeInto(page, "#arSeverityStrokeDialogModal input", "2", "38", "3", "8.47");
        page.Find("#arSeverityStrokeDialogModal button.modal-save").Click();

        // Two decimals are shown, so 59.48 and 49.85 both stay below the next grade's bound of 60
        // and 50.
        Assert.Equal("RVol = 59.48mLRF = 49.85%", page.Find("#box04_btn02_output").TextContent);
        var state = page.Find("#ar-severity-algo svg").GetAttribute("class");
        Assert.Contains("stroke-calculator moderate-tr-state-III", state);
        // RF 49.85 would round to 50, so the missing severe class shows the page does not grade on
        // the whole-number RF.
        Assert.DoesNotContain("severe-tr-state", state);
    }
}
