/*
 * Scores tricuspid regurgitation severity from eight dropdown findings and offers a PISA
 * calculator for EROA and regurgitant volume. The page, including an SVG decision chart, is built
 * by hand-written render-tree code. Each dropdown change writes its value into the form model and
 * then runs CalculateTRSeverity, which counts mild and severe matches, sets AlgoState, and unlocks
 * the PISA button only for the moderate or conflicting outcomes. The four numeric PISA inputs live
 * in pisaForm and are range-checked by ValidateAREroPisaModel; on CALCULATE they are saved to the
 * user record and turned into EROA, RVol and CalculatorState. At start the stored PISA inputs are
 * loaded from the IService store when the host reports "app", and from the browser's IndexedDB
 * otherwise, then written back; both state strings reach the chart only as class names on its svg
 * element.
 */
using SharedPages.Data;
using SharedPages.Models;
using SharedPages.Data.Interface;
using SharedPages.Shared;
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Linq;
using System.Threading.Tasks;
using System;
using SharedPages.Interface;

namespace SharedPages.Pages.Calculations.TV
{
    /// <summary>
    /// Routable page component with no template; every piece of UI comes from BuildRenderTree and
    /// the helper methods it calls, so markup changes are made in those methods.
    /// </summary>
    [Route("/tricuspid-tr-severity")]
    public class TRSeverity : ComponentBase
    {
        /// <summary>
        /// Info icon placed after each of the first six dropdowns; the image starts with the hidden
        /// class.
        /// </summary>
        private const string InfoIconMarkup = "<div class=\"pl-0 mt-1 lv-font-color algo-info-icon\"><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>";
        /// <summary>
        /// Same icon with the image wrapped in an empty i element; only the last two dropdowns use
        /// this variant.
        /// </summary>
        private const string WrappedInfoIconMarkup = "<div class=\"pl-0 mt-1 lv-font-color algo-info-icon\"><i class><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></i></div>";
        /// <summary>
        /// Shown under a PISA input whose out-of-range flag was set by ValidateAREroPisaModel.
        /// </summary>
        private const string OutOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

        /// <summary>
        /// True only when CalculateTRSeverity lands on moderate or on the mild/severe tie;
        /// otherwise the chart's PISA button and its label get the clickDisable class.
        /// </summary>
        public bool EnablePisaButton { get; set; } = false;
        /// <summary>
        /// Set by ValidateAREroPisaModel when all four PISA inputs are present and positive; drives
        /// the footer classes and the disabled state of CALCULATE. An out-of-range but positive
        /// value does not clear it.
        /// </summary>
        public bool AREROValidBtn { get; set; } = false;
        /// <summary>
        /// Mild matches from the last CalculateTRSeverity run; at most seven, because the flail
        /// leaflet field has no mild choice.
        /// </summary>
        public int Mildcount { get; set; } = 0;
        /// <summary>
        /// Severe matches from the same run; at most seven, because the E/A ratio has no severe
        /// choice. Each field adds to at most one count, so the two sum to eight at most.
        /// </summary>
        public int Severecount { get; set; } = 0;
        /// <summary>
        /// One of "", "mild-state", "severe-state", "moderate-state" or "both-mild-severe"; written
        /// into the chart's svg class list.
        /// </summary>
        public string AlgoState { get; set; }
        /// <summary>
        /// Space-prefixed sequence of " mild-tr-state", " moderate-tr-state" and " severe-tr-state"
        /// built by CalculatePisaMethod; more than one can appear because its three tests are
        /// independent.
        /// </summary>
        public string CalculatorState { get; set; }
        /// <summary>
        /// Ends up true only when IsDevice equals "app" in any letter case; see FindResponsiveness.
        /// </summary>
        public bool IsMobile { get; set; } = false;
        /// <summary>
        /// Holds the isHttp result, or "Desktop" when isDevice reported false.
        /// </summary>
        public string IsDevice { get; set; }

        /// <summary>
        /// The four flags below are true only when their PISA input holds a value outside its
        /// accepted range; an empty input is never flagged.
        /// </summary>
        public bool FlowConvergenceInput { get; set; } = false;
        public bool AliasingInput { get; set; } = false;
        public bool TRVmaxInput { get; set; } = false;
        public bool TRVTIInput { get; set; } = false;
        /// <summary>
        /// Wrappers around the injected JSRuntime property. The class calls JavaScript both through
        /// these and through the property directly; both paths read the same property.
        /// </summary>
        public IJSRuntime GetJSRuntime() { return JSRuntime; }
        public void SetJSRuntime(IJSRuntime value) { JSRuntime = value; }
        /// <summary>
        /// Source of page-wide reset requests; OnInitializedAsync subscribes ResetForm to
        /// ResetRequested.
        /// </summary>
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        /// <summary>
        /// The four PISA calculator inputs. They are seeded from the stored record in
        /// GetUserDetails and replaced by a fresh instance on modal reset and on full reset.
        /// </summary>
        TRPisaMethodForm pisaForm = new TRPisaMethodForm();
        [Inject] private IHelperClass helperClass { get; set; } = null!;
        /// <summary>
        /// Superscript drawn after the EROA text to make the unit cm². It is 2 after a completed
        /// calculation and null otherwise, which clears the superscript.
        /// </summary>
        public double? Square { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; } = null!;
        [Inject] MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// The record store used in the app host; IndexedDb below is used in the browser. Header
        /// receives both stores.
        /// </summary>
        [Inject] private IService SqliteDb { get; set; }
        [Inject] private IIndexedDbFactory IndexedDb { get; set; }

        /// <summary>
        /// The order matters. Stored PISA values are loaded into pisaForm first. The record, or a
        /// fresh empty one when none was found, is then written back, so a record exists by the
        /// time CalculatePisaMethod reloads it. The device type is queried last.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;

            await GetUserDetails();
            await UpdateUserDetail();
            await FindResponsiveness();

        }
        /// <summary>
        /// Runs after every render, including the first. The call's task is discarded, so rendering
        /// never waits on the validateNumbers script.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            GetJSRuntime().InvokeVoidAsync("validateNumbers");

        }
        /// <summary>
        /// isDevice decides whether isHttp is asked at all; a false answer short-circuits to
        /// "Desktop". IsMobile is then overwritten from IsDevice, so isDevice true with any isHttp
        /// result other than "app" still leaves IsMobile false.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");

            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            //Updating state
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }
        /// <summary>
        /// Loads the single user record: the first row of the IndexedDB table in the browser, or
        /// the service's record in the app host. Each stored TR value replaces the pisaForm default
        /// only when it is positive, so a stored 0 or null leaves the default untouched.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (await GetJSRuntime().InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using (var db = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = db.UserDetail.AsEnumerable().FirstOrDefault();
                }
            }
            if (UserDetail != null)
            {
                pisaForm.AliasingVelocity = (UserDetail.TR_AliasingVelocity > 0) ? UserDetail.TR_AliasingVelocity : pisaForm.AliasingVelocity;
                pisaForm.PISAVMax = (UserDetail.TR_PISAVMax > 0) ? UserDetail.TR_PISAVMax : pisaForm.PISAVMax;
                pisaForm.PISAVTI = (UserDetail.TR_PISAVTI > 0) ? UserDetail.TR_PISAVTI : pisaForm.PISAVTI;
                pisaForm.FlowConvergenceRadius = (UserDetail.TR_FlowConvergenceRadius > 0) ? UserDetail.TR_FlowConvergenceRadius : pisaForm.FlowConvergenceRadius;
            }
            else
            {
                // No stored record yet, so an empty one is created for later writes to target;
                // OnInitializedAsync persists it right after this returns.
                UserDetail = new UserDetails();
            }
        }
        /// <summary>
        /// On the web path the UserDetail table is cleared before the current record is added, so
        /// after a save the table holds exactly this one record.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (await GetJSRuntime().InvokeAsync<string>("isHttp") == "app")
            {
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using (var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }
        }
        private UserDetails UserDetail { get; set; }=new UserDetails();
        /// <summary>
        /// Handler for ResetFormService.ResetRequested. This StateHasChanged runs before anything
        /// is cleared; the re-render that shows the cleared values comes from ResetAllValues
        /// itself.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }
        /// <summary>
        /// Dropdown selections. Each field holds the selected option's value string, which
        /// CalculateTRSeverity compares by exact text.
        /// </summary>
        TRSeverityModel form = new TRSeverityModel();

        /// <summary>
        /// Recomputes the four out-of-range flags and AREROValidBtn from pisaForm. The ranges are
        /// inclusive: aliasing velocity 10-50, flow convergence radius 0.1-5, TR Vmax 50-500, TR
        /// VTI 10-500. For example, an aliasing velocity of 60 sets AliasingInput and shows the
        /// warning, yet CALCULATE stays enabled while all four values are positive.
        /// </summary>
        protected void ValidateAREroPisaModel()
        {

            // A null value fails the range test, because lifted comparisons on a null double? are
            // false, and falls to the last branch, which leaves the flag false.
            if (pisaForm.AliasingVelocity >= 10 && pisaForm.AliasingVelocity <= 50 && pisaForm.AliasingVelocity != null)
            {
                AliasingInput = false;
            }
            else if (pisaForm.AliasingVelocity != null)
            {
                AliasingInput = true;
            }
            else
            {
                AliasingInput = false;
            }
            if (pisaForm.FlowConvergenceRadius >= 0.1 && pisaForm.FlowConvergenceRadius <= 5 && pisaForm.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = false;
            }
            else if (pisaForm.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = true;
            }
            else
            {
                FlowConvergenceInput = false;
            }
            if (pisaForm.PISAVMax >= 50 && pisaForm.PISAVMax <= 500 && pisaForm.PISAVMax != null)
            {
                TRVmaxInput = false;
            }
            else if (pisaForm.PISAVMax != null)
            {
                TRVmaxInput = true;
            }
            else
            {
                TRVmaxInput = false;
            }
            if (pisaForm.PISAVTI >= 10 && pisaForm.PISAVTI <= 500 && pisaForm.PISAVTI != null)
            {
                TRVTIInput = false;
            }
            else if (pisaForm.PISAVTI != null)
            {
                TRVTIInput = true;
            }
            else
            {
                TRVTIInput = false;
            }
            // Only presence and positivity gate the CALCULATE button. For example, a radius of 0
            // disables it and is also flagged, since 0 is below 0.1.
            if (pisaForm.AliasingVelocity != null && pisaForm.FlowConvergenceRadius != null && pisaForm.PISAVMax != null && pisaForm.PISAVTI != null && pisaForm.AliasingVelocity > 0 && pisaForm.FlowConvergenceRadius > 0 && pisaForm.PISAVMax > 0 && pisaForm.PISAVTI > 0)
            {
                AREROValidBtn = true;
            }
            else
            {
                AREROValidBtn = false;
            }
        }

        /// <summary>
        /// Clears the modal's inputs, flags and stored TR values, then reruns both calculations.
        /// ValidateAREroPisaModel runs on the fresh empty form, so every flag and AREROValidBtn end
        /// up false.
        /// </summary>
        protected async Task ResetArEroPISAModal()
        {

            pisaForm = new TRPisaMethodForm();
            StateHasChanged();
            AliasingInput = false;
            FlowConvergenceInput = false;
            TRVmaxInput = false;
            TRVTIInput = false;
            ValidateAREroPisaModel();
            // The stored PISA values are nulled and saved, so the next page load does not seed
            // them back into pisaForm. GetUserDetails copies only positive values.
            if (UserDetail != null)
            {
                UserDetail.TR_FlowConvergenceRadius = null;
                UserDetail.TR_AliasingVelocity = null;
                UserDetail.TR_PISAVMax = null;
                UserDetail.TR_PISAVTI = null;
                await UpdateUserDetail();
            }
            RVolPisaString = "";
            EROAString = "";
            Square = null;

            // With pisaForm empty, CalculatePisaMethod only reloads and re-saves the record and
            // computes nothing. CalculateTRSeverity then rebuilds AlgoState from the dropdowns,
            // which this reset leaves untouched.
            await CalculatePisaMethod();
            await CalculateTRSeverity();
        }

        /// <summary>
        /// Scores the dropdowns: each matching mild or severe option adds one to its count, and the
        /// counts then choose AlgoState. All PISA output is cleared first, so any dropdown change
        /// discards a shown EROA/RVol result and CalculatorState.
        /// </summary>
        protected async Task CalculateTRSeverity()
        {
            ResetFormulaValue();
            Mildcount = 0;
            Severecount = 0;
            Square = null;
            // The PISA button starts each run disabled; only the moderate branch and the tie
            // branch turn it back on.
            EnablePisaButton = false;
            CalculatorState = "";
            // Fields are compared against the option value strings passed in BuildFormContent. If
            // an option value changes there and not here, that choice silently stops counting.
            var vcArea = form.VenaContractaWidth;
            var cjSize = form.CentralJet;
            var pisaRadius = form.PISARadius;
            var cwDopplerJet = form.CWDopplerJet;
            var tiValue = form.TricuspidInflow;
            var rvsValue = form.RVSize;
            var linValue = form.FlailLeaflet;
            var hValue = form.HepaticVein;

            if (vcArea == "<=0.3cm")
            {
                Mildcount = Mildcount + 1;
            }
            if (cjSize == "Small")
            {
                Mildcount = Mildcount + 1;
            }
            // The mild PISA radius value contains a space ("<0.4 cm"), while the severe one is
            // ">0.9"; both must match the option values exactly.
            if (pisaRadius == "<0.4 cm")
            {
                Mildcount = Mildcount + 1;
            }
            if (cwDopplerJet == "Faint or incomplete")
            {
                Mildcount = Mildcount + 1;
            }
            // The E/A ratio adds only to the mild count; ">1" adds to neither.
            if (tiValue == "<1")
            {
                Mildcount = Mildcount + 1;
            }
            if (hValue == "Systolic Dominant")
            {
                Mildcount = Mildcount + 1;
            }
            if (rvsValue == "Normal")
            {
                Mildcount = Mildcount + 1;
            }

            if (vcArea == ">=0.7cm")
            {
                Severecount = Severecount + 1;
            }
            if (cjSize == "Large")
            {
                Severecount = Severecount + 1;
            }
            if (pisaRadius == ">0.9")
            {
                Severecount = Severecount + 1;
            }
            if (cwDopplerJet == "Dense, triangular jet")
            {
                Severecount = Severecount + 1;
            }
            // Flail leaflet adds only to the severe count; "Absent" adds to neither.
            if (linValue == "Present")
            {
                Severecount = Severecount + 1;
            }
            if (hValue == "Systolic flow reversal")
            {
                Severecount = Severecount + 1;
            }
            if (rvsValue == "Dilated RV with preserved function")
            {
                Severecount = Severecount + 1;
            }


            // Mildcount
            if (Mildcount == 0 && Severecount == 0)
            {
                // Nothing matched: every field is blank, N/A, Other, or a choice that scores for
                // neither grade, such as "0.3-0.7cm" or "Diastolic Dominant". The chart gets no
                // state class.
                AlgoState = "";
            }
            else if (Mildcount > 3)
            {
                // More than three of the seven mild criteria. This is checked before severe, so a
                // four-and-four result lands here first; the tie rule below then overrides it.
                AlgoState = "mild-state";
            }
            else if (Severecount > 3)
            {
                AlgoState = "severe-state";
            }
            else
            {
                // Every other mix, for example two mild with one severe, counts as moderate and
                // unlocks the PISA button.
                AlgoState = "moderate-state";
                EnablePisaButton = true;
            }
            // The tie rule runs last and overrides the chain above. Three mild with three severe
            // first become moderate and then become both-mild-severe; four with four first become
            // mild-state and are overridden too. Either way the conflict modal is opened through
            // the showModal script with the trConflictModal id.
            if (Severecount == Mildcount && Mildcount >= 3)
            {
                AlgoState = "both-mild-severe";
                EnablePisaButton = true;
                await GetJSRuntime().InvokeVoidAsync("showModal","trConflictModal"); // Opens the modal
            }

        }
        /// <summary>
        /// Reloads the stored record, copies each non-null PISA input into it and saves it. When
        /// all four inputs are present it computes EROA = 2π·r²·Va / Vmax and RVol = EROA·VTI.
        /// Example: r 0.5 cm, Va 30 cm/s, Vmax 300 cm/s and VTI 100 cm give EROA 2π·0.25·30/300 ≈
        /// 0.157, shown as 0.16, and RVol ≈ 15.71 mL.
        /// </summary>
        protected async Task CalculatePisaMethod()
        {
            if (await GetJSRuntime().InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using (var db = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = db.UserDetail.AsEnumerable().FirstOrDefault();
                }
            }
            CalculatorState = "";
            // Only present inputs overwrite the stored values; an empty input keeps whatever the
            // record already held.
            if (pisaForm.AliasingVelocity != null)
            {
                UserDetail.TR_AliasingVelocity = pisaForm.AliasingVelocity != null ? pisaForm.AliasingVelocity : 0;
            }

            if (pisaForm.FlowConvergenceRadius != null)
            {
                UserDetail.TR_FlowConvergenceRadius = pisaForm.FlowConvergenceRadius != null ? pisaForm.FlowConvergenceRadius : 0;
            }
            if (pisaForm.PISAVMax != null)
            {
                UserDetail.TR_PISAVMax = pisaForm.PISAVMax != null ? pisaForm.PISAVMax : 0;
            }
            if (pisaForm.PISAVTI != null)
            {
                UserDetail.TR_PISAVTI = pisaForm.PISAVTI != null ? pisaForm.PISAVTI : 0;
            }
            await UpdateUserDetail();
            // Computation needs all four inputs. Without them CalculatorState stays empty, but the
            // RVol/EROA strings and Square keep whatever they held before.
            if (pisaForm.AliasingVelocity != null && pisaForm.FlowConvergenceRadius != null && pisaForm.PISAVMax != null && pisaForm.PISAVTI != null)
            {
                double pi = Math.PI;
                double flowConverRadius = pisaForm.FlowConvergenceRadius ?? 0;
                double aliasingVelo = pisaForm.AliasingVelocity ?? 0;
                double pisaVMax = pisaForm.PISAVMax ?? 0;
                double pisaVTI = pisaForm.PISAVTI ?? 0;
                var erogVal = (2 * pi * flowConverRadius * flowConverRadius * aliasingVelo) / pisaVMax;
                // Turns on the cm² superscript after the EROA text.
                Square = 2;
                // Only the displayed EROA is rounded, to two places with halves away from zero;
                // RVol below is computed from the unrounded erogVal and then rounded the same way.
                var erogResult = Math.Round(erogVal, 2, MidpointRounding.AwayFromZero);
                EROAString = "EROA = " + erogResult.ToString() + "cm";

                var rValue = erogVal * pisaVTI;
                rValue = Math.Round(rValue, 2, MidpointRounding.AwayFromZero);
                RVolPisaString = "RVol = " + rValue.ToString() + "mL";
                // The three grades are tested independently against the VC width dropdown and the
                // computed values, so CalculatorState can name more than one. For example, VC
                // "0.3-0.7cm" with RVol 15.71 yields " mild-tr-state moderate-tr-state". At the
                // boundaries, RVol 30 is moderate and 45 is severe; EROA 0.2 and 0.4 are moderate
                // and 0.41 is severe.
                if (form.VenaContractaWidth == "<=0.3cm" || rValue < 30 || erogResult < 0.2)
                {
                    CalculatorState += " mild-tr-state";

                }
                if (form.VenaContractaWidth == "0.3-0.7cm" || (rValue >= 30 && rValue < 45) || (erogResult >= 0.2 && erogResult <= 0.4))
                {
                    CalculatorState += " moderate-tr-state";

                }
                if (form.VenaContractaWidth == ">=0.7cm" || (rValue >= 45) || erogResult > 0.4)
                {
                    CalculatorState += " severe-tr-state";

                }
            }
        }
        /// <summary>
        /// Output lines drawn in the chart under the PISA button; empty until a calculation with
        /// all four inputs completes.
        /// </summary>
        public string RVolPisaString { get; set; } = "";
        public string EROAString { get; set; } = "";

        /// <summary>
        /// Clears only the PISA outputs and CalculatorState. CalculateTRSeverity calls this on
        /// every dropdown change.
        /// </summary>
        protected void ResetFormulaValue()
        {
            RVolPisaString = "";
            EROAString = "";
            CalculatorState = "";
            Square = null;
        }
        /// <summary>
        /// Full reset. Both models are replaced, so the dropdowns and PISA inputs render empty, and
        /// every flag and state string is cleared. The stored user record is not touched, so stored
        /// PISA values return on the next load.
        /// </summary>
        public async Task ResetAllValues()
        {
            EnablePisaButton = false;
            AliasingInput = false;
            FlowConvergenceInput = false;
            TRVmaxInput = false;
            TRVTIInput = false;
            AlgoState = "";
            CalculatorState = "";
            Square = null;
            form = new TRSeverityModel();
            pisaForm = new TRPisaMethodForm();
            ResetFormulaValue();

            StateHasChanged();
        }

        /// <summary>
        /// Page skeleton: Header, then an EditForm bound to form, whose child content is
        /// BuildFormContent. Sequence numbers here are fixed per call site, so the renderer can
        /// diff successive renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The menu type is set again on every render, and whatever SetMenuType returns is
            // added as content.
            builder.AddContent(0, MenuTypeState.SetMenuType(1));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", " mar-bot-130");
            builder.OpenComponent<Header>(3);
            builder.AddComponentParameter(4, "DbService", SqliteDb);
            builder.AddComponentParameter(5, "DbFactory", IndexedDb);
            builder.AddComponentParameter(6, "Title", "Algorithm for the integration of multiple parameters of TR severity");
            builder.AddComponentParameter(7, "FormulaMainListId", 34);
            builder.AddComponentParameter(8, "TitleContainerClass", "tv-tr-serverity-background");
            builder.CloseComponent();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-content-container");
            builder.OpenComponent<EditForm>(11);
            builder.AddComponentParameter(12, "Model", form);
            builder.AddComponentParameter(13, "id", "tr-form");
            // The EditContext argument is ignored; the BuildFormContent method itself serves as
            // the fragment.
            builder.AddComponentParameter(14, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the dropdown block, the PISA modal, the conflict modal, the reference table, the
        /// chart and the notes. The outer container div opened here stays open after the dropdown
        /// form closes, so everything from the PISA modal onward sits inside that container.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();
            builder.OpenComponent<DataAnnotationsValidator>(2);
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container input-row");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row ar-serverity-background");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "form");
            builder.AddAttribute(10, "id", "ar-severity-form");

            // Each dropdown gets its own sequence number and opens a region in
            // RenderSeverityDropdown, so the numbers inside the helper can restart at 0 without
            // clashing. In each pair the first string is the option value that CalculateTRSeverity
            // compares, and the second is the visible text.
            RenderSeverityDropdown(builder, 11, "row ", "algo-label-text", "Vena Contracta Width", "vena-contracta-width",
                form.VenaContractaWidth, value => form.VenaContractaWidth = value, true, true, InfoIconMarkup,
                ("<=0.3cm", "≤0.3 cm"), ("0.3-0.7cm", " 0.3-0.7 cm"), (">=0.7cm", "≥0.7cm "), ("N/A", "N/A"));
            RenderSeverityDropdown(builder, 12, "row ar-severity-div-margin", "algo-label-text label-white-space", "Central Jet Size", "central-jet-width",
                form.CentralJet, value => form.CentralJet = value, true, true, InfoIconMarkup,
                ("Small", "Small"), ("Large", " Large, >50% RA Area"), ("N/A", "N/A"));
            RenderSeverityDropdown(builder, 13, "row ar-severity-div-margin", "algo-label-text", "PISA radius at Nyquist 30-40 cm", null,
                form.PISARadius, value => form.PISARadius = value, true, true, InfoIconMarkup,
                ("<0.4 cm", "< 0.4 cm"), ("0.4-0.9cm", " 0.4-0.9cm"), (">0.9", ">0.9 cm "), ("N/A", "N/A"));
            RenderSeverityDropdown(builder, 14, "row ar-severity-div-margin", "algo-label-text", "CW Doppler Jet Appearance", "cw-doppler-jet-appearance",
                form.CWDopplerJet, value => form.CWDopplerJet = value, true, true, InfoIconMarkup,
                ("Faint or incomplete", "Faint or incomplete"), ("Dense, triangular jet", "Dense, triangular jet"), ("Other", "Other"));
            RenderSeverityDropdown(builder, 15, "row ar-severity-div-margin", "algo-label-text", "Tricuspid Inflow E/A Ratio", null,
                form.TricuspidInflow, value => form.TricuspidInflow = value, true, true, InfoIconMarkup,
                ("<1", "<1"), (">1", " >1 "));
            RenderSeverityDropdown(builder, 16, "row ar-severity-div-margin", "algo-label-text label-white-space", "RV size?", "lv-size",
                form.RVSize, value => form.RVSize = value, true, true, InfoIconMarkup,
                ("Normal", "Normal"), ("Dilated RV with preserved function", "Dilated RV with preserved function"), ("Other", "Other"));
            // The last two dropdowns differ in their blank option: flail leaflet keeps only the
            // value attribute, and hepatic vein gets neither selected nor value. Both use the
            // wrapped icon.
            RenderSeverityDropdown(builder, 17, "row ar-severity-div-margin", "algo-label-text", "Dilated annulus, flail leaflet or malcoaptation", "flail-leaflet",
                form.FlailLeaflet, value => form.FlailLeaflet = value, false, true, WrappedInfoIconMarkup,
                ("Present", "Present"), ("Absent", "Absent"));
            RenderSeverityDropdown(builder, 18, "row ar-severity-div-margin", "algo-label-text", "Hepatic Vein Flow", "holodiastolic-flow-reversal",
                form.HepaticVein, value => form.HepaticVein = value, false, false, WrappedInfoIconMarkup,
                ("Systolic Dominant", "Systolic Dominant"), ("Diastolic Dominant", "Diastolic Dominant"), ("Systolic flow reversal", "Systolic flow reversal"), ("NA", "N/A"));

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The PISA modal is always in the tree; the chart button shows it through its
            // data-target id.
            BuildPisaModal(builder, 19);

            // Conflict modal shown by CalculateTRSeverity on a mild/severe tie, found by its
            // trConflictModal id.
            builder.AddMarkupContent(20, "<div class=\"modal fade modal-custom modal-custom-position\" id=\"trConflictModal\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"true\"><div class=\"modal-dialog modal-dialog-centered\" role=\"document\"><div class=\"modal-content\"><div class=\"modal-header\"><button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div><div class=\"modal-body\"><div class=\"container pr-0\"><div class=\"row\"><div class=\"row col-12 input-row\">Criteria for both mild and severe tricuspid regurgitation are met, recommend reviewing the accuracy of the measurements, and performing quantification.</div></div></div></div></div></div></div>");

            builder.OpenComponent<ReferenceTableModal>(21);
            builder.AddComponentParameter(22, "ReferenceImageSource", "Images/ReferenceTables/TV/tr-severity-algo.png");
            builder.CloseComponent();

            // The chart reads AlgoState, CalculatorState, EnablePisaButton and the PISA outputs,
            // so each render reflects the latest calculations.
            BuildAlgorithmChart(builder, 23);

            builder.AddMarkupContent(24, "<div class=\"row mt-3 mb-3\"><div class=\"col-10 text-center ar-severity-note\">* = If poor TTE quality, discrepancy or low confidence in measured Doppler parameters = Indeterminate TR (consider TEE or CMR)</div></div>");
            builder.AddMarkupContent(25, "<div class=\"col-12 p-0 citations-top-border mt-3 mar-bot-70\"><div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div><div>Zoghbi WA, Adams D, Bonow RO et al. Recommendations for Noninvasive Evaluation of Native Valvular Regurgitation: A Report from the American Society of Echocardiography Developed in Collaboration with the Society for Cardiovascular Magnetic Resonance. J Am Soc Echocardiogr 2017;30:303-371. <a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf</u></a></div></div><div class=\"mb-5\"></div>");
            // Closes the container div opened near the top of this method.
            builder.CloseElement();
        }

        private void RenderSeverityDropdown(RenderTreeBuilder builder, int sequence, string rowClass, string labelClass, string label, string? selectId,
            string? value, Action<string?> setValue, bool blankSelected, bool blankHasValue, string iconMarkup, params (string Value, string Text)[] options)
        {
            // The region gives this helper its own sequence-number space, so its inner numbers
            // start at 0 for every dropdown.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", rowClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", labelClass);
            builder.AddContent(6, label);
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "ar-severity-dropdown-line ml-3 input-container");
            builder.OpenElement(9, "select");
            builder.AddAttribute(10, "class", "form-control ar-severity-dropdown");
            // A null selectId leaves the select without an id attribute.
            if (selectId != null)
            {
                builder.AddAttribute(11, "id", selectId);
            }
            // The change arguments are ignored; CalculateTRSeverity reads the model fields
            // instead.
            builder.AddAttribute(12, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CalculateTRSeverity));
            builder.AddAttribute(13, "value", BindConverter.FormatValue(value));
            builder.AddAttribute(14, "oninput", EventCallback.Factory.CreateBinder(this, setValue, value));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(15, "option");
            // blankSelected marks the empty option as selected, and blankHasValue gives it a bare
            // value attribute.
            if (blankSelected)
            {
                builder.AddAttribute(16, "selected");
            }
            if (blankHasValue)
            {
                builder.AddAttribute(17, "value");
            }
            builder.CloseElement();
            // All options reuse sequence numbers 18 to 20 inside the loop, so the renderer matches
            // them by position between renders.
            foreach (var option in options)
            {
                builder.OpenElement(18, "option");
                builder.AddAttribute(19, "value", option.Value);
                builder.AddContent(20, option.Text);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(21, iconMarkup);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds the modal that the chart's PISA button opens via "#arEroPISASeverityModal". It
        /// holds four numeric inputs and a footer whose classes and CALCULATE button follow
        /// AREROValidBtn. CALCULATE dismisses the modal and runs CalculatePisaMethod, while RESET
        /// runs ResetArEroPISAModal and has no dismiss attribute, so the modal stays open.
        /// </summary>
        private void BuildPisaModal(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade modal-custom modal-custom-position");
            builder.AddAttribute(2, "id", "arEroPISASeverityModal");
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(6, "aria-hidden", "true");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "modal-dialog modal-dialog-centered mb-100");
            builder.AddAttribute(9, "role", "document");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-content");
            builder.AddMarkupContent(12, "<div class=\"modal-header\"><h6 class=\"modal-title severity-modal-heading\" id=\"exampleModalLabel\">TR EROA and RVol by PISA method</h6><button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-content-height");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "container pr-0");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "row");

            // Each input receives its current value, a setter into pisaForm and its out-of-range
            // flag; the flags come from the most recent ValidateAREroPisaModel run.
            RenderPisaInput(builder, 19, "row col-12 calculator-input", "col-6 col-md-4 mt-1 p-0 font-weight-bold", "Flow convergence radius*", "col-4 col-md-7 ",
                pisaForm.FlowConvergenceRadius, value => pisaForm.FlowConvergenceRadius = value, "pl-2  mt-2", "cm", FlowConvergenceInput);
            RenderPisaInput(builder, 20, "row col-12 calculator-input", "col-5 col-md-4 mt-1 p-0 font-weight-bold", "Aliasing velocity*", "col-5 col-md-7 ",
                pisaForm.AliasingVelocity, value => pisaForm.AliasingVelocity = value, "pl-2 col-1  mt-2", "cm/s", AliasingInput);
            RenderPisaInput(builder, 21, "row col-12 calculator-input", "col-4 col-md-3 mt-1 p-0 font-weight-bold", "TR Vmax*", "col-6 col-md-8 ",
                pisaForm.PISAVMax, value => pisaForm.PISAVMax = value, "pl-2 col-1 mt-2", "cm/s", TRVmaxInput);
            RenderPisaInput(builder, 22, "row col-12 mb-4 calculator-input", "col-3 col-md-2 mt-2 p-0 font-weight-bold", "TR VTI*", "col-7 col-md-9 ",
                pisaForm.PISAVTI, value => pisaForm.PISAVTI = value, "pl-2  mt-2", "cm", TRVTIInput);

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "modal-footer footer-btn " + (AREROValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "modal-reset");
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetArEroPISAModal));
            builder.AddMarkupContent(28, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(29, "button");
            builder.AddAttribute(30, "class", "modal-save  " + (AREROValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(31, "data-dismiss", "modal");
            builder.AddAttribute(32, "type", "submit");
            // disabled is passed as a bool: false leaves the attribute off and true renders it.
            builder.AddAttribute(33, "disabled", !AREROValidBtn);
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculatePisaMethod));
            builder.AddContent(35, "CALCULATE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a labelled CustomInput with a unit and a warning line. ValueChanged writes the
        /// new value into pisaForm through setValue, and each OnValueInput signal reruns
        /// ValidateAREroPisaModel, which updates the flags and the CALCULATE button.
        /// </summary>
        private void RenderPisaInput(RenderTreeBuilder builder, int sequence, string rowClass, string labelClass, string label, string inputClass,
            double? value, Action<double?> setValue, string unitClass, string unit, bool outOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", rowClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", labelClass);
            builder.AddContent(4, label);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", inputClass);
            builder.OpenComponent<CustomInput>(7);
            builder.AddComponentParameter(8, "AdditionalClasses", "");
            builder.AddComponentParameter(9, "Placeholder", "");
            builder.AddComponentParameter(10, "OnValueInput", EventCallback.Factory.Create(this, ValidateAREroPisaModel));
            builder.AddComponentParameter(11, "Value", value);
            builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", unitClass);
            builder.AddContent(15, unit);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(16, "div");
            // The warning is always in the tree; only its class switches between wronginput and
            // hidden.
            builder.AddAttribute(17, "class", (outOfRange ? "wronginput" : "hidden ") + " m-0");
            builder.AddContent(18, OutOfRangeMessage);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Draws the fixed SVG decision chart plus its live parts: the PISA button, its RVol/EROA
        /// output and the selected VC width. All other parts are constant markup.
        /// </summary>
        private void BuildAlgorithmChart(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-3 algo-border");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 mt-3 text-center svg-div");
            builder.AddAttribute(4, "id", "tr-severity-algo-svg");
            builder.OpenElement(5, "div");
            builder.OpenElement(6, "svg");
            builder.AddAttribute(7, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(8, "xmlns:xlink", "http://www.w3.org/1999/xlink");
            builder.AddAttribute(9, "width", "350");
            builder.AddAttribute(10, "height", "635");
            builder.AddAttribute(11, "viewBox", "0 0 360 635");
            // AlgoState and CalculatorState reach the chart only through this class list. For
            // example, moderate with a mild PISA result gives "moderate-state  mild-tr-state
            // custom-svg-width".
            builder.AddAttribute(12, "class", AlgoState + " " + CalculatorState + " custom-svg-width");
            builder.AddMarkupContent(13, "<defs xmlns=\"http://www.w3.org/2000/svg\"><linearGradient id=\"linear-gradient\" x1=\"0.5\" x2=\"0.5\" y2=\"1\" gradientUnits=\"objectBoundingBox\"><stop offset=\"0\" stop-color=\"#0674e0\"></stop><stop offset=\"1\" stop-color=\"#003d79\"></stop></linearGradient><filter id=\"box04_btn01\" x=\"33\" y=\"172\" width=\"153\" height=\"124\" filterUnits=\"userSpaceOnUse\"><feOffset dx=\"2\" dy=\"2\" input=\"SourceAlpha\"></feOffset><feGaussianBlur stdDeviation=\"5\" result=\"blur\"></feGaussianBlur><feFlood flood-opacity=\"0.447\"></feFlood><feComposite operator=\"in\" in2=\"blur\"></feComposite><feComposite in=\"SourceGraphic\"></feComposite></filter><clipPath id=\"clip-Tricuspid-1a-algorithm-SVG-01\"><rect width=\"360\" height=\"635\"></rect></clipPath></defs>");
            builder.OpenElement(14, "g");
            builder.AddAttribute(15, "id", "Tricuspid-1a-algorithm-SVG-01");
            builder.AddAttribute(16, "clip-path", "url(#clip-Tricuspid-1a-algorithm-SVG-01)");
            builder.AddMarkupContent(17, "<rect width=\"360\" height=\"635\" fill=\"#fff\"></rect>");
            builder.AddMarkupContent(18, "<g id=\"VERT_LINES\" transform=\"translate(-30 11.5)\"><line id=\"line_vert01\" y2=\"424\" transform=\"translate(42.5 76)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line><line id=\"line_vert02\" y2=\"31.5\" transform=\"translate(210.5 76.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line><line id=\"line_vert03\" y2=\"423\" transform=\"translate(377 76.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line><line id=\"line_horiz01\" x2=\"8\" transform=\"translate(209.5 416)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line><line id=\"line_horiz02\" x2=\"8\" transform=\"translate(201.5 377.749)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line><line id=\"line_horiz04\" x2=\"8\" transform=\"translate(201.5 454.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line><path id=\"line_vert04\" d=\"M0,.133V170\" transform=\"translate(209.5 330)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></path></g>");

            builder.OpenElement(19, "g");
            builder.AddAttribute(20, "id", "BOX04");
            builder.AddAttribute(21, "transform", "translate(-30 -10)");
            builder.AddMarkupContent(22, "<g id=\"box04_outline\" transform=\"translate(52 129)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"316\" height=\"224\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"315\" height=\"223\" fill=\"none\"></rect></g>");
            builder.AddMarkupContent(23, "<text id=\"box04_title\" transform=\"translate(209 154)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-91.807\" y=\"0\">PERFORM QUANTIFICATION*</tspan></text><line id=\"box04_line_horiz\" x2=\"284\" transform=\"translate(68.5 183.5)\" fill=\"none\" stroke=\"#707070\" stroke-width=\"1\"></line>");

            // PISA button shape. It opens the modal through data attributes and reruns
            // ValidateAREroPisaModel on click, so the modal opens with flags matching the current
            // inputs. It gets clickDisable unless EnablePisaButton is set.
            builder.OpenElement(24, "g");
            builder.AddAttribute(25, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(26, "transform", "matrix(1, 0, 0, 1, 30, 10)");
            builder.AddAttribute(27, "filter", "url(#box04_btn01)");
            builder.AddAttribute(28, "data-toggle", "modal");
            builder.AddAttribute(29, "data-target", "#arEroPISASeverityModal");
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAREroPisaModel));
            builder.AddAttribute(31, "class", EnablePisaButton ? "" : "clickDisable");
            builder.AddMarkupContent(32, "<g id=\"box04_btn01-2\" data-name=\"box04_btn01\" transform=\"translate(46 185)\" stroke=\"#fff\" stroke-width=\"2\" fill=\"#aaa8a8\"><rect width=\"123\" height=\"94\" rx=\"15\" stroke=\"none\"></rect><rect x=\"1\" y=\"1\" width=\"121\" height=\"92\" rx=\"14\" fill=\"none\"></rect></g>");
            builder.CloseElement();

            // The button label carries the same modal trigger, handler and class, so clicking the
            // text behaves like clicking the shape.
            builder.OpenElement(33, "text");
            builder.AddAttribute(34, "id", "box04_btn01_text02");
            builder.AddAttribute(35, "transform", "translate(138 230)");
            builder.AddAttribute(36, "fill", "#fff");
            builder.AddAttribute(37, "font-size", "14");
            builder.AddAttribute(38, "font-family", "Roboto-Regular, Roboto");
            builder.AddAttribute(39, "data-toggle", "modal");
            builder.AddAttribute(40, "data-target", "#arEroPISASeverityModal");
            builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAREroPisaModel));
            builder.AddAttribute(42, "class", EnablePisaButton ? "" : "clickDisable");
            builder.AddMarkupContent(43, "<tspan x=\"-38.794\" y=\"0\">TR EROA and </tspan><tspan x=\"-41.709\" y=\"18\">RVol by PISA </tspan><tspan x=\"-23.926\" y=\"36\">method</tspan>");
            builder.CloseElement();

            builder.AddMarkupContent(44, "<g xmlns=\"http://www.w3.org/2000/svg\" id=\"box04_btn01_sel_outline\" transform=\"translate(69 190)\" fill=\"none\" stroke=\"#fff\" stroke-width=\"1\"><rect width=\"137\" height=\"154\" rx=\"15\" stroke=\"none\"></rect><rect x=\"1\" y=\"1\" width=\"135\" height=\"152\" rx=\"14\" fill=\"none\"></rect></g>");

            // RVol and EROA lines, followed by Square as a smaller raised tspan on the EROA line.
            builder.OpenElement(45, "text");
            builder.AddAttribute(46, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(47, "id", "box04_btn01_output");
            builder.AddAttribute(48, "transform", "translate(138 315)");
            builder.AddAttribute(49, "fill", "#750809");
            builder.AddAttribute(50, "font-size", "13");
            builder.AddAttribute(51, "font-family", "Roboto-Regular, Roboto");
            builder.OpenElement(52, "tspan");
            builder.AddAttribute(53, "x", "-59.667");
            builder.AddAttribute(54, "y", "0");
            builder.AddContent(55, RVolPisaString);
            builder.CloseElement();
            builder.OpenElement(56, "tspan");
            builder.AddAttribute(57, "x", "-59.667");
            builder.AddAttribute(58, "y", "17");
            builder.AddContent(59, EROAString);
            builder.CloseElement();
            builder.OpenElement(60, "tspan");
            builder.AddAttribute(61, "y", "17");
            builder.AddAttribute(62, "font-size", "7.583");
            builder.AddAttribute(63, "baseline-shift", "4.332900027028696");
            builder.AddContent(64, Square);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(65, "<text id=\"box04_text01\" transform=\"translate(209 176)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"-95.625\" y=\"0\">Click or tap on PISA calculator</tspan></text>");
            builder.AddMarkupContent(66, "<g id=\"box04_btn02_sel_outline\" transform=\"translate(216 190)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"2\"><rect width=\"137\" height=\"154\" rx=\"15\" stroke=\"none\"></rect><rect x=\"1\" y=\"1\" width=\"135\" height=\"152\" rx=\"14\" fill=\"none\"></rect></g>");
            builder.AddMarkupContent(67, "<text id=\"box04_btn02_output\" transform=\"translate(285 246)\" fill=\"#aaa8a8\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\" font-weight=\"500\"><tspan x=\"-45.103\" y=\"0\">Vena Contracta</tspan><tspan x=\"-16.904\" y=\"17\">Width</tspan></text>");

            // Shows the raw option value of the VC width dropdown, for example "<=0.3cm", rather
            // than its display text; xml:space keeps its spacing.
            builder.OpenElement(68, "text");
            builder.AddAttribute(69, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(70, "id", "box04_btn02_output");
            builder.AddAttribute(71, "transform", "translate(285 324)");
            builder.AddAttribute(72, "fill", "#aaa8a8");
            builder.AddAttribute(73, "font-size", "13");
            builder.AddAttribute(74, "font-family", "Roboto-Regular, Roboto");
            builder.OpenElement(75, "tspan");
            builder.AddAttribute(76, "x", "-26.336");
            builder.AddAttribute(77, "y", "0");
            builder.AddAttribute(78, "xml:space", "preserve");
            builder.AddContent(79, form.VenaContractaWidth);
            builder.CloseElement();
            builder.CloseElement();
            // Ends the BOX04 group; the static boxes that follow sit directly in the chart's main
            // group.
            builder.CloseElement();

            // Fixed boxes holding the cut-off text for each grade; they contain no bound values.
            builder.AddMarkupContent(80, "<g id=\"BOX05\" transform=\"translate(-30 -10)\"><g id=\"box05_outline\" transform=\"translate(52 369)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"150\" height=\"61\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"149\" height=\"60\" fill=\"none\"></rect></g><text id=\"box05_text\" transform=\"translate(125 388)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-62.293\" y=\"0\">VC width &lt; 0.3 cm </tspan><tspan y=\"0\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\">OR</tspan><tspan x=\"-48.087\" y=\"17\">RVol &lt; 30 mL </tspan><tspan y=\"17\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\">OR</tspan><tspan x=\"-44.709\" y=\"34\">EROA &lt; 0.2 cm</tspan><tspan y=\"34\" font-size=\"7.583\" baseline-shift=\"4.332900027028696\">2</tspan></text></g>");
            builder.AddMarkupContent(81, "<g id=\"BOX06\" transform=\"translate(-30 18)\"><g id=\"box06_outline\" transform=\"translate(217 369)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"150\" height=\"82\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"149\" height=\"81\" fill=\"none\"></rect></g><text id=\"box06_text\" transform=\"translate(292 388)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-68.374\" y=\"0\">VC width = 0.3-0.69 cm </tspan><tspan font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"-8.636\" y=\"17\">OR</tspan></tspan><tspan x=\"-57.443\" y=\"34\">RVol = 30-44 mL </tspan><tspan y=\"34\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\">OR</tspan><tspan x=\"-55.776\" y=\"51\">EROA = 0.2-0.4 cm</tspan><tspan y=\"51\" font-size=\"7.583\" baseline-shift=\"4.332900027028696\">2</tspan></text></g>");
            builder.AddMarkupContent(82, "<g id=\"BOX07\" transform=\"translate(-30 -10)\"><g id=\"box07_outline\" transform=\"translate(52 445)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"150\" height=\"61\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"149\" height=\"60\" fill=\"none\"></rect></g><text id=\"box07_text\" transform=\"translate(125 464)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-62.388\" y=\"0\">VC width ≥ 0.7 cm </tspan><tspan y=\"0\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\">OR</tspan><tspan x=\"-48.182\" y=\"17\">RVol ≥ 45 mL </tspan><tspan y=\"17\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\">OR</tspan><tspan x=\"-44.801\" y=\"34\">EROA &gt; 0.4 cm</tspan><tspan y=\"34\" font-size=\"7.583\" baseline-shift=\"4.332900027028696\">2</tspan></text></g>");
            // Assessment boxes for mild, moderate and severe; constant markup with no bound
            // values.
            builder.AddMarkupContent(83, "<g id=\"BOX09\" transform=\"translate(-30 -10)\"><text id=\"box09_title\" transform=\"translate(211 546)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"-36.49\" y=\"0\">ASSESSMENT</tspan></text><g id=\"box09_outline02\" transform=\"translate(37 561)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"174\" height=\"38\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"173\" height=\"37\" fill=\"none\"></rect></g><text id=\"box09_text01\" transform=\"translate(124.5 586)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-23.54\" y=\"0\">Mild TR</tspan></text><g id=\"box09_outline03\" transform=\"translate(210 561)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"173\" height=\"38\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"172\" height=\"37\" fill=\"none\"></rect></g><text id=\"box09_text02\" transform=\"translate(297.5 586)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-39.877\" y=\"0\">Moderate TR</tspan></text><g id=\"box09_outline05\" transform=\"translate(37 598)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"346\" height=\"38\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"345\" height=\"37\" fill=\"none\"></rect></g><text id=\"box09_text04\" transform=\"translate(210 623)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-31.076\" y=\"0\">Severe TR</tspan></text><g id=\"box09_outline01\" transform=\"translate(37 521)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"346\" height=\"115\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"345\" height=\"114\" fill=\"none\"></rect></g></g>");
            // Top-row boxes for the mild, discordance and severe outcomes; constant markup.
            builder.AddMarkupContent(84, "<g id=\"BOX01\" transform=\"translate(-30 -10)\"><g id=\"box01_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"105\" height=\"81\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"80\" fill=\"none\"></rect></g><text id=\"box01_text\" transform=\"translate(90 48)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-24.801\" y=\"0\">&gt;50% of</tspan><tspan x=\"-47.339\" y=\"15\">criteria for mild</tspan><tspan x=\"-33.691\" y=\"30\">TR present</tspan></text></g>");
            builder.AddMarkupContent(85, "<g id=\"BOX02\" transform=\"translate(-30 -10)\"><g id=\"box02_outline\" transform=\"translate(157 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"106\" height=\"81\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"105\" height=\"80\" fill=\"none\"></rect></g><text id=\"box02_text\" transform=\"translate(210 41)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-38.914\" y=\"0\">Discordance</tspan><tspan x=\"-28.195\" y=\"15\">between </tspan><tspan x=\"-47.339\" y=\"30\">criteria for mild</tspan><tspan x=\"-33.8\" y=\"45\">and severe</tspan></text></g>");
            builder.AddMarkupContent(86, "<g id=\"BOX03\" transform=\"translate(-30 -10)\"><g id=\"box03_outline\" transform=\"translate(278 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"105\" height=\"81\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"80\" fill=\"none\"></rect></g><text id=\"box03_text\" transform=\"translate(331 41)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-24.801\" y=\"0\">&gt;50% of</tspan><tspan x=\"-32.125\" y=\"15\">criteria for</tspan><tspan x=\"-20.45\" y=\"30\">severe</tspan><tspan x=\"-33.691\" y=\"45\">TR present</tspan></text></g>");

            // Closes, in order, the main group, the svg and the three wrapper divs opened at the
            // start of this method.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

    }
}
