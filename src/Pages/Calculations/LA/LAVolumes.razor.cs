/*
 * Implements a routed page that computes an LA volume index: the entered LA volume in millilitres
 * divided by body surface area, rounded to a whole number and graded against fixed ranges. On
 * start it detects whether it runs inside the app, loads one stored user record from either the
 * injected service or browser IndexedDB, and prefills gender, height, weight and BSA from it.
 * Every input handler ends in CalculateLAVolume, which writes the current height, weight and BSA
 * back to storage and recomputes the result. The markup is built by hand, including a modal that
 * derives BSA from height and weight.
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
using SharedPages.Models.Enums;
using SharedPages.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.LA
{
    /// <summary>
    /// Served at /la-volumes. All form and flag state lives in this component's fields, so each
    /// handler changes those fields and a later render shows the change.
    /// </summary>
    [Route("/la-volumes")]
    public class LAVolumes:ComponentBase
    {
        [Inject]
        private IHelperClass helperClass { get; set; }

        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
        [Inject]
        public IJSRuntime JsRuntime { get; set; }
        [Inject]
        public ResetFormService ResetFormService { get; set; }

        [Inject]
        private IService DbService { get; set; }
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }

        /// <summary>
        /// The one persisted user record. Its Gender, Height, Weight and BSA mirror the form and
        /// are saved on most changes. The load can return null, so several methods put a new
        /// instance here first.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();

        public string IsDevice { get; set; }

        public string BSAHighlightClass { get; set; }

        public string GenderHightlightClass { get; set; }

        /// <summary>
        /// Holds the selected gender as a GenderEnum value. It is null when none is chosen or when
        /// the stored gender is neither "Male" nor "Female", and while it is null CalculateLAVolume
        /// yields no result.
        /// </summary>
        private int? GenderCode;

        public bool IsMobile { get; set; }

        /// <summary>
        /// True when a non-null BSA lies outside 0.5 to 5 m². It switches the BSA warning text from
        /// the hidden class to wronginput.
        /// </summary>
        public bool BSAInput { get; set; }

        /// <summary>
        /// The matching warning flag for the volume, whose accepted range is 1 to 500 mL.
        /// </summary>
        public bool VolumeInput { get; set; }

        /// <summary>
        /// Enables the modal's Save button. ValidateBsaModal sets it only when both height and
        /// weight are positive.
        /// </summary>
        public bool IsValidBtn { get; set; }

        /// <summary>
        /// True whenever the form holds no positive BSA. ValidateBsaModal and CalculateBsa
        /// recompute it.
        /// </summary>
        public bool IsHidden { get; set; } = true;


        /// <summary>
        /// The model bound to the EditForm. ResetAllValues swaps in a fresh instance, so handlers
        /// must read it through this field and not keep an older reference.
        /// </summary>
        private LAVolumesForm form = new LAVolumesForm();


        protected override async Task OnInitializedAsync()
        {
            // Subscribing to the shared reset event lets a reset raised elsewhere clear this page.
            ResetFormService.ResetRequested += ResetForm;
            // This must run before the load, because IsMobile decides which store GetUserDetails
            // reads.
            await FindResponsiveness();
            await GetUserDetails();
            // Computes a first result from the prefilled values, which also writes them back to
            // storage.
            await CalculateLAVolume();
        }
        /// <summary>
        /// This runs after every render, including the first. The script call is not awaited.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            JsRuntime.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// Resolves IsMobile in two steps. The isDevice script is asked first, and only on a device
        /// is the isHttp script asked for a mode string; desktops get "Desktop". IsMobile ends true
        /// only when the string equals "app" ignoring case. A device that reports anything else
        /// ends false and uses IndexedDB.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");

            IsDevice = IsMobile ? await JsRuntime.InvokeAsync<string>(
                                             "isHttp") : "Desktop";

            if(IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }
        /// <summary>
        /// Loads the stored record and copies it into the form. The IndexedDB path takes the first
        /// stored record, or null when the store is empty, and then nothing is prefilled.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await DbService.GetUserDetailsAsync();
            }
            else
            {
                using var answer = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                UserDetail = answer.UserDetail.FirstOrDefault();
            }

            // Only a recognised gender string sets GenderCode and highlights the gender row; any
            // other value leaves the page without a gender.
            if (UserDetail != null)
            {
                form.Gender = UserDetail.Gender == "Male" ? false : true;    
                if (UserDetail.Gender == "Male")
                {
                    GenderCode = (int)GenderEnum.Male;
                    GenderHightlightClass = "Gender-highlight";
                }
                 else if (UserDetail.Gender == "Female")
                {
                    GenderCode = (int)GenderEnum.Female;
                    GenderHightlightClass = "Gender-highlight";
                }
                else
                {
                    GenderCode = null;
                }


                // Zero means "not set", so only positive stored measurements are copied. A stored
                // zero height leaves the modal field empty instead of showing 0.
                if (UserDetail.Height > 0)
                {
                    form.BsaForm.Height = UserDetail.Height;
                }

                if (UserDetail.Weight > 0)
                {
                    form.BsaForm.Weight = UserDetail.Weight;
                }

                // A positive stored BSA fills the BSA field directly, and the BSA row gets the
                // highlight class.
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
            }
        }

        /// <summary>
        /// Saves UserDetail to the store chosen by IsMobile. The IndexedDB path clears the
        /// UserDetail store before adding the record, so after each save that store holds only this
        /// record.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await DbService.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>();
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }

        /// <summary>
        /// Handles ResetRequested. It requests a render, then clears the values; ResetAllValues
        /// requests a second render once they are cleared.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged(); // Refresh the UI
            ResetAllValues();  // Reset form values
        }

        /// <summary>
        /// Handles a gender radio click. It sets the form flag and GenderCode, then renders at once
        /// so the radio shows the choice. It then stores the gender string, creating a record with
        /// Id 1 when none was loaded.
        /// </summary>
        private async void GenderChanged(int gender)
        {
            form.Gender = gender == (int)GenderEnum.Male ? true : false;
            GenderCode = (int)gender;
            StateHasChanged();

            if (UserDetail != null)
            {
                UserDetail.Gender = gender == (int)GenderEnum.Male ? "Male" : "Female";
            }
            else
            {
                UserDetail = new UserDetails
                {
                    Id = 1,
                    Gender = gender == (int)GenderEnum.Male ? "Male" : "Female"
                };
            }
            // The save finishes before the recalculation starts.
            await UpdateUserDetail();
            await CalculateLAVolume();

        }
        /// <summary>
        /// Recomputes the modal state without saving. IsHidden follows the current BSA. IsValidBtn
        /// is true only when BsaForm exists and both height and weight are non-null and above zero;
        /// for example, height 170 with weight 0 leaves Save disabled.
        /// </summary>
        private void ValidateBsaModal()
        {
            if (form.BsaValue > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }

            if (form.BsaForm != null)
            {
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0
                    && form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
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
        }

        /// <summary>
        /// Handles a BSA typed directly. The stored height and weight are zeroed and the modal
        /// fields cleared, so the saved record carries only the typed BSA. An empty input saves BSA
        /// 0.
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
            await CalculateLAVolume();

        }

        /// <summary>
        /// Handles the modal Save. It derives BSA unless a positive BSA is already stored and both
        /// modal fields are empty; in that case the stored BSA is reused.
        /// </summary>
        private async Task CalculateBsa()
        {
            if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
            {
                // BSA = sqrt(height cm × weight kg / 3600), rounded to two decimals. Height 170
                // and weight 70 give sqrt(11900 / 3600) = sqrt(3.3056) ≈ 1.818, so 1.82. If either
                // field is null the BSA becomes null.
                form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null
                    ? (double)Math.Round(Math.Sqrt((double)(form.BsaForm.Height * form.BsaForm.Weight / 3600)), 2) 
                    : null;
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }

            if (form.BsaValue > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }

            // A BSA from 0.5 to 5 inclusive clears the warning, while a null BSA leaves BSAInput
            // as it was.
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
                // Stores the modal inputs and the derived BSA, with null inputs saved as 0.
                // CalculateLAVolume then saves the same values again from the form.
                UserDetail.Height = form.BsaForm.Height.GetValueOrDefault();
                UserDetail.Weight = form.BsaForm.Weight.GetValueOrDefault();
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }

            await UpdateUserDetail();
            await CalculateLAVolume();
        }

        /// <summary>
        /// Clears height, weight and BSA in both the form and the stored record, then saves.
        /// ValidateBsaModal then disables Save and sets IsHidden again. The recalculation clears
        /// the result, because BSA is now null.
        /// </summary>
        private async Task ResetBsaModal()
        {
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            form.BsaValue = null;

            if(UserDetail == null)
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
            await CalculateLAVolume();
        }

        /// <summary>
        /// The central recalculation, which every handler calls. It first saves the form's height,
        /// weight and BSA into UserDetail, with missing values as 0, and then sets the two warning
        /// flags. It computes the index only when the volume is positive, a gender is chosen and
        /// the BSA is positive; otherwise it clears the result and range.
        /// </summary>
        private async Task CalculateLAVolume()
        {

            double height = 0.0, weight = 0.0, bsa = 0.0;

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
                if (form.BsaValue.HasValue)
                {
                    bsa = (double)form.BsaValue;
                }

                UserDetail.Height = height;
                UserDetail.Weight = weight;
                UserDetail.BSA = bsa;
                await UpdateUserDetail();
            }

            // A null BSA clears the warning, and so does one from 0.5 to 5. Only a present BSA
            // outside that range, such as 7, sets it.
            if (bsa >= 0.5 && bsa <= 5 || form.BsaValue == null)
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }


            // The volume warning follows the same pattern for 1 to 500 mL, and a null volume
            // clears it.
            if (form.Volume >= 1 && form.Volume <= 500 || form != null && form.Volume == null)
            {
                VolumeInput = false;
            }
            else if (form.Volume != null)
            {
                VolumeInput = true;
            }

            if (form.Volume != null && form.Volume > 0 && GenderCode != null && form.BsaValue > 0 && form.Volume > 0)
            {
                // The index is in mL/m², rounded to a whole number with halves away from zero. For
                // example, 60 mL over a BSA of 1.82 gives 32.97, which rounds to 33 and falls in
                // Normal Range. Here bsa equals form.BsaValue, because the guard requires that
                // value to be present.
                double result = Math.Round((double)form.Volume / bsa, 0, MidpointRounding.AwayFromZero);
                form.Result = result;
                // Both gender branches use the same thresholds. The result is a whole number, so
                // the bands (below 16, 16–34, 35–41, 42–48, above 48) cover every value: 34.4
                // rounds to 34 (Normal Range) and 34.5 rounds to 35 (Mildly Abnormal).
                switch(GenderCode)
                {
                    case (int)GenderEnum.Male:
                        if (result < 16)
                        {
                            form.ResultRange = "Below Normal Range";
                        }
                        else if (result >= 16 && result <= 34)
                        {
                            form.ResultRange = "Normal Range";
                        }
                        else if (result >= 35 && result <= 41)
                        {
                            form.ResultRange = "Mildly Abnormal";
                        }
                        else if (result >= 42 && result <= 48)
                        {
                            form.ResultRange = "Moderately Abnormal";
                        }
                        else if (result > 48)
                        {
                            form.ResultRange = "Severely Abnormal";
                        }
                        break;
                    case (int)GenderEnum.Female:
                        if (result < 16)
                        {
                            form.ResultRange = "Below Normal Range";
                        }
                        else if (result >= 16 && result <= 34)
                        {
                            form.ResultRange = "Normal Range";
                        }
                        else if (result >= 35 && result <= 41)
                        {
                            form.ResultRange = "Mildly Abnormal";
                        }
                        else if (result >= 42 && result <= 48)
                        {
                            form.ResultRange = "Moderately Abnormal";
                        }
                        else if (result > 48)
                        {
                            form.ResultRange = "Severely Abnormal";
                        }
                        break;
                }
            }
            else
            {
                form.Result = null;
                form.ResultRange = string.Empty;    

            }
            StateHasChanged();
        }
        
        /// <summary>
        /// Returns every field to its starting state and clears the highlight classes and
        /// GenderCode. It blanks the stored record, including its gender, and starts saving it
        /// without awaiting; the render request follows straight after.
        /// </summary>
        public void ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            form = new LAVolumesForm();
            form.BsaForm = new BsaForm();
            form.BsaValue = null;
            BSAInput = false;
            VolumeInput = false;
            GenderCode = null;
            BSAHighlightClass = string.Empty;
            GenderHightlightClass = string.Empty;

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
            StateHasChanged();
        }

        /// <summary>
        /// Builds the page shell. Sequence numbers are literal constants, as Blazor's render-tree
        /// diffing expects, so a new node needs an unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The value returned by SetMenuType is emitted as content before the layout, and the
            // call runs on every render.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", " mar-bot-80");

            // Header receives the same two storage services this page uses, plus a title and a
            // fixed list id.
            builder.OpenComponent<Header>(3);
            builder.AddComponentParameter(4, "DbService", DbService);
            builder.AddComponentParameter(5, "DbFactory", DbFactory);
            builder.AddComponentParameter(6, "Title", "LA Volumes");
            builder.AddComponentParameter(7, "FormulaMainListId", 7);
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-content-container");

            builder.OpenComponent<EditForm>(10);
            builder.AddComponentParameter(11, "Model", form);
            builder.AddComponentParameter(12, "id", "la-volumes");
            // ChildContent ignores the EditContext and renders BuildFormContent, so the form body
            // is rebuilt from the current fields on each render.
            builder.AddComponentParameter(13, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the form body. Each input's class and value are read from the component's fields
        /// on every render, so a state change shows up only after a render.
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
            builder.AddAttribute(4, "class", "container mb-5");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

            // BSA input
            builder.OpenElement(11, "div");
            // BSAHighlightClass is empty unless GetUserDetails loaded a positive BSA, so the row
            // gets the extra class only after a prefill.
            builder.AddAttribute(12, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(15, "<div class=\"label-text\"> BSA*</div>");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "input-container");
            builder.OpenComponent<CustomInput>(18);
            builder.AddComponentParameter(19, "AdditionalClasses", "");
            builder.AddComponentParameter(20, "Placeholder", "");
            // ValueChanged writes form.BsaValue, and OnValueInput runs StoreBSAValue, which reads
            // that field, saves it and recalculates.
            builder.AddComponentParameter(21, "OnValueInput", EventCallback.Factory.Create(this, StoreBSAValue));
            builder.AddComponentParameter(22, "Value", form.BsaValue);
            builder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaValue = value));
            builder.CloseComponent();
            builder.OpenElement(24, "i");
            builder.AddAttribute(25, "class", "input-calc-icon");
            builder.AddAttribute(26, "data-toggle", "modal");
            builder.AddAttribute(27, "data-target", "#calculateBsaModal");
            // The icon opens the BSA modal through the data-toggle and data-target attributes. Its
            // click also runs ValidateBsaModal, so Save's enabled state matches the fields when
            // the modal shows.
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(29, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(30, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", BSAInput ? "wronginput" : "hidden ");
            builder.AddContent(33, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();

            // Gender selection
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "row input-row " + GenderHightlightClass + " gender-container-width");
            builder.AddMarkupContent(36, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">\r\nGender*\r\n</div>");

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "form-check form-check-inline ");
            builder.OpenElement(39, "label");
            builder.AddAttribute(40, "class", "custom-radio-btn");
            builder.AddMarkupContent(41, "<span class=\"label radio-label\">Male</span>");
            builder.OpenElement(42, "input");
            builder.AddAttribute(43, "type", "radio");
            builder.AddAttribute(44, "id", "rbMale");
            builder.AddAttribute(45, "name", "inlineRadioOptions");
            builder.AddAttribute(46, "class", "form-check-input ");
            // checked is derived from GenderCode on each render, so the radios follow a reset or a
            // loaded gender.
            builder.AddAttribute(47, "checked", GenderCode == (int)GenderEnum.Male);
            // Sets GenderCode first, then GenderChanged saves and recalculates. GenderChanged
            // returns void, so this handler does not wait for that work.
            builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = (int)GenderEnum.Male;
                GenderChanged((int)GenderEnum.Male);
            }));
            builder.CloseElement();
            builder.AddMarkupContent(49, "<span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "form-check form-check-inline ");
            builder.OpenElement(52, "label");
            builder.AddAttribute(53, "class", "custom-radio-btn");
            builder.AddMarkupContent(54, "<span class=\"label radio-label custom-check\">Female</span>");
            builder.OpenElement(55, "input");
            builder.AddAttribute(56, "type", "radio");
            builder.AddAttribute(57, "id", "rbFemale");
            builder.AddAttribute(58, "name", "inlineRadioOptions");
            builder.AddAttribute(59, "class", "form-check-input ");
            builder.AddAttribute(60, "checked", GenderCode == (int)GenderEnum.Female);
            builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = (int)GenderEnum.Female;
                GenderChanged((int)GenderEnum.Female);
            }));
            builder.CloseElement();
            builder.AddMarkupContent(62, "<span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // LA volume input
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "row input-row");
            builder.AddMarkupContent(65, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">\r\nLA volume by biplane method of disks *\r\n</div>");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "col-9 col-md-10 col-lg-11 pl-0");
            builder.OpenComponent<CustomInput>(68);
            builder.AddComponentParameter(69, "AdditionalClasses", "");
            builder.AddComponentParameter(70, "Placeholder", "");
            // Volume edits go straight to CalculateLAVolume, which also saves the BSA fields
            // again.
            builder.AddComponentParameter(71, "OnValueInput", EventCallback.Factory.Create(this, CalculateLAVolume));
            builder.AddComponentParameter(72, "Value", form.Volume);
            builder.AddComponentParameter(73, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.Volume = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(74, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color icon-design\"><span class=\"align-unit\">mL</span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", VolumeInput ? "wronginput" : "hidden ");
            builder.AddContent(77, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();

            builder.OpenComponent<ReferenceTableModal>(78);
            builder.AddComponentParameter(79, "ReferenceImageSource", "Images/ReferenceTables/LA/LA_Volumes.png");
            builder.CloseComponent();

            // BSA calculation modal
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "modal fade modal-custom");
            builder.AddAttribute(82, "id", "calculateBsaModal");
            builder.AddAttribute(83, "tabindex", "-1");
            builder.AddAttribute(84, "role", "dialog");
            builder.AddAttribute(85, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(86, "aria-hidden", "true");
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(89, "role", "document");
            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "modal-content");
            builder.AddMarkupContent(92, "<div class=\"modal-header\"><h5 class=\"modal-title font-weight-bold\" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");

            builder.OpenElement(93, "div");
            builder.AddAttribute(94, "class", "modal-body");

            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", "row input-row");
            builder.AddMarkupContent(97, "<div class=\"col-2 mt-2 font-weight-bold\">\r\nHeight*\r\n</div>");
            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", "col-8");
            builder.OpenComponent<CustomInput>(100);
            builder.AddComponentParameter(101, "AdditionalClasses", "");
            builder.AddComponentParameter(102, "Placeholder", "");
            // Height and weight edits only revalidate the modal. Nothing is saved until Save runs
            // CalculateBsa.
            builder.AddComponentParameter(103, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(104, "Value", form.BsaForm.Height);
            builder.AddComponentParameter(105, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Height = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(106, "<div class=\"col-2 mt-2\">\r\ncm\r\n</div>");
            builder.CloseElement();

            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "row input-row");
            builder.AddMarkupContent(109, "<div class=\"col-2 mt-2 font-weight-bold\">\r\nWeight*\r\n</div>");
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "col-8");
            builder.OpenComponent<CustomInput>(112);
            builder.AddComponentParameter(113, "AdditionalClasses", "");
            builder.AddComponentParameter(114, "Placeholder", "");
            builder.AddComponentParameter(115, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(116, "Value", form.BsaForm.Weight);
            builder.AddComponentParameter(117, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Weight = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(118, "<div class=\"col-2 mt-2\">\r\nkg\r\n</div>");
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(119, "div");
            // The footer class and the Save button's disabled attribute both follow IsValidBtn, so
            // Save does nothing until both measurements are positive.
            builder.AddAttribute(120, "class", "modal-footer footer-btn " + (IsValidBtn ? " modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "modal-reset");
            // Reset runs ResetBsaModal, which also clears the stored BSA and the shown result.
            builder.AddAttribute(123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(124, "<span class=\"oi oi-loop-circular menu-icon\"></span>RESET");
            builder.CloseElement();
            builder.OpenElement(125, "button");
            builder.AddAttribute(126, "class", "modal-save  " + (IsValidBtn ? " modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(127, "data-dismiss", "modal");
            builder.AddAttribute(128, "type", "submit");
            builder.AddAttribute(129, "disabled", !IsValidBtn);
            // Save runs CalculateBsa, and data-dismiss closes the modal.
            builder.AddAttribute(130, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(131, "SAVE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Result
            builder.OpenElement(132, "div");
            builder.AddAttribute(133, "class", "col-12");
            builder.OpenComponent<ResultRow>(134);
            builder.AddComponentParameter(135, "Heading", "Maximum LA volume/BSA (mL/m<sup>2</sup>)");
            // Convert.ToString turns a null result into an empty string, so the row shows no value
            // until a result exists.
            builder.AddComponentParameter(136, "Result", Convert.ToString(form.Result));
            builder.AddComponentParameter(137, "ResultRange", form.ResultRange);
            builder.AddComponentParameter(138, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(139, "<div class=\"col-12 p-0 citations-top-border mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nLang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14.\r\n<a href=\"https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf \" target=\"_blank\"><u>https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf </u></a></div></div>");

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
