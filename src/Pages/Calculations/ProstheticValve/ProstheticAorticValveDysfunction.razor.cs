/*
 * Renders a routed Blazor page that takes a BSA value, a peak prosthetic aortic jet category, LVOT
 * VTI, aortic valve VTI, LVOT diameter and AT. From these it derives DVI, EOA and EOA indexed to
 * BSA, and picks an assessment text plus a set of CSS class tokens for an SVG flowchart. Each main
 * measurement input and the jet dropdown lead to calculateProstheticDysfuntion, which recomputes
 * the out-of-range flags and the result and then asks for a re-render. Height, weight and BSA are
 * loaded from and saved to a per-platform store chosen by IsMobile, so FindResponsiveness must run
 * before any load or save. The render tree is written by hand, and helper methods take a base
 * sequence number and use fixed offsets from it.
 */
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
    /// <summary>
    /// Routable page at this path; it has no parameters, and all state lives in the component's own
    /// properties.
    /// </summary>
    [Route("/prosthetic-aortic-dysfunction")]
    public class ProstheticAorticValveDysfunction : ComponentBase
    {
        /// <summary>
        /// AddRangeWarning always renders this text and only switches the CSS class, so the message
        /// stays in the markup even while hidden.
        /// </summary>
        private const string RangeWarningText = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// True only when the modal's height and weight are both above zero, as decided by
        /// ValidateBsaModal. It sets the SAVE button's disabled attribute and picks the footer and
        /// button classes. ResetAllValues sets it back to false.
        /// </summary>
        public bool IsValidBtn { get; set; }

        /// <summary>
        /// Used as the user-detail store when IsMobile is true, and also passed to Header as its
        /// DbService parameter.
        /// </summary>
        [Inject]
        private IService SqliteDb { get; set; }

        [Inject]
        private IHelperClass helperClass { get; set; }
        /// <summary>
        /// Each render calls SetMenuType(1) and renders whatever it returns as content.
        /// </summary>
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// Holds "Desktop" when the isDevice script reports false, or otherwise the string returned
        /// by isHttp. FindResponsiveness compares it case-insensitively with "app" to decide
        /// IsMobile.
        /// </summary>
        public string IsDevice { get; set; }
        /// <summary>
        /// Set to "highlight-text" only when a stored BSA above zero is loaded at start-up, and
        /// appended to the BSA row's class list. ResetAllValues clears it, and saving a new BSA
        /// from the modal does not set it.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        /// <summary>
        /// In-memory copy of the stored height, weight, BSA and gender. It starts as a new object
        /// but becomes null if the store returns nothing, which is why each writer below recreates
        /// it before assigning fields.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// Each of these flags is true only when its value is present and outside the range checked
        /// in calculateProstheticDysfuntion. A true flag shows the warning text under that row, but
        /// it never stops the assessment from being computed.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public bool PeakProsteticInput { get; set; } = false;
        public bool LvotVtiInput { get; set; } = false;
        public bool AorticValueInput { get; set; } = false;
        public bool LvotdInput { get; set; } = false;
        public bool AtInput { get; set; } = false;
        /// <summary>
        /// Final value is set by FindResponsiveness. GetUserDetails and UpdateUserDetail branch on
        /// it to choose the SQLite service or the browser's IndexedDB.
        /// </summary>
        public bool IsMobile { get; set; }

        /// <summary>
        /// Both load and save open the browser database under the same name at version 2. The
        /// factory is also passed to Header as DbFactory.
        /// </summary>
        [Inject]
        private IIndexedDbFactory IndexedDb { get; set; }

        [Inject]
        public IJSRuntime jsRuntime { get; set; }

        /// <summary>
        /// Space-separated class tokens appended to the chart's svg element; the switch in
        /// calculateProstheticDysfuntion sets them, and an incomplete input set empties them.
        /// </summary>
        public string DynamicClass { get; set; } = "";
        /// <summary>
        /// Becomes false only when BsaValue is above zero. ValidateBsaModal and CalculateBsa
        /// recompute it, and ResetAllValues sets it back to true.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// Main assessment line shown in the chart's diagnosis box. The three lettered lines below
        /// are extra sub-lines that only the first switch case fills, and they are cleared before
        /// every complete calculation.
        /// </summary>
        public string DynamicDygnosis { get; set; } = "";
        public string DynamicDygnosisA { get; set; } = "";
        public string DynamicDygnosisB { get; set; } = "";
        public string DynamicDygnosisC { get; set; } = "";
        /// <summary>
        /// Holds every page input, including BsaForm's height and weight. ResetAllValues replaces
        /// the whole instance, so EditForm receives the new object as its Model on the next render.
        /// </summary>
        private ProstheticAroticValveModel form = new ProstheticAroticValveModel();

        /// <summary>
        /// External reset trigger; its ResetRequested event is wired to ResetForm during
        /// initialization.
        /// </summary>
        [Inject]
        public ResetFormService ResetFormService { get; set; }

        /// <summary>
        /// The order matters: IsMobile must be known before the load, and the save writes back
        /// exactly what the load produced.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Subscribed before any awaited call, so a reset requested while the store is still
            // loading already reaches this component.
            ResetFormService.ResetRequested += ResetForm;
            // Must come first, because GetUserDetails and UpdateUserDetail both branch on
            // IsMobile.
            await FindResponsiveness();
            await GetUserDetails();
            // Re-saves the record just read. On the web path this clears the table and re-adds
            // that one record; if the browser table was empty, UserDetail is null and nothing is
            // written.
            await UpdateUserDetail();
        }

        protected override void OnAfterRender(bool isFirstRender)
        {

            // isFirstRender is not checked, so the validateNumbers script runs after every render,
            // including the re-render that follows each keystroke in an input.
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }
        /// <summary>
        /// Calls two script functions. If isDevice returns false, IsDevice becomes "Desktop" and
        /// IsMobile ends false. If it returns true, isHttp is asked for a string, and IsMobile
        /// stays true only when that string is "app" in any letter case.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // For example, "App" gives true, while "Desktop" or any other string resets IsMobile
            // to false even though isDevice reported true.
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
        /// Reads the stored user details from the store chosen by IsMobile and pre-fills the BSA
        /// modal and the BSA field from them.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                // FirstOrDefault gives null for an empty table, which leaves UserDetail null; the
                // check below skips the pre-fill in that case.
                UserDetail = dbWeb.UserDetail.FirstOrDefault();
            }
            if (UserDetail != null)
            {
                // Only positive values are copied. After a reset the store holds zeros, so the
                // fields stay empty rather than showing 0.
                if (UserDetail.Height > 0)
                {
                    form.BsaForm.Height = UserDetail.Height;
                }
                if (UserDetail.Weight > 0)
                {
                    form.BsaForm.Weight = UserDetail.Weight;
                }
                // BSA is copied on its own, independent of height and weight, and the highlight
                // class marks the field as pre-filled from storage.
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
            }
        }
        /// <summary>
        /// On the web path the table is cleared before the single record is added, which keeps
        /// exactly one record. If UserDetail is null, the browser store is left as it is.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            // The mobile path hands UserDetail to the SQLite service as it is, with no null check
            // here.
            if (IsMobile)
            {
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                if (UserDetail == null)
                {
                    return;
                }
                using var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }
        /// <summary>
        /// Handler for ResetFormService.ResetRequested; ResetAllValues asks for another render
        /// itself once its save has been issued.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Runs when the calculator icon is clicked and on each height or weight input in the
        /// modal. It decides whether SAVE is enabled and mirrors the modal values into UserDetail
        /// without saving them.
        /// </summary>
        private async Task ValidateBsaModal()
        {
            // This reflects the BSA field's current value, not the modal inputs, so an earlier BSA
            // keeps IsHidden false.
            IsHidden = (form.BsaValue > 0) ? false : true;
            double height = 0;
            double weight = 0;
            if (form != null && form.BsaForm != null)
            {
                // A null, zero or negative height counts as missing and is recorded as 0; weight
                // below follows the same rule.
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    height = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    weight = (double)form.BsaForm.Weight;
                }
                // Both values must be positive. For example, height 170 with weight empty gives
                // false, and SAVE stays disabled.
                if (
                    (form.BsaForm.Height != null && form.BsaForm.Height > 0) &&
                    (form.BsaForm.Weight != null && form.BsaForm.Weight > 0))
                {
                    IsValidBtn = true;
                }
                else
                {
                    IsValidBtn = false;
                }
            }
            else
            {
                IsValidBtn = false;

            }
            // Recreates the object so the assignments below have a target when the store returned
            // nothing at start-up.
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                // Changes UserDetail in memory only; nothing is saved until CalculateBsa or
                // ResetBsaModal calls UpdateUserDetail.
                UserDetail.Height = height;
                UserDetail.Weight = weight;
            }
        }
        /// <summary>
        /// Click handler for SAVE in the BSA modal. It computes BSA from height and weight, saves
        /// height, weight and BSA, and then recalculates the assessment.
        /// </summary>
        private async Task CalculateBsa()
        {
            // Takes the square root of height times weight divided by 3600, rounded to two
            // decimals. For example, 170 and 70 give 11900 / 3600 ≈ 3.3056, whose root ≈ 1.818
            // rounds to 1.82. If either value is null the result is null.
            form.BsaValue = (form.BsaForm.Height != null && form.BsaForm.Weight != null) ? (double?)Math.Round(Math.Sqrt((double)form.BsaForm.Height * (double)form.BsaForm.Weight / 3600), 2) : null;

            IsHidden = (form.BsaValue > 0) ? false : true;
            // The range 0.5 to 5 is inclusive. A null BsaValue matches neither branch, so BSAInput
            // keeps its old value here, but calculateProstheticDysfuntion recomputes it right
            // after.
            if ((form.BsaValue >= 0.5) && (form.BsaValue <= 5))
            {
                BSAInput = false;
            }
            else if (form != null && form.BsaValue != null)
            {
                BSAInput = true;
            }
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                // Nulls are stored as 0, which GetUserDetails later treats as "no value" and does
                // not pre-fill.
                UserDetail.Height = form.BsaForm.Height == null ? 0 : (double)form.BsaForm.Height;
                UserDetail.Weight = form.BsaForm.Weight == null ? 0 : (double)form.BsaForm.Weight;
                UserDetail.BSA = form.BsaValue == null ? 0 : (double)form.BsaValue;

            }
            // Saves before recalculating, so the stored BSA matches the one the assessment is
            // about to use.
            await UpdateUserDetail();
            await calculateProstheticDysfuntion();
        }
        /// <summary>
        /// Click handler for the modal's RESET. It empties height, weight and BSA in both the form
        /// and the store, then refreshes the button state and the assessment.
        /// </summary>
        private async Task ResetBsaModal()
        {
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            form.BsaValue = null;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                // The zeros are saved, so the next start-up pre-fills nothing.
                await UpdateUserDetail();
            }
            BSAInput = false;
            // With height and weight now null, this sets IsValidBtn false and IsHidden true, and
            // writes 0 into UserDetail's height and weight again.
            await ValidateBsaModal();
            // BsaValue is now null, so the completeness check fails and the assessment and chart
            // classes are cleared.
            await calculateProstheticDysfuntion();
        }

        /// <summary>
        /// This is for calculating of ProstheticAorticValveDysfunction
        /// </summary>
        private async Task calculateProstheticDysfuntion()
        {
            // The range checks run before the completeness check, so warnings update even while
            // inputs are missing. Bounds are inclusive: AT 200 is accepted, while AT 250 or 9 sets
            // AtInput true. A null value always clears its flag.
            if (form != null && form.BsaValue != null && (form.BsaValue < 0.5 || form.BsaValue > 5))
            {
                BSAInput = true;
            }
            else
            {
                BSAInput = false;
            }
            // Accepted ranges: LVOT diameter 1 to 5, LVOT VTI 5 to 250, aortic valve VTI 5 to 500,
            // and AT 10 to 200, all inclusive.
            if (form != null && form.LvotD != null && (form.LvotD < 1 || form.LvotD > 5))
            {
                LvotdInput = true;
            }
            else
            {
                LvotdInput = false;
            }

            if (form != null && form.LVOTVTI != null && (form.LVOTVTI < 5 || form.LVOTVTI > 250))
            {
                LvotVtiInput = true;
            }
            else
            {
                LvotVtiInput = false;
            }
            if (form != null && form.AVVTI != null && (form.AVVTI < 5 || form.AVVTI > 500))
            {
                AorticValueInput = true;
            }
            else
            {
                AorticValueInput = false;
            }
            if (form != null && form.AT != null && (form.AT < 10 || form.AT > 200))
            {
                AtInput = true;
            }
            else
            {
                AtInput = false;
            }


            // The assessment is computed only when all five numbers are present and a jet category
            // is chosen. The dropdown's blank option gives an empty string, which takes the else
            // branch and clears the result.
            if (form != null && form.AT != null && form.AVVTI != null && form.LVOTVTI is double lvotVti && form.LvotD != null && form.BsaValue != null && form.ProstheticAorticJet.Length > 0)
            {
                // DVI is LVOT VTI divided by aortic valve VTI; for example, 20 / 50 = 0.4.
                double? dvi = form.LVOTVTI / form.AVVTI;
                // EOA is 0.785 times the square of LVOT diameter, times DVI. With diameter 2 and
                // DVI 0.4: 0.785 × 4 × 0.4 = 1.256.
                double? eoa = (double)(0.785 * (form.LvotD * form.LvotD)) * dvi;
                // Continuing the example with BSA 2.0, the EOA index is 1.256 / 2.0 = 0.628, which
                // is at or below the 0.85 threshold the cases test.
                double? eoaindex = eoa / form.BsaValue;
                // Cleared up front so that only the first case, which sets them, ever shows
                // sub-lines; a later result never keeps stale ones.
                DynamicDygnosisA = "";
                DynamicDygnosisB = "";
                DynamicDygnosisC = "";
                // C# tries the cases from top to bottom and takes the first whose guard holds. For
                // ">3", DVI falls into bands of 0.3 and up, 0.25 to below 0.3, and below 0.25,
                // combined with AT of 100 or more versus below 100; in the upper two bands with AT
                // below 100, the EOA index against 0.85 decides. If no case matches, DynamicClass
                // and DynamicDygnosis keep their earlier values.
                switch (form.ProstheticAorticJet)
                {
                    // For example, with jet ">3", DVI 0.4 and AT 120, this first case applies and
                    // fills all three sub-lines.
                    case ">3" when dvi >= 0.3 && form.AT >= 100:
                        DynamicClass = "box-aa box-ba box-ca box-result";
                        DynamicDygnosis = "Consider prosthetic AV stenosis with:";
                        DynamicDygnosisA = "- Sub-valve narrowing";
                        DynamicDygnosisB = " - Underestimated gradient";
                        DynamicDygnosisC = "  - Improper LVOT velocity";
                        break;
                    // With jet ">3", DVI 0.4, AT 80 and EOA index 0.628 from the example above,
                    // this case is chosen and shows the mismatch text.
                    case ">3" when dvi >= 0.3 && form.AT < 100 && eoaindex <= 0.85:
                        DynamicClass = "box-aa box-ba connect-bacb box-cba box-da box-result";
                        DynamicDygnosis = "Suggests patient-prosthesis mismatch";
                        break;
                    case ">3" when dvi >= 0.3 && form.AT < 100 && eoaindex > 0.85:
                        DynamicClass = "box-aa box-ba connect-bacb box-cbb box-db box-result";
                        DynamicDygnosis = "High Flow";
                        break;
                    // Middle DVI band: 0.25 is included and 0.3 is excluded, so a DVI of 0.3
                    // always falls into the upper band's cases instead.
                    case ">3" when dvi >= 0.25 && dvi < 0.3 && form.AT < 100 && eoaindex <= 0.85:
                        DynamicClass = "box-aa box-bb box-cba connect-bbcb box-da box-result";
                        DynamicDygnosis = "Suggests patient-prosthesis mismatch";
                        break;
                    case ">3" when dvi >= 0.25 && dvi < 0.3 && form.AT < 100 && eoaindex > 0.85:
                        DynamicClass = "box-aa box-bb box-cbb connect-bbcb box-db box-result";
                        DynamicDygnosis = "High Flow";
                        break;
                    case ">3" when dvi >= 0.25 && dvi < 0.3 && form.AT >= 100:
                        DynamicClass = "box-aa box-bb box-cc connect-bbcc box-result";
                        DynamicDygnosis = "Suggests prosthetic AV stenosis";
                        break;
                    // In the lowest DVI band only AT is checked; the EOA index is not consulted.
                    case ">3" when dvi < 0.25 && form.AT >= 100:
                        DynamicClass = "box-aa box-bc box-cc connect-bccc box-result";
                        DynamicDygnosis = "Suggests prosthetic AV stenosis";
                        break;
                    case ">3" when dvi < 0.25 && form.AT < 100:
                        DynamicClass = "box-aa box-bc box-cd connect-bccd box-result";
                        DynamicDygnosis = "Consider improper LVOT velocity";
                        break;
                    // The "<=3" category ignores every number, yet the check above still needs all
                    // of them filled before "Normal" appears.
                    case "<=3":
                        DynamicClass = "box-ab box-result";
                        DynamicDygnosis = "Normal";
                        break;

                }
            }
            else
            {
                // Incomplete input clears all five outputs, which empties the chart's class tokens
                // and the diagnosis box.
                DynamicDygnosisA = "";
                DynamicDygnosisB = "";
                DynamicDygnosisC = "";
                DynamicClass = "";
                DynamicDygnosis = "";
            }

            // Asks for a re-render so the range warnings, diagnosis text and chart classes update
            // together.
            StateHasChanged();

        }
        /// <summary>
        /// Clears every flag, output and input, replaces the form model, and saves zeroed height,
        /// weight, BSA and a null gender.
        /// </summary>
        public async Task ResetAllValues()
        {
            LvotVtiInput = false;
            PeakProsteticInput = false;
            LvotdInput = false;
            BSAInput = false;
            AtInput = false;
            AorticValueInput = false;
            IsHidden = true;
            IsValidBtn = false;
            DynamicClass = "";
            DynamicDygnosis = "";
            DynamicDygnosisA = "";
            DynamicDygnosisB = "";
            DynamicDygnosisC = "";
            // A brand-new model drops every value the user entered, including the jet category and
            // the BsaForm height and weight.
            form = new ProstheticAroticValveModel();
            form.BsaValue = null;
            BSAHighlightClass = "";
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                // Gender is cleared only here; the modal reset leaves it as it is.
                UserDetail.Gender = null;
                // Saves the cleared record on the platform chosen by IsMobile.
                await UpdateUserDetail();
            }
            StateHasChanged();

        }

        /// <summary>
        /// Builds the page by hand. Sequence numbers are fixed per position, and helper methods
        /// receive a base number and use offsets from it. The ranges given to the helpers must not
        /// overlap the literal numbers around them, so each emitted frame keeps its own number
        /// across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType(1) is called on every render, and its return value is rendered as page
            // content.
            builder.AddContent(0, MenuTypeState.SetMenuType(1));
            builder.AddMarkupContent(1, "\r\n\r\n");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", " mar-bot-80");
            // Header receives both store handles, the page title, the formula list id 40 and a
            // title container class.
            builder.OpenComponent<Header>(4);
            builder.AddComponentParameter(5, "DbService", SqliteDb);
            builder.AddComponentParameter(6, "DbFactory", IndexedDb);
            builder.AddComponentParameter(7, "Title", "Prosthetic aortic valve dysfunction");
            builder.AddComponentParameter(8, "FormulaMainListId", 40);
            builder.AddComponentParameter(9, "TitleContainerClass", "ar-serverity-background");
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\r\n\r\n    ");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "page-content-container");
            // EditForm gets form as its Model. The id is passed as a component parameter rather
            // than as an HTML attribute on an element.
            builder.OpenComponent<EditForm>(13);
            builder.AddComponentParameter(14, "Model", form);
            builder.AddComponentParameter(15, "id", "ar-severity-form");
            // The EditContext argument is ignored; the lambda returns BuildFormContent as the
            // RenderFragment for the form body.
            builder.AddAttribute(16, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Lays out the BSA row, the jet dropdown, four measurement rows, the reference table
        /// modal, the flowchart, the citation block and the BSA modal, in sequence order 17 to 318.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(17);
            builder.CloseComponent();
            builder.AddMarkupContent(18, "\r\n            ");
            builder.OpenComponent<ValidationSummary>(19);
            builder.CloseComponent();
            builder.AddMarkupContent(20, "\r\n            ");
            builder.OpenComponent<DataAnnotationsValidator>(21);
            builder.CloseComponent();
            builder.AddMarkupContent(22, "\r\n            ");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "container ar-severity input-row");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "row ar-serverity-background");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "col-12 col-md-12 col-lg-12");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");
            builder.OpenElement(31, "form");
            builder.AddAttribute(32, "id", "ar-severity-form");

            builder.OpenElement(33, "div");
            // BSAHighlightClass is appended here, so a BSA pre-filled from storage is styled
            // differently until a reset.
            builder.AddAttribute(34, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(37, "<div class=\"label-text\"> BSA*</div>\r\n                                        ");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "input-container");
            // Uses sequence numbers 40 to 45. Typing a BSA directly only recalculates; it is not
            // saved, and only the modal's SAVE and the resets write to the store.
            AddNumberInput(builder, 40, form.BsaValue, value => form.BsaValue = value, calculateProstheticDysfuntion);
            builder.AddMarkupContent(46, "\r\n                                            ");
            builder.OpenElement(47, "i");
            builder.AddAttribute(48, "class", "input-calc-icon");
            builder.AddAttribute(49, "data-toggle", "modal");
            builder.AddAttribute(50, "data-target", "#calculateBsaModal");
            // Clicking the icon opens the modal through its data attributes and runs
            // ValidateBsaModal, so SAVE's state matches the height and weight already in the
            // modal.
            builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(52, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(53, "\r\n\r\n                                    ");
            builder.AddMarkupContent(54, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n                                        <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(55, "\r\n                        ");
            // Uses sequence numbers 56 to 58, which is why the next markup starts at 59.
            AddRangeWarning(builder, 56, BSAInput);
            builder.AddMarkupContent(59, "\r\n\r\n                                ");

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "row ar-severity-div-margin");
            builder.AddMarkupContent(62, "<div class=\"col-12 mt-2 lv-font-color font-weight-bold text-input-container\"><div class=\"algo-label-text mb-2\">\r\n                                            Peak prosthetic aortic jet velocity*\r\n                                        </div></div>\r\n                                    ");
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "col-9 col-md-10 col-lg-11 pl-0");
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "prosthetic-dropdown-div ml-3 input-container");
            builder.OpenElement(67, "select");
            builder.AddAttribute(68, "class", "form-control ar-severity-dropdown");
            builder.AddAttribute(69, "id", "holodiastolic-flow-reversal");
            // A select fires input before change, so the oninput binder stores the new category
            // before the onchange handler recalculates with it.
            builder.AddAttribute(70, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, calculateProstheticDysfuntion));
            builder.AddAttribute(71, "value", BindConverter.FormatValue(form.ProstheticAorticJet));
            builder.AddAttribute(72, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => form.ProstheticAorticJet = value, form.ProstheticAorticJet));
            // Tells the renderer that the value attribute is written back by the binder, so a
            // re-render does not overwrite the user's choice with a stale value.
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(73, "option");
            // The blank option sends an empty string, which fails the length check in
            // calculateProstheticDysfuntion and clears the result.
            builder.AddAttribute(74, "value");
            builder.CloseElement();
            builder.AddMarkupContent(75, "\r\n                                                ");
            builder.OpenElement(76, "option");
            builder.AddAttribute(77, "value", ">3");
            builder.AddMarkupContent(78, ">3");
            builder.CloseElement();
            builder.AddMarkupContent(79, "\r\n                                                ");
            builder.OpenElement(80, "option");
            builder.AddAttribute(81, "value", "<=3");
            builder.AddMarkupContent(82, "≤ 3");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(83, "\r\n                                    ");
            builder.AddMarkupContent(84, "<div class=\"col-3 col-md-2 col-lg-1 mt-1 pl-0 lv-font-color info-icon-container algo-info-icon\"><span class=\"align-unit\">m/s</span>\r\n                                        <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(85, "\r\n                                ");

            // Each measurement row takes 19 sequence numbers, from its base to base plus 18, and
            // the markup after it uses base plus 19. For example, 86 to 104 here, then 105.
            AddMeasurementRow(builder, 86, "LVOT VTI*", "cm", form.LVOTVTI, value => form.LVOTVTI = value, LvotVtiInput);
            builder.AddMarkupContent(105, "\r\n\r\n                                ");
            AddMeasurementRow(builder, 106, "Aortic Valve VTI*", "cm", form.AVVTI, value => form.AVVTI = value, AorticValueInput);
            builder.AddMarkupContent(125, "\r\n\r\n                                ");
            AddMeasurementRow(builder, 126, "LVOT diameter*", "cm", form.LvotD, value => form.LvotD = value, LvotdInput);
            builder.AddMarkupContent(145, "\r\n\r\n                                ");
            AddMeasurementRow(builder, 146, "AT*", "ms", form.AT, value => form.AT = value, AtInput);

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(165, "\r\n                ");
            // Reference table modal shown with a fixed image path.
            builder.OpenComponent<ReferenceTableModal>(166);
            builder.AddComponentParameter(167, "ReferenceImageSource", "Images/ReferenceTables/ProstheticValve/Prostheticalgoreferencee.png");
            builder.CloseComponent();
            builder.AddMarkupContent(168, "\r\n                ");
            // The chart uses sequence numbers 169 to 258, so the next markup continues at 259.
            BuildAlgorithmChart(builder);
            builder.AddMarkupContent(259, "\r\n                    ");
            builder.AddMarkupContent(260, "<div class=\"col-11 col-md-12 mx-auto p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n                            GUIDELINE REFERENCE:\r\n                        </div>\r\n                        <div>\r\n                            Zoghbi WA, Chambers JB, Dumesnil JG et al. Recommendations for evaluation of prosthetic valves with echocardiography and doppler ultrasound: a report From the American Society of Echocardiography's Guidelines and Standards Committee and the Task Force on Prosthetic Valves, developed in conjunction with the American College of Cardiology Cardiovascular Imaging Committee, Cardiac Imaging Committee of the American Heart Association, the European Association of Echocardiography, a registered branch of the European Society of Cardiology, the Japanese Society of Echocardiography and the Canadian Society of Echocardiography, endorsed by the American College of Cardiology Foundation, American Heart Association, European Association of Echocardiography, a registered branch of the European Society of Cardiology, the Japanese Society of Echocardiography, and Canadian Society of Echocardiography. J Am Soc Echocardiogr 2009;22:975-1014; quiz 1082-4.\r\n                            <a href=\"https://www.elletec.org/wp-content/uploads/2014/05/2009_Evaluation-of-Prosthetic-Valves.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2014/05/2009_Evaluation-of-Prosthetic-Valves.pdf </u></a></div></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(261, "\r\n            ");
            // The BSA modal starts at 262 and ends at 318, the highest number used in the tree.
            BuildBsaModal(builder);
        }

        /// <summary>
        /// Draws a fixed SVG flowchart. Only two things change with the result: the class tokens
        /// appended to the svg element and the four diagnosis text lines.
        /// </summary>
        private void BuildAlgorithmChart(RenderTreeBuilder builder)
        {
            builder.OpenElement(169, "div");
            builder.AddAttribute(170, "class", "row mt-3 algo-border mb-5");
            builder.OpenElement(171, "div");
            builder.AddAttribute(172, "class", "col-12 mt-3 text-center svg-div");
            builder.AddAttribute(173, "id", "svg-div");
            builder.OpenElement(174, "div");
            builder.AddAttribute(175, "id", "Prosthetic-av");
            builder.OpenElement(176, "svg");
            builder.AddAttribute(177, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(178, "xmlns:xlink", "http://www.w3.org/1999/xlink");
            builder.AddAttribute(179, "width", "375");
            builder.AddAttribute(180, "height", "545");
            builder.AddAttribute(181, "viewBox", "0 0 375 545");
            // DynamicClass is added after the svg's own classes, so each switch outcome gives the
            // svg a different class list; when it is empty, only the base class remains.
            builder.AddAttribute(182, "class", DynamicClass + " custom-svg-width");
            builder.AddMarkupContent(183, "<defs><clipPath id=\"clip-Prosthetic-1a-SVG\"><rect width=\"375\" height=\"545\"></rect></clipPath></defs>\r\n                                ");
            builder.OpenElement(184, "g");
            builder.AddAttribute(185, "id", "Prosthetic-1a-SVG");
            builder.AddAttribute(186, "clip-path", "url(#clip-Prosthetic-1a-SVG)");
            builder.AddMarkupContent(187, "<rect width=\"375\" height=\"545\" fill=\"#f7f7f7\"></rect>\r\n                                    ");
            builder.AddMarkupContent(188, "<g id=\"DIAGNOSIS-LINES\" transform=\"translate(0 -377)\"><path id=\"dline-06\" d=\"M746.991,461h61.243l.406,318.5\" transform=\"translate(-453 -4.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></path>\r\n                                        <path id=\"dline-05\" d=\"M0-1V84.368\" transform=\"translate(310.5 690.632)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></path>\r\n                                        <path id=\"dline-04\" d=\"M0-1V84.368\" transform=\"translate(243 690.632)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></path>\r\n                                        <line id=\"dline-03\" y2=\"20\" transform=\"translate(184.5 755)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"dline-02\" y2=\"20\" transform=\"translate(82.5 755)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <path id=\"dline-01\" d=\"M0-1V84.368\" transform=\"translate(23 690.632)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></path></g>\r\n                                    ");
            builder.AddMarkupContent(189, "<g id=\"LINES06\" transform=\"translate(0 -377)\"><line id=\"lines06-05\" y1=\"10\" transform=\"translate(184.5 700.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines06-04\" x2=\"44.5\" transform=\"translate(139.5 700.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines06-03\" y1=\"10\" transform=\"translate(82.5 700.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines06-02\" x2=\"57\" transform=\"translate(82.5 700.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines06-01\" y1=\"10\" transform=\"translate(139.5 689.632)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line></g>\r\n                                    ");
            builder.AddMarkupContent(190, "<g id=\"LINES05\" transform=\"translate(0 -377)\"><line id=\"lines05-05\" y1=\"10\" transform=\"translate(310.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines05-04\" x2=\"14.5\" transform=\"translate(295.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines05-03\" y1=\"10\" transform=\"translate(236.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines05-02\" x2=\"59\" transform=\"translate(236.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines05-01\" y1=\"69\" transform=\"translate(295.5 532.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line></g>\r\n                                    ");
            builder.AddMarkupContent(191, "<g id=\"LINES04\" transform=\"translate(0 -377)\"><line id=\"lines04-05\" y1=\"10\" transform=\"translate(211.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines04-04\" x2=\"27\" transform=\"translate(184.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines04-03\" y1=\"10\" transform=\"translate(151 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines04-02\" x2=\"33\" transform=\"translate(151.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines04-01\" y1=\"68\" transform=\"translate(184.5 533.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line></g>\r\n                                    ");
            builder.AddMarkupContent(192, "<g id=\"LINES03\" transform=\"translate(0 -377)\"><line id=\"lines03-05\" y1=\"10\" transform=\"translate(126 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines03-04\" x2=\"18\" transform=\"translate(107.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines03-03\" y1=\"10\" transform=\"translate(54.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines03-02\" x2=\"53\" transform=\"translate(54.5 601.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines03-01\" y1=\"69\" transform=\"translate(107.5 532.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line></g>\r\n                                    ");
            builder.AddMarkupContent(193, "<g id=\"LINES02\" transform=\"translate(0 -377)\"><line id=\"lines02-07\" y1=\"20\" transform=\"translate(295.5 482.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines02-06\" x2=\"110\" transform=\"translate(185.5 482.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines02-05\" y1=\"20\" transform=\"translate(185.5 482.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines02-04\" x2=\"64\" transform=\"translate(120.5 482.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines02-03\" y1=\"20\" transform=\"translate(107.5 482.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines02-02\" x2=\"12\" transform=\"translate(107.5 482.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <path id=\"lines02-01\" d=\"M0,0V11\" transform=\"translate(120 471.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></path></g>\r\n                                    ");
            builder.AddMarkupContent(194, "<g id=\"LINES01\" transform=\"translate(0 -377)\"><line id=\"lines01-03\" x2=\"32\" transform=\"translate(188.5 456.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines01-02\" x2=\"33\" transform=\"translate(154 456.5)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line>\r\n                                        <line id=\"lines01-01\" y2=\"24.404\" transform=\"translate(188 432.096)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></line></g>\r\n                                    ");
            builder.AddMarkupContent(195, "<text id=\"DVI\" transform=\"translate(15 120)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"0\" y=\"0\">DVI</tspan></text>\r\n                                    ");
            builder.AddMarkupContent(196, "<text id=\"JET-AT\" transform=\"translate(15 191)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"0\" y=\"0\">Jet Countour</tspan><tspan x=\"0\" y=\"19\">AT (ms)</tspan></text>\r\n                                    ");
            builder.OpenElement(197, "g");
            builder.AddAttribute(198, "id", "DIAGNOSIS_TEXT");
            builder.AddAttribute(199, "data-name", "DIAGNOSIS TEXT");
            builder.AddAttribute(200, "transform", "translate(0 -378)");
            builder.AddMarkupContent(201, "<path id=\"diagtext_outline01\" d=\"M0,0H346V94H0Z\" transform=\"translate(15 814)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></path>\r\n                                        ");
            // The four diagnosis lines sit 18 units apart vertically at y 826, 844, 862 and 880,
            // each taking 10 sequence numbers. An empty string renders an empty tspan, so unused
            // lines leave blank space.
            AddDiagnosisLine(builder, 202, "translate(26 826)", DynamicDygnosis);
            builder.AddMarkupContent(212, "\r\n                                        ");
            AddDiagnosisLine(builder, 213, "translate(26 844)", DynamicDygnosisA);
            builder.AddMarkupContent(223, "\r\n                                        ");
            AddDiagnosisLine(builder, 224, "translate(26 862)", DynamicDygnosisB);
            builder.AddMarkupContent(234, "\r\n                                        ");
            AddDiagnosisLine(builder, 235, "translate(26 880)", DynamicDygnosisC);
            builder.CloseElement();
            builder.AddMarkupContent(245, "\r\n                                    ");
            builder.AddMarkupContent(246, "<g id=\"DIAGNOSIS\" transform=\"translate(0 -377)\"><rect id=\"diagnosis_outline\" width=\"346\" height=\"38\" transform=\"translate(15 775)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></rect>\r\n                                        <text id=\"diagnosis_title\" transform=\"translate(189 800)\" fill=\"#750809\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"-36.49\" y=\"0\">ASSESSMENT</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(247, "<g id=\"EOA02\" transform=\"translate(0 -377)\"><g id=\"eoa02_outline\" transform=\"translate(138 710)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"92\" height=\"45\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"91\" height=\"44\" fill=\"none\"></rect></g>\r\n                                        <text id=\"eoa02_text\" transform=\"translate(184 730)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-29.631\" y=\"0\">EOA Index</tspan><tspan x=\"-35.66\" y=\"15\">&gt;0.85cm/m</tspan><tspan y=\"15\" font-size=\"7.583\" baseline-shift=\"4.332900027028696\">2</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(248, "<g id=\"EOA01\" transform=\"translate(0 -377)\"><g id=\"eoa01_outline\" transform=\"translate(36 710)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"92\" height=\"45\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"91\" height=\"44\" fill=\"none\"></rect></g>\r\n                                        <text id=\"eoa01_text\" transform=\"translate(82 730)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-29.631\" y=\"0\">EOA Index</tspan><tspan x=\"-35.568\" y=\"15\">≤0.85cm/m</tspan><tspan y=\"15\" font-size=\"7.583\" baseline-shift=\"4.332900027028696\">2</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(249, "<g id=\"AT04\" transform=\"translate(0 -377)\"><g id=\"at04_outline\" transform=\"translate(272 611)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"76\" height=\"79\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"75\" height=\"78\" fill=\"none\"></rect></g>\r\n                                        <text id=\"at04_text\" transform=\"translate(309 682)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-31.011\" y=\"0\">AT&lt;100ms</tspan></text>\r\n                                        <path id=\"at04_shape\" d=\"M147.977-242.75h18.188l-15.248,47.868Z\" transform=\"translate(152.523 860.25)\" fill=\"#aaa8a8\" stroke=\"#4a4a4a\" stroke-width=\"1\"></path></g>\r\n                                    ");
            builder.AddMarkupContent(250, "<g id=\"AT03\" transform=\"translate(0 -377)\"><g id=\"at03_outline\" transform=\"translate(186 611)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"76\" height=\"79\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"75\" height=\"78\" fill=\"none\"></rect></g>\r\n                                        <text id=\"at03_text\" transform=\"translate(223 682)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-31.104\" y=\"0\">AT&gt;100ms</tspan></text>\r\n                                        <path id=\"at03_shape\" d=\"M-215.416-242.75h17.377s-.836,47.625-8.886,47.625S-215.416-242.75-215.416-242.75Z\" transform=\"translate(430.916 860.25)\" fill=\"#aaa8a8\" stroke=\"#4a4a4a\" stroke-width=\"1\"></path></g>\r\n                                    ");
            builder.AddMarkupContent(251, "<g id=\"AT02\" transform=\"translate(0 -377)\"><g id=\"at02_outline\" transform=\"translate(101 611)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"76\" height=\"79\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"75\" height=\"78\" fill=\"none\"></rect></g>\r\n                                        <text id=\"at02_text\" transform=\"translate(138 682)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-31.011\" y=\"0\">AT&lt;100ms</tspan></text>\r\n                                        <path id=\"at02_shape\" d=\"M147.977-242.75h18.188l-15.248,47.868Z\" transform=\"translate(-18.477 860.25)\" fill=\"#aaa8a8\" stroke=\"#4a4a4a\" stroke-width=\"1\"></path></g>\r\n                                    ");
            builder.AddMarkupContent(252, "<g id=\"AT01\" transform=\"translate(0 -377)\"><g id=\"at01_outline\" transform=\"translate(15 611)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"76\" height=\"79\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"75\" height=\"78\" fill=\"none\"></rect></g>\r\n                                        <text id=\"at01_text\" transform=\"translate(52 682)\" fill=\"#4a4a4a\" font-size=\"13\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-31.104\" y=\"0\">AT&gt;100ms</tspan></text>\r\n                                        <path id=\"at01_shape\" d=\"M-215.416-242.75h17.377s-.836,47.625-8.886,47.625S-215.416-242.75-215.416-242.75Z\" transform=\"translate(259.728 861.25)\" fill=\"#aaa8a8\" stroke=\"#4a4a4a\" stroke-width=\"1\"></path></g>\r\n                                    ");
            builder.AddMarkupContent(253, "<g id=\"DVI03\" transform=\"translate(206 108)\"><g id=\"box01_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"105\" height=\"31\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"30\" fill=\"none\"></rect></g>\r\n                                        <text id=\"box01_text\" transform=\"translate(87 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-17.192\" y=\"0\">&lt;0.25</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(254, "<g id=\"DVI02\" transform=\"translate(92 108)\"><g id=\"box01_outline-2\" data-name=\"box01_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"105\" height=\"31\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"30\" fill=\"none\"></rect></g>\r\n                                        <text id=\"box01_text-2\" data-name=\"box01_text\" transform=\"translate(87 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-29.2\" y=\"0\">0.25-0.29</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(255, "<g id=\"DVI01\" transform=\"translate(-22 108)\"><g id=\"DVI01_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"105\" height=\"31\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"30\" fill=\"none\"></rect></g>\r\n                                        <text id=\"DVI01_text\" transform=\"translate(87 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-17.295\" y=\"0\">≥0.30</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(256, "<g id=\"BOX02\" transform=\"translate(44 47)\"><g id=\"box02_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\"><rect width=\"73\" height=\"31\" stroke=\"none\"></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"72\" height=\"30\" fill=\"none\"></rect></g>\r\n                                        <text id=\"box02_text\" transform=\"translate(74 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-21.95\" y=\"0\">&gt;3 m/s</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(257, "<g id=\"BOX01\" transform=\"translate(184 47)\"><rect id=\"box01_outline-3\" data-name=\"box01_outline\" width=\"73\" height=\"31\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></rect>\r\n                                        <text id=\"box01_text-3\" data-name=\"box01_text\" transform=\"translate(74 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-21.851\" y=\"0\">≤3 m/s</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(258, "<g id=\"BOX-TITLE\" transform=\"translate(0 -377)\"><rect id=\"boxtitle_outline\" width=\"346\" height=\"42\" transform=\"translate(15 390)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\"></rect>\r\n                                        <text id=\"boxtitle_text\" transform=\"translate(188 416)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\"><tspan x=\"-105.424\" y=\"0\">Peak prosthetic aortic jet velocity</tspan></text></g>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the BSA dialog with height and weight inputs, RESET and SAVE. The markup's data
        /// attributes open and close it; only the click handlers here reach the component.
        /// </summary>
        private void BuildBsaModal(RenderTreeBuilder builder)
        {
            builder.OpenElement(262, "div");
            builder.AddAttribute(263, "class", "modal fade modal-custom");
            // This id must match the calculator icon's data-target value, or the icon will not
            // open the dialog.
            builder.AddAttribute(264, "id", "calculateBsaModal");
            builder.AddAttribute(265, "tabindex", "-1");
            builder.AddAttribute(266, "role", "dialog");
            builder.AddAttribute(267, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(268, "aria-hidden", "true");
            builder.OpenElement(269, "div");
            builder.AddAttribute(270, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(271, "role", "document");
            builder.OpenElement(272, "div");
            builder.AddAttribute(273, "class", "modal-content");
            builder.AddMarkupContent(274, "<div class=\"modal-header\"><h5 class=\"modal-title\" id=\"exampleModalLabel\">BSA</h5>\r\n                            <button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>\r\n                        ");
            builder.OpenElement(275, "div");
            builder.AddAttribute(276, "class", "modal-body");

            builder.OpenElement(277, "div");
            builder.AddAttribute(278, "class", "row input-row");
            builder.AddMarkupContent(279, "<div class=\"col-2 mt-2 label-bold\">\r\n                                    Height*\r\n                                </div>\r\n                                ");
            builder.OpenElement(280, "div");
            builder.AddAttribute(281, "class", "col-8");
            // Each height input runs ValidateBsaModal, which only updates SAVE's state and
            // UserDetail in memory. The BSA itself is computed only when SAVE is clicked.
            AddNumberInput(builder, 282, form.BsaForm.Height, value => form.BsaForm.Height = value, ValidateBsaModal);
            builder.CloseElement();
            builder.AddMarkupContent(288, "\r\n                                ");
            builder.AddMarkupContent(289, "<div class=\"col-2 mt-2\">\r\n                                    cm\r\n                                </div>");
            builder.CloseElement();
            builder.AddMarkupContent(290, "\r\n\r\n                            ");

            builder.OpenElement(291, "div");
            builder.AddAttribute(292, "class", "row input-row");
            builder.AddMarkupContent(293, "<div class=\"col-2 mt-2 label-bold\">\r\n                                    Weight*\r\n                                </div>\r\n                                ");
            builder.OpenElement(294, "div");
            builder.AddAttribute(295, "class", "col-8");
            AddNumberInput(builder, 296, form.BsaForm.Weight, value => form.BsaForm.Weight = value, ValidateBsaModal);
            builder.CloseElement();
            builder.AddMarkupContent(302, "\r\n                                ");
            builder.AddMarkupContent(303, "<div class=\"col-2 mt-2\">\r\n                                    kg\r\n                                </div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(304, "\r\n                        ");

            builder.OpenElement(305, "div");
            // The footer class switches between enabled and disabled styles based on IsValidBtn,
            // which ValidateBsaModal last set.
            builder.AddAttribute(306, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(307, "div");
            builder.AddAttribute(308, "class", "modal-reset");
            builder.AddAttribute(309, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(310, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.AddMarkupContent(311, "\r\n                            ");
            builder.OpenElement(312, "button");
            builder.AddAttribute(313, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(314, "data-dismiss", "modal");
            builder.AddAttribute(315, "type", "submit");
            // The button is disabled whenever height or weight is missing or not positive, so
            // CalculateBsa cannot run with incomplete modal values.
            builder.AddAttribute(316, "disabled", !IsValidBtn);
            // The click runs CalculateBsa, while data-dismiss closes the dialog in the same click.
            builder.AddAttribute(317, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(318, "SAVE");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one labelled input row, its unit column and a range warning. Offsets 0 to 6 are
        /// the layout, 7 to 12 the input, 13 to 15 the markup, and 16 to 18 the warning, so each
        /// caller reserves 19 numbers.
        /// </summary>
        private void AddMeasurementRow(RenderTreeBuilder builder, int sequence, string label, string unit, double? value, Action<double?> setValue, bool showWarning)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "row input-row");
            builder.OpenElement(sequence + 2, "div");
            builder.AddAttribute(sequence + 3, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(sequence + 4, "<div class=\"label-text label-white-space\">\r\n                                            " + label + "\r\n                                        </div>\r\n                                        ");
            builder.OpenElement(sequence + 5, "div");
            builder.AddAttribute(sequence + 6, "class", "input-container");
            // Every measurement row triggers a recalculation on input, which also refreshes all
            // the range flags.
            AddNumberInput(builder, sequence + 7, value, setValue, calculateProstheticDysfuntion);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(sequence + 13, "\r\n                                    ");
            builder.AddMarkupContent(sequence + 14, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">" + unit + "</span>\r\n                                        <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(sequence + 15, "\r\n                        ");
            // The warning follows the row as a sibling element and appears only when the flag
            // passed in is true.
            AddRangeWarning(builder, sequence + 16, showWarning);
        }

        /// <summary>
        /// Adds a CustomInput using six sequence numbers from the base. Because both callbacks are
        /// created with this component as receiver, the component re-renders after either one
        /// completes.
        /// </summary>
        private void AddNumberInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> setValue, Func<Task> onValueInput)
        {
            builder.OpenComponent<CustomInput>(sequence);
            builder.AddComponentParameter(sequence + 1, "AdditionalClasses", "");
            builder.AddComponentParameter(sequence + 2, "Placeholder", "");
            builder.AddComponentParameter(sequence + 3, "OnValueInput", EventCallback.Factory.Create(this, onValueInput));
            builder.AddComponentParameter(sequence + 4, "Value", value);
            builder.AddComponentParameter(sequence + 5, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses three sequence numbers. The warning shows with class "wronginput" when the flag is
        /// true, or is hidden with "hidden " otherwise.
        /// </summary>
        private static void AddRangeWarning(RenderTreeBuilder builder, int sequence, bool showWarning)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", showWarning ? "wronginput" : "hidden ");
            builder.AddContent(sequence + 2, RangeWarningText);
            builder.CloseElement();
        }

        /// <summary>
        /// Uses ten sequence numbers and writes one line of text at the given transform, with the
        /// text as the only part that changes.
        /// </summary>
        private static void AddDiagnosisLine(RenderTreeBuilder builder, int sequence, string transform, string text)
        {
            builder.OpenElement(sequence, "text");
            builder.AddAttribute(sequence + 1, "id", "diagtext_text01");
            builder.AddAttribute(sequence + 2, "transform", transform);
            builder.AddAttribute(sequence + 3, "fill", "#4a4a4a");
            builder.AddAttribute(sequence + 4, "font-size", "14");
            builder.AddAttribute(sequence + 5, "font-family", "Roboto-Regular, Roboto");
            builder.OpenElement(sequence + 6, "tspan");
            builder.AddAttribute(sequence + 7, "x", "0");
            builder.AddAttribute(sequence + 8, "y", "15");
            builder.AddContent(sequence + 9, text);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
