/*
 * Renders a calculator page that works out a right-atrial volume index from BSA, gender, RA area
 * and RA long axis, and classes the result as Normal or Enlarged. On start it finds out whether it
 * runs as an app, loads the saved user record from the device service or from browser IndexedDB,
 * copies gender, height, weight and BSA into the form, and runs a first calculation. Every input
 * edit goes through a handler that updates the shared UserDetail and form objects, saves the
 * record back through UpdateUserDetail, and then calls CalculateRAVolume. CalculateRAVolume sets
 * the range-warning flags and the result. The page tree is built by hand, and a modal lets the
 * user derive BSA from height and weight.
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
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.RA
{
    /// <summary>
    /// Page component reached at /ra-volume-area. It holds the form model and the user record as
    /// mutable state that every handler reads and writes, so handlers depend on each other's side
    /// effects and not on return values.
    /// </summary>
    [Route("/ra-volume-area")]
    public class RAVolumeByAreaLengthMethod : ComponentBase
    {
        /// <summary>
        /// Shown under any input whose range flag is true, through AddRangeWarning.
        /// </summary>
        private const string OutOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

        [Inject]
        public IJSRuntime JsRuntime { get; set; }

        /// <summary>
        /// Its ResetRequested event is subscribed in OnInitializedAsync, so a page-wide reset
        /// clears this form too.
        /// </summary>
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        /// <summary>
        /// Used only on the non-app path, to open the IndexedDB store at schema version 2.
        /// </summary>
        [Inject]
        IIndexedDbFactory DbFactory { get; set; }
        /// <summary>
        /// Used only on the app path, where IsMobile is true, to read and write the user record.
        /// </summary>
        [Inject]
        IService db { get; set; }
        [Inject]
        IHelperClass helperClass { get; set; }
        /// <summary>
        /// Platform string from FindResponsiveness: "Desktop" when isDevice reports false,
        /// otherwise whatever the isHttp script returns.
        /// </summary>
        public string IsDevice { get; set; }
        /// <summary>
        /// Final value is true only when IsDevice is "app" (any case), and it selects which storage
        /// GetUserDetails and UpdateUserDetail use.
        /// </summary>
        public bool IsMobile { get; set; }
        /// <summary>
        /// Set to "highlight-text" when a saved BSA was loaded, and appended to the BSA row's class
        /// list.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string GenderHightlightClass { get; set; }
        [Inject] MenuTypeState MenuTypeState { get; set; }

        /// <summary>
        /// 1 for male, 2 for female, null when unknown. A non-null value is required before any
        /// result is computed, and it selects the threshold used.
        /// </summary>
        private int? GenderCode;
        /// <summary>
        /// True while there is no positive BSA. Recomputed from form.BsaValue by several handlers.
        /// </summary>
        public bool IsHidden { get; set; } = true;

        /// <summary>
        /// Out-of-range flags for BSA, long axis and RA area. Each becomes true when its value is
        /// present but outside the accepted range. Each is left unchanged when its value is null.
        /// </summary>
        public bool BSAInput { get; set; }
        public bool LongAxisInput { get; set; }
        public bool ChamberViewInput { get; set; }

        /// <summary>
        /// Mirror of the saved user record. It is rewritten by nearly every handler and saved after
        /// most of them.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();
        private RAVolumeByAreaLengthMethodForm form = new RAVolumeByAreaLengthMethodForm();
        /// <summary>
        /// Enables the BSA modal's save button. It is true only when both height and weight are
        /// positive.
        /// </summary>
        public bool IsValidBtn { get; set; }

        /// <summary>
        /// Order matters: platform detection must finish before GetUserDetails, because that method
        /// branches on IsMobile. The calculation runs last so loaded values can produce a result
        /// straight away.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            await CalculateRAVolume();
        }
        /// <summary>
        /// Runs the validateNumbers script after every render, not only the first, so newly
        /// rendered inputs also get it. The call is fire-and-forget.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            JsRuntime.InvokeVoidAsync("validateNumbers");
        }
        /// <summary>
        /// Loads the saved record and seeds the form with it. Height, weight and BSA are copied
        /// only when positive, so a zero in storage leaves the form field empty. Any gender other
        /// than "Male" or "Female" leaves GenderCode null, which keeps the result blank until the
        /// user picks one.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // The store is disposed after the first record is read. UpdateUserDetail keeps
                // only one record in it.
                using (ElleTecDB dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = dbWeb.UserDetail.FirstOrDefault();
                }
            }
            if (UserDetail != null)
            {
                form.Gender = UserDetail.Gender != "Male";
                if (UserDetail.Gender == "Male")
                {
                    GenderCode = 1;
                    GenderHightlightClass = "Gender-highlight";
                }
                else if (UserDetail.Gender == "Female")
                {
                    GenderCode = 2;
                    GenderHightlightClass = "Gender-highlight";
                }
                else
                    GenderCode = null;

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
        /// Saves UserDetail to whichever store FindResponsiveness selected. On the non-app path the
        /// store is cleared before the add, so the saved set afterwards holds only the current
        /// record. That is the one GetUserDetails reads back with FirstOrDefault.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {

                using ElleTecDB dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }

        }
        /// <summary>
        /// Asks isHttp only when isDevice is true. For example, a device whose isHttp returns "App"
        /// ends with IsMobile true, while a device returning anything else ends with IsMobile false
        /// and uses IndexedDB like a desktop.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile
                ? await JsRuntime.InvokeAsync<string>("isHttp")
                : "Desktop";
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
        /// Handler for ResetFormService.ResetRequested. ResetAllValues also calls StateHasChanged
        /// after clearing, so the cleared state is what gets rendered.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Runs when the calculator icon is clicked and on each height or weight edit in the modal.
        /// It decides whether SAVE is enabled and copies the positive height and weight into
        /// UserDetail. Missing or non-positive values are stored as 0. It does not save the record
        /// itself.
        /// </summary>
        private void ValidateBsaModal()
        {
            IsHidden = !(form.BsaValue > 0);
            double height = 0, weight = 0;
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
                    IsValidBtn = true;
                else
                    IsValidBtn = false;
            }
            else
            {
                IsValidBtn = false;
            }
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
        /// The stored gender is a string, "Male" or "Female", matching what GetUserDetails reads
        /// back. The record is persisted before the volume is recalculated.
        /// </summary>
        private async void GenderChanged(int gender)
        {
            form.Gender = gender == 1;
            GenderCode = gender;
            StateHasChanged();
            if (UserDetail != null)
            {
                UserDetail.Gender = gender == 1 ? "Male" : "Female";
            }
            else
            {
                // With no loaded record, a new one is created with Id 1 and only a gender, so the
                // saved record starts with zero height, weight and BSA.
                UserDetail = new UserDetails()
                {
                    Id = 1,
                    Gender = gender == 1 ? "Male" : "Female",
                };
            }
            await UpdateUserDetail();
            await CalculateRAVolume();
        }
        /// <summary>
        /// Runs when SAVE is clicked in the BSA modal. A stored BSA is reused only when the modal's
        /// height and weight are both null. Otherwise BSA is sqrt(height × weight / 3600), rounded
        /// to 2 decimals. For example, 180 cm and 80 kg give 14400 / 3600 = 4, so BSA = 2.00. If
        /// either input is null, BsaValue becomes null.
        /// </summary>
        private async Task CalculateBsa()
        {
            if (UserDetail.BSA > 0 && form.BsaForm.Height == null && form.BsaForm.Weight == null)
            {
                form.BsaValue = UserDetail.BSA;
            }
            else
            {                                                                       // bsa value calculation
                form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null ? (double)Math.Round(Math.Sqrt((double)(((form.BsaForm.Height * form.BsaForm.Weight) / 3600))), 2) : null;
            }
            IsHidden = !(form.BsaValue > 0);
            // Accepted BSA range is 0.5 to 5 m² inclusive. A null BSA leaves the previous warning
            // state unchanged.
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
                UserDetail.Height = form.BsaForm.Height.GetValueOrDefault();
                UserDetail.Weight = form.BsaForm.Weight.GetValueOrDefault();
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }
            await UpdateUserDetail();
            await CalculateRAVolume();
        }

        /// <summary>
        /// Handler for typing directly into the BSA field. A directly entered BSA replaces any
        /// height and weight, which are set to 0 in storage and null in the form. A later
        /// CalculateBsa with empty modal fields then reuses this stored BSA.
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
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }

            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            await UpdateUserDetail();
            await CalculateRAVolume();

        }
        /// <summary>
        /// Wired to the modal's RESET. It clears height, weight and BSA in both the form and
        /// storage. ValidateBsaModal then sees no height or weight, so SAVE becomes disabled. The
        /// recalculation clears the result because BSA is now null.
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
            ValidateBsaModal();
            await CalculateRAVolume();
        }
        /// <summary>
        /// Central recalculation, called after every input change. It first saves the form's
        /// current height, weight and BSA, with nulls saved as 0. It then updates the range flags,
        /// and computes the index only when gender is set and area, long axis and BSA are all
        /// positive. Otherwise it clears the result.
        /// </summary>
        private async Task CalculateRAVolume()
        {
            double height = 0, weight = 0, bsa = 0;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {

                if (form.BsaForm.Height != null)
                {
                    height = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null)
                {
                    weight = (double)form.BsaForm.Weight;
                }
                if (form.BsaValue != null)
                {
                    bsa = (double)form.BsaValue;
                }
                UserDetail.Height = height;
                UserDetail.Weight = weight;
                UserDetail.BSA = bsa;
                await UpdateUserDetail();
            }
            IsHidden = !(form.BsaValue > 0);
            if (form.RAArea != null && form.LALongAxis != null)
            {
                IsHidden = !(form.BsaValue > 0);
            }

            if (form.BsaValue >= 0.5 && form.BsaValue <= 5)
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }

            // Accepted RA area range is 1 to 500 cm². As with BSA, a null value keeps the earlier
            // flag.
            if (form.RAArea >= 1 && form.RAArea <= 500)
            {
                ChamberViewInput = false;
            }
            else if (form.RAArea != null)
            {
                ChamberViewInput = true;
            }
            // Accepted long axis range is 1 to 10 cm.
            if (form.LALongAxis >= 1 && form.LALongAxis <= 10)
            {
                LongAxisInput = false;
            }
            else if (form.LALongAxis != null)
            {
                LongAxisInput = true;
            }

            // The local bsa equals form.BsaValue here, because the check below requires it to be
            // positive, so the division that follows never divides by zero.
            if (GenderCode != null && form.RAArea > 0 && form.LALongAxis > 0 && form.BsaValue > 0)
            {
                double RA_Area_In_4_Chamber_View = (double)form.RAArea;
                double RA_Long_Axis = (double)form.LALongAxis;


                // Volume is the constant times area² / long axis, rounded to 2 decimals. It is
                // then divided by BSA and rounded to a whole number, with midpoints rounded away
                // from zero. Example: area 20, long axis 5 gives 400 / 5 = 80, volume 67.91; with
                // BSA 2 the quotient is 33.955, so RAVI = 34.
                double RAVI = (double)Math.Round((((RA_Long_Axis > 0 ? Math.Round((0.8488263631567752 * ((Math.Pow(RA_Area_In_4_Chamber_View, 2) / RA_Long_Axis))), 2, MidpointRounding.AwayFromZero) : 0) / bsa)), 0, MidpointRounding.AwayFromZero);

                form.RAVI = RAVI;

                // Male (1) is Normal up to 39 inclusive and female (2) up to 33. With RAVI 34, a
                // female reads Enlarged and a male reads Normal.
                switch (GenderCode)
                {
                    case 1:
                        {
                            if (RAVI <= 39) { form.RAVIRange = "Normal"; }
                            else if (RAVI > 39) { form.RAVIRange = "Enlarged"; }
                            break;
                        }
                    case 2:
                        {
                            if (RAVI <= 33) { form.RAVIRange = "Normal"; }
                            else if (RAVI > 33) { form.RAVIRange = "Enlarged"; }
                            break;
                        }
                }

            }
            else
            {
                // An empty range string together with a null RAVI renders an empty result row.
                form.RAVI = null;
                form.RAVIRange = "";
            }
            StateHasChanged();
        }
        /// <summary>
        /// Full reset. It replaces the form with a fresh model and a new BsaForm, and clears
        /// gender, highlights and the range flags. It also zeroes the stored height, weight and BSA
        /// and sets the stored gender to null. The save call here is not awaited, so it may finish
        /// after this method returns.
        /// </summary>
        public void ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            form = new RAVolumeByAreaLengthMethodForm
            {
                BsaForm = new BsaForm(),
                BsaValue = null,
            };
            GenderCode = null;
            BSAHighlightClass = "";
            GenderHightlightClass = "";
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.Gender = null;
                UpdateUserDetail();
            }
            BSAInput = false;
            ChamberViewInput = false;
            LongAxisInput = false;
            StateHasChanged();
        }

        /// <summary>
        /// Builds the page by hand with fixed sequence numbers, which Blazor's diffing needs to
        /// stay stable across renders. SetMenuType is called on every render and its return value
        /// is added as content. The EditForm's child content ignores the EditContext and always
        /// renders BuildFormContent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-container pb-2");
            builder.OpenComponent<Header>(3);
            // The header receives the same storage services as this page.
            builder.AddAttribute(4, "DbService", db);
            builder.AddAttribute(5, "DbFactory", DbFactory);
            builder.AddAttribute(6, "Title", "RA volume by area-length method");
            builder.AddAttribute(7, "FormulaMainListId", 10);
            builder.CloseComponent();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-content-container");
            builder.OpenComponent<EditForm>(10);
            builder.AddAttribute(11, "Model", form);
            builder.AddAttribute(12, "id", "lv-form");
            builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Lays out the BSA row, the gender radios, the two measurement inputs, the result row, the
        /// reference table and the BSA modal. Each measurement input is followed by its range
        /// warning, which is driven by the matching flag.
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
            builder.AddAttribute(4, "class", "container");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3 mar-bot-130");

            // BSA
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(15, "<div class=\"label-text\"> BSA*</div>");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "input-container");
            // Typing a BSA directly goes through StoreBSAValue, which drops any height and weight.
            AddNumberInput(builder, 18, EventCallback.Factory.Create(this, StoreBSAValue), form.BsaValue, value => form.BsaValue = value);
            builder.OpenElement(19, "i");
            builder.AddAttribute(20, "class", "input-calc-icon");
            builder.AddAttribute(21, "data-toggle", "modal");
            builder.AddAttribute(22, "data-target", "#calculateBsaModal");
            // The icon opens the modal through data-toggle attributes. The click also runs
            // ValidateBsaModal, so SAVE reflects the current height and weight when the modal
            // appears.
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(24, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(25, "<div class=\"col-3 col-md-2 col-lg-1  mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>"
                + "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>"
                + "<div class=\"col-1 mt-2\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 26, BSAInput);

            // Gender
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "row input-row " + GenderHightlightClass);
            builder.AddMarkupContent(29, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">Gender*</div>");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "form-check form-check-inline ");
            builder.OpenElement(32, "label");
            builder.AddAttribute(33, "class", "custom-radio-btn");
            builder.AddMarkupContent(34, "<span class=\"label radio-label\">Male</span>");
            builder.OpenElement(35, "input");
            builder.AddAttribute(36, "type", "radio");
            builder.AddAttribute(37, "id", "rbMale");
            builder.AddAttribute(38, "name", "inlineRadioOptions");
            builder.AddAttribute(39, "class", "form-check-input ");
            builder.AddAttribute(40, "checked", GenderCode == 1);
            // Both radios share the name inlineRadioOptions, so only one can be checked. The
            // checked state is driven by GenderCode, so a null code leaves both unchecked.
            builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = 1;
                GenderChanged(1);
            }));
            builder.CloseElement();
            builder.AddMarkupContent(42, "<span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "form-check form-check-inline ");
            builder.OpenElement(45, "label");
            builder.AddAttribute(46, "class", "custom-radio-btn");
            builder.AddMarkupContent(47, "<span class=\"label radio-label custom-check\">Female</span>");
            builder.OpenElement(48, "input");
            builder.AddAttribute(49, "type", "radio");
            builder.AddAttribute(50, "id", "rbFemale");
            builder.AddAttribute(51, "name", "inlineRadioOptions");
            builder.AddAttribute(52, "class", "form-check-input ");
            builder.AddAttribute(53, "checked", GenderCode == 2);
            builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = 2;
                GenderChanged(2);
            }));
            builder.CloseElement();
            builder.AddMarkupContent(55, "<span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // RA area in 4 chamber view
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "row input-row");
            builder.AddMarkupContent(58, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">RA area in 4 chamber view*</div>");
            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "col-9 col-md-10 col-lg-11 pl-0");
            // RA area and long axis edits call CalculateRAVolume directly, and the setter lambda
            // writes the value into the form.
            AddNumberInput(builder, 61, EventCallback.Factory.Create(this, CalculateRAVolume), form.RAArea, value => form.RAArea = value);
            builder.CloseElement();
            builder.AddMarkupContent(62, "<div class=\"col-3 col-md-2 col-lg-1 pl-0  info-icon-container lv-font-color\"><span class=\"align-unit\">cm<sup>2</sup></span>"
                + "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 63, ChamberViewInput);

            // RA long axis
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "row input-row");
            builder.AddMarkupContent(66, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">RA long axis*</div>");
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "col-9 col-md-10 col-lg-11 pl-0");
            AddNumberInput(builder, 69, EventCallback.Factory.Create(this, CalculateRAVolume), form.LALongAxis, value => form.LALongAxis = value);
            builder.CloseElement();
            builder.AddMarkupContent(70, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color icon-design\"><span class=\"align-unit\">cm</span>"
                + "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 71, LongAxisInput);

            // Result
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "col-12");
            builder.OpenComponent<ResultRow>(74);
            builder.AddAttribute(75, "Heading", "RAVI (mL/m<sup>2</sup>)");
            // Convert.ToString turns a null RAVI into an empty string, so the row stays visible
            // but blank.
            builder.AddAttribute(76, "Result", Convert.ToString(form.RAVI));
            builder.AddAttribute(77, "ResultRange", form.RAVIRange);
            builder.AddAttribute(78, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(79, "<div class=\"col-12 p-0 citations-top-border mt-3 mar-bot-70\"><div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>"
                + "<div>Lang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14. "
                + "<a href=\"https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf</u></a></div></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<ReferenceTableModal>(80);
            builder.AddAttribute(81, "ReferenceImageSource", "Images/ReferenceTables/RA/RA_Volume-length-new.png");
            builder.CloseComponent();

            // BSA modal
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "modal fade modal-custom");
            builder.AddAttribute(84, "id", "calculateBsaModal");
            builder.AddAttribute(85, "tabindex", "-1");
            builder.AddAttribute(86, "role", "dialog");
            builder.AddAttribute(87, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(88, "aria-hidden", "true");
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(91, "role", "document");
            builder.OpenElement(92, "div");
            builder.AddAttribute(93, "class", "modal-content");
            builder.AddMarkupContent(94, "<div class=\"modal-header\"><h5 class=\"modal-title\" id=\"exampleModalLabel\">BSA</h5>"
                + "<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");
            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", "modal-body");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "row input-row");
            builder.AddMarkupContent(99, "<div class=\"col-2 mt-2 label-bold\">Height*</div>");
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "col-8");
            // Height and weight edits only revalidate the modal. BSA is not recomputed until SAVE
            // runs CalculateBsa.
            AddNumberInput(builder, 102, EventCallback.Factory.Create(this, ValidateBsaModal), form.BsaForm.Height, value => form.BsaForm.Height = value);
            builder.CloseElement();
            builder.AddMarkupContent(103, "<div class=\"col-2 mt-2\">cm</div>");
            builder.CloseElement();
            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "row input-row");
            builder.AddMarkupContent(106, "<div class=\"col-2 mt-2 label-bold\">Weight*</div>");
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "col-8");
            AddNumberInput(builder, 109, EventCallback.Factory.Create(this, ValidateBsaModal), form.BsaForm.Weight, value => form.BsaForm.Weight = value);
            builder.CloseElement();
            builder.AddMarkupContent(110, "<div class=\"col-2 mt-2\">kg</div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(111, "div");
            // The footer and save classes switch with IsValidBtn, and the button's disabled
            // attribute mirrors it, so SAVE cannot be clicked until both height and weight are
            // positive.
            builder.AddAttribute(112, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "modal-reset");
            builder.AddAttribute(115, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(116, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(117, "button");
            builder.AddAttribute(118, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(119, "data-dismiss", "modal");
            builder.AddAttribute(120, "type", "submit");
            builder.AddAttribute(121, "disabled", !IsValidBtn);
            // SAVE both closes the modal through data-dismiss and runs CalculateBsa.
            builder.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(123, "SAVE");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Adds one CustomInput bound to a nullable double. The region gives the inner sequence
        /// numbers their own scope, so every call can reuse 0 to 5 without clashing with the
        /// caller's numbers. ValueChanged writes the value back through setValue, while
        /// OnValueInput runs the recalculation handler the caller chose.
        /// </summary>
        private void AddNumberInput(RenderTreeBuilder builder, int sequence, EventCallback onValueInput, double? value, Action<double?> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomInput>(0);
            builder.AddAttribute(1, "AdditionalClasses", "");
            builder.AddAttribute(2, "Placeholder", "");
            builder.AddAttribute(3, "OnValueInput", onValueInput);
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Static because it reads only its arguments and the constant. It uses a region for the
        /// same reason as AddNumberInput. The warning element is always rendered, and only its
        /// class changes with isOutOfRange.
        /// </summary>
        private static void AddRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
            builder.AddContent(2, OutOfRangeMessage);
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
