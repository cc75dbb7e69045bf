using Bunit;
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Data;
using SharedPages.Pages.Calculations.ProstheticValve;

namespace SharedPages.Tests;

public class ProstheticMitralPageTests : PageTestContext
{
    private static void Type(IRenderedComponent<EoaMv> cut, int input, string text) => cut.FindAll("input")[input].Input(text);

    private static void Choose<T>(IRenderedComponent<T> cut, int select, string value) where T : IComponent
    {
        cut.FindAll("select")[select].Input(value);
        cut.FindAll("select")[select].Change(value);
    }

    private static void Fill<T>(IRenderedComponent<T> cut, string modal, params string[] values) where T : IComponent
    {
        for (var i = 0; i < values.Length; i++) cut.FindAll(modal + " input")[i].Input(values[i]);
    }

    private static string SvgClass<T>(IRenderedComponent<T> cut, string container) where T : IComponent
        => cut.Find(container + " svg").GetAttribute("class");

    // ---- one test per page ----

    [Fact]
    public void DysfunctionTableShowsTheDopplerCutOffs()
    {
        var cut = Render<ProstheticMitralValveDysfunction>();

        Assert.Contains("Doppler parameters for prosthetic mitral valve function", cut.Markup);
        Assert.Contains("130-200", cut.Markup); // PHT, possible stenosis
        Assert.Contains("2.2-2.5", cut.Markup); // VTI ratio, possible stenosis
    }

    [Fact]
    public void RegurgitationTableShowsTheSeverityCriteria()
    {
        var cut = Render<ProstheticMitralValveRegurgitation>();

        Assert.Contains("Echocardiographic criteria for severity of prosthetic mitral valve regurgitation", cut.Markup);
        Assert.Contains("0.20-0.39", cut.Markup); // EROA, moderate
        Assert.Contains("Systolic flow reversal", cut.Markup);
    }

    [Fact]
    public void EoaMvGivesEoaAndGradedIndex()
    {
        var cut = Render<EoaMv>();
        Type(cut, 0, "1.8"); // BSA
        Type(cut, 1, "20");  // LVOT VTI
        Type(cut, 2, "40");  // MV VTI
        Type(cut, 3, "2");   // LVOT diameter
        Choose(cut, 0, "30"); // BMI < 30

        // EOA = 0.785 * 2² * 20/40 = 1.57 -> 1.6; index = 1.57 / 1.8 = 0.872 -> 0.87, <= 0.9: severe
        var rows = cut.FindAll(".result-row");
        Assert.Contains("1.6", rows[1].TextContent);
        Assert.Equal("0.87", cut.Find(".result-value").TextContent);
        Assert.Equal("Severe patient-prosthesis mismatch", cut.Find(".result-range").TextContent);
    }

    [Theory]
    [InlineData("46", "2.3", "Possible Stenosis")]            // 46/20 = 2.3
    [InlineData("40", "2", "Normal")]                          // 40/20 = 2.0 < 2.2
    [InlineData("50.8", "2.5", "Possible Stenosis")]          // 2.54 rounds to 2.5, graded on the rounded value
    [InlineData("52", "2.6", "Suggests Significant stenosis")] // 2.6 > 2.5
    public void VtiRatioIsGradedOnItsRoundedValue(string mitralVti, string ratio, string grade)
    {
        var cut = Render<VtiPrmv>();
        cut.FindAll("input")[0].Input("20"); // LVOT VTI
        cut.FindAll("input")[1].Input(mitralVti);

        Assert.Equal(ratio, cut.Find(".result-value").TextContent);
        Assert.Equal(grade, cut.Find(".result-range").TextContent);
    }

    [Fact]
    public async Task MrAfterMvrGradesSevereQuantifiesByVolumesAndResets()
    {
        var cut = Render<MRMVRSeverity>();
        Choose(cut, 0, "Large");   // central jet
        Choose(cut, 1, ">=0.7cm"); // vena contracta width
        Choose(cut, 2, ">0.7cm");  // vena contracta area
        Choose(cut, 3, ">=1");     // PISA radius
        Assert.Equal("severe-case severe-result-show", SvgClass(cut, "#mr-severity-mvr-algo-svg").Trim());

        // Volumetric: RVol = 150 - 50 - 0.785 * 2² * 20 = 37.2 -> 37 mL; RF = 37.2 / 100 = 37 %: moderate band
        cut.Find("rect#box04_btn01").Click();
        Fill(cut, "#mrVolumetricModal", "150", "50", "2", "20");
        cut.Find("#mrVolumetricModal .modal-save").Click();

        Assert.Contains("RVol = 37mL", cut.Find("#box04_btn01_text02").TextContent);
        Assert.Contains("RF = 37%", cut.Find("#box04_btn01_text02").TextContent);
        Assert.Contains("result-b moderate-result-show", SvgClass(cut, "#mr-severity-mvr-algo-svg"));
        Assert.Equal(150, (await StoredUserDetails()).MR_Distolic);

        await cut.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());
        cut.WaitForAssertion(() => Assert.Equal("", SvgClass(cut, "#mr-severity-mvr-algo-svg").Trim()));
        Assert.DoesNotContain("RVol =", cut.Find("#box04_btn01_text02").TextContent);
        Assert.True(cut.Find("#mrVolumetricModal .modal-save").HasAttribute("disabled"));
    }

    [Fact]
    public async Task ResidualMrGradesDiscordanceAndQuantifiesByVolumes()
    {
        var cut = Render<ResidualMitralRegurgitation>();
        Choose(cut, 0, "Small, narrow"); // mild
        Choose(cut, 6, "Yes");           // abnormal device: severe
        Assert.StartsWith("normal-state", SvgClass(cut, "#prosthetic-residual-algo"));

        // RVol = (150 - 70) - 0.785 * 15 * 2² = 80 - 47.1 = 32.9 mL; RF = 32.9 / 80 = 41 %: box b
        Fill(cut, "#prostheticFractionCalculatorModal", "150", "70", "2", "15");
        cut.Find("#prostheticFractionCalculatorModal .modal-save").Click();

        cut.WaitForAssertion(() => Assert.Contains("box-b result-boxx", SvgClass(cut, "#prosthetic-residual-algo")));
        var stored = await StoredUserDetails();
        Assert.Equal((150d, 70d, 2d, 15d), (stored.PM_LVDistolic, stored.PM_LVSystolic, stored.PM_LVOTDiameter, stored.PM_LVOTVTI));

        // RVol = 200 - 0.785 * 40 * 2² = 200 - 125.6 = 74.4 mL (>= 60, box c); RF = 74.4 / 200 = 37 % (box b)
        Fill(cut, "#prostheticFractionCalculatorModal", "300", "100", "2", "40");
        cut.Find("#prostheticFractionCalculatorModal .modal-save").Click();
        cut.WaitForAssertion(() => Assert.Contains("box-c box-b result-boxx", SvgClass(cut, "#prosthetic-residual-algo")));

        await cut.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());
        Assert.True(cut.Find("#prostheticFractionCalculatorModal .modal-save").HasAttribute("disabled"));
    }

    // ---- rules the pages rest on ----

    // EOA = 0.785 * 2² * 20/40 = 1.57; index = 1.57 / BSA.
    // BMI < 30 ("30"): <= 0.9 severe, 0.91-1.2 moderate, > 1.2 normal; BMI >= 30 ("31"): <= 0.75, 0.76-1, > 1.
    [Theory]
    [InlineData("1.5", "30", "1.05", "Moderate patient-prosthesis mismatch")] // 1.57/1.5 = 1.047
    [InlineData("1.2", "30", "1.31", "Normal")]                               // 1.57/1.2 = 1.308
    [InlineData("2.2", "31", "0.71", "Severe patient-prosthesis mismatch")]   // 1.57/2.2 = 0.714
    [InlineData("1.8", "31", "0.87", "Moderate patient-prosthesis mismatch")] // 0.872
    [InlineData("1.5", "31", "1.05", "Normal")]                               // 1.047 > 1
    [InlineData("1.73", "30", "0.91", "Moderate patient-prosthesis mismatch")] // 0.9075, graded as shown
    [InlineData("2.08", "31", "0.75", "Severe patient-prosthesis mismatch")]   // 0.7548, graded as shown
    [InlineData("1.5", "", "1.05", "For diagnosis based on indexed EOA, please provide the patient’s BMI")]
    public void PatientProsthesisMismatchCutOffsDependOnBsaAndBmi(string bsa, string bmi, string index, string grade)
    {
        var cut = Render<EoaMv>();
        Type(cut, 0, bsa);
        Type(cut, 1, "20");
        Type(cut, 2, "40");
        Type(cut, 3, "2");
        Choose(cut, 0, bmi);

        Assert.Equal(index, cut.Find(".result-value").TextContent);
        Assert.Equal(grade, cut.Find(".result-range").TextContent);
    }

    [Fact]
    public void EoaWithoutBsaShowsEoaButNoIndexAndNoError()
    {
        var cut = Render<EoaMv>();
        Type(cut, 3, "2");
        Type(cut, 1, "20");
        Type(cut, 2, "40");

        Assert.Contains("1.6", cut.FindAll(".result-row")[1].TextContent);
        Assert.Equal("", cut.Find(".result-value").TextContent);
        Assert.Equal("", cut.Find(".result-range").TextContent);
    }

    [Fact]
    public async Task BsaDialogFillsBsaWhichTheNextVisitReadsBack()
    {
        var cut = Render<EoaMv>();
        cut.Find(".input-calc-icon").Click();
        Type(cut, 4, "170");
        Type(cut, 5, "70");
        cut.Find("#calculateBsaModal .modal-save").Click();

        // sqrt(170 * 70 / 3600) = sqrt(3.306) = 1.818 -> 1.82
        Assert.Equal("1.82", cut.FindAll("input")[0].GetAttribute("value"));
        Assert.Equal(1.82, (await StoredUserDetails()).BSA);
        Assert.Equal("1.82", Render<EoaMv>().FindAll("input")[0].GetAttribute("value"));
    }

    [Fact]
    public void MrAfterMvrWithFourMildAndFourSevereCriteriaOpensTheConflictModal()
    {
        var cut = Render<MRMVRSeverity>();
        Choose(cut, 0, "Small");     // mild
        Choose(cut, 1, "<0.3cm");    // mild
        Choose(cut, 4, "<1");        // mild
        Choose(cut, 5, "yes");       // mild
        Choose(cut, 2, ">0.7cm");    // severe
        Choose(cut, 3, ">=1");       // severe
        Choose(cut, 6, "Present");   // severe
        Choose(cut, 7, "Present");   // severe

        Assert.Equal("mrConflictModal", JSInterop.VerifyInvoke("showModal").Arguments[0]);
        Assert.StartsWith("moderate-case", SvgClass(cut, "#mr-severity-mvr-algo-svg"));
    }

    [Fact]
    public void ResidualMrWithThreeMildAndThreeSevereCriteriaOpensTheConflictModal()
    {
        var cut = Render<ResidualMitralRegurgitation>();
        Choose(cut, 0, "Small, narrow"); // mild
        Choose(cut, 1, "≤0.3cm");        // mild
        Choose(cut, 3, "Yes");           // mild
        Choose(cut, 2, ">=0.4cm");       // severe
        Choose(cut, 6, "Yes");           // severe
        Choose(cut, 7, "Yes");           // severe

        Assert.Equal("prostheticConflictModal", JSInterop.VerifyInvoke("showModal").Arguments[0]);
        Assert.StartsWith("mild-severe-both", SvgClass(cut, "#prosthetic-residual-algo"));
    }

    // EROA = 2π r² Va / Vmax, RVol = EROA * VTI; each band that matches adds its class.
    [Theory]
    [InlineData("0.5", "30", "100", "9", "0.09", "result-a")]  // 2π * 0.25 * 30/500 = 0.094; * 100 = 9.4
    [InlineData("1", "30", "150", "57", "0.38", "result-b")]    // 2π * 1 * 30/500 = 0.377; * 150 = 56.5
    [InlineData("1.2", "40", "150", "109", "0.72", "result-c")] // 2π * 1.44 * 40/500 = 0.724; * 150 = 108.6
    public void MrAfterMvrPisaGivesEroaAndRvolInTheirBand(string radius, string aliasing, string vti, string rvol, string eroa, string band)
    {
        var cut = Render<MRMVRSeverity>();
        Choose(cut, 0, "Large");
        cut.Find("rect#box04_btn02").Click();
        Fill(cut, "#arEroPISASeverityModal", radius, aliasing, "500", vti);
        cut.Find("#arEroPISASeverityModal .modal-save").Click();

        Assert.Contains("RVol = " + rvol + "mL", cut.Find("#box04_btn02_text02").TextContent);
        Assert.Contains("EROA = " + eroa + "cm", cut.Find("#box04_btn02_text02").TextContent);
        Assert.Contains(band, SvgClass(cut, "#mr-severity-mvr-algo-svg"));
    }

    [Fact]
    public async Task ResidualMrRestoresSavedVolumesIntoItsDialog()
    {
        using (var db = await new IndexedDbFactory(LocalStorage).Create<ElleTecDB>("ElleTecDB", 2))
        {
            db.UserDetail.Add(new UserDetails { PM_LVDistolic = 200, PM_LVSystolic = 60, PM_LVOTDiameter = 2, PM_LVOTVTI = 20 });
            await db.SaveChanges();
        }
        var cut = Render<ResidualMitralRegurgitation>();
        Choose(cut, 7, "Yes"); // one severe criterion: quantification is open

        // RVol = 140 - 0.785 * 20 * 4 = 140 - 62.8 = 77.2 mL (>= 60); RF = 77.2 / 140 = 55 % (>= 50): box c
        Assert.Equal("200", cut.FindAll("#prostheticFractionCalculatorModal input")[0].GetAttribute("value"));
        cut.Find("#prostheticFractionCalculatorModal .modal-save").Click();
        cut.WaitForAssertion(() => Assert.Contains("box-c result-boxx", SvgClass(cut, "#prosthetic-residual-algo")));
    }

    [Fact]
    public void BsaDialogResetClearsTheIndexAndItsGrade()
    {
        var cut = Render<EoaMv>();
        Type(cut, 0, "1.73");
        Type(cut, 1, "20");
        Type(cut, 2, "40");
        Type(cut, 3, "2");
        Choose(cut, 0, "30");
        Assert.Equal("0.91", cut.Find(".result-value").TextContent);

        cut.Find("#calculateBsaModal .modal-reset").Click();
        Assert.Equal("", cut.Find(".result-value").TextContent);
        Assert.Equal("", cut.Find(".result-range").TextContent);
    }

    [Fact]
    public void MrAfterMvrDialogResetsClearTheirResults()
    {
        var cut = Render<MRMVRSeverity>();
        Choose(cut, 0, "Large");

        // Method 1: RVol = 200 - 60 - 0.785 * 2² * 15 = 140 - 47.1 = 92.9 -> 93 mL; RF = 92.9 / 140 = 66 %: severe
        Fill(cut, "#mrVolumetricModal", "200", "60", "2", "15");
        cut.Find("#mrVolumetricModal .modal-save").Click();
        Assert.Contains("RVol = 93mL", cut.Find("#box04_btn01_text02").TextContent);
        Assert.Contains("result-c", SvgClass(cut, "#mr-severity-mvr-algo-svg"));
        cut.Find("#mrVolumetricModal .modal-reset").Click();
        Assert.DoesNotContain("RVol =", cut.Find("#box04_btn01_text02").TextContent);
        Assert.DoesNotContain("result-c", SvgClass(cut, "#mr-severity-mvr-algo-svg"));

        // Method 2: EROA 2π * 1.44 * 40/500 = 0.724; RVol 0.724 * 150 = 109 mL: severe
        Fill(cut, "#arEroPISASeverityModal", "1.2", "40", "500", "150");
        cut.Find("#arEroPISASeverityModal .modal-save").Click();
        Assert.Contains("result-c", SvgClass(cut, "#mr-severity-mvr-algo-svg"));
        cut.Find("#arEroPISASeverityModal .modal-reset").Click();
        Assert.DoesNotContain("RVol =", cut.Find("#box04_btn02_text02").TextContent);
        Assert.DoesNotContain("result-c", SvgClass(cut, "#mr-severity-mvr-algo-svg"));
    }
}
