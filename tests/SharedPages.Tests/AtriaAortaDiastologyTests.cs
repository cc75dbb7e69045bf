/*
 * bUnit tests for the left atrium, right atrium, aortic root and diastology pages. Fields leaves
 * out inputs inside a .modal, so position 0 is the page's own BSA field and the dialog's inputs
 * never shift the indexes. BsaDialog fills height and weight and saves, and Choose answers a
 * select by its index. Results returns the value and range texts in document order, so a page with
 * two indexed measures yields four entries. Tests check worked values against gender and age
 * cut-offs, range warnings, values kept across pages and cleared by reset, and the answer paths of
 * the diastology algorithm.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Pages.Calculations.Aorta;
using SharedPages.Pages.Calculations.Diastology;
using SharedPages.Pages.Calculations.LA;
using SharedPages.Pages.Calculations.RA;

namespace SharedPages.Tests;

public class AtriaAortaDiastologyTests : PageTestContext
{
    // The page's own number inputs in order (BSA first), without the BSA dialog's.
    private static List<AngleSharp.Dom.IElement> Fields<T>(IRenderedComponent<T> page) where T : IComponent =>
        page.FindAll("input.form-control").Where(x => x.Closest(".modal") == null).ToList();

    private static void Type<T>(IRenderedComponent<T> page, params string[] values) where T : IComponent
    {
        for (var i = 0; i < values.Length; i++)
        {
            if (values[i] != null)
            {
                // Fields is queried again for every value, so each input comes from the render
                // left by the previous one.
                Fields(page)[i].Input(values[i]);
            }
        }
    }

    // The calculator icon opens the dialog; SAVE computes BSA from height and weight.
    private static void BsaDialog<T>(IRenderedComponent<T> page, string height, string weight) where T : IComponent
    {
        // The icon opens the dialog: its first input is height and its second weight. SAVE writes
        // the BSA as √(height·weight/3600).
        page.Find("i.input-calc-icon").Click();
        page.FindAll(".modal-custom input")[0].Input(height);
        page.FindAll(".modal-custom input")[1].Input(weight);
        page.Find(".modal-custom button.modal-save").Click();
    }

    /// <summary>
    /// A measure with a value and a range gives two entries, as in {"43", "Moderately Abnormal"};
    /// an empty result gives "".
    /// </summary>
    private static string[] Results<T>(IRenderedComponent<T> page) where T : IComponent =>
        page.FindAll(".result-value, .result-range").Select(x => x.TextContent).ToArray();

    private static void Choose<T>(IRenderedComponent<T> page, int index, string value) where T : IComponent
    {
        // Both input and change are raised on the select, so the page receives the answer
        // whichever event it handles.
        page.FindAll("select")[index].Input(value);
        page.FindAll("select")[index].Change(value);
    }

    [Fact]
    public async Task LaVolumesIndexesTheVolumeByBsaFromTheDialog()
    {
        var page = Render<LAVolumes>();
        BsaDialog(page, "160", "60"); // √(160·60/3600) = √2.667 = 1.633 → 1.63
        page.Find("#rbFemale").Click();
        Type(page, null, "70");       // 70 / 1.63 = 42.9 → 43: 42-48 moderately abnormal

        Assert.Equal("1.63", Fields(page)[0].GetAttribute("value"));
        Assert.Equal(new[] { "43", "Moderately Abnormal" }, Results(page));
        var stored = await StoredUserDetails();
        // The gender radio and the dialog's height, weight and BSA are all kept in the stored
        // details together.
        Assert.Equal(("Female", 160d, 60d, 1.63), (stored.Gender, stored.Height, stored.Weight, stored.BSA));
    }

    [Fact]
    public void RaLinearDimensionsIndexesBothAxes()
    {
        var page = Render<RALinearDimension>();
        page.Find("#rbMale").Click();
        Type(page, "2", "4.4", "6.4"); // 4.4/2 = 2.2 ≤ 2.5 normal; 6.4/2 = 3.2 > 3.0 (male) enlarged

        Assert.Equal(new[] { "2.2", "Normal", "3.2", "Enlarged" }, Results(page));
    }

    // RAVI 63 / 1.8 = 35: the male cut-off is 39, the female 33.
    [Theory]
    [InlineData("#rbMale", "Normal")]
    [InlineData("#rbFemale", "Enlarged")]
    public void RaVolumeBiplaneIndexesTheVolumeAgainstTheGendersCutOff(string radio, string range)
    {
        var page = Render<RAVolumeByBiplane>();
        page.Find(radio).Click();
        // BSA 1.8 and volume 63; the chosen radio alone decides which cut-off the index is graded
        // against.
        Type(page, "1.8", "63");

        Assert.Equal(new[] { "35", range }, Results(page));
    }

    [Fact]
    public void RaVolumeAreaLengthIndexesTheVolume()
    {
        var page = Render<RAVolumeByAreaLengthMethod>();
        page.Find("#rbMale").Click();
        Type(page, "2", "20", "5"); // 8/(3π)·20²/5 = 0.84883·80 = 67.91 mL; /2 = 33.95 → 34 ≤ 39 normal

        Assert.Equal(new[] { "34", "Normal" }, Results(page));
    }

    [Fact]
    public void SinusesOfValsalvaRatesTheRootAgainstTheAgeBand()
    {
        var page = Render<AorticRootDimensionsAtSinusesOfValsalva>();
        // Age ≥ 40: mean 1.92 + 2·0.74 = 3.40, limits 3.40 ± 2·0.37 = 2.66-4.14
        Type(page, "2", "50", "4.3");
        Assert.Equal("Dilated", page.Find(".result-range").TextContent);

        // Only the third field is retyped; the BSA and age stay, and 3.2 falls within 2.66–4.14.
        Type(page, null, null, "3.2");
        Assert.Equal("Normal", page.Find(".result-range").TextContent);
    }

    [Fact]
    public void MultipleLevelsIndexesEachLevel()
    {
        var page = Render<AorticRootDimensionsAtMultipleLevels>();
        page.Find("#rbFemale").Click();
        // /2: annulus 1.2 ≤ 1.5; sinuses 2.3 > 2.2 (female); ST junction 1.8 ≤ 1.9; ascending 2.1 ≤ 2.2 (female)
        Type(page, "2", "2.4", "4.6", "3.6", "4.2");

        Assert.Equal(new[] { "1.2", "Normal Range", "2.3", "Dilated", "1.8", "Normal Range", "2.1", "Normal Range" }, Results(page));
    }

    [Fact]
    public void ZScoresGivesTheScoreAndTheNormalLimits()
    {
        var page = Render<ZScoresAorticRootDimensions>();
        page.Find("#rbFemale").Click();
        // Predicted 2.423 + 60·0.009 + 1.8·0.461 − 0.534 = 3.2588; z = (3.0 − 3.2588)/0.261 = −0.99;
        // limits 3.2588 ± 0.51156 = 2.747 → 2.7 and 3.770 → 3.77
        Type(page, "1.8", "60", "3");

        // Trim is needed here since these cells carry surrounding whitespace, unlike the other
        // pages' results.
        Assert.Equal(new[] { "3", "Within Normal Range", "-0.99", "Within Normal Range", "2.7", "3.77" },
            page.FindAll(".result-value, .result-range").Select(x => x.TextContent.Trim()).ToArray());
    }

    [Fact]
    public void DiastologyWithFourNegativeCriteriaIsNormal()
    {
        var page = Render<DiastologyAlgorithm>();
        // An EF of at least 50% with no myocardial disease, then four criteria all answered NO.
        foreach (var (index, answer) in new[] { (0, ">=50%"), (1, "NO"), (2, "NO"), (3, "NO"), (4, "NO"), (5, "NO") })
        {
            Choose(page, index, answer);
        }

        Assert.DoesNotContain("hidden", page.Find(".diagnosis-result-box").ClassName);
        Assert.Equal("Normal Diastolic Function", page.Find(".Diagnosis-result-text").TextContent);

        // Taking the evidence answer back hides the result with its questions.
        Choose(page, 1, "");
        Assert.Contains("hidden", page.Find(".diagnosis-result-box").ClassName);
    }

    [Fact]
    public void MultipleLevelsChecksNoGenderUntilOneIsChosenOrStored()
    {
        var page = Render<AorticRootDimensionsAtMultipleLevels>();
        // With no gender chosen, the page checks neither radio and leaves the annulus index empty,
        // though BSA and diameter are filled.
        Type(page, "2", "2.4");
        Assert.Empty(page.FindAll("input[type=radio][checked]"));
        Assert.Equal("", Results(page)[0]);

        page.Find("#rbMale").Click();
        // A fresh render picks up the stored Male choice and checks only that radio.
        var reopened = Render<AorticRootDimensionsAtMultipleLevels>();
        Assert.Single(reopened.FindAll("#rbMale[checked]"));
        Assert.Empty(reopened.FindAll("#rbFemale[checked]"));
    }

    [Fact]
    public async Task BsaGenderAndAgeCarryOverToTheNextPageAndResetClearsThem()
    {
        var first = Render<AorticRootDimensionsAtSinusesOfValsalva>();
        BsaDialog(first, "180", "80"); // √(180·80/3600) = √4 = 2
        Type(first, null, "40");
        // The gender chosen on a third page also carries over, alongside the BSA and age set on
        // the first.
        Render<LAVolumes>().Find("#rbMale").Click();

        var next = Render<ZScoresAorticRootDimensions>();
        // The next page opens with BSA "2" and age "40" already in its first two fields.
        Assert.Equal(new[] { "2", "40" }, Fields(next).Take(2).Select(x => x.GetAttribute("value")));
        Assert.Single(next.FindAll("#rbMale[checked]"));
        Type(next, null, null, "3.9"); // male: 2.423 + 0.36 + 0.922 − 0.267 = 3.438; (3.9 − 3.438)/0.261 = 1.77
        Assert.Equal("1.77", next.FindAll(".result-value")[1].TextContent);

        await next.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());
        var stored = await StoredUserDetails();
        // Reset turns the stored gender to null and height, weight, BSA and age to 0.
        Assert.Equal((null, 0d, 0d, 0d, 0d), (stored.Gender, stored.Height, stored.Weight, stored.BSA, stored.Age));
        Assert.All(Fields(next), x => Assert.Equal("", x.GetAttribute("value") ?? ""));
    }

    // LA volume range is 1-500 mL: outside it warns but still computes; empty or zero gives no result.
    [Theory]
    [InlineData("600", true, "330")] // 600 / 1.82 = 329.7 → 330
    [InlineData("", false, "")]
    [InlineData("0", true, "")]
    public void LaVolumeOutOfRangeWarnsAndEmptyGivesNoResult(string volume, bool warns, string result)
    {
        var page = Render<LAVolumes>();
        page.Find("#rbMale").Click();
        // "60" is typed first, so the empty case clears a filled field rather than leaving one
        // untouched.
        Type(page, "1.82", "60");
        Type(page, null, volume);

        Assert.Equal(warns, page.FindAll(".wronginput").Count == 1);
        Assert.Equal(result, Results(page)[0]);
    }

    [Fact]
    public void ZScoresAgeOfZeroClearsTheScoreAndTheLimits()
    {
        var page = Render<ZScoresAorticRootDimensions>();
        page.Find("#rbMale").Click();
        Type(page, "2", "40", "3.9");
        // Only the age is changed, to 0; BSA 2 and diameter 3.9 stay filled, yet every value
        // clears.
        Type(page, null, "0");

        Assert.Single(page.FindAll(".wronginput")); // age range is 15-120 years
        Assert.All(page.FindAll(".result-value"), x => Assert.Equal("", x.TextContent.Trim()));
    }

    // Each row is (select index, answer): 0 EF, 1 myocardial disease, 2 average E/e', 3 septal e',
    // 4 TR velocity, 5 LA volume index, 6 E/A, 7 E velocity, 8 pulmonary vein S/D.
    [Theory]
    [InlineData("Indeterminate Diastolic Function", "0:>=50%", "1:NO", "2:YES", "3:NO", "4:YES", "5:NO")]
    [InlineData("High LAP Grade 3 Diastolic Dysfunction", "0:>=50%", "1:NO", "2:YES", "3:YES", "4:YES", "5:NO", "6:>=2")]
    [InlineData("Normal LAP Grade 1 Diastolic Dysfunction", "0:>=50%", "1:YES", "6:0.8-2", "2:YES", "4:NO", "5:NO")]
    [InlineData("High LAP Grade 2 Diastolic Dysfunction", "0:<50%", "6:<=0.8", "7:>50", "2:YES", "4:YES", "5:NA")]
    [InlineData("Normal LAP Grade 1 Diastolic Dysfunction", "0:<50%", "6:<=0.8", "7:<=50")]
    [InlineData("Diastolic Dysfunction with indeterminate LAP. Look for other signals such as L wave and Ar-A duration ", "0:<50%", "6:0.8-2", "2:YES", "4:NO", "5:NA", "8:Cannot")]
    public void DiastologyAnswersLeadToTheGrade(string grade, params string[] answers)
    {
        var page = Render<DiastologyAlgorithm>();
        foreach (var answer in answers)
        {
            // Only the first ':' splits, so an answer such as "0:>=50%" keeps ">=50%" whole.
            var parts = answer.Split(':', 2);
            // Answers are chosen in the order written; rows for reduced EF move straight to E/A
            // (index 6) and skip questions 1 and 3.
            Choose(page, int.Parse(parts[0]), parts[1]);
        }

        Assert.DoesNotContain("hidden", page.Find(".diagnosis-result-box").ClassName);
        Assert.Equal(grade, page.Find(".Diagnosis-result-text").TextContent);
    }

    [Fact]
    public void DiastologyWaitsForTheLaVolumeIndexBeforeIndeterminate()
    {
        var page = Render<DiastologyAlgorithm>();
        foreach (var (index, answer) in new[] { (0, ">=50%"), (1, "NO"), (2, "NA"), (3, "NA"), (4, "NA") })
        {
            Choose(page, index, answer);
        }
        // With the E/e', septal e' and TR answers all NA, the result stays hidden while the LA
        // volume index is unanswered.
        Assert.Contains("hidden", page.Find(".diagnosis-result-box").ClassName);

        Choose(page, 5, "NA");
        // Answering it NA as well completes four unavailable criteria, and the page then settles
        // on Indeterminate.
        Assert.DoesNotContain("hidden", page.Find(".diagnosis-result-box").ClassName);
        Assert.Equal("Indeterminate Diastolic Function", page.Find(".Diagnosis-result-text").TextContent);
    }
}
