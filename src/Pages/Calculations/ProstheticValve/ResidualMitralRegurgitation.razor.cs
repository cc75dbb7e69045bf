using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models.Prosthetic_Valve;
using SharedPages.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;
namespace SharedPages.Pages.Calculations.ProstheticValve
{
    [Route("/prosthetic-mr-mv-replacement")]
    public class ResidualMitralRegurgitation : ComponentBase
    {
        #region MAIN PROPERTIES
        public bool IsValidFractionBtn { get; set; } = false;
        public int MildCount { get; set; } = 0;
        public bool IsValidBtn { get; set; } = false;
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        public bool LVDInput { get; set; } = false;
        public bool LVSInput { get; set; } = false;
        public bool LvotDInput { get; set; } = false;
        public bool LvotVTIInput { get; set; } = false;
        [Inject] public IJSRuntime JSRuntime { get; set; } = null!;
        public int SevereCount { get; set; } = 0;
        public string? AlgoState { get; set; }
        public string? CalculatorState { get; set; }
        public string? Square { get; set; }
        public bool EnableFractionButton { get; set; } = false;
        public string? RVolString { get; set; }
        public string? RFString { get; set; }
        [Inject] private IService SqliteDb { get; set; } = null!;
        [Inject] private IIndexedDbFactory IndexedDb { get; set; } = null!;
        [Inject] public ResetFormService ResetFormService { get; set; }
        [Inject] private IHelperClass helperClass { get; set; } = null!;
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        ResidualMitralForm form = new ResidualMitralForm();
        ResidualMitralModalForm fractionForm = new ResidualMitralModalForm();
        UserDetails UserDetail { get; set; } = new UserDetails();
        #endregion
        #region PAGE INITIALIZED METHODS
        // Page initialized methods
        protected override async Task OnInitializedAsync()
        {
            // This handler runs whenever ResetFormService raises a reset, for example from a
            // shared header control.
            ResetFormService.ResetRequested += ResetForm;
            await GetUserDetails();
            // This writes back what was just loaded, so on the web the store holds exactly one
            // record from the first visit on.
            await UpdateUserDetail();
            // This runs after the saved measurements are loaded into fractionForm, so the warnings
            // and the CALCULATE button reflect restored values on first render.
            ValidRegurgitantModal();
            await FindResponsiveness();
        }
        protected override void OnAfterRender(bool firstRender)
        {
            // This runs after every render because re-rendered inputs need the script's number
            // handling attached again. The returned task is not awaited, so the render does not
            // wait for it.
            JSRuntime.InvokeVoidAsync("validateNumbers");
        }
        public async Task FindResponsiveness()
        {
            // The second interop call is made only when the first reports a device. IsMobile ends
            // up true only when isHttp returns "app", that is, inside the native shell.
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }
        protected async Task GetUserDetails()
        {
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                // The database name and schema version 2 must match every other place that opens
                // this IndexedDB store. Opening with a different version would trigger an upgrade
                // instead of reading the existing data.
                using var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                // FirstOrDefault returns null when the store is empty. That case is handled below
                // by creating a fresh UserDetails.
                UserDetail = dbWeb.UserDetail.FirstOrDefault()!;
            }
            if (UserDetail != null)
            {
                // Only positive stored values replace the form defaults, because 0 is what an
                // unsaved or cleared measurement is persisted as.
                fractionForm.LVDistolic = UserDetail.PM_LVDistolic > 0 ? UserDetail.PM_LVDistolic : fractionForm.LVDistolic;
                fractionForm.LVSystolic = UserDetail.PM_LVSystolic > 0 ? UserDetail.PM_LVSystolic : fractionForm.LVSystolic;
                fractionForm.LVOTDiameter = UserDetail.PM_LVOTDiameter > 0 ? UserDetail.PM_LVOTDiameter : fractionForm.LVOTDiameter;
                fractionForm.LVOTVTI = UserDetail.PM_LVOTVTI > 0 ? UserDetail.PM_LVOTVTI : fractionForm.LVOTVTI;
            }
            else
            {
                UserDetail = new UserDetails();
            }
        }
        protected async Task UpdateUserDetail()
        {
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                // The store is treated as holding a single record: it is cleared and the current
                // one is added back, so repeated saves never create duplicates.
                dbWeb.UserDetail.Clear(); dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }
        private void ResetForm()
        {
            // The render is requested before ResetAllValues, whose own StateHasChanged then shows
            // the cleared values.
            StateHasChanged();
            ResetAllValues();
        }
        #endregion
        #region VALID REGURGITANT VALUE CHECK METHOD
        protected void ValidRegurgitantModal()
        {
            // A null (empty) field never shows the out-of-range warning. Only a non-null value
            // outside the range sets the flag that reveals OutOfRangeMessage under that input. The
            // && binds tighter than ||, so this reads as (in range) or (empty).
            if (fractionForm.LVDistolic >= 25 && fractionForm.LVDistolic <= 500 || fractionForm.LVDistolic == null)
            {
                LVDInput = false;
            }
            else
            {
                if (fractionForm.LVDistolic != null)
                {
                    LVDInput = true;
                }
            }


            // The systolic volume is allowed down to 15 mL, against 25 mL for the diastolic
            // volume. Both share the same 500 mL upper bound.
            if (fractionForm.LVSystolic >= 15 && fractionForm.LVSystolic <= 500 || fractionForm.LVSystolic == null)
            {
                LVSInput = false;
            }
            else
            {
                if (fractionForm.LVSystolic != null)
                {
                    LVSInput = true;
                }
            }

            if (fractionForm.LVOTVTI >= 5 && fractionForm.LVOTVTI <= 100 || fractionForm.LVOTVTI == null)
            {
                LvotVTIInput = false;
            }
            else
            {
                if (fractionForm.LVOTVTI != null)
                {
                    LvotVTIInput = true;
                }
            }
            // The diameter is in cm, so the accepted range is 1–5. This check is independent of
            // the warning flags: an out-of-range value still enables CALCULATE if it is above
            // zero.
            if ((fractionForm.LVOTDiameter >= 1 && fractionForm.LVOTDiameter <= 5) || fractionForm.LVOTDiameter == null)
            {
                LvotDInput = false;
            }
            else
            {
                if (fractionForm.LVOTDiameter != null)
                {
                    LvotDInput = true;
                }
            }
            // CALCULATE is enabled only when all four measurements are present and positive. This
            // flag drives both the disabled attribute and the CSS classes of the modal footer.
            if (fractionForm.LVOTDiameter > 0 && fractionForm.LVOTVTI > 0 && fractionForm.LVDistolic > 0 && fractionForm.LVSystolic > 0)
            {
                IsValidFractionBtn = true;
            }
            else
            {
                IsValidFractionBtn = false;
            }
        }
        #endregion
        #region RESET REGURGITANT
        protected async Task ResetRegurgitantModal()
        {
            // Replacing the form object clears all four inputs at once. ValidRegurgitantModal then
            // sees only nulls, which hides every warning and disables CALCULATE.
            fractionForm = new ResidualMitralModalForm();
            StateHasChanged();
            ValidRegurgitantModal();
            CalculatorState = "";
            if (UserDetail != null)
            {
                UserDetail.PM_LVOTDiameter = null;
                UserDetail.PM_LVOTVTI = null;
                UserDetail.PM_LVDistolic = null;
                UserDetail.PM_LVSystolic = null;
                await UpdateUserDetail();
            }
            RVolString = "";
            RFString = "";
            Square = null;
        }
        #endregion
        #region REGURGITANT FRACTION CALC
        protected async Task CalculateRegrugitantFraction()
        {
            // The stored record is loaded again here so that only the four PM_ fields are
            // overwritten before it is written back. Other fields kept in the same record survive
            // the save.
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                UserDetail = dbWeb.UserDetail.FirstOrDefault()!;
            }
            CalculatorState = "";
            // A field left empty keeps its previously saved value instead of overwriting it with
            // 0. A stored 0 is read back as "no value" in GetUserDetails.
            if (fractionForm.LVOTDiameter != null)
            {
                UserDetail.PM_LVOTDiameter = fractionForm.LVOTDiameter != null ? fractionForm.LVOTDiameter.Value : 0;
            }
            if (fractionForm.LVOTVTI != null)
            {
                UserDetail.PM_LVOTVTI = fractionForm.LVOTVTI != null ? fractionForm.LVOTVTI.Value : 0;
            }
            if (fractionForm.LVDistolic != null)
            {
                UserDetail.PM_LVDistolic = fractionForm.LVDistolic != null ? fractionForm.LVDistolic.Value : 0;
            }
            if (fractionForm.LVSystolic != null)
            {
                UserDetail.PM_LVSystolic = fractionForm.LVSystolic != null ? fractionForm.LVSystolic.Value : 0;
            }
            await UpdateUserDetail();

            // The guard runs only after the entered values have been saved above. Saving happens
            // even when the calculation is skipped.
            if (fractionForm.LVOTDiameter > 0 && fractionForm.LVOTVTI > 0 && fractionForm.LVOTDiameter > 0 && fractionForm.LVSystolic > 0)
            {
                // Stroke volume method: regurgitant volume is the LV volume change (EDV - ESV)
                // minus the forward flow through the outflow tract, where 0.785 * D² approximates
                // the circular area πD²/4. For example, EDV 150 mL, ESV 80 mL, LVOT 2 cm and VTI
                // 20 cm give 70 - 0.785 * 20 * 4 = 70 - 62.8 = 7.2 mL.
                double? RVol = (fractionForm.LVDistolic - fractionForm.LVSystolic) - (0.785 * fractionForm.LVOTVTI * (fractionForm.LVOTDiameter * fractionForm.LVOTDiameter));
                // The fraction is that leak as a percentage of the total LV stroke volume. With
                // the same numbers it is 7.2 / 70 * 100 ≈ 10.3 %, so the first branch applies and
                // only box-a is highlighted. If any operand is null, the nullable result is null,
                // every comparison below is false, and CalculatorState stays empty.
                double? RF = (RVol / (fractionForm.LVDistolic - fractionForm.LVSystolic)) * 100;
                // The first matching branch wins, so its order decides the boundary values. An RF
                // of exactly 50 with RVol < 30 lands in the "box-a box-b" branch because RF <= 50
                // is tested first. An RVol of exactly 60 with RF 30–50 lands in "box-b" before any
                // RVol >= 60 branch is reached.
                if (RVol < 30 && RF < 30)
                {
                    // These strings are CSS classes appended to the svg element. Stylesheet rules
                    // keyed on box-a, box-b and box-c highlight the lower diagram boxes, so the
                    // names must stay in step with that CSS.
                    CalculatorState = "box-a result-boxx";
                }
                else if (RVol < 30 && RF >= 30 && RF <= 50)
                {
                    CalculatorState = "box-a box-b result-boxx";
                }
                else if (RVol < 30 && RF >= 50)
                {
                    CalculatorState = "box-a box-c result-boxx";
                }
                else if (RF >= 50 && RVol >= 30 && RVol <= 60)
                {
                    CalculatorState = "box-c box-b result-boxx";
                }
                else if (RF < 30 && RVol >= 30 && RVol <= 60)
                {
                    CalculatorState = "box-a box-b result-boxx";
                }
                else if (RVol >= 30 && RVol <= 60 && RF >= 30 && RF <= 50)
                {
                    CalculatorState = "box-b result-boxx";
                }
                else if (RF < 30 && RVol >= 60)
                {
                    CalculatorState = "box-a box-c result-boxx";
                }
                else if (RVol >= 60 && RF >= 50)
                {
                    CalculatorState = "box-c result-boxx";
                }
                else if (RVol >= 60 && RF >= 30 && RF <= 50)
                {
                    CalculatorState = "box-c box-b result-boxx";
                }
            }
        }
        #endregion
        #region ALGORITHM CHECK METHOD
        protected async Task CalculatePRSeverity()
        {
            var prostheticConflictModal = "prostheticConflictModal";
            // Any earlier volume or fraction result is cleared first, because a changed finding
            // invalidates the highlighted quantification box.
            ResetFormulaValue();
            MildCount = 0; SevereCount = 0;
            Square = null; CalculatorState = "";
            var cj = form.CentralJet;
            var abd = form.AbnormalDevice;
            var cw = form.CWDoppler;
            var vca = form.VenaContractaArea;
            var vcw = form.VenaContractaWidth;
            var fcs = form.FlowConvergenceSize;
            var mti = form.MitralInflow;
            var pvn = form.PulmonaryVein;
            // Each finding adds at most one point to one side. These strings must match the option
            // values passed to the dropdowns in BuildFormContent exactly, including spaces and
            // symbols, or the finding is silently never counted. Each count therefore ranges from
            // 0 to 6.
            if (cj == "Small, narrow") { MildCount++; }
            if (vcw == "≤0.3cm") { MildCount++; }
            if (vca == "< 0.2cm") { MildCount++; }
            if (cw == "Yes") { MildCount++; }
            if (mti == "<1") { MildCount++; }
            if (fcs == "No or small") { MildCount++; }
            if (cj == "Large, >50") { SevereCount++; }
            if (vcw == ">=0.7cm") { SevereCount++; }
            if (vca == ">=0.4cm") { SevereCount++; }
            if (fcs == "Large") { SevereCount++; }
            if (abd == "Yes") { SevereCount++; }
            if (pvn == "Yes") { SevereCount++; }
            // With nothing selected, the diagram returns to its neutral state and the
            // quantification method stays disabled.
            if (MildCount == 0 && SevereCount == 0)
            {
                AlgoState = "";
                CalculatorState = "";
                EnableFractionButton = false;
            }
            else if (MildCount == SevereCount && SevereCount >= 3)
            {
                AlgoState = "mild-severe-both";
                EnableFractionButton = true;
                await JSRuntime.InvokeVoidAsync("showModal", prostheticConflictModal);
            }
            else if (MildCount <= 3 && SevereCount <= 3)
            {
                AlgoState = "normal-state";
                EnableFractionButton = true;
            }
            else if (MildCount > 3 && SevereCount <= 3)
            {
                AlgoState = "mild-state";
                EnableFractionButton = false;
            }
            // This test stands outside the else-if chain, so it is evaluated after any branch
            // above. In practice it only applies when the severe count is above 3 and the mild
            // count is not.
            if (SevereCount > 3 && MildCount <= 3)
            {
                EnableFractionButton = false;
                AlgoState = "severe-state";
            }
        }
        #endregion
        #region RESET FORM FIELD METHODS
        protected void ResetFormulaValue()
        {
            RVolString = "";
            RFString = "";
            CalculatorState = "";
            Square = null;
        }
        public async Task ResetAllValues()
        {
            // A full reset replaces both form models. The diagram classes, warnings and method
            // button are then all returned to their initial state.
            AlgoState = ""; CalculatorState = ""; Square = null;
            LVDInput = false; LVSInput = false;
            LvotVTIInput = false; LvotDInput = false;
            form = new ResidualMitralForm();
            fractionForm = new ResidualMitralModalForm();
            EnableFractionButton = false;
            IsValidFractionBtn = false;
            ResetFormulaValue();
            StateHasChanged();
        }
        #endregion
        #region PAGE LAYOUT
        private const string InfoIconMarkup = "<div class=\" pl-0 mt-1 lv-font-color algo-info-icon\"><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>";
        private const string OutOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

        private const string ConflictModalMarkup =
            "<div class=\"modal fade modal-custom modal-custom-position\" id=\"prostheticConflictModal\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"true\">" +
            "<div class=\"modal-dialog modal-dialog-centered\" role=\"document\"><div class=\"modal-content\">" +
            "<div class=\"modal-header\"><button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>" +
            "<div class=\" modal-content-height\"><div class=\"container pr-0\"><div class=\"row\"><div class=\"row col-12 input-row\">" +
            "Criteria for both mild and severe mitral regurgitation are met, we recommend reviewing the accuracy of the measurements, and performing quantification." +
            "</div></div></div></div></div></div></div>";

        private const string NoteMarkup =
            "<div class=\"row mt-3\"><div class=\"col-10 text-center ar-severity-note\">" +
            "EROA by PISA: not recommended after edge-to-edge valve repair or in PVR; assumes holosystolic MR; single frame EROA by PISA, VCW, and VCA overestimate non-holosystolic MR" +
            "</div></div>";

        private const string CitationMarkup =
            "<div class=\"col-11 col-md-12 mx-auto p-0 citations-top-border mt-3 mar-bot-70\"><div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>" +
            "<div>Zoghbi WA, Asch FM, Bruce C et al. Guidelines for the Evaluation of Valvular Regurgitation After Percutaneous Valve Repair or Replacement: A Report from the American Society of Echocardiography Developed in Collaboration with the Society for Cardiovascular Angiography and Interventions, Japanese Society of Echocardiography, and Society for Cardiovascular Magnetic Resonance. J Am Soc Echocardiogr 2019;32:431-475. " +
            "<a href=\"https://www.elletec.org/wp-content/uploads/2019/02/Valve-Regurg_AIP-2019.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2019/02/Valve-Regurg_AIP-2019.pdf </u></a></div></div>";

        private const string SvgDefinitions =
            "<defs><linearGradient id=\"linear-gradient\" x1=\"0.5\" x2=\"0.5\" y2=\"1\" gradientUnits=\"objectBoundingBox\"><stop offset=\"0\" stop-color=\"#0674e0\"></stop><stop offset=\"1\" stop-color=\"#003d79\"></stop></linearGradient>" +
            "<filter id=\"box04_btn01\" x=\"42\" y=\"156\" width=\"296\" height=\"135\" filterUnits=\"userSpaceOnUse\"><feOffset dx=\"2\" dy=\"2\" input=\"SourceAlpha\"></feOffset><feGaussianBlur stdDeviation=\"5\" result=\"blur\"></feGaussianBlur><feFlood flood-opacity=\"0.447\"></feFlood><feComposite operator=\"in\" in2=\"blur\"></feComposite><feComposite in=\"SourceGraphic\"></feComposite></filter>" +
            "<clipPath id=\"clip-SVG\"><rect width=\"375\" height=\"585\"></rect></clipPath></defs>";

        private const string SvgUpperBoxes =
            "<rect width=\"375\" height=\"585\" fill=\"#f7f7f7\"></rect>" +
            "<g id=\"VERT_LINES\" transform=\"translate(-22 22)\">" +
            "<line id=\"line_vert01\" y2=\"354.351\" transform=\"translate(42.5 67.105)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line>" +
            "<line id=\"line_vert02\" y2=\"21\" transform=\"translate(210.5 65.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line>" +
            "<line id=\"line_vert03\" y2=\"355.468\" transform=\"translate(377 66.105)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line>" +
            "<line id=\"line_vert04\" y2=\"116.165\" transform=\"translate(106.5 305.229)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line>" +
            "<line id=\"line_vert05\" y2=\"116.165\" transform=\"translate(210.5 305.229)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line>" +
            "<line id=\"line_vert06\" y2=\"116.165\" transform=\"translate(314.5 305.229)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line></g>" +
            "<g id=\"BOX01\" transform=\"translate(-22 -2)\"><g id=\"box01_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"105\" height=\"73\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"72\" fill=\"none\"></rect></g>" +
            "<text id=\"box01_text\" transform=\"translate(90 36)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-26.534\" y=\"0\">&gt;50% of </tspan><tspan x=\"-23.334\" y=\"15\">criteria </tspan><tspan x=\"-37.892\" y=\"30\">for mild MR </tspan><tspan x=\"-23.471\" y=\"45\">present</tspan></text></g>" +
            "<g id=\"BOX02\" transform=\"translate(-22 -2)\"><g id=\"box02_outline\" transform=\"translate(155 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"110\" height=\"73\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"109\" height=\"72\" fill=\"none\"></rect></g>" +
            "<text id=\"box02_text\" transform=\"translate(210 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-40.646\" y=\"0\">Discordance </tspan><tspan x=\"-28.195\" y=\"15\">between </tspan><tspan x=\"-49.072\" y=\"30\">criteria for mild </tspan><tspan x=\"-33.8\" y=\"45\">and severe</tspan></text></g>" +
            "<g id=\"BOX03\" transform=\"translate(-22 -2)\"><g id=\"box03_outline\" transform=\"translate(278 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"105\" height=\"73\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"72\" fill=\"none\"></rect></g>" +
            "<text id=\"box03_text\" transform=\"translate(331 36)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-26.534\" y=\"0\">&gt;50% of </tspan><tspan x=\"-23.334\" y=\"15\">criteria </tspan><tspan x=\"-44.861\" y=\"30\">for severe MR </tspan><tspan x=\"-23.471\" y=\"45\">present</tspan></text></g>";

        private const string SvgQuantificationHeader =
            "<rect id=\"box04_outline\" width=\"316\" height=\"220\" transform=\"translate(52 129)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"></rect>" +
            "<text id=\"box04_title\" transform=\"translate(209 154)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-91.807\" y=\"0\">PERFORM QUANTIFICATION*</tspan></text>" +
            "<text id=\"box04_text01\" transform=\"translate(209 176)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"-114.751\" y=\"0\">Click or tap the method below to use</tspan></text>" +
            "<line id=\"box04_line_horiz\" x2=\"284\" transform=\"translate(68.5 183.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></line>";

        private const string SvgMethodButtonShape =
            "<rect width=\"265\" height=\"105\" rx=\"15\" stroke=\"none\"></rect><rect x=\"1\" y=\"1\" width=\"263\" height=\"103\" rx=\"14\" fill=\"none\"></rect>";

        private const string SvgLowerBoxes =
            "<g id=\"BOX05\" transform=\"translate(-22 -22)\"><g id=\"box05_outline\" transform=\"translate(52 369)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"90\" height=\"74\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"89\" height=\"73\" fill=\"none\"></rect></g>" +
            "<text id=\"box05_text\" transform=\"translate(97 394)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-33.795\" y=\"0\">Rvol &lt;30mL</tspan><tspan x=\"-8.471\" y=\"17\">OR</tspan><tspan x=\"-26.178\" y=\"34\">RF &lt; 30%</tspan></text></g>" +
            "<g id=\"BOX06\" transform=\"translate(83.748 -22)\"><g id=\"box05_outline-2\" data-name=\"box05_outline\" transform=\"translate(52.252 369)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"104\" height=\"74\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"103\" height=\"73\" fill=\"none\"></rect></g>" +
            "<text id=\"box05_text-2\" data-name=\"box05_text\" transform=\"translate(104.252 394)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-39.584\" y=\"0\">Rvol 30-59mL</tspan><tspan x=\"-8.471\" y=\"17\">OR</tspan><tspan x=\"-30.358\" y=\"34\">RF 30-49%</tspan></text></g>" +
            "<g id=\"BOX07\" transform=\"translate(204 -22)\"><g id=\"box05_outline-3\" data-name=\"box05_outline\" transform=\"translate(52 369)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"90\" height=\"74\" stroke=\"none\"></rect><rect x=\"0.5\" y=\"0.5\" width=\"89\" height=\"73\" fill=\"none\"></rect></g>" +
            "<text id=\"box05_text-3\" data-name=\"box05_text\" transform=\"translate(97 394)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-33.89\" y=\"0\">Rvol ≥60mL</tspan><tspan x=\"-8.471\" y=\"17\">OR</tspan><tspan x=\"-26.273\" y=\"34\">RF ≥ 50%</tspan></text></g>" +
            "<g id=\"BOX09\" transform=\"translate(-22 -77.428)\"><text id=\"box09_title\" transform=\"translate(211 546)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"-36.49\" y=\"0\">ASSESSMENT</tspan></text>" +
            "<rect id=\"box09_outline02\" width=\"174\" height=\"38\" transform=\"translate(37 561)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"></rect>" +
            "<text id=\"box09_text01\" transform=\"translate(124.5 586)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-25.611\" y=\"0\">Mild MR</tspan></text>" +
            "<rect id=\"box09_outline03\" width=\"173\" height=\"38\" transform=\"translate(210 561)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"></rect>" +
            "<text id=\"box09_text02\" transform=\"translate(297.5 586)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-41.949\" y=\"0\">Moderate MR</tspan></text>" +
            "<path id=\"box09_outline04\" d=\"M0,0H346V38H0Z\" transform=\"translate(37.5 598)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"></path>" +
            "<text id=\"box09_text03\" transform=\"translate(210 623)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-33.147\" y=\"0\">Severe MR</tspan></text>" +
            "<rect id=\"box09_outline01\" width=\"346\" height=\"115\" transform=\"translate(37 521)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-width=\"1\"></rect></g>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType is called on every render, so the menu state is reasserted each time
            // this page draws.
            builder.AddContent(0, MenuTypeState.SetMenuType(1));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", " mar-bot-130");
            builder.OpenComponent<Header>(3);
            builder.AddAttribute(4, "DbService", SqliteDb);
            builder.AddAttribute(5, "DbFactory", IndexedDb);
            builder.AddAttribute(6, "Title", "Residual mitral regurgitation after percutaneous MV repair or replacement ");
            builder.AddAttribute(7, "FormulaMainListId", 51);
            builder.AddAttribute(8, "TitleContainerClass", "ar-serverity-background");
            builder.CloseComponent();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-content-container");
            builder.OpenComponent<EditForm>(11);
            builder.AddAttribute(12, "Model", form);
            builder.AddAttribute(13, "id", "ar-severity-form");
            // The form content ignores the EditContext and builds from the component's own fields.
            // Re-rendering the page therefore always reflects the current form and fractionForm.
            builder.AddAttribute(14, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Inside the builder, sequence numbers must stay constant for each position so Blazor
            // can diff renders. The helpers below open a region so they can reuse numbering from
            // 0.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();
            builder.OpenComponent<DataAnnotationsValidator>(2);
            builder.CloseComponent();
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container ar-severity input-row");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row ar-serverity-background");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "form");
            builder.AddAttribute(10, "id", "ar-severity-form");

            // The first tuple item is the value stored in the form and matched in
            // CalculatePRSeverity. The second is display text inserted as raw markup, which is why
            // entities such as &lt; and &#8805; appear only there.
            AddInlineRow(builder, 11, "row ", "algo-label-text label-white-space ", "Central Jet Size ",
                "vena-contracta-width", form.CentralJet, value => form.CentralJet = value,
                new[] { ("Small, narrow", "Small, narrow"), ("Large, >50", "Large, > 50% LA Area"), ("NA", "N/A") });

            AddSingleLineRow(builder, 12, "Vena Contracta Width",
                "central-jet-width", form.VenaContractaWidth, value => form.VenaContractaWidth = value,
                new[] { ("≤0.3cm", "≤ 0.3 cm "), ("0.3-0.7cm", "0.3-0.7 cm (one jet)"), (">=0.7cm", "&#8805;0.7 cm or ≥2 moderate jets"), ("N/A", "N/A") });

            AddSingleLineRow(builder, 13, "Vena Contracta Area",
                "flow-convergence-size", form.VenaContractaArea, value => form.VenaContractaArea = value,
                new[] { ("< 0.2cm", "&lt;0.2 cm<sup>2</sup>"), ("0.2–0.4cm", "0.2 – 0.4 cm2 (one jet)"), (">=0.4cm", "&#8805;0.4 cm2 or ≥2 moderate jets") });

            AddSingleLineRow(builder, 14, "CW Doppler Jet Appearance Soft or incomplete?",
                "cw-doppler-jet-appearance", form.CWDoppler, value => form.CWDoppler = value,
                new[] { ("Yes", "Yes"), ("No", "No") });

            AddInlineRow(builder, 15, "row ar-severity-div-margin", "algo-label-text label-white-space", "Mitral Inflow E/A Ratio",
                "pht", form.MitralInflow, value => form.MitralInflow = value,
                new[] { ("<1", "&#60;1"), (">1", ">1") });

            AddInlineRow(builder, 16, "row ar-severity-div-margin", "algo-label-text", "Flow Convergence Size",
                "lv-size", form.FlowConvergenceSize, value => form.FlowConvergenceSize = value,
                new[] { ("No or small", "No or small"), ("Large", "Large") });

            AddSingleLineRow(builder, 17, "Abnormal Device Morphology / Flail Leaflet present?",
                "lv-size", form.AbnormalDevice, value => form.AbnormalDevice = value,
                new[] { ("Yes", "Yes"), ("No", "No") });

            AddSingleLineRow(builder, 18, "Pulmonary vein holosystolic flow reversal present?",
                "lv-size", form.PulmonaryVein, value => form.PulmonaryVein = value,
                new[] { ("Yes", "Yes"), ("No", "No") });

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Both modals are emitted inside the form so that the Bootstrap data-target ids used
            // by the diagram buttons resolve on this page.
            BuildFractionModal(builder, 19);
            builder.AddMarkupContent(20, ConflictModalMarkup);
            builder.OpenComponent<ReferenceTableModal>(21);
            builder.AddAttribute(22, "ReferenceImageSource", "Images/ReferenceTables/ProstheticValve/ProstheticResidualalgorithmalgo.png");
            builder.CloseComponent();
            BuildAlgorithm(builder, 23);
            builder.AddMarkupContent(24, NoteMarkup);
            builder.AddMarkupContent(25, CitationMarkup);
            builder.CloseElement();
        }

        // Row with the label, the dropdown and the info icon on one line
        private void AddInlineRow(RenderTreeBuilder builder, int sequence, string rowClass, string labelClass, string label,
            string selectId, string? value, Action<string?> setValue, (string Value, string Text)[] options)
        {
            // A region gives this row its own sequence space, so calls with different outer
            // sequence numbers do not collide.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", rowClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(4, $"<div class=\"{labelClass}\">{label}</div>");
            AddDropdown(builder, 5, selectId, value, setValue, options);
            builder.AddMarkupContent(6, InfoIconMarkup);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        // Row with the label and info icon above the dropdown
        private void AddSingleLineRow(RenderTreeBuilder builder, int sequence, string label,
            string selectId, string? value, Action<string?> setValue, (string Value, string Text)[] options)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row ar-severity-div-margin");
            builder.AddMarkupContent(2,
                "<div class=\"col-12 mb-1 single-line-label\"><div class=\"algo-label-text mt-2 col-11 p-0 font-weight-bold\">" + label + "</div>" +
                "<div class=\" p-0 col-1  lv-font-color algo-info-icon text-right\"><i class><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></i></div></div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-12 pl-0 lv-font-color font-weight-bold text-input-container ");
            AddDropdown(builder, 5, selectId, value, setValue, options);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddDropdown(RenderTreeBuilder builder, int sequence, string selectId, string? value,
            Action<string?> setValue, (string Value, string Text)[] options)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "ar-severity-dropdown-line ml-3 input-container");
            builder.OpenElement(2, "select");
            builder.AddAttribute(3, "class", "form-control ar-severity-dropdown");
            builder.AddAttribute(4, "id", selectId);
            // The browser fires input before change, so the binder below stores the new selection
            // before CalculatePRSeverity reads the form.
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CalculatePRSeverity));
            builder.AddAttribute(6, "value", BindConverter.FormatValue(value));
            builder.AddAttribute(7, "oninput", EventCallback.Factory.CreateBinder(this, setValue, value));
            // This tells the renderer that the binder updates the value attribute, so the
            // client-side value is not overwritten with a stale one during diffing.
            builder.SetUpdatesAttributeName("value");
            // The empty first option is the default, giving every dropdown a "nothing chosen"
            // state that counts toward neither side.
            builder.OpenElement(8, "option");
            builder.AddAttribute(9, "selected");
            builder.AddAttribute(10, "value");
            builder.CloseElement();
            foreach (var option in options)
            {
                // Reusing sequence 11 for every option in the loop is acceptable because the
                // options are rendered in a fixed order each time.
                builder.OpenElement(11, "option");
                builder.AddAttribute(12, "value", option.Value);
                builder.AddMarkupContent(13, option.Text);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void BuildFractionModal(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade modal-custom modal-custom-position");
            builder.AddAttribute(2, "id", "prostheticFractionCalculatorModal");
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(6, "aria-hidden", "true");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(9, "role", "document");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-content");
            builder.AddMarkupContent(12,
                "<div class=\"modal-header\"><h6 class=\"modal-title severity-modal-heading\" id=\"exampleModalLabel\">MR regurgitant volume and regurgitant fraction by stroke volume volumetric method</h6>" +
                "<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-content-height");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "container pr-0");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "row");
            builder.AddMarkupContent(19, "<span class=\"mb-3 row col-12 stroke-volume-modal modal-red-text\">Ensure adequate LV volumes and avoidance of foreshortening. This method is not recommended if >mild aortic regurgitation and if >mild AR one can substitute RVOT for the LVOT.</span>");

            AddMeasurementInput(builder, 20, "row col-12 calculator-input", "col-5 col-md-3 p-0 font-weight-bold", "LV end diastolic volume*",
                "col-5 col-md-8", fractionForm.LVDistolic, value => fractionForm.LVDistolic = value, "pl-2 mt-2", "mL", LVDInput);
            AddMeasurementInput(builder, 21, "row col-12 calculator-input", "col-5 col-md-3  p-0 font-weight-bold", "LV end systolic volume*",
                "col-5 col-md-8", fractionForm.LVSystolic, value => fractionForm.LVSystolic = value, "pl-2  mt-2", "mL", LVSInput);
            AddMeasurementInput(builder, 22, "row col-12 calculator-input", "col-5 col-md-3 mt-2 p-0 font-weight-bold", "LVOT diameter*",
                "col-5 col-md-8", fractionForm.LVOTDiameter, value => fractionForm.LVOTDiameter = value, "pl-2  mt-2", "cm", LvotDInput);
            AddMeasurementInput(builder, 23, "row col-12 mb-4 calculator-input", "col-5 col-md-4 mt-2 p-0 font-weight-bold", "LVOT VTI*",
                "col-5 col-md-7", fractionForm.LVOTVTI, value => fractionForm.LVOTVTI = value, "pl-2  mt-2", "cm", LvotVTIInput);

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(24, "div");
            // The footer's look follows IsValidFractionBtn, which is recomputed on every input
            // through OnValueInput.
            builder.AddAttribute(25, "class", "modal-footer footer-btn " + (IsValidFractionBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "modal-reset");
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetRegurgitantModal));
            builder.AddMarkupContent(29, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(30, "button");
            builder.AddAttribute(31, "class", "modal-save  " + (IsValidFractionBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            // data-dismiss closes the Bootstrap modal on click while the Blazor handler below
            // computes and saves the result.
            builder.AddAttribute(32, "data-dismiss", "modal");
            builder.AddAttribute(33, "type", "submit");
            builder.AddAttribute(34, "disabled", !IsValidFractionBtn);
            builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateRegrugitantFraction));
            builder.AddContent(36, "CALCULATE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddMeasurementInput(RenderTreeBuilder builder, int sequence, string rowClass, string labelClass, string label,
            string inputClass, double? value, Action<double?> setValue, string unitClass, string unit, bool outOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", rowClass);
            builder.AddMarkupContent(2, $"<div class=\"{labelClass}\">{label}</div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", inputClass);
            builder.OpenComponent<CustomInput>(5);
            builder.AddAttribute(6, "AdditionalClasses", "");
            builder.AddAttribute(7, "Placeholder", "");
            // Every keystroke reruns validation, so the out-of-range warnings and button state
            // update live.
            builder.AddAttribute(8, "OnValueInput", EventCallback.Factory.Create(this, new Action(ValidRegurgitantModal)));
            builder.AddAttribute(9, "Value", value);
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(11, $"<div class=\"{unitClass}\">{unit}</div>");
            builder.CloseElement();
            builder.OpenElement(12, "div");
            // The warning is always rendered and toggled only by class, which keeps the element
            // tree stable between renders.
            builder.AddAttribute(13, "class", (outOfRange ? "wronginput" : "hidden ") + " m-0");
            builder.AddContent(14, OutOfRangeMessage);
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void BuildAlgorithm(RenderTreeBuilder builder, int sequence)
        {
            // Until the severity step enables quantification, clickDisable is applied to every
            // clickable part of the method button.
            var methodClass = EnableFractionButton ? "" : "clickDisable";
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-3 algo-border");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 mt-3 text-center svg-div");
            builder.AddAttribute(4, "id", "svg-div");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "id", "prosthetic-residual-algo");
            builder.OpenElement(7, "svg");
            builder.AddAttribute(8, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(9, "xmlns:xlink", "http://www.w3.org/1999/xlink");
            builder.AddAttribute(10, "width", "375");
            builder.AddAttribute(11, "height", "585");
            builder.AddAttribute(12, "viewBox", "0 0 375 585");
            // AlgoState selects the upper diagram box and CalculatorState the lower ones. Both are
            // combined into one class list, so the CSS matches them together on this svg.
            builder.AddAttribute(13, "class", AlgoState + " " + CalculatorState + " custom-svg-width");
            builder.AddMarkupContent(14, SvgDefinitions);
            builder.OpenElement(15, "g");
            builder.AddAttribute(16, "id", "SVG");
            builder.AddAttribute(17, "clip-path", "url(#clip-SVG)");
            builder.AddMarkupContent(18, SvgUpperBoxes);

            builder.OpenElement(19, "g");
            builder.AddAttribute(20, "id", "BOX04");
            builder.AddAttribute(21, "transform", "translate(-22 -21)");
            builder.AddMarkupContent(22, SvgQuantificationHeader);
            builder.OpenElement(23, "g");
            builder.AddAttribute(24, "transform", "matrix(1, 0, 0, 1, 23, 27)");
            builder.AddAttribute(25, "filter", "url(#box04_btn01)");
            builder.OpenElement(26, "g");
            builder.AddAttribute(27, "id", "box04_btn01-2");
            builder.AddAttribute(28, "data-name", "box04_btn01");
            builder.AddAttribute(29, "transform", "translate(55.5 169)");
            builder.AddAttribute(30, "stroke", "#aaa8a8");
            builder.AddAttribute(31, "stroke-width", "2");
            builder.AddAttribute(32, "fill", "#aaa8a8");
            builder.AddAttribute(33, "data-toggle", "modal");
            builder.AddAttribute(34, "data-target", "#prostheticFractionCalculatorModal");
            builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidRegurgitantModal));
            builder.AddAttribute(36, "class", methodClass);
            builder.AddMarkupContent(37, SvgMethodButtonShape);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(38, "rect");
            builder.AddAttribute(39, "id", "box04_btn01");
            builder.AddAttribute(40, "width", "265");
            builder.AddAttribute(41, "height", "105");
            builder.AddAttribute(42, "data-toggle", "modal");
            // The rect and the text both target the fraction modal, so tapping anywhere on the
            // method button opens it.
            builder.AddAttribute(43, "data-target", "#prostheticFractionCalculatorModal");
            builder.AddAttribute(44, "rx", "15");
            builder.AddAttribute(45, "transform", "translate(78.5 196)");
            builder.AddAttribute(46, "fill", "#aaa8a8");
            builder.AddAttribute(47, "stroke", "#aaa8a8");
            builder.AddAttribute(48, "stroke-width", "1");
            builder.AddAttribute(49, "class", methodClass);
            builder.CloseElement();

            builder.OpenElement(50, "text");
            builder.AddAttribute(51, "id", "box04_btn01_text01");
            builder.AddAttribute(52, "transform", "translate(211 223)");
            builder.AddAttribute(53, "data-toggle", "modal");
            builder.AddAttribute(54, "data-target", "#prostheticFractionCalculatorModal");
            builder.AddAttribute(55, "fill", "#fff");
            builder.AddAttribute(56, "font-size", "14");
            builder.AddAttribute(57, "font-family", "Roboto-Bold, Roboto");
            builder.AddAttribute(58, "font-weight", "700");
            AddMethodSpan(builder, 59, "-34.556", "0", methodClass, "METHOD 1");
            builder.CloseElement();

            builder.OpenElement(60, "text");
            builder.AddAttribute(61, "id", "box04_btn01_text02");
            builder.AddAttribute(62, "transform", "translate(100 232)");
            builder.AddAttribute(63, "data-toggle", "modal");
            builder.AddAttribute(64, "data-target", "#prostheticFractionCalculatorModal");
            builder.AddAttribute(65, "fill", "#fff");
            builder.AddAttribute(66, "font-size", "14");
            builder.AddAttribute(67, "font-family", "Roboto-Regular, Roboto");
            AddMethodSpan(builder, 68, "26.928", "15", methodClass, "MR regurgitant volume and ");
            AddMethodSpan(builder, 69, "21.042", "33", methodClass, "regurgitant fraction by stroke ");
            AddMethodSpan(builder, 70, "28.125", "51", methodClass, "volume volumetric method");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(71, SvgLowerBoxes);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static void AddMethodSpan(RenderTreeBuilder builder, int sequence, string x, string y, string cssClass, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "tspan");
            builder.AddAttribute(1, "x", x);
            builder.AddAttribute(2, "y", y);
            builder.AddAttribute(3, "class", cssClass);
            builder.AddContent(4, text);
            builder.CloseElement();
            builder.CloseRegion();
        }
        #endregion
    }
}
