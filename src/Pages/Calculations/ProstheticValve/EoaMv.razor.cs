/*
 * Computes the effective orifice area of a mitral prosthetic valve from an LVOT diameter or LVOT
 * area and two VTIs. It then divides that area by body surface area and grades the indexed value
 * against one of two threshold sets, chosen by a BMI option. At startup the page first detects
 * whether it runs inside the app. That choice decides whether the saved height, weight and BSA
 * come from the injected service or from a browser IndexedDB database; the values are loaded into
 * the form and a first calculation runs. Each input callback writes into the shared form model and
 * reruns the EOA calculation, which also sets the out-of-range flags that the render code turns
 * into warnings. BSA edits are written back to the same store, whether typed directly or derived
 * in the modal from height and weight.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Data;
using SharedPages.Interface;
using SharedPages.Models.Prosthetic_Valve;
using SharedPages.Shared;
using IndexedDB.Blazor;
using SharedPages.Enums;
namespace SharedPages.Pages.Calculations.ProstheticValve
{
    [Route("/prosthetic-eoa-mv")]
    public class EoaMv : ComponentBase
    {
        /// <summary>
        /// Shown under an input whenever that input's range flag is true; the same text serves BSA
        /// and all three measurement rows.
        /// </summary>
        private const string OutOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";
        private const string InfoIconMarkup = "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\">";

        [Inject]
        IIndexedDbFactory DbFactory { get; set; }

        /// <summary>
        /// Used only when FindResponsiveness has set IsMobile; otherwise reads and writes go
        /// through DbFactory instead.
        /// </summary>
        [Inject]
        IService? db { get; set; }

        [Inject]
        public IJSRuntime JsRuntime { get; set; } = null!;

        [Inject]
        IHelperClass? helperClass { get; set; }

        [Inject]
        public ResetFormService ResetFormService { get; set; } = null!;

        [Inject]
        private MenuTypeState MenuTypeState { get; set; }

        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// IsDiameter starts true and IsArea false, and LvotSelected flips both together, so
        /// exactly one of the two LVOT entry modes is on at any time.
        /// </summary>
        public bool IsDiameter { get; set; } = true;
        /// <summary>
        /// In-memory copy of the saved height, weight and BSA record. It can become null after the
        /// browser load finds no record, so each method that writes to it recreates it first.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new();
        /// <summary>
        /// Shared model behind every input and result; ResetAllValues replaces the whole instance
        /// instead of clearing fields one by one.
        /// </summary>
        private EoaMvModel form = new();
        private int? GenderCode;
        /// <summary>
        /// Set to the highlight class only when a positive BSA was loaded at startup, appended to
        /// the BSA row's classes, and cleared on reset.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        /// <summary>
        /// Range flags for BSA and the measurement inputs: true shows the warning under that input,
        /// false hides it.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>
        /// Gates the modal's Save button and is true only when both height and weight are positive.
        /// </summary>
        public bool IsValidBtn { get; set; }
        public bool LvotVtiInput { get; set; } = false;
        public bool MitralValveInput { get; set; } = false;
        public bool LvotdInput { get; set; } = false;
        public bool LvotAreaInput { get; set; } = false;
        public bool IsArea { get; set; } = false;

        protected override async Task OnInitializedAsync()
        {
            // Subscribing lets a reset requested elsewhere clear this form. FindResponsiveness
            // must run before GetUserDetails because it sets IsMobile, which picks the store; the
            // first calculation then uses whatever BSA was loaded.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            await CalculateEoaIndex();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            JsRuntime.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// Loads the saved profile and seeds the form. Only positive values are copied, so a stored
        /// 0, which the write paths use for "not set", leaves the field empty. A positive stored
        /// BSA is used as is rather than recomputed from height and weight, and it marks the BSA
        /// row with the highlight class.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();

            }
            else
            {
                // Browser path: opens the IndexedDB database by name and version and takes its
                // first record. With no record UserDetail becomes null, and nothing is copied into
                // the form.
                using (ElleTecDB dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = dbWeb.UserDetail.FirstOrDefault();
                }

            }
            if (UserDetail != null)
            {
                if (UserDetail.Height > 0)
                {
                    form.BsaForm.Height = UserDetail.Height;

                }
                if (UserDetail.Weight > 0)
                {
                    form.BsaForm.Weight = UserDetail.Weight;
                }
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }

            }
        }

        /// <summary>
        /// Runs from the modal's Save button. When no BSA is stored, or height or weight is
        /// present, BSA is the square root of height times weight over 3600 and is null if either
        /// value is missing; otherwise the stored BSA is kept. Example: 170 cm and 70 kg give 11900
        /// / 3600 = 3.306, square root 1.818, rounded to 1.82.
        /// </summary>
        private async Task CalculateBsa()
        {
            if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
            {
                form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null ? Math.Round(Math.Sqrt((double)((form.BsaForm.Height * form.BsaForm.Weight) / 3600)), 2) : null;

            }
            else
            {
                form.BsaValue = UserDetail.BSA;

            }
            IsHidden = !(form.BsaValue > 0);

            // A BSA from 0.5 to 5 clears the warning and any other non-null value raises it. A
            // null BSA fails both tests, so the flag keeps its previous state.
            if (form.BsaValue >= 0.5 && form.BsaValue <= 5)
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                // Nulls are stored as 0 so the record always holds numbers; GetUserDetails treats
                // 0 as unset. The record is saved before the recalculation, which then uses the
                // new BSA for the index.
                UserDetail.Height = (double)(form.BsaForm.Height == null ? 0 : form.BsaForm.Height);
                UserDetail.Weight = (double)(form.BsaForm.Weight == null ? 0 : form.BsaForm.Weight);
                UserDetail.BSA = (double)(form.BsaValue == null ? 0 : form.BsaValue);
            }
            await UpdateUserDetail();
            await CalculateEoaIndex();
        }


        /// <summary>
        /// Writes UserDetail to the same store GetUserDetails reads from. On the browser path the
        /// table is cleared before the add, so after SaveChanges it holds only this record and the
        /// FirstOrDefault read at startup returns it.
        /// </summary>
        protected async Task UpdateUserDetail()
        {

            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);

            }
            else
            {
                using (ElleTecDB dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Switches between diameter and area entry. The mode just turned off loses its value, its
        /// warning flag and all three results, so an EOA from the old mode is not left on screen;
        /// the recalculation then runs with whatever input the new mode has.
        /// </summary>
        private async Task LvotSelected()
        {
            IsDiameter = !IsDiameter;
            IsArea = !IsArea;
            if (IsDiameter == false)
            {
                LvotdInput = false;

                form.LVOTD = null;
                form.EOA = null;
                form.IndexEOA = null;
                form.IndexEOARange = "";
            }
            if (IsArea == false)
            {
                LvotAreaInput = false;
                form.LVOTArea = null;
                form.EOA = null;
                form.IndexEOA = null;
                form.IndexEOARange = "";
            }
            await CalculateEoaIndex();
            this.StateHasChanged();
        }
        /// <summary>
        /// The isDevice script result is only a first test. When it is true, IsMobile stays true
        /// only if the isHttp result equals "app" in any letter case; when it is false, IsDevice
        /// becomes "Desktop" and IsMobile ends false.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await JsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            if (IsDevice.ToLower() == "app")
            { IsMobile = true; }
            else { IsMobile = false; }
        }

        /// <summary>
        /// Runs on each height or weight input in the modal and when the calculator icon opens it.
        /// It only sets the Save button state and mirrors the values into UserDetail, with missing
        /// or non-positive values as 0. It saves nothing and leaves BSA alone, so the store changes
        /// only on Save, Reset or a typed BSA.
        /// </summary>
        private void ValidateBsaModal()
        {
            IsHidden = !(form.BsaValue > 0);
            double height = 0;
            double weight = 0;
            if (form.BsaForm != null)
            {
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    height = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    weight = (double)form.BsaForm.Weight;
                }
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0 && form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    IsValidBtn = true;
                }
                else { IsValidBtn = false; }
            }
            else { IsValidBtn = false; }
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.Height = height;
                UserDetail.Weight = weight;
            }

        }

        /// <summary>
        /// Handler for the shared reset request. It clears the page model but leaves the saved
        /// height, weight and BSA record as it is.
        /// </summary>
        private void ResetForm()
        {
            this.StateHasChanged();
            ResetAllValues();

        }

        /// <summary>
        /// Runs when a BSA is typed directly. The typed value replaces any derived one: stored
        /// height and weight become 0 and the modal fields are cleared, so neither the record nor
        /// the modal keeps a height and weight next to the typed BSA.
        /// </summary>
        public async Task StoreBSAValue()
        {
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.BSA = (double)(form.BsaValue == null ? 0 : form.BsaValue);
            }
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            await UpdateUserDetail();
            await CalculateEoaIndex();
        }

        /// <summary>
        /// Clears BSA and its inputs both in the form and in the store. It then runs
        /// ValidateBsaModal, which disables Save, and recalculates. With BsaValue null the index
        /// and its grade come out empty, while the EOA itself is still shown if the other inputs
        /// are complete.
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
                await UpdateUserDetail();
            }
            BSAInput = false;
            ValidateBsaModal();
            await CalculateEoaIndex();
        }

        /// <summary>
        /// Receives the diameter reported by the LVOT component. Zero or negative becomes null so
        /// the calculation treats it as absent. CalculateEoaIndex contains no await, so it runs to
        /// completion within this call even though its task is not awaited.
        /// </summary>
        public void HandleDiameterCalculated(double? diameter)
        {
            form.LVOTD = diameter;
            if (diameter <= 0)
            {
                form.LVOTD = null;
            }

            CalculateEoaIndex();
        }

        /// <summary>
        /// Central recalculation, run after every input change. It first sets the range flags: VTIs
        /// 5–250, diameter 1–5, area 1–20, with a null value leaving its flag unchanged. Results
        /// need both VTIs positive and either a positive diameter or a positive area; otherwise
        /// EOA, index and grade are all cleared.
        /// </summary>
        private async Task CalculateEoaIndex()
        {
            if (form.MVVTI >= 5 && form.MVVTI <= 250)
            {
                MitralValveInput = false;
            }
            else if (form.MVVTI != null)
            {
                MitralValveInput = true;
            }

            if (form.LVOTVTI >= 5 && form.LVOTVTI <= 250)
            {
                LvotVtiInput = false;
            }
            else if (form.LVOTVTI != null)
            {
                LvotVtiInput = true;
            }
            if (form.LVOTD >= 1 && form.LVOTD <= 5)
            {

                LvotdInput = false;

            }
            else if (form.LVOTD != null)
            {

                LvotdInput = true;

            }
            if (form.LVOTArea >= 1 && form.LVOTArea <= 20)
            {
                LvotAreaInput = false;
            }
            else if (form.LVOTArea != null)
            {
                LvotAreaInput = true;
            }
            if ((form.LVOTD > 0 || form.LVOTArea > 0) && form.LVOTVTI > 0 && form.MVVTI > 0)
            {
                // LVOTArea here holds the squared diameter, and MVVTIByLVOTVTI holds LVOT VTI
                // divided by mitral VTI; 0.785 times the squared diameter gives the circle's area.
                var LVOTArea = form.LVOTD * form.LVOTD;
                var MVVTIByLVOTVTI = form.LVOTVTI / form.MVVTI;
                var eoaValue = ((0.785 * LVOTArea) * MVVTIByLVOTVTI);
                // The diameter formula is used only when a positive diameter exists and diameter
                // mode is on; otherwise the entered area times the VTI ratio is used. Example: D =
                // 2, LVOT VTI 20 and MV VTI 40 give 0.785 × 4 × 0.5 = 1.57, shown as 1.6; an area
                // of 3.14 with the same VTIs also gives 1.57.
                eoaValue = (form.LVOTD > 0 && IsDiameter) ? ((0.785 * LVOTArea) * MVVTIByLVOTVTI) : (form.LVOTArea * MVVTIByLVOTVTI);
                form.EOA = Math.Round((double)eoaValue, 1, MidpointRounding.AwayFromZero);
                // The index divides the unrounded EOA by BSA, so it can differ slightly from
                // dividing the displayed EOA. A null BSA makes the index null: no index, no grade.
                var indexEOA = eoaValue / form.BsaValue;
                form.IndexEOA = indexEOA == null ? null : Math.Round((double)indexEOA, 2, MidpointRounding.AwayFromZero);
                // The grading compares the index as shown, rounded to two decimals, so every shown
                // value falls in one band of the table.
                if (form.IndexEOA <= 0.9 && form.BMI == 30)
                {
                    // BMI value 30 is the "<30" option and 31 is the ">=30" option. Example: EOA
                    // 1.57 with BSA 1.8 gives 0.8722, so the index is 0.87. With BMI 30 that is at
                    // most 0.9, which grades as severe; with BMI 31 it lies between 0.76 and 1,
                    // which grades as moderate.
                    form.IndexEOARange = "Severe patient-prosthesis mismatch";
                }
                else if (form.IndexEOA >= 0.91 && form.IndexEOA <= 1.2 && form.BMI == 30)
                {
                    form.IndexEOARange = "Moderate patient-prosthesis mismatch";
                }
                else if (form.IndexEOA > 1.2 && form.BMI == 30)
                {
                    form.IndexEOARange = "Normal";
                }
                else if (form.IndexEOA <= 0.75 && form.BMI == 31)
                {
                    form.IndexEOARange = "Severe patient-prosthesis mismatch";
                }
                else if (form.IndexEOA >= 0.76 && form.IndexEOA <= 1 && form.BMI == 31)
                {
                    form.IndexEOARange = "Moderate patient-prosthesis mismatch";
                }
                else if (form.IndexEOA > 1 && form.BMI == 31)
                {
                    form.IndexEOARange = "Normal";
                }else
                {
                    // Reached when BMI is unset or not 30 or 31, or when the index is null.
                    // Without BSA the grade stays empty; with an index but no usable BMI, the user
                    // is asked for BMI.
                    form.IndexEOARange = indexEOA == null ? "" : "For diagnosis based on indexed EOA, please provide the patient’s BMI";
                }
            }
            else
            {
                // A missing or non-positive required input clears all three results together.
                form.IndexEOARange = "";
                form.IndexEOA = null;
                form.EOA = null;
            }
        }



        /// <summary>
        /// Replacing form drops every input, BSA and result at once. The flags reset here return
        /// their warnings and the Save button to the hidden or disabled state.
        /// </summary>
        public async Task ResetAllValues()
        {
            LvotVtiInput = false;
            LvotdInput = false;
            MitralValveInput = false;
            IsHidden = true;
            IsValidBtn = false;
            form = new();
            BSAHighlightClass = "";
            StateHasChanged();

        }

        /// <summary>
        /// Render tree built by hand. The sequence numbers are fixed literals that Blazor's diffing
        /// uses to match nodes between renders, so they should stay constant and increasing when
        /// markup is edited. SetMenuType runs on every render, and its return value is rendered as
        /// content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-container mar-bot-80");

            builder.OpenComponent<Header>(3);
            // The header receives the same data service and database factory this page uses.
            builder.AddComponentParameter(4, "DbService", db);
            builder.AddComponentParameter(5, "DbFactory", DbFactory);
            builder.AddComponentParameter(6, "Title", "EOA and EOA index MV (Patient-Prosthesis Mismatch)");
            builder.AddComponentParameter(7, "FormulaMainListId", 44);
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-content-container");
            builder.OpenComponent<EditForm>(11);
            builder.AddComponentParameter(12, "Model", form);
            builder.AddComponentParameter(13, "id", "lv-form");
            // The child content ignores the EditContext and delegates to BuildFormContent, whose
            // sequence numbers continue from 15.
            builder.AddAttribute(14, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildFormContent(formBuilder)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(15);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(17);
            builder.CloseComponent();
            builder.OpenComponent<DataAnnotationsValidator>(19);
            builder.CloseComponent();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "container");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "row");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-12");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

            // BSA
            builder.OpenElement(29, "div");
            // A BSA loaded from storage keeps this row highlighted until a reset clears the class.
            builder.AddAttribute(30, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(33, "<div class=\"label-text\"> BSA*</div>");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "input-container");
            builder.OpenComponent<CustomInput>(36);
            builder.AddComponentParameter(37, "AdditionalClasses", "");
            builder.AddComponentParameter(38, "Placeholder", "");
            // OnValueInput saves the typed BSA and recalculates, while ValueChanged only writes it
            // into the model.
            builder.AddComponentParameter(39, "OnValueInput", EventCallback.Factory.Create(this, StoreBSAValue));
            builder.AddComponentParameter(40, "Value", form.BsaValue);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaValue = value));
            builder.CloseComponent();
            builder.OpenElement(43, "i");
            builder.AddAttribute(44, "class", "input-calc-icon");
            builder.AddAttribute(45, "data-toggle", "modal");
            builder.AddAttribute(46, "data-target", "#calculateBsaModal");
            // The icon opens the modal through its data attributes and also runs ValidateBsaModal,
            // so the Save button matches the current height and weight when the modal appears.
            builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(48, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n                                    " + InfoIconMarkup + "</div>");
            builder.CloseElement();
            builder.OpenElement(52, "div");
            // The warning text is always rendered; the flag only switches its class between the
            // warning style and hidden.
            builder.AddAttribute(53, "class", BSAInput ? "wronginput" : "hidden ");
            builder.AddContent(54, OutOfRangeMessage);
            builder.CloseElement();

            // LVOT VTI
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "row input-row");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(60, "<div class=\"label-text label-white-space\">\r\n                                        LVOT VTI*\r\n                                    </div>");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "input-container ");
            builder.OpenComponent<CustomInput>(63);
            builder.AddComponentParameter(64, "AdditionalClasses", "");
            builder.AddComponentParameter(65, "Placeholder", "");
            // Each measurement input writes its value into the model through ValueChanged and
            // triggers a recalculation through OnValueInput.
            builder.AddComponentParameter(66, "OnValueInput", EventCallback.Factory.Create(this, CalculateEoaIndex));
            builder.AddComponentParameter(67, "Value", form.LVOTVTI);
            builder.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.LVOTVTI = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(70, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n                                    " + InfoIconMarkup + "</div>");
            builder.CloseElement();
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", LvotVtiInput ? "wronginput" : "hidden ");
            builder.AddContent(74, OutOfRangeMessage);
            builder.CloseElement();

            // Mitral valve VTI
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "row input-row");
            builder.AddMarkupContent(78, "<div class=\"col-5 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\"><div class>\r\n                                        Mitral Valve VTI*\r\n                                    </div></div>");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "col-4 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "input-container text-div-size text-div-side-margin");
            builder.OpenComponent<CustomInput>(83);
            builder.AddComponentParameter(84, "AdditionalClasses", "");
            builder.AddComponentParameter(85, "Placeholder", "");
            builder.AddComponentParameter(86, "OnValueInput", EventCallback.Factory.Create(this, CalculateEoaIndex));
            builder.AddComponentParameter(87, "Value", form.MVVTI);
            builder.AddComponentParameter(88, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.MVVTI = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(90, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-3 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n                                    " + InfoIconMarkup + "</div>");
            builder.CloseElement();
            builder.OpenElement(92, "div");
            builder.AddAttribute(93, "class", MitralValveInput ? "wronginput" : "hidden ");
            builder.AddContent(94, OutOfRangeMessage);
            builder.CloseElement();

            // BMI
            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "row ar-severity-div-margin");
            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", "col-12 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(100, "<div class=\"algo-label-text label-white-space\">\r\n                                        BMI\r\n                                    </div>");
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "class", "ar-severity-dropdown-line ml-3 input-container");
            builder.OpenElement(103, "select");
            builder.AddAttribute(104, "class", "form-control ar-severity-dropdown");
            builder.AddAttribute(105, "id", "flail-leaflet");
            // oninput writes the chosen option into form.BMI, and onchange reruns the calculation.
            // A select fires input before change, so the recalculation sees the new BMI.
            builder.AddAttribute(106, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CalculateEoaIndex));
            builder.AddAttribute(107, "value", BindConverter.FormatValue(form.BMI));
            builder.AddAttribute(108, "oninput", EventCallback.Factory.CreateBinder(this, value => form.BMI = value, form.BMI));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(109, "option");
            // The empty option sets BMI to null, which gives the prompt to provide BMI once an
            // index exists.
            builder.AddAttribute(110, "value");
            builder.CloseElement();
            builder.OpenElement(112, "option");
            // 30 and 31 are the only values the grading in CalculateEoaIndex recognizes.
            builder.AddAttribute(113, "value", "30");
            builder.AddContent(114, "<30");
            builder.CloseElement();
            builder.OpenElement(116, "option");
            builder.AddAttribute(117, "value", "31");
            builder.AddMarkupContent(118, ">=30");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(120, "<div class=\" pl-0 mt-1 lv-font-color algo-info-icon\"><i class>" + InfoIconMarkup + "</i></div>");
            builder.CloseElement();
            builder.CloseElement();

            // LVOT diameter / area
            builder.OpenComponent<DiameterComponent>(122);
            // The component receives both the diameter and the area but reports back only a
            // diameter, through HandleDiameterCalculated. The 1-5 range matches the diameter check
            // in CalculateEoaIndex.
            builder.AddComponentParameter(123, "Label", "LVOT Input*");
            builder.AddComponentParameter(124, "CustomClass", "mt-4");
            builder.AddComponentParameter(125, "DiameterRange", "1-5");
            builder.AddComponentParameter(126, "ColumnSize", "5");
            builder.AddComponentParameter(127, "DiameterParam", form.LVOTD);
            builder.AddComponentParameter(128, "AreaParam", form.LVOTArea);
            builder.AddComponentParameter(129, "OnDiameterChanged", EventCallback.Factory.Create<double?>(this, HandleDiameterCalculated));
            builder.CloseComponent();

            // Results
            builder.OpenElement(131, "div");
            builder.AddAttribute(132, "class", "col-12");
            builder.OpenComponent<ResultRow>(133);
            builder.AddComponentParameter(134, "Heading", "Indexed EOA (cm<sup>2</sup>/m<sup>2</sup>)");
            // Convert.ToString turns a null index into an empty string, so the row stays blank
            // until BSA and all measurements are present.
            builder.AddComponentParameter(135, "Result", Convert.ToString(form.IndexEOA));
            builder.AddComponentParameter(136, "ResultRange", form.IndexEOARange);
            builder.AddComponentParameter(137, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(139, "div");
            builder.AddAttribute(140, "class", "row result-row mt-4 mb-3 ml-0 mr-0");
            builder.AddMarkupContent(141, "<div class=\"col-12 col-md-6 result-heading\">EOA (cm<sup>2</sup>)</div>");
            builder.OpenElement(142, "div");
            builder.AddAttribute(143, "class", "col-12 col-md-6 result-value-only html-reset p-3");
            // A null EOA renders as nothing.
            builder.AddContent(144, form.EOA);
            builder.CloseElement();
            builder.CloseElement();

            // Static citation block with no bound values.
            builder.AddMarkupContent(146, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n                                    GUIDELINE REFERENCE:\r\n                                </div>\r\n                                <div>\r\n                                    Zoghbi WA, Jone PN, Chamsi-Pasha MA, Chen T, Collins KA, Desai MY, Grayburn P, Groves DW, Hahn RT, Little SH, Kruse E, Sanborn D, Shah SB, Sugeng L, Swaminathan M, Thaden J, Thavendiranathan P, Tsang W, Weir-McCall JR, Gill E. Guidelines for the Evaluation of Prosthetic Valve Function With Cardiovascular Imaging: A Report From the American Society of Echocardiography Developed in Collaboration With the Society for Cardiovascular Magnetic Resonance and the Society of Cardiovascular Computed Tomography. J Am Soc Echocardiogr. 2024 Jan;37(1):2-63.   \r\n                                    <a href=\"https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf</u></a></div></div>");

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<ReferenceTableModal>(148);
            builder.AddComponentParameter(149, "ReferenceImageSource", "Images/ReferenceTables/ProstheticValve/Update-EOA-Index-MV.png");
            builder.CloseComponent();

            // BSA modal
            builder.OpenElement(151, "div");
            builder.AddAttribute(152, "class", "modal fade modal-custom");
            // The calculator icon's data-target names this id, so the two must change together.
            builder.AddAttribute(153, "id", "calculateBsaModal");
            builder.AddAttribute(154, "tabindex", "-1");
            builder.AddAttribute(155, "role", "dialog");
            builder.AddAttribute(156, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(157, "aria-hidden", "true");
            builder.OpenElement(158, "div");
            builder.AddAttribute(159, "class", "modal-dialog");
            builder.AddAttribute(160, "role", "document");
            builder.OpenElement(161, "div");
            builder.AddAttribute(162, "class", "modal-content");
            builder.AddMarkupContent(163, "<div class=\"modal-header\"><h5 class=\"modal-title\" id=\"exampleModalLabel\">BSA</h5>\r\n                            <button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");
            builder.OpenElement(164, "div");
            builder.AddAttribute(165, "class", "modal-body");

            builder.OpenElement(166, "div");
            builder.AddAttribute(167, "class", "row input-row");
            builder.AddMarkupContent(168, "<div class=\"col-2 mt-2 label-bold\">\r\n                                    Height*\r\n                                </div>");
            builder.OpenElement(169, "div");
            builder.AddAttribute(170, "class", "col-8");
            builder.OpenComponent<CustomInput>(171);
            builder.AddComponentParameter(172, "AdditionalClasses", "");
            builder.AddComponentParameter(173, "Placeholder", "");
            // Each height or weight input reruns ValidateBsaModal, which enables Save once both
            // values are positive.
            builder.AddComponentParameter(174, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(175, "Value", form.BsaForm.Height);
            builder.AddComponentParameter(176, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Height = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(178, "<div class=\"col-2 mt-2\">\r\n                                    cm\r\n                                </div>");
            builder.CloseElement();

            builder.OpenElement(180, "div");
            builder.AddAttribute(181, "class", "row input-row");
            builder.AddMarkupContent(182, "<div class=\"col-2 mt-2 label-bold\">\r\n                                    Weight*\r\n                                </div>");
            builder.OpenElement(183, "div");
            builder.AddAttribute(184, "class", "col-8");
            builder.OpenComponent<CustomInput>(185);
            builder.AddComponentParameter(186, "AdditionalClasses", "");
            builder.AddComponentParameter(187, "Placeholder", "");
            builder.AddComponentParameter(188, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(189, "Value", form.BsaForm.Weight);
            builder.AddComponentParameter(190, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Weight = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(192, "<div class=\"col-2 mt-2\">\r\n                                    kg\r\n                                </div>");
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(194, "div");
            builder.AddAttribute(195, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(196, "div");
            builder.AddAttribute(197, "class", "modal-reset");
            // Reset clears BSA in both the form and the store but, having no data-dismiss, leaves
            // the modal open.
            builder.AddAttribute(198, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(199, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(201, "button");
            builder.AddAttribute(202, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(203, "data-dismiss", "modal");
            builder.AddAttribute(204, "type", "submit");
            // A false value omits the disabled attribute, so the button is enabled only when
            // IsValidBtn is true. data-dismiss closes the modal, and the click runs CalculateBsa.
            builder.AddAttribute(205, "disabled", !IsValidBtn);
            builder.AddAttribute(206, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(207, "SAVE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
