using System.Globalization;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Pages.Calculations.ProstheticValve;

namespace SharedPages.Tests;

/// <summary>Prosthetic aortic, tricuspid and pulmonic pages as a user uses them.</summary>
public class ProstheticAorticPageTests : PageTestContext
{
    public ProstheticAorticPageTests()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    private static void Type<T>(IRenderedComponent<T> cut, string css, params string[] values) where T : IComponent
    {
        for (var i = 0; i < values.Length; i++)
        {
            if (values[i] != null) cut.FindAll(css)[i].Input(values[i]);
        }
    }

    // ---- one test per page ----

    [Theory]
    [InlineData(typeof(ProstheticAroticValveFunction), "Doppler parameters for prosthetic aortic valve function", "Rounded, symmetric")]
    [InlineData(typeof(ProstheticTricuspidValveDysfunction), "Doppler parameters suggestive of prosthetic TV stenosis", "≥3.3")]
    [InlineData(typeof(ProstheticPVD), "Parameters for prosthetic pulmonary valve stenosis", "Laminar flow")]
    [InlineData(typeof(ProstheticPulmonaryValveRegurgitation), "Prosthetic pulmonary valve regurgitation", "Abnormal or valve dehiscence")]
    public void TablePageRendersItsTable(Type page, string title, string cell)
    {
        var cut = Render(b => { b.OpenComponent(0, page); b.CloseComponent(); });

        Assert.Contains(title, cut.Markup);
        Assert.NotEmpty(cut.FindAll("table td"));
        Assert.Contains(cell, cut.Markup);
    }

    [Fact]
    public void JetVelocityAlgorithmGradesAndItsEoaDialogTakesTheVtis()
    {
        var cut = Render<AlgorithmForIntegrationMultipleParameters>();
        // AT 90 ms, ET 300 ms, LVOT VTI 22 cm, AV VTI 70 cm.
        Type(cut, "#lv-form input", "90", "300", "22", "70");

        // AT/ET = 90/300 = 0.30; DVI = 22/70 = 0.314 -> 0.31; early peak with DVI >= 0.30 -> Normal AVR.
        Assert.Contains("AT/ET = 0.3", cut.Markup);
        Assert.Contains("DVI = 0.31", cut.Markup);
        Assert.Contains("Normal AVR", cut.Find("#diagnosis_text01").TextContent);
        Assert.Contains("early-case mild-case", cut.Find("#ilitial-integration-algo svg").GetAttribute("class"));

        // The EOA dialog got both VTIs; BSA 1.8, BMI < 30, LVOT 2 cm:
        // EOA = 0.785 * 2^2 * 22/70 = 0.987 -> 0.99; index = 0.987 / 1.8 = 0.548 -> 0.55 <= 0.65 -> severe mismatch.
        var modal = "#integrationMultipleSeverityModal";
        Assert.Equal("22", cut.FindAll(modal + " input")[1].GetAttribute("value"));
        Type(cut, modal + " input", "1.8");
        cut.Find(modal + " select").Input("30");
        cut.Find(modal + " select").Change("30");
        cut.FindAll(modal + " input")[3].Input("2");

        var result = cut.Find(modal).TextContent;
        Assert.Contains("0.99", result);
        Assert.Contains("0.55", result);
        Assert.Contains("Severe patient-prosthesis mismatch", result);
    }

    [Fact]
    public void EoaPageComputesIndexedEoa()
    {
        var cut = Render<EOAandEOAIndex>();
        // BSA 1.8 m2, LVOT VTI 20 cm, AV VTI 50 cm, BMI < 30, LVOT diameter 2 cm.
        Type(cut, "input", "1.8", "20", "50");
        cut.Find("select").Input("30");
        cut.Find("select").Change("30");
        cut.FindAll("input")[3].Input("2");

        // EOA = 0.785 * 4 * 20/50 = 1.256 -> 1.26; index = 1.256 / 1.8 = 0.698 -> 0.7; 0.65 < 0.698 <= 0.85 -> moderate.
        Assert.Contains("1.26", cut.Find(".result-value-only").TextContent);
        Assert.Equal("0.7", cut.Find(".result-value").TextContent);
        Assert.Equal("Moderate patient-prosthesis mismatch", cut.Find(".result-range").TextContent);

        // The BSA dialog's RESET takes the index and its grade away with the BSA.
        cut.Find("#calculateBsaModal .modal-reset").Click();
        Assert.Equal("", cut.Find(".result-value").TextContent);
        Assert.Equal("", cut.Find(".result-range").TextContent);
    }

    [Fact]
    public void ArAfterTavrGradesThenMethodTwoQuantifies()
    {
        var cut = Render<AorticRegurgitationAfterTAVR>();
        // One mild (VC width <= 0.3 cm) and one severe (large flow convergence) criterion: discordance.
        cut.FindAll("#ar-severity-form select")[0].Change("≤0.3cm");
        cut.FindAll("#ar-severity-form select")[3].Change("Large");
        Assert.Contains("normal-case", cut.Find("#Aortic-Regurgitation-algo svg").GetAttribute("class"));

        // LV EDV 280 mL, ESV 80 mL, RVOT 3 cm, RVOT VTI 18 cm:
        // Rvol = (280 - 80) - 0.785 * 9 * 18 = 200 - 127.17 = 72.83 -> 73 mL; RF = 73 / 200 = 36.5 -> 37 %.
        Type(cut, "#VolumetricLvRvotModal input", "280", "80", "3", "18");
        cut.Find("#VolumetricLvRvotModal button.modal-save").Click();

        cut.WaitForAssertion(() => Assert.Contains("Rvol = 73mL", cut.Find("#box04_btn02_output").TextContent));
        Assert.Contains("RF = 37%", cut.Find("#box04_btn02_output").TextContent);
        // Rvol >= 60 mL with RF 30-49 %: the moderate and severe boxes.
        Assert.Contains("box-c box-b result-c result-b", cut.Find("#Aortic-Regurgitation-algo svg").GetAttribute("class"));
    }

    // ---- rules the pages rest on ----

    [Theory]
    // LVOT 2 cm, LVOT VTI 20 cm, AV VTI 40 cm: EOA = 0.785 * 4 * 0.5 = 1.57 cm2; index = 1.57 / BSA.
    [InlineData("2.5", "30", "Severe patient-prosthesis mismatch")]   // 0.628 <= 0.65
    [InlineData("2", "30", "Moderate patient-prosthesis mismatch")]   // 0.785 in (0.65, 0.85]
    [InlineData("1.57", "30", "Normal")]                               // 1.0 > 0.85
    [InlineData("3.14", "31", "Severe patient-prosthesis mismatch")]  // 0.5 <= 0.55
    [InlineData("2.5", "31", "Moderate patient-prosthesis mismatch")] // 0.628 in (0.55, 0.70]
    [InlineData("2", "31", "Normal")]                                  // 0.785 > 0.70
    [InlineData("2", "", "For diagnosis based on indexed EOA, please provide the patient’s BMI")]
    public void PatientProsthesisMismatchCutOffsFollowTheBmiGroup(string bsa, string bmi, string grade)
    {
        var cut = Render<EOAandEOAIndex>();
        Type(cut, "input", bsa, "20", "40", "2");
        cut.Find("select").Input(bmi);
        cut.Find("select").Change(bmi);

        Assert.Equal(grade, cut.Find(".result-range").TextContent);
    }

    [Fact]
    public void EoaResultStaysEmptyUntilEveryInputIsGiven()
    {
        var cut = Render<EOAandEOAIndex>();
        Type(cut, "input", "1.8", "20", "50");

        Assert.Equal("", cut.Find(".result-value").TextContent);
        Assert.Equal("", cut.Find(".result-value-only").TextContent);
    }

    [Theory]
    // AT/ET = 120/300 = 0.40 (late peak); DVI = 22/100 = 0.22 < 0.25.
    [InlineData("120", "300", "100", "Stenosis*")]
    // Late peak with DVI = 22/70 = 0.31 >= 0.30 contradicts itself.
    [InlineData("120", "300", "70", "Because of the discrepancy of findings")]
    // No ET: AT 90 alone is early; DVI = 22/85 = 0.259 -> 0.26 in 0.25-0.29.
    [InlineData("90", null, "85", "Possible Stenosis*")]
    public void JetVelocityAlgorithmBranches(string at, string et, string avVti, string assessment)
    {
        var cut = Render<AlgorithmForIntegrationMultipleParameters>();
        Type(cut, "#lv-form input", at, et, "22", avVti);

        Assert.StartsWith(assessment, cut.Find("#diagnosis_text01").TextContent);
    }

    [Fact]
    public void JetVelocityAlgorithmDropsAnAssessmentThatNoLongerApplies()
    {
        // AT 120 ms, AT/ET = 120/400 = 0.30; DVI = 22/80 = 0.28: May be abnormal.
        var cut = Render<AlgorithmForIntegrationMultipleParameters>();
        Type(cut, "#lv-form input", "120", "400", "22", "80");
        Assert.StartsWith("May be abnormal", cut.Find("#diagnosis_text01").TextContent);

        // DVI = 22/70 = 0.31: this contour has no grade for a DVI >= 0.30.
        Type(cut, "#lv-form input", null, null, null, "70");
        Assert.Equal("", cut.Find("#diagnosis_text01").TextContent.Trim());
        Assert.DoesNotContain("late-case", cut.Find("#ilitial-integration-algo svg").GetAttribute("class"));
    }

    [Theory]
    [InlineData(new[] { "≤0.3cm", "<0.10cm", "<10%", "Large", "<200", "Prominent" }, "both-mild-severe", true)]
    [InlineData(new[] { ">=0.6cm", ">=0.30cm", "30", "Large", "", "" }, "severe-case", false)]
    [InlineData(new[] { "≤0.3cm", "<0.10cm", "<10%", "Small or none", "", "" }, "mild-case", false)]
    public void ArAfterTavrCountsCriteriaAndOpensTheConflictModal(string[] answers, string state, bool conflict)
    {
        var cut = Render<AorticRegurgitationAfterTAVR>();
        for (var i = 0; i < answers.Length; i++)
        {
            cut.FindAll("#ar-severity-form select")[i].Change(answers[i]);
        }

        Assert.StartsWith(state, cut.Find("#Aortic-Regurgitation-algo svg").GetAttribute("class"));
        Assert.Equal(conflict, JSInterop.Invocations.Any(x => x.Identifier == "showModal" && (string)x.Arguments[0] == "prostheticConflictModal"));
    }

    [Fact]
    public void ArAfterTavrMitralMethodReplacesTheLvotRvotMarks()
    {
        var cut = Render<AorticRegurgitationAfterTAVR>();
        cut.FindAll("#ar-severity-form select")[0].Change("≤0.3cm");
        // Method 1, LVOT 2.2 cm / VTI 20 cm, RVOT 2.4 cm / VTI 12 cm: SV 75.99 and 54.26 mL,
        // Rvol = 21.73 -> 22 mL, RF = 22 / 75.99 = 29 % -> mild boxes.
        Type(cut, "#Lvot-RvotModal input", "2.2", "20", "2.4", "12");
        cut.Find("#Lvot-RvotModal button.modal-save").Click();
        cut.WaitForAssertion(() => Assert.Contains("box-a result-a", cut.Find("#Aortic-Regurgitation-algo svg").GetAttribute("class")));

        // Method 3, mitral annulus 2 cm / VTI 10 cm: mitral SV = 0.785 * 4 * 10 = 31.4 mL,
        // Rvol = 75.99 - 31.4 = 44.6 -> 45 mL, RF = 45 / 75.99 = 59 % -> moderate and severe boxes only.
        Type(cut, "#MitralLvotModal input", "2", "10", "2.2", "20");
        cut.Find("#MitralLvotModal button.modal-save").Click();

        cut.WaitForAssertion(() => Assert.Contains("Rvol = 45mL", cut.Find("#box04_btn03_output").TextContent));
        var state = cut.Find("#Aortic-Regurgitation-algo svg").GetAttribute("class");
        Assert.Contains("box-c box-b result-c result-b", state);
        Assert.DoesNotContain("box-a", state);
    }

    [Fact]
    public async Task BsaFromTheDialogCarriesOverToTheJetVelocityAlgorithm()
    {
        var cut = Render<EOAandEOAIndex>();
        cut.Find("i.input-calc-icon").Click();
        // 170 cm, 70 kg: sqrt(170 * 70 / 3600) = sqrt(3.306) = 1.818 -> 1.82 m2.
        Type(cut, "#calculateBsaModal input", "170", "70");
        cut.Find("#calculateBsaModal button.modal-save").Click();

        cut.WaitForAssertion(() => Assert.Equal("1.82", cut.Find("input").GetAttribute("value")));
        Assert.Equal(1.82, (await StoredUserDetails()).BSA);
        var algorithm = Render<AlgorithmForIntegrationMultipleParameters>();
        algorithm.WaitForAssertion(() => Assert.Equal("1.82", algorithm.Find("#integrationMultipleSeverityModal input").GetAttribute("value")));
    }

    [Fact]
    public void ArAfterTavrBandEdgesFollowTheDiagram()
    {
        var tavr = Render<AorticRegurgitationAfterTAVR>();
        // Method 1, LVOT 2 cm / VTI 40 cm, RVOT 2 cm / VTI 21 cm: 125.6 - 65.94 = 59.66 -> Rvol 60 mL, RF 60 / 125.6 = 48 %:
        // "Rvol ≥60mL" severe and "RF 30-49%" moderate.
        Type(tavr, "#Lvot-RvotModal input", "2", "40", "2", "21");
        tavr.Find("#Lvot-RvotModal button.modal-save").Click();
        tavr.WaitForAssertion(() => Assert.Contains("box-c box-b result-c result-b", tavr.Find("#Aortic-Regurgitation-algo svg").GetAttribute("class")));

        // Method 2, EDV 100 mL, ESV 50 mL, RVOT 2 cm / VTI 8 cm: 50 - 25.12 = 24.88 -> Rvol 25 mL, RF 25 / 50 = 50 %:
        // "Rvol <30mL" mild and "RF ≥ 50%" severe.
        Type(tavr, "#VolumetricLvRvotModal input", "100", "50", "2", "8");
        tavr.Find("#VolumetricLvRvotModal button.modal-save").Click();
        tavr.WaitForAssertion(() => Assert.Contains("box-a box-c result-a result-c", tavr.Find("#Aortic-Regurgitation-algo svg").GetAttribute("class")));
    }

    [Fact]
    public async Task JetVelocityAlgorithmResetClearsTheWholeAssessment()
    {
        // AT/ET = 90/300 = 0.30, early peak; DVI = 22/80 = 0.275 -> 0.28: Possible Stenosis, down to its last line.
        var ajv = Render<AlgorithmForIntegrationMultipleParameters>();
        Type(ajv, "#lv-form input", "90", "300", "22", "80");
        Assert.Contains("Underestimation of jet Doppler velocity", ajv.Find("#diagnosis_text01").TextContent);
        await ajv.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());
        ajv.WaitForAssertion(() => Assert.Equal("", ajv.Find("#diagnosis_text01").TextContent.Trim()));
    }
}
