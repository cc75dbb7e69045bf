/*
 * Implements a calculator page for the effective orifice area (EOA) of an aortic prosthetic valve
 * and its value indexed to body surface area (BSA), with a grading of the indexed value. The page
 * is built in code. Each input writes into the shared form model, and most inputs then call
 * CalculateEoaIndex, which sets the range-warning flags, computes EOA and the indexed EOA, and
 * picks a grading text that the render shows. BSA can be typed directly or derived from height and
 * weight in a modal. Height, weight and BSA persist in a single user-details record, through an
 * injected service inside the app or through browser IndexedDB otherwise. Startup must first
 * detect the platform, then load that record, then calculate.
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
using SharedPages.Models;
using SharedPages.Shared;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
    /// <summary>
    /// The component maps to this route and emits its markup from BuildRenderTree. Handlers change
    /// the fields below, and handlers wired through EventCallback make the component rerender
    /// afterwards.
    /// </summary>
    [Route("/prosthetic-eoa-av")]
    public class EOAandEOAIndex : ComponentBase
    {
        private int? GenderCode = null;
       /// <summary>
       /// Opens the browser IndexedDB database, used whenever IsMobile is false.
       /// </summary>
       [Inject] private IIndexedDbFactory DbFactory { get; set; }
        /// <summary>
        /// Storage service used for the user-details record when IsMobile is true.
        /// </summary>
        [Inject] IService db { get; set; }
        [Inject] IHelperClass helperClass { get; set; }
        [Inject]MenuTypeState MenuTypeState { get; set; }
        [Inject] public IJSRuntime JsRuntime { get; set; }
        /// <summary>
        /// Its ResetRequested event lets code outside this page ask it to clear every input.
        /// </summary>
        [Inject] public ResetFormService ResetFormService { get; set; }
        /// <summary>
        /// Holds "highlight-text" only when a positive stored BSA was loaded. It is appended to the
        /// BSA row's class and emptied by ResetAllValues.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        /// <summary>
        /// Set true whenever the form has no positive BSA, by ValidateBsaModal, CalculateBsa and
        /// ResetAllValues.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// IsDiameter and IsArea start opposite and are only ever flipped or reset together.
        /// CalculateEoaIndex uses the diameter formula only while IsDiameter is true.
        /// </summary>
        public bool IsDiameter { get; set; } = true;
        /// <summary>
        /// Each of these five flags is true only when its value is present and outside its accepted
        /// range. Each one drives the warning row under its input.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public bool LvotVtiInput { get; set; } = false;
        public bool LvotdInput { get; set; } = false;
        public bool LvotAreaInput { get; set; } = false;
        public bool AorticvalueInput { get; set; } = false;
        /// <summary>
        /// Either "Desktop" or the string returned by the isHttp script. Only the value "app" is
        /// acted on.
        /// </summary>
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>
        /// Enables the Save button of the BSA modal.
        /// </summary>
        public bool IsValidBtn { get; set; }
        public bool IsArea { get; set; } = false;
        /// <summary>
        /// The persisted height, weight and BSA. It starts as an empty instance, and loading can
        /// replace it with null, which the null checks in later methods cover.
        /// </summary>
        UserDetails UserDetail { get; set; } = new UserDetails();

        /// <summary>
        /// Holds every input and result. ResetAllValues replaces the whole object, so handlers must
        /// read it through this field rather than keep a reference.
        /// </summary>
        SharedPages.Models.EOAandEOAIndexAVModel form = new SharedPages.Models.EOAandEOAIndexAVModel();
        protected override async Task OnInitializedAsync()
        {
            // Lets an external reset request clear this page through ResetForm.
            ResetFormService.ResetRequested += ResetForm;

            // GetUserDetails chooses its storage from IsMobile, which FindResponsiveness sets, so
            // detection has to finish first.
            await FindResponsiveness();
            await GetUserDetails();

            // Runs once so that an out-of-range stored BSA is flagged at once. The results stay
            // empty until both VTIs and an LVOT value are also present.
            await this.CalculateEoaIndex();


        }
        protected override void OnAfterRender(bool firstRender)
        {
            // Runs after every render, not just the first, so inputs rendered later also get the
            // script. The call is not awaited.
            JsRuntime.InvokeVoidAsync("validateNumbers");
        }
        /// <summary>
        /// Loads the stored record and copies only positive height, weight and BSA into the form.
        /// Zero counts as "not stored", so values zeroed by a reset are not prefilled.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // FirstOrDefault yields null on an empty table, and the null check below covers
                // that case.
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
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
                // For example, a stored BSA of 1.82 prefills the BSA input and highlights its row.
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }


            }


        }
        /// <summary>
        /// Writes UserDetail to the same store that GetUserDetails reads, again chosen by IsMobile.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    // Clearing before adding keeps the table at one record, so the FirstOrDefault
                    // in GetUserDetails reads the latest save.
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }

            }
        }
        /// <summary>
        /// Sets IsMobile and IsDevice from two browser scripts.
        /// </summary>
        public async Task FindResponsiveness()
        {
            this.IsMobile = await this.JsRuntime.InvokeAsync<bool>("isDevice");

            // The second script is asked only when the first reports a device. Otherwise IsDevice
            // becomes "Desktop".
            IsDevice = this.IsMobile ? await JsRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            // IsMobile ends true only when isHttp returned "app" in any letter case. A device that
            // reports anything else uses the IndexedDB path like a desktop.
            if (IsDevice.ToLower() == "app")
            {
                this.IsMobile = true;

            }
            else
            {

                this.IsMobile = false;
            }
        }
        /// <summary>
        /// Handler for ResetRequested. It rerenders and clears all values.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }
        /// <summary>
        /// Runs when the modal is opened and on each height or weight edit. It syncs the Save
        /// button and copies the modal fields into UserDetail.
        /// </summary>
        private void ValidateBsaModal()
        {
            IsHidden = !(form.BsaValue > 0);


            // Missing or non-positive values become 0, the same "absent" marker the storage uses.
            double height = 0, weight = 0;
            if (form.BsaForm != null && form.BsaForm.Height != null && form.BsaForm.Height > 0) { height = (double)form.BsaForm.Height; }
            if (form.BsaForm != null && form.BsaForm.Weight != null && form.BsaForm.Weight > 0) { weight = (double)form.BsaForm.Weight; }

            // Save is enabled only when both fields are positive. For example, height 170 with an
            // empty weight keeps it disabled.
            if (form.BsaForm != null && form.BsaForm.Height > 0 && form.BsaForm.Weight > 0)
            {
                IsValidBtn

                   = true;
            }
            else
            {
                IsValidBtn = false;
            }


            // These copies stay in memory. They are stored only when a later call runs
            // UpdateUserDetail.
            if (UserDetail == null)
            {
                UserDetail = new UserDetails(); ;
            }
            if (UserDetail != null)
            {
                UserDetail.Height = height;
                UserDetail.Weight = weight;
            }
        }

        /// <summary>
        /// Handler of the modal's Save button. It derives BSA, persists it and recalculates.
        /// </summary>
        private async Task CalculateBsa()
        {
            // BSA is recomputed unless the record already has a positive BSA and both modal fields
            // are null, which is the state StoreBSAValue leaves behind.
            if (UserDetail.BSA <= 0 || (form.BsaForm.Height != null || form.BsaForm.Weight != null))
            {
                // For example, with 170 cm and 70 kg: 170 × 70 = 11900, divided by 3600 gives
                // 3.306, whose square root is 1.818, rounded to 1.82. If either field is null, BSA
                // becomes null.
                form.BsaValue = form.BsaForm.Height == null || form.BsaForm.Weight == null ? null : Math.Round((double)Math.Sqrt(((double)form.BsaForm.Height * (double)form.BsaForm.Weight) / 3600), 2);
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }
            IsHidden = !(form.BsaValue > 0);
            // A null BSA leaves the flag as it was. CalculateEoaIndex, called at the end, derives
            // it again.
            if (!(form.BsaValue >= 0.5 && form.BsaValue <= 5)
               && form.BsaValue != null)
            {
                BSAInput = true;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = false;
            }

            if (UserDetail == null)
            {
                UserDetail = new UserDetails(); ;
            }
            if (UserDetail != null)
            {

                // GetValueOrDefault stores a missing field as 0, which GetUserDetails later skips.
                UserDetail.Height = form.BsaForm.Height.GetValueOrDefault();
                UserDetail.Weight = form.BsaForm.Weight.GetValueOrDefault();
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }
            // Persist first, then recalculate with the new BSA.
            await UpdateUserDetail();
            await this.CalculateEoaIndex();
        }
        /// <summary>
        /// Handler for a BSA typed straight into the BSA input.
        /// </summary>
        public async Task StoreBSAValue()
        {
            if (UserDetail == null)
            {
                UserDetail = new UserDetails(); ;
            }
            if (UserDetail != null)
            {
                // A typed BSA replaces any height and weight. The stored zeros are not prefilled
                // on the next load, and the null modal fields make CalculateBsa keep the stored
                // BSA.
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            await UpdateUserDetail();
            await this.CalculateEoaIndex();
        }

        private async Task LvotSelected()
        {
            IsDiameter = !IsDiameter;
            IsArea = !IsArea;
            if (!IsDiameter)
            {
                LvotdInput = false;
                form.LVOTD = null;
                form.IndexEOA = null;
                form.IndexEOARange = "";
            }
            if (!IsArea)
            {
                LvotAreaInput = false;
                form.LVOTArea = null;
                form.IndexEOA = null;
                form.IndexEOARange = "";
            }
            await CalculateEoaIndex();

            StateHasChanged();
        }

        /// <summary>
        /// Modal reset. It clears height, weight and BSA both in the form and in storage.
        /// </summary>
        private async Task ResetBsaModal()
        {
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            form.BsaValue = null;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails(); ;
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                await UpdateUserDetail();
            }
            BSAInput = false;
            // ValidateBsaModal then sees no BSA and empty fields, so it hides and disables Save.
            // The recalculation clears the results because BSA is now null.
            ValidateBsaModal();
            await CalculateEoaIndex();
        }

        /// <summary>
        /// Callback from DiameterComponent with the new LVOT diameter.
        /// </summary>
        public void HandleDiameterCalculated(double? diameter)
        {
            form.LVOTD = diameter;
            // Zero or a negative diameter becomes null, so the calculation treats it as missing. A
            // null diameter stays null because a lifted comparison with null is false.
            if (diameter <= 0)
            {
                form.LVOTD = null;
            }
            this.CalculateEoaIndex();
        }
        /// <summary>
        /// Recomputes everything shown: the five range flags, EOA, the indexed EOA and the grading
        /// text. Every input handler ends here.
        /// </summary>
        private async Task CalculateEoaIndex()
        {
            // A lifted comparison with a null value is false, so the negation is true, but the
            // null test keeps the flag false. An empty field never warns.
            if (!(form.BsaValue >= 0.5 && form.BsaValue <= 5)
                && form.BsaValue != null)
            {
                BSAInput = true;
            }
            else
            {
                BSAInput = false;
            }
            // These flags only show warnings. An out-of-range value is still used in the
            // calculation below.
            if (!(form.AVVTI >= 5 && form.AVVTI <= 500)
                && form.AVVTI != null)
            {
                AorticvalueInput = true;
            }
            else
            {
                AorticvalueInput = false;
            }
            if (!(form.LVOTD >= 1 && form.LVOTD <= 5)
                && form.LVOTD != null)
            {
                LvotdInput = true;
            }
            else
            {
                LvotdInput = false;
            }
            if (!(form.LVOTArea >= 1 && form.LVOTArea <= 20)
                && form.LVOTArea != null)
            {
                LvotAreaInput = true;
            }
            else
            {
                LvotAreaInput = false;
            }
            if (!(form.LVOTVTI >= 5 && form.LVOTVTI <= 250)
                && form.LVOTVTI != null)
            {
                LvotVtiInput = true;
            }
            else
            {
                LvotVtiInput = false;
            }
            // All three of LVOT VTI, AV VTI and BSA must be positive, plus either diameter or
            // area. Otherwise the else branch blanks every result.
            if (form.LVOTVTI > 0 && (form.LVOTD > 0 || form.LVOTArea > 0) && form.AVVTI > 0 && form.BsaValue > 0)
            {

                // 0.785 approximates π/4, so 0.785 × D² is the area of a circular outflow tract of
                // diameter D. Multiplying it by the LVOT VTI to AV VTI ratio gives the EOA.
                var lvotArea = form.LVOTD * form.LVOTD;
                var lvotVti = form.LVOTVTI / form.AVVTI;
                double x = 0.785;
                var lvotVariable = x * lvotArea;
                var lvotValue = lvotVariable * lvotVti;

                // The diameter is used only in diameter mode with a positive diameter. Otherwise
                // the entered area multiplies the ratio directly. For example, D = 2, LVOT VTI =
                // 20, AV VTI = 40 gives 0.785 × 4 = 3.14, times 0.5 = 1.57.
                if (form.LVOTD > 0 && IsDiameter)
                {
                    x = 0.785;
                    lvotVariable = x * lvotArea;

                    lvotValue = lvotVariable * lvotVti;
                }
                else
                {
                    lvotValue = form.LVOTArea * lvotVti;

                }
                form.EOA = (double)Math.Round((double)lvotValue, 2, MidpointRounding.AwayFromZero);
                // The index divides the unrounded EOA. For example, 1.57 / 1.8 = 0.872, shown as
                // 0.87.
                var eoa = lvotValue / form.BsaValue;


                form.IndexEOA = (double)Math.Round((double)eoa, 2, MidpointRounding.AwayFromZero);
                // BMI codes 30 and 31 come from the select options "<30" and ">=30". The grading
                // tests the unrounded index, so 0.651, which is shown as 0.65, is graded moderate
                // under code 30. With code 30, 0.6 is severe, while with code 31 the same 0.6 is
                // moderate. An index of 0.872 is normal under both codes.
                if (eoa <= 0.65 && form.BMI == 30)
                {
                    form.IndexEOARange = "Severe patient-prosthesis mismatch";
                }
                else
                if (eoa > 0.65 && eoa <= 0.85 && form.BMI == 30)
                {
                    form.IndexEOARange = "Moderate patient-prosthesis mismatch";
                }
                else
                if (eoa > 0.85 && form.BMI == 30)
                {
                    form.IndexEOARange = "Normal";
                }
                else
                if (eoa <= 0.55 && form.BMI == 31)
                {
                    form.IndexEOARange = "Severe patient-prosthesis mismatch";
                }
                else
                if (eoa > 0.55 && eoa <= 0.7 && form.BMI == 31)
                {
                    form.IndexEOARange = "Moderate patient-prosthesis mismatch";
                }
                else if (eoa > 0.7 && form.BMI == 31)
                {
                    form.IndexEOARange = "Normal";
                }
                else
                {
                    // Any other BMI value, including null from the empty option, gives this
                    // prompt, while EOA and the index are still shown.
                    form.IndexEOARange = "For diagnosis based on indexed EOA, please provide the patient’s BMI";
                }
            }
            else
            {
                // Clears the grading text and both numeric results together, so no stale value
                // remains.
                form.IndexEOARange = "";
                form.EOA = form.IndexEOA = null;
            }
        }
        /// <summary>
        /// Puts the page back to its initial state and overwrites the stored height, weight and BSA
        /// with zeros.
        /// </summary>
        public async Task ResetAllValues()
        {
            BSAInput = false;
            LvotdInput = false;
            LvotAreaInput = false;
            LvotVtiInput = false;
            AorticvalueInput = false;
            LvotAreaInput = false;
            IsHidden = true;
            IsValidBtn = false;
            // A fresh BsaForm is set so that later handlers that read form.BsaForm find an object.
            form = new SharedPages.Models.EOAandEOAIndexAVModel() { BsaForm = new BsaForm(), BsaValue = null };
            BSAHighlightClass = "";
            // Returns to diameter mode, which matches the initial field values.
            IsDiameter = true;
            IsArea = false;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails(); ;
            }
            if (UserDetail != null)
            {
                // Zeros are stored so the next load prefills nothing.
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.LVIDd = UserDetail.LVIDd = 0;
                await UpdateUserDetail();
            }
            // Needed because this method also runs from the reset event, outside any EventCallback
            // that would rerender the page.
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are constants per call site, so the renderer can diff each render
        /// against the previous one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sets the menu type on every render.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-container mar-bot-80");

            builder.OpenComponent<Header>(3);
            builder.AddComponentParameter(4, "DbService", db);
            builder.AddComponentParameter(5, "DbFactory", DbFactory);
            builder.AddComponentParameter(6, "Title", "EOA and EOA index AV (Patient-Prosthesis Mismatch)");
            builder.AddComponentParameter(7, "FormulaMainListId", 41);
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-content-container");
            builder.OpenComponent<EditForm>(10);
            builder.AddComponentParameter(11, "Model", form);
            builder.AddComponentParameter(12, "id", "lv-form");
            // The EditForm gets the current model on each render. Its content ignores the
            // EditContext and always renders RenderFormContent.
            builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormContent));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders the inputs, the results, the reference text and the BSA modal.
        /// </summary>
        private void RenderFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();
            builder.OpenComponent<DataAnnotationsValidator>(2);
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

            // BSA
            builder.OpenElement(11, "div");
            // Carries the highlight when the BSA came from storage.
            builder.AddAttribute(12, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(15, "<div class=\"label-text\"> BSA*</div>");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "input-container");
            // Typing a BSA runs StoreBSAValue, which drops height and weight and persists the
            // typed value.
            RenderCustomInput(builder, 18, form.BsaValue, value => form.BsaValue = value, EventCallback.Factory.Create(this, StoreBSAValue));
            builder.OpenElement(19, "i");
            builder.AddAttribute(20, "class", "input-calc-icon");
            builder.AddAttribute(21, "data-toggle", "modal");
            builder.AddAttribute(22, "data-target", "#calculateBsaModal");
            // The icon opens the modal through its data attributes and runs ValidateBsaModal, so
            // the Save state matches the current fields.
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(24, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(25, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            // Warning row shown while BSA is outside 0.5–5.
            RenderRangeWarning(builder, 26, BSAInput);

            // LVOT VTI
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "row input-row");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(31, "<div class=\"label-text label-white-space\">\r\nLVOT VTI*\r\n</div>");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "input-container ");
            // Each edit of a VTI recalculates immediately.
            RenderCustomInput(builder, 34, form.LVOTVTI, value => form.LVOTVTI = value, EventCallback.Factory.Create(this, CalculateEoaIndex));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            RenderRangeWarning(builder, 36, LvotVtiInput);

            // Aortic valve VTI
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "row input-row");
            builder.AddMarkupContent(39, "<div class=\"col-5 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\"><div class>\r\nAortic Valve VTI*\r\n</div></div>");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "col-4 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "input-container text-div-size text-div-side-margin");
            RenderCustomInput(builder, 44, form.AVVTI, value => form.AVVTI = value, EventCallback.Factory.Create(this, CalculateEoaIndex));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(45, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-3 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            RenderRangeWarning(builder, 46, AorticvalueInput);

            // BMI
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "row ar-severity-div-margin");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "col-12 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(51, "<div class=\"algo-label-text label-white-space\">\r\nBMI\r\n</div>");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "ar-severity-dropdown-line ml-3 input-container");
            builder.OpenElement(54, "select");
            builder.AddAttribute(55, "class", "form-control ar-severity-dropdown");
            builder.AddAttribute(56, "id", "flail-leaflet");
            // The oninput binder stores the chosen value in form.BMI, and the change handler then
            // recalculates. The empty option yields a null BMI.
            builder.AddAttribute(57, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CalculateEoaIndex));
            builder.AddAttribute(58, "value", BindConverter.FormatValue(form.BMI));
            builder.AddAttribute(59, "oninput", EventCallback.Factory.CreateBinder(this, new Action<double?>(value => form.BMI = value), form.BMI));
            // Tells the renderer that the binder keeps the value attribute up to date.
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(60, "option");
            builder.AddAttribute(61, "value");
            builder.CloseElement();
            builder.OpenElement(62, "option");
            // The values 30 and 31 are the codes that the grading in CalculateEoaIndex tests.
            builder.AddAttribute(63, "value", "30");
            builder.AddContent(64, "<30");
            builder.CloseElement();
            builder.OpenElement(65, "option");
            builder.AddAttribute(66, "value", "31");
            builder.AddContent(67, ">=30");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(68, "<div class=\" pl-0 mt-1 lv-font-color algo-info-icon\"><i class><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></i></div>");
            builder.CloseElement();
            builder.CloseElement();

            // LVOT diameter or area
            builder.OpenComponent<DiameterComponent>(69);
            builder.AddComponentParameter(70, "Label", "LVOT Input*");
            builder.AddComponentParameter(71, "CustomClass", "mt-4");
            builder.AddComponentParameter(72, "DiameterRange", "1-5");
            builder.AddComponentParameter(73, "ColumnSize", "5");
            builder.AddComponentParameter(74, "DiameterParam", form.LVOTD);
            builder.AddComponentParameter(75, "AreaParam", form.LVOTArea);
            builder.AddComponentParameter(76, "OnDiameterChanged", EventCallback.Factory.Create<double?>(this, HandleDiameterCalculated));
            builder.CloseComponent();

            // Results
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "col-12");
            builder.OpenComponent<ResultRow>(79);
            builder.AddComponentParameter(80, "Heading", "Indexed EOA (cm<sup>2</sup>/m<sup>2</sup>)");
            // Convert.ToString turns a null index into an empty string, so the row is blank until
            // a result exists.
            builder.AddComponentParameter(81, "Result", Convert.ToString(form.IndexEOA));
            builder.AddComponentParameter(82, "ResultRange", form.IndexEOARange);
            builder.AddComponentParameter(83, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "row result-row mt-4 mb-3 ml-0 mr-0");
            builder.AddMarkupContent(86, "<div class=\"col-12 col-md-6 result-heading\">EOA (cm<sup>2</sup>)</div>");
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "col-12 col-md-6 result-value-only html-reset p-3");
            // A null EOA renders nothing.
            builder.AddContent(89, form.EOA);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(90, "<div class=\"col-12 p-0 \">\r\nFor diagnosis based on EOA, please use valve-specific reference EOA.\r\n</div>");
            builder.CloseElement();

            // Static guideline citation shown below the results.
            builder.AddMarkupContent(91, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nZoghbi WA, Jone PN, Chamsi-Pasha MA, Chen T, Collins KA, Desai MY, Grayburn P, Groves DW, Hahn RT, Little SH, Kruse E, Sanborn D, Shah SB, Sugeng L, Swaminathan M, Thaden J, Thavendiranathan P, Tsang W, Weir-McCall JR, Gill E. Guidelines for the Evaluation of Prosthetic Valve Function With Cardiovascular Imaging: A Report From the American Society of Echocardiography Developed in Collaboration With the Society for Cardiovascular Magnetic Resonance and the Society of Cardiovascular Computed Tomography. J Am Soc Echocardiogr. 2024 Jan;37(1):2-63.\r\n<a href=\" https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf\" target=\"_blank\"><u> https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf</u></a></div></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Modal that shows the reference-table image.
            builder.OpenComponent<ReferenceTableModal>(92);
            builder.AddComponentParameter(93, "ReferenceImageSource", "Images/ReferenceTables/ProstheticValve/eoaandeoaindexavupdated.png");
            builder.CloseComponent();

            // BSA modal
            builder.OpenElement(94, "div");
            // This id matches the data-target on the BSA calculator icon.
            builder.AddAttribute(95, "class", "modal fade modal-custom");
            builder.AddAttribute(96, "id", "calculateBsaModal");
            builder.AddAttribute(97, "tabindex", "-1");
            builder.AddAttribute(98, "role", "dialog");
            builder.AddAttribute(99, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(100, "aria-hidden", "true");
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "class", "modal-dialog");
            builder.AddAttribute(103, "role", "document");
            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "modal-content");
            builder.AddMarkupContent(106, "<div class=\"modal-header\"><h5 class=\"modal-title\" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "modal-body");

            builder.OpenElement(109, "div");
            builder.AddAttribute(110, "class", "row input-row");
            builder.AddMarkupContent(111, "<div class=\"col-2 mt-2 label-bold\">\r\nHeight*\r\n</div>");
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "col-8");
            // Height and weight edits run ValidateBsaModal, which enables or disables Save.
            RenderCustomInput(builder, 114, form.BsaForm.Height, value => form.BsaForm.Height = value, EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.CloseElement();
            builder.AddMarkupContent(115, "<div class=\"col-2 mt-2\">\r\ncm\r\n</div>");
            builder.CloseElement();

            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "row input-row");
            builder.AddMarkupContent(118, "<div class=\"col-2 mt-2 label-bold\">\r\nWeight*\r\n</div>");
            builder.OpenElement(119, "div");
            builder.AddAttribute(120, "class", "col-8");
            RenderCustomInput(builder, 121, form.BsaForm.Weight, value => form.BsaForm.Weight = value, EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.CloseElement();
            builder.AddMarkupContent(122, "<div class=\"col-2 mt-2\">\r\nkg\r\n</div>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(123, "div");
            // The footer styling follows IsValidBtn, like the Save button.
            builder.AddAttribute(124, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(125, "div");
            builder.AddAttribute(126, "class", "modal-reset");
            builder.AddAttribute(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(128, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(129, "button");
            builder.AddAttribute(130, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(131, "data-dismiss", "modal");
            builder.AddAttribute(132, "type", "submit");
            // A false value drops the disabled attribute, so Save is clickable only while both
            // modal fields are positive.
            builder.AddAttribute(133, "disabled", !IsValidBtn);
            // Save dismisses the modal through data-dismiss and runs CalculateBsa.
            builder.AddAttribute(134, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(135, "SAVE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps a CustomInput in its own region, so its inner sequence numbers 0–5 cannot clash
        /// with the caller's. The caller's sequence marks where the region sits. ValueChanged
        /// writes through the given setter, and OnValueInput carries the handler the caller picked.
        /// </summary>
        private void RenderCustomInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> valueChanged, EventCallback onValueInput)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomInput>(0);
            builder.AddComponentParameter(1, "AdditionalClasses", "");
            builder.AddComponentParameter(2, "Placeholder", "");
            builder.AddComponentParameter(3, "OnValueInput", onValueInput);
            builder.AddComponentParameter(4, "Value", value);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, valueChanged));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits the shared out-of-range message inside a region. The class "wronginput" shows it,
        /// and "hidden " hides it when the flag is false.
        /// </summary>
        private static void RenderRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
            builder.AddContent(2, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
