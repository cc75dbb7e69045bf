/*
 * Exercises the mitral, tricuspid and pulmonic pages. These are the MR and TR PISA calculators,
 * the pulmonic regurgitant-volume page, static grading tables, and the TR and PR severity
 * algorithms. The algorithms tally select answers into a normal, mild, moderate, severe or
 * conflicting state shown as classes on an SVG, and a conflict opens a modal through JS interop.
 * Helpers type into inputs in document order, fire both input and change events on selects, and
 * collect every result value and range in page order. Dialog tests also check that inputs are
 * saved to the stored user details and refilled when the page is rendered again.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Pages.Calculations.MitralValve;
using SharedPages.Pages.Calculations.PV;
using SharedPages.Pages.Calculations.TV;

namespace SharedPages.Tests;

public class MitralTricuspidPulmonicTests : PageTestContext
{
    /// <summary>
    /// Types into the first values.Length elements matched by the selector, in document order.
    /// </summary>
    private static void Type<T>(IRenderedComponent<T> page, string inputs, params string[] values) where T : IComponent
    {
        for (var i = 0; i < values.Length; i++)
        {
            // The elements are re-queried on every step, so each input goes to the current markup
            // after the previous one re-rendered the page.
            page.FindAll(inputs)[i].Input(values[i]);
        }
    }

    // A select binds on input and grades on change, as the browser raises them.
    private static void Choose<T>(IRenderedComponent<T> page, int index, string value) where T : IComponent
    {
        page.FindAll("select")[index].Input(value);
        // The select is looked up again for the change event, because the input event may already
        // have re-rendered it.
        page.FindAll("select")[index].Change(value);
    }

    /// <summary>
    /// Because values and ranges come in document order, each result contributes its number
    /// followed by its grade.
    /// </summary>
    private static string[] Results<T>(IRenderedComponent<T> page) where T : IComponent =>
        page.FindAll(".result-value, .result-range").Select(x => x.TextContent).ToArray();

    // EROA = 2π·r²·Va / Vmax rounded to 0.01; RVol = rounded EROA · VTI rounded to 1 mL.
    [Theory]
    [InlineData("0.9", "40", "500", "120", "0.41", "Severe MR(Grade IV)", "49", "Moderate MR(Grade III)")] // 2π·0.81·40/500 = 0.407; 0.41·120 = 49.2
    [InlineData("0.5", "40", "500", "100", "0.13", "Mild MR(Grade I)", "13", "Mild MR(Grade I)")]         // 20π/500 = 0.126; 0.13·100 = 13
    [InlineData("0.5", "40", "250", "140", "0.25", "Moderate MR(Grade II)", "35", "Moderate MR(Grade II)")] // 20π/250 = 0.251; 0.25·140 = 35
    [InlineData("0.5", "40", "200", "160", "0.31", "Moderate MR(Grade III)", "50", "Moderate MR(Grade III)")] // 20π/200 = 0.314; 0.31·160 = 49.6
    public void MrEroaRvolPisaGradesEachBand(string r, string va, string vmax, string vti, string eroa, string eroaGrade, string rvol, string rvolGrade)
    {
        var page = Render<MRERORVolPISAMethod>();
        // The four inputs are radius, aliasing velocity, peak velocity and VTI, as in the formula
        // above.
        Type(page, "input", r, va, vmax, vti);

        // The two grades can differ, as in the first row, where EROA reads severe but RVol reads
        // moderate.
        Assert.Equal(new[] { eroa, eroaGrade, rvol, rvolGrade }, Results(page));
    }

    [Fact]
    public void MrPisaWarnsOutOfRangeAndAnEmptyFieldClearsTheResult()
    {
        var page = Render<MRERORVolPISAMethod>();
        Type(page, "input", "0.9", "5", "500", "120"); // aliasing velocity range is 10-50 cm/s
        Assert.Single(page.FindAll(".wronginput"));
        Assert.Equal("0.05", Results(page)[0]); // 2π·0.81·5/500 = 0.051: still computed

        // Clearing the aliasing velocity removes its warning and blanks every result, not only the
        // EROA.
        page.FindAll("input")[1].Input("");
        Assert.Empty(page.FindAll(".wronginput"));
        Assert.All(Results(page), x => Assert.Equal("", x));
    }

    // Same PISA formulas with TR bands: RVol <30 mild, 30-44 moderate, ≥45 severe; EROA <0.2, 0.2-0.4, >0.4.
    [Theory]
    [InlineData("0.5", "30", "300", "120", "0.16", "Mild TR", "19", "Mild TR")]           // 2π·0.25·30/300 = 0.157; 0.16·120 = 19.2
    [InlineData("0.6", "30", "300", "160", "0.23", "Moderate TR", "37", "Moderate TR")]   // 2π·0.36·30/300 = 0.226; 0.23·160 = 36.8
    [InlineData("0.9", "30", "250", "100", "0.61", "Severe TR", "61", "Severe TR")]       // 2π·0.81·30/250 = 0.611; 0.61·100 = 61
    public void TrEroaRvolPisaGradesEachBand(string r, string va, string vmax, string vti, string eroa, string eroaGrade, string rvol, string rvolGrade)
    {
        var page = Render<TREroaPisaMethod>();
        // The TR page takes the same four inputs in the same order as the MR page.
        Type(page, "input", r, va, vmax, vti);

        Assert.Equal(new[] { eroa, eroaGrade, rvol, rvolGrade }, Results(page));
    }

    [Fact]
    public void PulmonicRvolRfByDopplerComputesAndResetClearsWarnings()
    {
        var page = Render<PulmonicInsufficiencyRegurgitantVolume>();
        // RVOT flow 25·0.785·2.4² = 113.04, LVOT flow 20·0.785·2² = 62.8: RVol 50.24, RF 100·50.24/113.04 = 44.4
        Type(page, "input", "2.4", "25", "2.0", "20");
        // RF is shown rounded to 44 and graded, while RVol keeps two decimals and has no grade of
        // its own.
        Assert.Equal(new[] { "44", "Severe PR", "50.24" }, Results(page));

        page.FindAll("input")[0].Input("6"); // RVOT diameter range is 1-5 cm
        Assert.Single(page.FindAll(".wronginput"));
        page.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());

        // Reset clears the range warning as well as the values and the results.
        Assert.Empty(page.FindAll(".wronginput"));
        Assert.All(page.FindAll("input"), x => Assert.Equal("", x.GetAttribute("value") ?? ""));
        Assert.All(Results(page), x => Assert.Equal("", x));
    }

    [Theory]
    [InlineData(typeof(MitralStenosisSeverity), "≥150")]
    [InlineData(typeof(TricuspidStenosis), "≥190 ms")]
    [InlineData(typeof(Gradingofpulmonarystenosis), "36-64")]
    public void TablePagesRenderTheirTable(Type page, string cell)
    {
        // DynamicComponent renders the type passed as a parameter, so one body serves the three
        // table pages.
        var cut = Render<DynamicComponent>(p => p.Add(x => x.Type, page));

        // A cell has to match exactly after trimming, not merely contain the text.
        Assert.Contains(cut.FindAll("td"), x => x.TextContent.Trim() == cell);
    }

    // TR: >3 of the 7 mild (or severe) answers grades mild (or severe); equal tallies of 3+ conflict.
    [Theory]
    [InlineData("mild-state", "<=0.3cm", "Small", "<0.4 cm", "Faint or incomplete")]
    [InlineData("severe-state", ">=0.7cm", "Large", ">0.9", "Dense, triangular jet")]
    [InlineData("moderate-state", ">=0.7cm", "Large", ">0.9", "Other")]
    public void TrSeverityAnswersLeadToTheGrade(string state, params string[] answers)
    {
        // Answers go to selects 0 upward in order; in the third row, three severe answers and one
        // other are not more than three, so the grade is moderate.
        var page = Render<TRSeverity>();
        for (var i = 0; i < answers.Length; i++)
        {
            Choose(page, i, answers[i]);
        }

        // The trailing space makes the state the first class of several on the SVG.
        Assert.StartsWith(state + " ", page.Find("#tr-severity-algo-svg svg").GetAttribute("class"));
    }

    [Fact]
    public void TrSeverityConflictOpensItsModal()
    {
        var page = Render<TRSeverity>();
        Choose(page, 0, "<=0.3cm"); Choose(page, 1, "Small"); Choose(page, 2, "<0.4 cm");          // 3 mild
        Choose(page, 3, "Dense, triangular jet"); Choose(page, 6, "Present"); Choose(page, 7, "Systolic flow reversal"); // 3 severe

        Assert.StartsWith("both-mild-severe", page.Find("#tr-severity-algo-svg svg").GetAttribute("class"));
        // Loose JS interop still records the showModal call, whose first argument is the dialog's
        // element id.
        Assert.Equal("trConflictModal", JSInterop.VerifyInvoke("showModal").Arguments[0]);
    }

    [Fact]
    public async Task TrSeverityPisaDialogComputesSavesAndRestoresItsInputs()
    {
        var page = Render<TRSeverity>();
        Choose(page, 0, "<=0.3cm"); Choose(page, 1, "Large"); // 1 mild, 1 severe: quantify
        // The PISA dialog takes radius, aliasing velocity, peak velocity and VTI in that order.
        Type(page, "#arEroPISASeverityModal input", "0.8", "30", "250", "90");
        page.Find("#arEroPISASeverityModal button.modal-save").Click();

        // EROA 2π·0.64·30/250 = 0.483 -> 0.48; RVol 0.4825·90 = 43.43 (unrounded EROA)
        Assert.Equal("RVol = 43.43mLEROA = 0.48cm2", page.Find("#box04_btn01_output").TextContent);
        // The VTI from the dialog is stored in the user details as TR_PISAVTI.
        Assert.Equal(90d, (await StoredUserDetails()).TR_PISAVTI);

        // A fresh render refills the dialog's inputs from the stored details.
        var reopened = Render<TRSeverity>();
        Assert.Equal("0.8", reopened.FindAll("#arEroPISASeverityModal input")[0].GetAttribute("value"));
    }

    // PR: 3+ of 4 mild answers grades mild, 3+ of 5 severe grades severe; 3 and 3 conflict.
    [Theory]
    [InlineData("mild-state", 0, "Thin, narrow origin", 2, "faint or incomplete", 3, "Slow deceleration time")]
    [InlineData("severe-state", 1, ">=70%", 2, "Dense, early termination", 3, "<100ms")]
    [InlineData("normal-state", 0, "Thin, narrow origin", 5, "Present", 4, "Normal")]
    public void PrSeverityAnswersLeadToTheGrade(string state, int a, string av, int b, string bv, int c, string cv)
    {
        var page = Render<PRSeverity>();
        // Each pair is a select index and its answer; the third row has only one mild answer,
        // short of the three needed, and ends normal.
        Choose(page, a, av); Choose(page, b, bv); Choose(page, c, cv);

        Assert.StartsWith(state + " ", page.Find("#pr-severity-algo svg").GetAttribute("class"));
    }

    [Fact]
    public void PrSeverityConflictOpensItsModal()
    {
        var page = Render<PRSeverity>();
        Choose(page, 0, "Thin, narrow origin"); Choose(page, 2, "faint or incomplete"); Choose(page, 3, "Slow deceleration time");
        Choose(page, 1, ">=70%"); Choose(page, 4, "Enlarged RV with normal function"); Choose(page, 5, "Present");

        Assert.StartsWith("both-mild-severe", page.Find("#pr-severity-algo svg").GetAttribute("class"));
        // As with TR, the conflict opens its own dialog by id through showModal.
        Assert.Equal("prConflictModal", JSInterop.VerifyInvoke("showModal").Arguments[0]);
    }

    [Fact]
    public async Task PrSeverityRfDialogComputesAndSavesItsInputs()
    {
        var page = Render<PRSeverity>();
        Choose(page, 0, "Thin, narrow origin");
        // RVOT flow 20·0.785·2.5² = 98.125, LVOT flow 20·0.785·2² = 62.8: RF 35.325/98.125 = 36%
        Type(page, "#prFractionCalculatorModal input", "2.5", "20", "2.0", "20");
        page.Find("#prFractionCalculatorModal button.modal-save").Click();

        // RF is shown rounded to a whole percent.
        Assert.Equal("RF = 36%", page.Find("#box04_btn01_output").TextContent.Trim());
        // The 36% RF adds moderate-case to the chart's classes.
        Assert.Contains("moderate-case", page.Find("#pr-severity-algo svg").GetAttribute("class"));
        // Saving the dialog stores the RVOT diameter among the user details.
        Assert.Equal(2.5, (await StoredUserDetails()).PR_RVOTDiameter);
    }

    [Fact]
    public void PrSeverityWithTheAnswerTakenBackLeavesTheChartBlank()
    {
        var page = Render<PRSeverity>();
        Choose(page, 0, "Thin, narrow origin");
        // Choosing the empty option takes the earlier answer back.
        Choose(page, 0, "");

        // Without any answer no state class remains on the chart, and the quantify button carries
        // only clickDisable.
        Assert.DoesNotContain("state", page.Find("#pr-severity-algo svg").GetAttribute("class"));
        Assert.Equal("clickDisable", page.Find("#box04_btn01-2").GetAttribute("class"));
    }
}
