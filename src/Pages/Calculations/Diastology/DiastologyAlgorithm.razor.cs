/*
 * Drives a step-by-step diastolic function questionnaire. Each dropdown answer is written into a
 * form object, and then one calculation method works out again which question rows are visible and
 * which assessment text to show. The render tree is built by hand, and one helper emits every
 * dropdown row. All rows are always rendered and only toggled with a hidden class, so answers in
 * hidden rows stay in the form and can still feed later branches. On initialisation the component
 * subscribes to a shared reset event, loads the stored user details through the injected service
 * in app mode or from IndexedDB otherwise, writes them straight back, and then records whether it
 * runs as an app.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Models.Diastology;
using SharedPages.Shared;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.Diastology
{
    /// <summary>
    /// BuildRenderTree below replaces a markup template. The sequence numbers passed to the builder
    /// must therefore stay fixed for each call site, so that Blazor's diffing matches elements
    /// across renders.
    /// </summary>
    [Route("/lvdf-diastology")]
    public class DiastologyAlgorithm : ComponentBase
    {
        [Inject]
        private SharedPages.Interface.IHelperClass helperClass { get; set; }

        public bool AREROValidBtn { get; set; } = false;

        /// <summary>
        /// Its ResetRequested event is handled by ResetForm, which is attached in
        /// OnInitializedAsync. A reset raised elsewhere therefore clears this page's answers and
        /// result.
        /// </summary>
        [Inject]
        public ResetFormService ResetFormService { get; set; }

        /// <summary>
        /// Shows the septal/lateral e’ velocity row. Only the ejection fraction ≥50% path with no
        /// myocardial disease sets it to true, and every later step sets it back to false, so the
        /// row hides once the four-criteria answers lead on to mitral inflow.
        /// </summary>
        public bool SpecialStage { get; set; } = false;

        /// <summary>
        /// Set by FindResponsiveness. It is true only when the host reports "app", even if the
        /// device check itself returned true.
        /// </summary>
        public bool IsMobile { get; set; }

        [Inject]
        public IJSRuntime JsRuntime { get; set; }

        /// <summary>
        /// Holds the string returned by the "isHttp" script function. It is "Desktop" when the
        /// device check returned false, and in that case the function is not called.
        /// </summary>
        public string IsDevice { get; set; }

        /// <summary>
        /// Row visibility flags read by BuildRenderTree. StageOne shows the myocardial disease
        /// question, StageTwo the average E/e’, TR velocity and LA volume rows, StageThree the
        /// mitral E/A row, StageFour the E velocity row and StageFive the pulmonary vein S/D row.
        /// The ejection fraction row is always shown.
        /// </summary>
        public bool StageOne { get; set; } = false;
        public bool StageTwo { get; set; } = false;
        public bool StageThree { get; set; } = false;
        public bool StageFour { get; set; } = false;
        /// <summary>
        /// Only used in the ≥50%, no-disease path. It is set to 0 when that path starts, raised to
        /// the YES count when more than two of the four criteria are YES and all four are answered,
        /// and set to null by ResetAllValues. Example: four YES answers set it to 4, which passes
        /// the ShowMitral &gt; 2 test.
        /// </summary>
        public double? ShowMitral { get; set; } = null;
        public bool StageFive { get; set; } = false;
        /// <summary>
        /// ResultShow toggles the hidden class on both the assessment box and the limitations note.
        /// Dygnosis is the text written into that box.
        /// </summary>
        public bool ResultShow { get; set; } = false;
        public string Dygnosis { get; set; } = "";

        [Inject]
        public IJSRuntime JSRuntime { get; set; }

        [Inject]
        MenuTypeState MenuTypeState { get; set; }

        /// <summary>
        /// Used for user details when the host reports "app", and also passed to Header. IndexedDb
        /// below plays the same role in the browser.
        /// </summary>
        [Inject]
        private IService SqliteDb { get; set; }

        [Inject]
        private IIndexedDbFactory IndexedDb { get; set; }
        /// <summary>
        /// Starts as an empty instance and is replaced by the stored record in GetUserDetails. It
        /// falls back to a new instance when no record exists, so UpdateUserDetail never receives
        /// null from this class.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();

        /// <summary>
        /// Model of the EditForm. Each dropdown's oninput binder writes one string field here,
        /// using option values such as "YES", "NA" or "&gt;=50%". The blank option stores an empty
        /// string, which the checks treat as unanswered. ResetAllValues replaces the whole object.
        /// </summary>
        private DiastologyAlgorithmForm form = new DiastologyAlgorithmForm();
        /// <summary>
        /// The reset handler is attached before any await. The details must be loaded before
        /// UpdateUserDetail writes UserDetail back; otherwise, in the browser, the store would be
        /// cleared and refilled with an empty record.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Subscribe to the reset event
            ResetFormService.ResetRequested += ResetForm;


            await GetUserDetails();
            await UpdateUserDetail();

            // Runs last. It only updates IsMobile and IsDevice, which this class's rendering does
            // not read.
            await FindResponsiveness();

        }

        /// <summary>
        /// Runs after every render, not just the first: firstRender is ignored. The two script
        /// calls are started without being awaited, so they run again each time a dropdown change
        /// re-renders the page.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            JSRuntime.InvokeVoidAsync("enableImageViewer");
            JSRuntime.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// Gets its result in two steps. A false device check gives "Desktop"; otherwise the host
        /// string comes from "isHttp".
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");

            IsDevice = IsMobile ? await JsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // The comparison ignores case. IsMobile ends up true only for "app", so a mobile
            // device whose host string is anything else ends with IsMobile false.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
                IsMobile = false;
        }

        /// <summary>
        /// Chooses the store by the host string. "app" reads through the injected service; anything
        /// else opens the IndexedDB database by name at version 2 and takes its first user record.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using (var db = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    // FirstOrDefault yields null on an empty table, and the check below turns that
                    // null into a new empty instance.
                    UserDetail = db.UserDetail.FirstOrDefault();
                }
            }

            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
        }

        /// <summary>
        /// Writes UserDetail back to the store chosen by the same host-string test as
        /// GetUserDetails. In the browser the table is cleared before the add, so after SaveChanges
        /// it holds this single record rather than a duplicate.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using (var dbWeb = await IndexedDb.Create<ElleTecDB>())
                {
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }
        }


        /// <summary>
        /// Handler for the shared reset event. ResetAllValues is not awaited, but it contains no
        /// await, so it runs to completion, including its own StateHasChanged, before this method
        /// returns.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }


        /// <summary>
        /// Recomputes every visibility flag and the assessment from the current form on each
        /// dropdown change. Ejection fraction picks one of two top-level branches, and ≥50% then
        /// splits on myocardial disease. Each branch counts YES (criterion met), NO and answered
        /// values among the criteria, then either shows a result or opens the next question row.
        /// The method never awaits, so it finishes synchronously within the change event.
        /// </summary>
        private async Task CalculateDiastologyDygnosis()
        {
            // Despite its name, trueCount counts answered criteria. It rises for both YES and NO
            // and stays put for "NA" or blank. Example: YES, NO, NA, blank gives trueCount 2.
            int trueCount = 0;
            int falseCount = 0;
            string averageValue = form.Average;
            string SeptalVelocity = form.SeptalVelocity;
            string TRVelocityValue = form.TRVelocity;
            string LVIndextValue = form.LVVolumeIndex;
            // trueCount1 and falseCount1 count YES and NO among the four criteria in the ≥50%
            // no-disease path. The other paths reset them to zero and reuse them for a
            // three-criteria count.
            int trueCount1 = 0;
            int falseCount1 = 0;
            // Second YES/NO tally, used when the ≥50% no-disease path re-counts three criteria
            // after mitral inflow. trueCount1 and falseCount1 from the four-criteria step are left
            // as they were.
            int trueCount2 = 0;
            int falseCount2 = 0;
            // Every stage flag and the result are cleared before the branches run. Only the path for
            // the current answers turns its rows back on, so stale questions from an earlier path are hidden.
            ResultShow = false;
            Dygnosis = "";
            StageTwo = false;
            StageThree = false;
            StageFour = false;
            StageFive = false;
            SpecialStage = false;
            StageOne = false;

            // Only ">=50%" and "<50%" lead anywhere. Both checks compare the same field, so at
            // most one branch runs, and a blank ejection fraction leaves every row except the
            // first hidden.
            if (form.EjectionFraction == ">=50%")
            {
                StageOne = true;

                // No myocardial disease: all four criteria rows are shown and counted. ShowMitral
                // is set to 0 so that a value from an earlier call cannot carry into the majority
                // test.
                if (form.Evidence == "NO")
                {
                    StageTwo = true;
                    ResultShow = false;
                    Dygnosis = "";
                    SpecialStage = true;
                    ShowMitral = 0;

                    // Septal velocity is counted only in this four-criteria step. Later steps
                    // re-count just Average E/e’, LA volume index and TR velocity.
                    if (averageValue == "YES")
                    {
                        trueCount1++;
                        trueCount++;
                    }
                    else if (averageValue == "NO")
                    {
                        falseCount1++;
                        trueCount++;
                    }
                    if (SeptalVelocity == "YES")
                    {
                        trueCount1++;
                        trueCount++;
                    }
                    else if (SeptalVelocity == "NO")
                    {
                        falseCount1++;
                        trueCount++;
                    }

                    if (LVIndextValue == "YES")
                    {
                        trueCount1++;
                        trueCount++;
                    }
                    else if (LVIndextValue == "NO")
                    {
                        falseCount1++;
                        trueCount++;
                    }

                    if (TRVelocityValue == "YES")
                    {
                        trueCount1++;
                        trueCount++;
                    }
                    else if (TRVelocityValue == "NO")
                    {
                        falseCount1++;
                        trueCount++;
                    }
                    // Requires all four rows to be answered, with YES, NO or NA. Example: YES,
                    // YES, YES, NA gives trueCount1 3, so ShowMitral becomes 3.
                    if (trueCount1 > 2 && (form.Average != "" && form.SeptalVelocity != "" && form.TRVelocity != "" && form.LVVolumeIndex != ""))
                    {
                        ShowMitral = trueCount1;

                    }
                    // && binds tighter than ||, so this reads: all four answered, and either
                    // ShowMitral above 2 or more YES than NO. With four criteria, three YES
                    // already means more YES than NO, so the second part decides. Example: YES,
                    // YES, NO, NA gives 2 against 1 and moves on to mitral inflow.
                    if (ShowMitral > 2 && (form.Average != "" && form.SeptalVelocity != "" && form.TRVelocity != "" && form.LVVolumeIndex != "") || (trueCount1 > falseCount1 && (form.Average != "" && form.SeptalVelocity != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")))
                    {
                        // Moving on hides the four criteria rows by clearing StageTwo and
                        // SpecialStage. Only the mitral inflow row is added until an E/A ratio is
                        // chosen.
                        StageThree = true;
                        ResultShow = false;
                        StageTwo = false;
                        SpecialStage = false;
                        if (form.MitralInflow != "")
                        {
                            // An E/A ratio of ">=2" gives Grade 3 directly, with no further
                            // criteria.
                            if (form.MitralInflow == ">=2")
                            {
                                StageTwo = false;
                                SpecialStage = false;
                                ResultShow = true;
                                Dygnosis = "High LAP Grade 3 Diastolic Dysfunction";
                            }
                            else if (form.MitralInflow == "0.8-2")
                            {
                                // Middle E/A range: the three criteria rows are shown again and
                                // counted from zero, leaving out septal velocity. trueCount now
                                // means answered values among those three.
                                trueCount2 = 0;
                                falseCount2 = 0;
                                trueCount = 0;
                                SpecialStage = false;
                                StageTwo = true;
                                if (averageValue == "YES")
                                {
                                    trueCount2++;
                                    trueCount++;
                                }
                                else if (averageValue == "NO")
                                {
                                    falseCount2++;
                                    trueCount++;
                                }
                                if (LVIndextValue == "YES")
                                {
                                    trueCount2++;
                                    trueCount++;
                                }
                                else if (LVIndextValue == "NO")
                                {
                                    falseCount2++;
                                    trueCount++;
                                }

                                if (TRVelocityValue == "YES")
                                {
                                    trueCount2++;
                                    trueCount++;
                                }
                                else if (TRVelocityValue == "NO")
                                {
                                    falseCount2++;
                                    trueCount++;
                                }
                                else if (averageValue == "NA" && TRVelocityValue == "NA" && LVIndextValue == "NA")
                                {
                                    // Reached only when TR velocity is neither YES nor NO and all
                                    // three are NA. SpecialStage is already false here, so the
                                    // septal row stays hidden.
                                    SpecialStage = false;
                                }

                                // Two or more NO answers give Grade 1, and two NO already make
                                // trueCount at least 2. Example: YES, NO, NO gives falseCount2 2
                                // and trueCount 3, so Grade 1. The first two results both need all
                                // three rows to be non-blank.
                                if (falseCount2 > 1 && trueCount >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                                {
                                    ResultShow = true;
                                    Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                                }
                                else if (trueCount2 >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                                {
                                    // Two or more YES among the three, checked only after the
                                    // Grade 1 test fails. Example: YES, YES, NO gives Grade 2.
                                    ResultShow = true;
                                    Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                                }
                                else if (trueCount2 == 1 && trueCount2 == 1 && trueCount >= 2 &&
                                (averageValue == "NA" ||
                                TRVelocityValue == "NA" ||
                                LVIndextValue == "NA"))
                                {
                                    // One YES, at least two answered values, and at least one NA.
                                    // Example: YES, NO, NA gives trueCount2 1 and trueCount 2, so
                                    // the indeterminate text. If nothing matches, for instance
                                    // with a row still blank, no result is shown.
                                    ResultShow = true;
                                    Dygnosis = "Diastolic Dysfunction with indeterminate LAP. Look for other signals such as L wave and Ar-A duration ";
                                }
                            }
                            else if (form.MitralInflow == "<=0.8")
                            {
                                // A low E/A ratio opens the E velocity row, and "<=50" gives Grade
                                // 1 on its own.
                                StageFour = true;
                                SpecialStage = false;
                                if (form.EVelocity == "<=50")
                                {
                                    ResultShow = true;
                                    Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                                }
                                else if (form.EVelocity == ">50")
                                {
                                    // E velocity above 50 repeats the three-criteria tally and the
                                    // same three result rules as the middle E/A range.
                                    trueCount2 = 0;
                                    falseCount2 = 0;
                                    trueCount = 0;
                                    SpecialStage = false;
                                    StageTwo = true;
                                    if (averageValue == "YES")
                                    {
                                        trueCount2++;
                                        trueCount++;
                                    }
                                    else if (averageValue == "NO")
                                    {
                                        falseCount2++;
                                        trueCount++;
                                    }
                                    if (LVIndextValue == "YES")
                                    {
                                        trueCount2++;
                                        trueCount++;
                                    }
                                    else if (LVIndextValue == "NO")
                                    {
                                        falseCount2++;
                                        trueCount++;
                                    }

                                    if (TRVelocityValue == "YES")
                                    {
                                        trueCount2++;
                                        trueCount++;
                                    }
                                    else if (TRVelocityValue == "NO")
                                    {
                                        falseCount2++;
                                        trueCount++;
                                    }
                                    // Same order as above: Grade 1 on two NO, then Grade 2 on two
                                    // YES, then indeterminate for one YES with an NA.
                                    if (falseCount2 > 1 && trueCount >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                                    {
                                        ResultShow = true;
                                        Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                                    }
                                    else if (trueCount2 >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                                    {
                                        ResultShow = true;
                                        Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                                    }
                                    else if (trueCount2 == 1 && trueCount2 == 1 && trueCount >= 2 &&
                                     (averageValue == "NA" ||
                                    TRVelocityValue == "NA" ||
                                    LVIndextValue == "NA"))
                                    {
                                        ResultShow = true;
                                        Dygnosis = "Diastolic Dysfunction with indeterminate LAP. Look for other signals such as L wave and Ar-A duration ";
                                    }

                                }
                            }
                        }
                    }
                    else if ((falseCount1 > 2 && trueCount >= 2 && form.Average != "" && form.SeptalVelocity != "" && form.TRVelocity != "" && form.LVVolumeIndex != "") || (falseCount1 > trueCount1 && form.Average != "" && form.SeptalVelocity != "" && form.TRVelocity != "" && form.LVVolumeIndex != ""))
                    {
                        // Reached when all four are answered and NO outnumbers YES; three NO
                        // always do so. Example: NO, NO, NA, YES gives 2 against 1, so normal
                        // function, and no further row opens.
                        ResultShow = true;
                        Dygnosis = "Normal Diastolic Function";
                    }
                    else if (falseCount1 == 1 && trueCount1 == 1 || falseCount1 == 2 && trueCount1 == 2 || ((averageValue == "NA" && TRVelocityValue == "NA" && LVIndextValue == "NA" && SeptalVelocity == "NA") || (trueCount == 1 && form.Average != "" && form.SeptalVelocity != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")))
                    {
                        // Indeterminate when YES and NO are tied at one each or two each, when all
                        // four are NA, or when all four are answered but only one is YES or NO.
                        // The one-each tie does not require the other rows to be answered, so YES,
                        // NO and two blanks already give this text.
                        ResultShow = true;
                        Dygnosis = "Indeterminate Diastolic Function";
                    }

                }
                else if (form.Evidence == "YES")
                {
                    // Myocardial disease present: the criteria rows stay hidden, because StageTwo
                    // was cleared at the top, and only the mitral inflow row opens.
                    StageThree = true;
                    ResultShow = false;
                    Dygnosis = "";
                    if (form.MitralInflow != "")
                    {
                        StageTwo = false;
                        SpecialStage = false;
                        if (form.MitralInflow == ">=2")
                        {
                            ResultShow = true;
                            Dygnosis = "High LAP Grade 3 Diastolic Dysfunction";
                        }
                        else if (form.MitralInflow == "0.8-2")
                        {
                            // Reuses trueCount1 and falseCount1, reset to zero, for the
                            // three-criteria tally. Septal velocity is not read anywhere in this
                            // path.
                            trueCount1 = 0;
                            falseCount1 = 0;
                            trueCount = 0;
                            SpecialStage = false;
                            StageTwo = true;
                            if (averageValue == "YES")
                            {
                                trueCount1++;
                                trueCount++;
                            }
                            else if (averageValue == "NO")
                            {
                                falseCount1++;
                                trueCount++;
                            }
                            if (LVIndextValue == "YES")
                            {
                                trueCount1++;
                                trueCount++;
                            }
                            else if (LVIndextValue == "NO")
                            {
                                falseCount1++;
                                trueCount++;
                            }

                            if (TRVelocityValue == "YES")
                            {
                                trueCount1++;
                                trueCount++;
                            }
                            else if (TRVelocityValue == "NO")
                            {
                                falseCount1++;
                                trueCount++;
                            }
                            else if (averageValue == "NA" && TRVelocityValue == "NA" && LVIndextValue == "NA")
                            {
                                SpecialStage = false;
                            }
                            if (falseCount1 > 1 && trueCount >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                            {
                                ResultShow = true;
                                Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                            }
                            else if (trueCount1 >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                            {
                                ResultShow = true;
                                Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                            }
                            else if (trueCount1 == 1 && falseCount1 == 1 && trueCount >= 2 &&
                             (averageValue == "NA" ||
                            TRVelocityValue == "NA" ||
                            LVIndextValue == "NA"))
                            {
                                // Needs exactly one YES and one NO, plus an NA. Example: NO, YES,
                                // NA gives the indeterminate text. YES, NA, NA gives no result,
                                // because only one value is answered.
                                ResultShow = true;
                                Dygnosis = "Diastolic Dysfunction with indeterminate LAP. Look for other signals such as L wave and Ar-A duration ";
                            }
                        }

                        else if (form.MitralInflow == "<=0.8")
                        {
                            // Opens the E velocity row. "<=50" gives Grade 1 directly, and ">50"
                            // falls back to the three-criteria tally.
                            StageFour = true;
                            if (form.EVelocity == "<=50")
                            {
                                ResultShow = true;
                                Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                            }
                            else if (form.EVelocity == ">50")
                            {
                                trueCount1 = 0;
                                falseCount1 = 0;
                                trueCount = 0;
                                SpecialStage = false;
                                StageTwo = true;
                                if (averageValue == "YES")
                                {
                                    trueCount1++;
                                    trueCount++;
                                }
                                else if (averageValue == "NO")
                                {
                                    falseCount1++;
                                    trueCount++;
                                }
                                if (LVIndextValue == "YES")
                                {
                                    trueCount1++;
                                    trueCount++;
                                }
                                else if (LVIndextValue == "NO")
                                {
                                    falseCount1++;
                                    trueCount++;
                                }

                                if (TRVelocityValue == "YES")
                                {
                                    trueCount1++;
                                    trueCount++;
                                }
                                else if (TRVelocityValue == "NO")
                                {
                                    falseCount1++;
                                    trueCount++;
                                }
                                else if (averageValue == "NA" && TRVelocityValue == "NA" && LVIndextValue == "NA")
                                {
                                    SpecialStage = false;
                                }
                                if (falseCount1 > 1 && trueCount >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                                {
                                    ResultShow = true;
                                    Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                                }
                                else if (trueCount1 >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                                {
                                    ResultShow = true;
                                    Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                                }
                                else if (trueCount1 == 1 && falseCount1 == 1 && trueCount >= 2)
                                {
                                    // The NA test is nested rather than joined with &&, with the
                                    // same outcome. A one-to-one split whose third row is blank
                                    // shows nothing.
                                    if (averageValue == "NA" || TRVelocityValue == "NA" || LVIndextValue == "NA")
                                    {
                                        ResultShow = true;
                                        Dygnosis = "Diastolic Dysfunction with indeterminate LAP. Look for other signals such as L wave and Ar-A duration ";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reduced ejection fraction skips the disease question and the criteria rows and
            // starts at mitral inflow. StageOne stays false, so the disease row is hidden.
            if (form.EjectionFraction == "<50%")
            {
                StageThree = true;
                ResultShow = false;

                // Dygnosis is not cleared in this branch. It was already cleared with the stage
                // flags above, and the result box stays hidden until a new result is assigned.
                if (form.MitralInflow != "")
                {
                    // Once an E/A ratio is chosen, the criteria rows stay hidden unless a
                    // sub-branch below sets StageTwo to true again.
                    StageTwo = false;
                    SpecialStage = false;
                    if (form.MitralInflow == ">=2")
                    {
                        ResultShow = true;
                        Dygnosis = "High LAP Grade 3 Diastolic Dysfunction";
                    }
                    else if (form.MitralInflow == "0.8-2")
                    {
                        // Same three-criteria tally as in the ≥50% paths, but a one-to-one split
                        // leads to the pulmonary vein question instead of an indeterminate result.
                        trueCount1 = 0;
                        falseCount1 = 0;
                        trueCount = 0;
                        SpecialStage = false;
                        StageTwo = true;
                        if (averageValue == "YES")
                        {
                            trueCount1++;
                            trueCount++;
                        }
                        else if (averageValue == "NO")
                        {
                            falseCount1++;
                            trueCount++;
                        }
                        if (LVIndextValue == "YES")
                        {
                            trueCount1++;
                            trueCount++;
                        }
                        else if (LVIndextValue == "NO")
                        {
                            falseCount1++;
                            trueCount++;
                        }

                        if (TRVelocityValue == "YES")
                        {
                            trueCount1++;
                            trueCount++;
                        }
                        else if (TRVelocityValue == "NO")
                        {
                            falseCount1++;
                            trueCount++;
                        }
                        else if (averageValue == "NA" && TRVelocityValue == "NA" && LVIndextValue == "NA")
                        {
                            SpecialStage = false;
                        }
                        // Grade 1 on two or more NO, then Grade 2 on two or more YES; both need
                        // all three rows answered. Example: NO, NO, YES gives Grade 1.
                        if (falseCount1 > 1 && trueCount >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                        {
                            ResultShow = true;
                            Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                        }
                        else if (trueCount1 >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                        {
                            ResultShow = true;
                            Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                        }
                        else if (trueCount1 == 1 && falseCount1 == 1 &&
                        form.EjectionFraction == "<50%" && form.Average != "" &&
                        form.TRVelocity != "" && form.LVVolumeIndex != "")
                        {
                            // All three answered with one YES and one NO, so the third must be NA.
                            // The pulmonary vein S/D row opens and its answer decides the result.
                            // Example: YES, NO, NA with ">1" gives Grade 1, "<1" gives Grade 2 and
                            // "Cannot" the indeterminate text. Until a choice is made, the result
                            // stays hidden.
                            StageFive = true;
                            ResultShow = false;
                            if (form.AccessPulmonary == ">1")
                            {
                                ResultShow = true;
                                Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                            }
                            else if (form.AccessPulmonary == "<1")
                            {
                                ResultShow = true;
                                Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                            }
                            else if (form.AccessPulmonary == "Cannot")
                            {
                                ResultShow = true;
                                Dygnosis = "Diastolic Dysfunction with indeterminate LAP. Look for other signals such as L wave and Ar-A duration ";
                            }
                        }
                        else if (trueCount1 >= 2)
                        {
                            // Only reached when two YES are present but a row is still blank, so
                            // Grade 2 shows without the third answer. Example: YES, YES, blank
                            // gives Grade 2.
                            ResultShow = true;
                            Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                        }
                    }
                    else if (form.MitralInflow == "<=0.8")
                    {
                        // A low E/A ratio here works as in the ≥50% paths: "<=50" gives Grade 1,
                        // and ">50" runs the three-criteria tally with the pulmonary vein
                        // fallback.
                        StageFour = true;
                        if (form.EVelocity == "<=50")
                        {
                            ResultShow = true;
                            Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                        }
                        else if (form.EVelocity == ">50")
                        {
                            trueCount1 = 0;
                            falseCount1 = 0;
                            trueCount = 0;
                            SpecialStage = false;
                            StageTwo = true;
                            if (averageValue == "YES")
                            {
                                trueCount1++;
                                trueCount++;
                            }
                            else if (averageValue == "NO")
                            {
                                falseCount1++;
                                trueCount++;
                            }
                            if (LVIndextValue == "YES")
                            {
                                trueCount1++;
                                trueCount++;
                            }
                            else if (LVIndextValue == "NO")
                            {
                                falseCount1++;
                                trueCount++;
                            }

                            if (TRVelocityValue == "YES")
                            {
                                trueCount1++;
                                trueCount++;
                            }
                            else if (TRVelocityValue == "NO")
                            {
                                falseCount1++;
                                trueCount++;
                            }
                            else if (averageValue == "NA" && TRVelocityValue == "NA" && LVIndextValue == "NA")
                            {
                                SpecialStage = false;
                            }
                            if (falseCount1 > 1 && trueCount >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                            {
                                ResultShow = true;
                                Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                            }
                            else if (trueCount1 >= 2 && form.Average != "" && form.TRVelocity != "" && form.LVVolumeIndex != "")
                            {
                                ResultShow = true;
                                Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                            }
                            else if (trueCount1 == 1 && falseCount1 == 1 &&
                            form.EjectionFraction == "<50%" && form.Average != "" &&
                            form.TRVelocity != "" && form.LVVolumeIndex != "")
                            {
                                // Same pulmonary vein step as in the middle E/A range above.
                                StageFive = true;
                                ResultShow = false;
                                if (form.AccessPulmonary == ">1")
                                {
                                    ResultShow = true;
                                    Dygnosis = "Normal LAP Grade 1 Diastolic Dysfunction";
                                }
                                else if (form.AccessPulmonary == "<1")
                                {
                                    ResultShow = true;
                                    Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                                }
                                else if (form.AccessPulmonary == "Cannot")
                                {
                                    ResultShow = true;
                                    Dygnosis = "Diastolic Dysfunction with indeterminate LAP. Look for other signals such as L wave and Ar-A duration ";
                                }
                            }
                            else if (trueCount1 >= 2)
                            {
                                ResultShow = true;
                                Dygnosis = "High LAP Grade 2 Diastolic Dysfunction";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a Task but awaits nothing, so it completes synchronously. Replacing the form
        /// object empties every bound select on the next render, and ShowMitral goes back to null
        /// rather than 0.
        /// </summary>
        public async Task ResetAllValues()
        {
            StageOne = false;
            StageTwo = false;
            SpecialStage = false;
            Dygnosis = "";
            StageThree = false;
            StageFour = false;
            ShowMitral = null;
            StageFive = false;
            form = new DiastologyAlgorithmForm();
            ResultShow = false;
            // Queues a render so the cleared flags hide every row except ejection fraction, along
            // with the result box and note.
            StateHasChanged();
        }

        /// <summary>
        /// Builds the page by hand. A header comes first, then an EditForm whose child content
        /// holds nine dropdown rows, the result box, the limitations note, the citation and a
        /// reference image modal. Row visibility and the result box follow the flags set by
        /// CalculateDiastologyDygnosis.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType runs on every render because it is called inside BuildRenderTree, and
            // its return value is added as content.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", " mar-bot-80");

            // Header receives both data sources and the page title as parameters.
            builder.OpenComponent<Header>(3);
            builder.AddAttribute(4, "DbService", SqliteDb);
            builder.AddAttribute(5, "DbFactory", IndexedDb);
            builder.AddAttribute(6, "Title", "Diastology algorithm");
            builder.AddAttribute(7, "FormulaMainListId", 52);
            builder.AddAttribute(8, "TitleContainerClass", "");
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-content-container");

            builder.OpenComponent<EditForm>(11);
            builder.AddAttribute(12, "Model", form);
            builder.AddAttribute(13, "id", "diastology-algorithm");
            // The child content ignores its EditContext argument. The selects below are plain
            // elements bound through AddDropdownRow, not Blazor input components.
            builder.AddAttribute(14, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<DataAnnotationsValidator>(15);
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<ValidationSummary>(16);
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<DataAnnotationsValidator>(17);
                formBuilder.CloseComponent();

                formBuilder.OpenElement(18, "div");
                formBuilder.AddAttribute(19, "class", "container mr-severity input-row");
                formBuilder.OpenElement(20, "div");
                formBuilder.AddAttribute(21, "class", "row ar-serverity-background");
                formBuilder.OpenElement(22, "div");
                formBuilder.AddAttribute(23, "class", "col-12");
                formBuilder.AddAttribute(24, "style", "height:100vh");
                formBuilder.OpenElement(25, "form");
                formBuilder.AddAttribute(26, "id", "ar-severity-form");

                // Each row gets its own region sequence number, from 27 to 35, so the numbers
                // inside AddDropdownRow can restart at 0 without rows clashing.
                AddDropdownRow(formBuilder, 27, true, "Ejection Fraction",
                    form.EjectionFraction, value => form.EjectionFraction = value,
                    (">=50%", "≥50%"), ("<50%", "&lt;50%"));

                AddDropdownRow(formBuilder, 28, StageOne, "Evidence of myocardial disease LVH, CAD with RWMA)?",
                    form.Evidence, value => form.Evidence = value,
                    ("YES", "YES"), ("NO", "NO"));

                // Option pairs are (stored value, displayed markup). The calculation compares the
                // stored value, so this row displays ">14" but stores "YES".
                AddDropdownRow(formBuilder, 29, StageTwo, "Average E/e’",
                    form.Average, value => form.Average = value,
                    ("YES", "&gt;14"), ("NO", "≤14"), ("NA", "N/A"));

                // The only row tied to SpecialStage. It is also the one criterion left out of the
                // three-criteria re-counts.
                AddDropdownRow(formBuilder, 30, SpecialStage, "Septal e’velocity &#60;7 cm /s or Lateral e’velocity &#60;10 cm/s",
                    form.SeptalVelocity, value => form.SeptalVelocity = value,
                    ("YES", "YES"), ("NO", "NO"), ("NA", "N/A"));

                AddDropdownRow(formBuilder, 31, StageTwo, "TR velocity",
                    form.TRVelocity, value => form.TRVelocity = value,
                    ("YES", "&gt;2.8 m/s"), ("NO", "≤2.8 m/s"), ("NA", "N/A"));

                AddDropdownRow(formBuilder, 32, StageTwo, "LA volume index",
                    form.LVVolumeIndex, value => form.LVVolumeIndex = value,
                    ("YES", "&gt;34 ml/m<sup>2</sup>"), ("NO", "≤34 ml/m<sup>2</sup>"), ("NA", "N/A"));

                // Stored values must exactly match the strings the calculation tests: "<=0.8",
                // "0.8-2" and ">=2".
                AddDropdownRow(formBuilder, 33, StageThree, "Mitral Inflow E/A ratio?",
                    form.MitralInflow, value => form.MitralInflow = value,
                    ("<=0.8", "≤0.8"), ("0.8-2", "0.8-2"), (">=2", "&gt;=2"));

                AddDropdownRow(formBuilder, 34, StageFour, "E Velocity",
                    form.EVelocity, value => form.EVelocity = value,
                    ("<=50", "≤50 cm/s"), (">50", "&gt;50 cm/s"));

                // Option order does not affect the result. "Cannot" maps to the indeterminate
                // text.
                AddDropdownRow(formBuilder, 35, StageFive, "Assess Pulmonary Vein Flow S/D Ratio",
                    form.AccessPulmonary, value => form.AccessPulmonary = value,
                    ("<1", "&lt;1"), ("Cannot", "Cannot Assess"), (">1", "&gt;1"));

                formBuilder.OpenElement(36, "div");
                // The result box and the note below both carry the hidden class unless ResultShow
                // is true, so clearing the result hides them together.
                formBuilder.AddAttribute(37, "class", "diagnosis-result-box p-0 col-12 mt-3  " + (ResultShow ? "" : "hidden"));
                formBuilder.AddMarkupContent(38, "<div class=\"diagnosis-name-text\">ASSESSMENT</div>");
                formBuilder.OpenElement(39, "div");
                formBuilder.AddAttribute(40, "class", "Diagnosis-result-text p-3");
                formBuilder.AddContent(41, Dygnosis);
                formBuilder.CloseElement();
                formBuilder.CloseElement();

                formBuilder.OpenElement(42, "div");
                formBuilder.AddAttribute(43, "class", "row mt-3 " + (ResultShow ? "" : "hidden"));
                formBuilder.AddMarkupContent(44, "<div class=\"col-10 text-center ar-severity-note\">This algorithm has significant limitations in special populations, including AF, sinus tachycardia, HCM, restrictive cardiomyopathy, non-cardiac PAH, mitral stenosis, mitral regurgitation, heart transplantation.</div>");
                formBuilder.CloseElement();

                // Static citation markup, shown no matter what the flags say.
                formBuilder.AddMarkupContent(45,
                    "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3\">" +
                    "<div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>" +
                    "<div class=\"mb-5\">Nagueh SF, Smiseth OA, Appleton CP et al. Recommendations for the Evaluation of Left Ventricular Diastolic Function by Echocardiography: An Update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2016;29:277-314. " +
                    "<a href=\"https://guidelines.example/2016_LVDiastolicFunction.pdf \" target=\"_blank\"><u>https://guidelines.example/2016_LVDiastolicFunction.pdf </u></a></div></div>" +
                    "<div class=\"row mb-5 \"></div>");

                formBuilder.CloseElement();
                formBuilder.CloseElement();
                formBuilder.CloseElement();
                formBuilder.CloseElement();

                // Receives a reference image path and is added inside the EditForm after the rows.
                formBuilder.OpenComponent<ReferenceTableModal>(46);
                formBuilder.AddAttribute(47, "ReferenceImageSource", "Images/ReferenceTables/Diastology/LVDiastolicalgo.png");
                formBuilder.CloseComponent();
            }));
            // Closes the EditForm, then the content container and the outer page div, matching the
            // opens at the top.
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one labelled select row in its own region. visible only toggles a hidden class, so
        /// the select always exists and keeps its value. The label and option text are inserted as
        /// raw markup, which is why the entities and sup tags passed by callers render as HTML.
        /// </summary>
        private void AddDropdownRow(RenderTreeBuilder builder, int sequence, bool visible, string label, string value, Action<string> setValue, params (string Value, string Text)[] options)
        {
            builder.OpenRegion(sequence);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row ar-severity-div-margin " + (visible ? "" : "hidden"));
            builder.AddMarkupContent(2,
                "<div class=\"col-12 mb-1 single-line-label\">" +
                "<div class=\"algo-label-text mt-2 col-11 p-0 font-weight-bold\">" + label + "</div>" +
                "<div class=\" p-0 col-1  lv-font-color algo-info-icon text-right\"><i class><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></i></div></div>");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-12 pl-0 lv-font-color font-weight-bold text-input-container ");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "ar-severity-dropdown-line ml-3 input-container");

            builder.OpenElement(7, "select");
            builder.AddAttribute(8, "class", "form-control ar-severity-dropdown");
            builder.AddAttribute(9, "id", "holodiastolic-flow-reversal");
            // Every row runs the full recalculation on change. The handler takes no event argument
            // and reads the form object instead.
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CalculateDiastologyDygnosis));
            // The value attribute shows the form's current string, and the oninput binder writes a
            // new choice back through setValue. Browsers fire input before change on a select, so
            // the form already holds the new answer when the calculation runs.
            builder.AddAttribute(11, "value", BindConverter.FormatValue(value));
            builder.AddAttribute(12, "oninput", EventCallback.Factory.CreateBinder(this, setValue, value));
            // Marks value as the attribute kept in step by the binder, as Blazor's generated bind
            // code does.
            builder.SetUpdatesAttributeName("value");

            // Blank first option with an empty value. Choosing it stores an empty string, which
            // the calculation treats as unanswered.
            builder.OpenElement(13, "option");
            builder.AddAttribute(14, "selected");
            builder.AddAttribute(15, "value");
            builder.CloseElement();

            // Every option reuses the same sequence numbers, which Blazor expects for elements
            // produced in a loop. The options are not keyed, so they are matched by position.
            foreach (var option in options)
            {
                builder.OpenElement(16, "option");
                builder.AddAttribute(17, "value", option.Value);
                builder.AddMarkupContent(18, option.Text);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Ends the region opened at the top, so the caller's next sequence number applies
            // again.
            builder.CloseRegion();
        }
    }
}
