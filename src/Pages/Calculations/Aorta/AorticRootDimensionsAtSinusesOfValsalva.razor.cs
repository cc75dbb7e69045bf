/*
 * Computes an aortic root assessment at the sinuses of Valsalva from BSA, age and a measured
 * diameter, and renders the calculator page by hand through a RenderTreeBuilder. Each input edit
 * runs a handler that updates the form model, sets the out-of-range flags and calls
 * CalculateDiagnosis, which writes the current values into UserDetail and saves them. Saved values
 * go either to an injected service or to a single IndexedDB record, chosen by IsMobile, which
 * FindResponsiveness must set before any load or save. On startup, stored height, weight, BSA and
 * age are loaded into the form, and the result is computed once. A shared reset event clears both
 * the form and the stored record.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Models;
using SharedPages.Enums;
using SharedPages.Data.Interface;
using IndexedDB.Blazor;
using SharedPages.Data;
using SharedPages.Interface;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.Aorta
{
    /// <summary>
    /// Routed page component. It has no markup template, so the whole UI comes from the
    /// BuildRenderTree override below.
    /// </summary>
    [Route("/aorta-root-dimensions-sinuses-valsalva")]
    public class AorticRootDimensionsAtSinusesOfValsalva : ComponentBase
    {
        #region Variables
        /// <summary>
        /// Shown under the BSA, age and diameter rows whenever the matching flag (BSAInput,
        /// AgeInput or SovInput) is true.
        /// </summary>
        private const string OutOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

        [Inject] public IJSRuntime jsRuntime { get; set; } = null!;
        [Inject] private MenuTypeState MenuTypeState { get; set; } = null!;

        [Inject] public ResetFormService ResetFormService { get; set; } = null!;

        [Inject]
        private SharedPages.Data.Interface.IService db { get; set; } = null!;

        [Inject]
        private IIndexedDbFactory DbFactory { get; set; } = null!;
        [Inject]
        private IHelperClass _helperClass { get; set; }
        /// <summary>
        /// In-memory copy of the stored record. It starts as an empty instance, and the load in
        /// GetUserDetails may replace it with null when no web record exists, which is why later
        /// methods recreate it before writing.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();
        private AorticRootDimensionsAtSinusesOfValsalvaForm form = new AorticRootDimensionsAtSinusesOfValsalvaForm();
        /// <summary>
        /// Not read or written by any method in this class.
        /// </summary>
        private int? GenderCode;
        /// <summary>
        /// True when there is no positive BSA value. Every BSA-related method recomputes it from
        /// form.BsaValue.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// Set to an empty string inside the app and to "_blank" elsewhere. It is not used in the
        /// rendering below.
        /// </summary>
        public string checkDevice { get; set; }
        public string IsDevice { get; set; }
        /// <summary>
        /// Out-of-range flags for BSA (0.5 to 5), age (1 to 120) and diameter (1 to 10 cm). A flag
        /// becomes true only for a non-null value outside its range, so an empty field never shows
        /// the warning.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public bool AgeInput { get; set; } = false;
        public bool SovInput { get; set; } = false;
        public bool IsMobile { get; set; } = false;
        /// <summary>
        /// Set to "highlight-text" when the value was filled from storage rather than typed.
        /// ResetAllValues clears it.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string AGEHighlightClass { get; set; }
        /// <summary>
        /// Enables the modal's Save button only when the modal has a positive height and weight.
        /// ValidateBsaModal sets it.
        /// </summary>
        public bool IsValidBtn { get; set; } = false;
        #endregion

        #region Final All Methods
        /// <summary>
        /// The call order matters. FindResponsiveness picks the storage backend, GetUserDetails
        /// fills the form from storage, and only then may CalculateDiagnosis run.
        /// CalculateDiagnosis saves the form back to storage, so running it before the load would
        /// overwrite stored values with zeros.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Subscribes to the shared reset event so an external reset clears this page. Nothing
            // in this class unsubscribes.
            ResetFormService.ResetRequested += ResetForm;
            await jsRuntime.InvokeVoidAsync("validateNumbers");
            await FindResponsiveness();            
            await GetUserDetails();
            await CalculateDiagnosis();
            if (IsMobile)
            {
                checkDevice = "";
            }
            else
            {
                checkDevice = "_blank";
            }
        }
        /// <summary>
        /// Sets IsMobile to true only when the device check reports a mobile device and the second
        /// JS call returns "app", compared case-insensitively. A mobile browser therefore ends up
        /// with IsMobile false and uses the IndexedDB path like a desktop.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            if (IsMobile)
            {
                IsDevice = await jsRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                IsDevice = "Desktop";
            }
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
            /// Loads the single stored record and copies only positive fields into the form, so a
            /// stored value of 0 leaves the input empty. BSA and age also switch on their highlight
            /// class.
            /// </summary>
            protected async Task GetUserDetails()
        {
            if(IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // The IndexedDB path reads only the first UserDetail row, which matches
                // UpdateUserDetail keeping a single row.
                using var dbWeb = await DbFactory.Create<ElleTecDB>();

                UserDetail = dbWeb.UserDetail.FirstOrDefault();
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

                if (UserDetail.Age > 0)
                {
                    form.Age = UserDetail.Age;
                    AGEHighlightClass = "highlight-text";
                }
            }
        }

        /// <summary>
        /// Saves UserDetail through the same backend that GetUserDetails reads from, based on
        /// IsMobile.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            
            if(IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>();

                // Clearing the table before adding keeps exactly one row. Otherwise each save
                // would add another row, and FirstOrDefault would keep returning the oldest one.
                dbWeb.UserDetail.Clear();

                dbWeb.UserDetail.Add(UserDetail);

                await dbWeb.SaveChanges();
            }
        }

        /// <summary>
        /// Handler for ResetFormService.ResetRequested. It replaces the form and zeroes the stored
        /// record through ResetAllValues.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }
        

        /// <summary>
        /// Runs when the calculator icon is clicked and on each height or weight keystroke in the
        /// modal. Save is enabled only when both values are non-null and greater than 0. For
        /// example, height 170 with an empty weight leaves Save disabled.
        /// </summary>
        private async Task ValidateBsaModal()
        {
            if (form.BsaValue is > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }
            if (form != null && form.BsaForm != null)
            {
                if (form.BsaForm.Height is not null and > 0 && form.BsaForm.Weight is not null and > 0)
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
        /// Runs when BSA is typed directly. Clearing the stored and modal height and weight makes
        /// the typed BSA the only source. This also makes a later CalculateBsa call reuse the
        /// stored BSA instead of deriving one.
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
                UserDetail.BSA = form.BsaValue ?? 0;
            }

            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;

            await UpdateUserDetail();
            await CalculateDiagnosis();
        }
        /// <summary>
        /// Runs from the modal's Save button. It derives BSA as the square root of height times
        /// weight divided by 3600, rounded to 2 decimals. For example, 170 cm and 70 kg give
        /// sqrt(11900 / 3600) = sqrt(3.3056) ≈ 1.82.
        /// </summary>
        private async Task CalculateBsa()
        {
            BSAInput = false;
            // Derives BSA when nothing is stored or when either modal field has a value, and gives
            // null if only one of them is set. It falls back to the stored BSA only when both
            // modal fields are empty and a positive BSA is saved.
            if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
            {
                form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null
           ? Math.Round(Math.Sqrt((form.BsaForm.Height.Value * form.BsaForm.Weight.Value) / 3600), 2)
           : null;
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }
            if (form.BsaValue is > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }
            // Outside 0.5 to 5, the warning shows. A null BSA leaves the flag at the false value
            // set at the start of the method.
            if (form.BsaValue is >= (double)0.5 and <= (double)5)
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
                // Saves height, weight and BSA together, with 0 standing for an empty field, so a
                // reload can refill the modal.
                UserDetail.Height = form.BsaForm.Height == null ? 0 : form.BsaForm.Height.Value;
                UserDetail.Weight = form.BsaForm.Weight == null ? 0 : form.BsaForm.Weight.Value;
                UserDetail.BSA = form.BsaValue == null ? 0 : form.BsaValue.Value;
            }
            await UpdateUserDetail();
            await CalculateDiagnosis();
        }

        /// <summary>
        /// Clears the modal inputs, the BSA and the displayed result, and saves zeros for BSA,
        /// height and weight. The stored age is kept, unlike in ResetAllValues.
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
            form.Range = "";
            await ValidateBsaModal();
            await CalculateDiagnosis();
        }

        /// <summary>
        /// Central recalculation called by every input handler. It resets all three range flags,
        /// saves the current form values (empty fields as 0), then classifies the diameter against
        /// a BSA-scaled reference band for the age group.
        /// </summary>
        private async Task CalculateDiagnosis()
        {
            AgeInput = false;
            BSAInput = false;
            SovInput = false;
            // Locals default to 0, so any empty form field is saved as 0. GetUserDetails then
            // treats that 0 as absent on the next load.
            double height = 0.0;
            double weight = 0.0;
            double bsa = 0.0;
            double age = 0.0;
            if (form.BsaValue is > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }
            if (form.BsaValue is >= (double)0.5 and <= (double)5)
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
                if (form.BsaForm.Height != null)
                {
                    height = form.BsaForm.Height.Value;
                }
                if (form.BsaForm.Weight != null)
                {
                    weight = form.BsaForm.Weight.Value;
                }
                if (form.BsaValue != null)
                {
                    bsa = form.BsaValue.Value;
                }
                if (form.Age != null)
                {
                    age = form.Age.Value;
                }
                UserDetail.Height = height;
                UserDetail.Weight = weight;
                UserDetail.BSA = bsa;
                UserDetail.Age = age;
                await UpdateUserDetail();
            }
            double x = 0;
            double mu = 0;
            double sd = 0;
            double a = 0;
            string range = "";
            // The range flags only drive the warning text. The assessment below is still computed
            // when an input is outside its range.
            if (form.Age is >= (int)1 and <= (int)120)
            {
                AgeInput = false;
            }
            else if (form.Age != null)
            {
                AgeInput = true;
            }
            if (form.AorticRootDimensions is >= (double)1 and <= (double)10)
            {
                SovInput = false;
            }
            else if (form.AorticRootDimensions != null)
            {
                SovInput = true;
            }

                // A result needs all three inputs. If any is missing, the previous result text is
                // replaced with an empty string.
                if (form.BsaValue != null && form.AorticRootDimensions != null && form.Age != null)
                {
                    x = form.AorticRootDimensions.Value;
                    // The age bands are under 20, 20 to 39, and anything above 39. Each band sets
                    // its own intercept (mu), BSA slope (a) and standard deviation (sd).
                    if (age < 20)
                    {
                        mu = 1.02;
                        a = 0.98;
                        sd = 0.18;
                    }
                    else if (age >= 20 && age <= 39)
                    {
                        mu = 0.97;
                        a = 1.12;
                        sd = 0.24;
                    }
                    else
                    {
                        mu = 1.92;
                        a = 0.74;
                        sd = 0.37;
                    }
                    // The expected diameter grows linearly with BSA, and the normal band is that
                    // mean plus or minus two sd, with its limits rounded to 2 decimals. For
                    // example, age 30 and BSA 2.0 give mean 0.97 + 2.0 × 1.12 = 3.21, Lower 3.21 −
                    // 0.48 = 2.73 and Upper 3.21 + 0.48 = 3.69.
                    double mean = mu + (bsa * a);
                    double Lower = Math.Round(mean - 2 * sd, 2, MidpointRounding.AwayFromZero);
                    double Upper = Math.Round(mean + 2 * sd, 2, MidpointRounding.AwayFromZero);
                    // Both limits are inclusive. With the limits above, 2.73 and 3.69 are
                    // "Normal", 2.72 is "Below Normal Range" and 3.70 is "Dilated".
                    if (x < Lower)
                    {
                        range = "Below Normal Range";
                    }
                    else if (x >= Lower && x <= Upper)
                    {
                        range = "Normal";
                    }
                    else
                    {
                        range = "Dilated";
                    }
                    form.Range = range;
                }
                else
                {
                    form.Range = "";
                }
            
            // Needed because this method also runs from the reset event and from startup, not only
            // from UI callbacks that re-render on their own.
            StateHasChanged();
        }
        /// <summary>
        /// Replaces the form, including a fresh BsaForm, so BuildBsaModal can keep reading
        /// form.BsaForm without a null check. It also zeroes all four stored fields, age included,
        /// and saves them.
        /// </summary>
        public async Task ResetAllValues()
        {
            AgeInput = false;
            BSAInput = false;
            SovInput = false;
            IsHidden = true;
            IsValidBtn = false;
            form = new SharedPages.Models.AorticRootDimensionsAtSinusesOfValsalvaForm();
            form.BsaForm = new SharedPages.Models.BsaForm();
            form.BsaValue = null;
            BSAHighlightClass = "";
            AGEHighlightClass = "";
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.Age = 0;
                await UpdateUserDetail();
            }
            StateHasChanged();
        }
        #endregion

        #region Layout
        /// <summary>
        /// Sequence numbers here are hard-coded constants. Blazor's diffing depends on each number
        /// staying tied to the same element, so reordering elements must not renumber them at run
        /// time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sets the menu state on every render and adds whatever SetMenuType returns as
            // content.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", " mar-bot-80");

            builder.OpenComponent<Header>(3);
            builder.AddComponentParameter(4, "DbService", db);
            builder.AddComponentParameter(5, "DbFactory", DbFactory);
            builder.AddComponentParameter(6, "Title", "Aortic root dimensions at sinuses of Valsalva based on age group and BSA (nomograms)");
            builder.AddComponentParameter(7, "FormulaMainListId", 11);
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-content-container");

            builder.OpenComponent<EditForm>(10);
            builder.AddComponentParameter(11, "Model", form);
            builder.AddComponentParameter(12, "id", "la-volumes");
            // The EditContext argument is ignored. The form body is built by BuildFormContent,
            // which reads the component's fields directly.
            builder.AddComponentParameter(13, "ChildContent", (RenderFragment<EditContext>)(context => contentBuilder => BuildFormContent(contentBuilder)));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container mb-5");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

            // BSA
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(12, "<div class=\"label-text\">BSA*</div>");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "input-container");
            // Typing a BSA value runs StoreBSAValue, not CalculateBsa, so a direct entry discards
            // the modal's height and weight.
            AddValueInput(builder, 15, form.BsaValue, value => form.BsaValue = value, StoreBSAValue);
            builder.OpenElement(16, "i");
            builder.AddAttribute(17, "class", "input-calc-icon");
            builder.AddAttribute(18, "data-toggle", "modal");
            builder.AddAttribute(19, "data-target", "#calculateBsaModal");
            // The data-toggle and data-target attributes open the modal in the browser. The click
            // handler at the same time refreshes Save-button state for the values already in the
            // modal.
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(21, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(22, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n"
                + "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            // Each warning is rendered right after its input row and is hidden or shown by CSS
            // class, not by adding or removing elements.
            AddRangeWarning(builder, 23, BSAInput);

            // Age
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "row input-row " + AGEHighlightClass);
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "col-8 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(28, "<div class=\"label-text\">Age*</div>");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "input-container");
            // Age and diameter edits go straight to CalculateDiagnosis, which also saves them.
            AddValueInput(builder, 31, form.Age, value => form.Age = value, CalculateDiagnosis);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(32, "<div class=\"col-4 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container icon-design\"><span class=\"align-unit\">years</span>\r\n"
                + "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 33, AgeInput);

            // Aortic root dimension at SoV
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "row input-row");
            builder.AddMarkupContent(36, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">Aortic root dimension from leading edge to leading edge at SoV (cm)*</div>");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "col-9 col-md-10 col-lg-11 pl-0");
            AddValueInput(builder, 39, form.AorticRootDimensions, value => form.AorticRootDimensions = value, CalculateDiagnosis);
            builder.CloseElement();
            builder.AddMarkupContent(40, "<div class=\"col-3 col-md-2 col-lg-1 pl-0  info-icon-container lv-font-color\"><span class=\"align-unit\">cm</span>\r\n"
                + "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 41, SovInput);

            // Result
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-12 result-la-volume mt-4 mb-4");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "row result-row");
            builder.AddMarkupContent(46, "<div class=\"col-12 col-md-8 result-heading\">Assessment based on published nomogram range</div>");
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "col-12 col-md-4 result-range html-reset");
            // AddContent renders the result as encoded text, not markup.
            builder.AddContent(49, form.Range);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<ReferenceTableModal>(50);
            builder.AddComponentParameter(51, "ReferenceImageSource", "Images/ReferenceTables/Aorta/Aortic_Root_Dimensions_At_Sinuses_Of_Valsalva.png");
            builder.CloseComponent();

            BuildBsaModal(builder, 52);

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(53, "<div class=\"col-12\"><div class=\"row\"><div class=\"col-12\"><div class=\"chart-container\"><img class=\"img-chart\" src=\"Images/ReferenceTables/Aorta/Calc_Aortic_Root_Dimensions_At_Sinuses_Of_Valsalva.png\"></div></div>\r\n"
                + "<div class=\"col-12\"><div class=\"chart-desc-container\"><div class=\"chart-desc\">The published nomogram is based on patients with BSA of 2.4 or less</div></div></div>\r\n"
                + "<div class=\"col-11 col-md-12 mx-auto p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>\r\n"
                + "<div>Lang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14.\r\n"
                + "<a href=\"https://guidelines.example/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://guidelines.example/wp-content/uploads/2015/01/ChamberQuantification2015.pdf</u></a></div></div></div></div>");

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region gives the modal its own sequence-number space starting at 0, so its numbers
        /// cannot collide with the caller's.
        /// </summary>
        private void BuildBsaModal(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade modal-custom");
            builder.AddAttribute(2, "id", "calculateBsaModal");
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(6, "aria-hidden", "true");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(9, "role", "document");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-content");
            builder.AddMarkupContent(12, "<div class=\"modal-header\"><h5 class=\"modal-title font-weight-bold\" id=\"exampleModalLabel\">BSA</h5>\r\n"
                + "<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-body");

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row input-row");
            builder.AddMarkupContent(17, "<div class=\"col-2 mt-2 font-weight-bold\">Height*</div>");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-8");
            // Height and weight edits only revalidate the Save button. BSA is not derived until
            // Save runs CalculateBsa.
            AddValueInput(builder, 20, form.BsaForm.Height, value => form.BsaForm.Height = value, ValidateBsaModal);
            builder.CloseElement();
            builder.AddMarkupContent(21, "<div class=\"col-2 mt-2\">cm</div>");
            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row input-row");
            builder.AddMarkupContent(24, "<div class=\"col-2 mt-2 font-weight-bold\">Weight*</div>");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-8");
            AddValueInput(builder, 27, form.BsaForm.Weight, value => form.BsaForm.Weight = value, ValidateBsaModal);
            builder.CloseElement();
            builder.AddMarkupContent(28, "<div class=\"col-2 mt-2\">kg</div>");
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(29, "div");
            // The footer classes and the Save button's disabled attribute both follow IsValidBtn,
            // which ValidateBsaModal last set.
            builder.AddAttribute(30, "class", "modal-footer footer-btn " + (IsValidBtn ? " modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "modal-reset");
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(34, "<span class=\"oi oi-loop-circular menu-icon\"></span>RESET");
            builder.CloseElement();
            builder.OpenElement(35, "button");
            builder.AddAttribute(36, "class", "modal-save  " + (IsValidBtn ? " modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            // data-dismiss closes the modal on the same click that runs CalculateBsa.
            builder.AddAttribute(37, "data-dismiss", "modal");
            builder.AddAttribute(38, "type", "submit");
            builder.AddAttribute(39, "disabled", !IsValidBtn);
            builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(41, "SAVE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseRegion();
        }

        /// <summary>
        /// Adds a CustomInput with two-way binding. Value plus ValueChanged keep the form field in
        /// sync, and OnValueInput runs the given recalculation. The region lets every call use
        /// inner sequence numbers 0 to 5 without collisions, as long as callers pass distinct outer
        /// sequences.
        /// </summary>
        private void AddValueInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> valueChanged, Func<Task> onValueInput)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomInput>(0);
            builder.AddComponentParameter(1, "AdditionalClasses", "");
            builder.AddComponentParameter(2, "Placeholder", "");
            builder.AddComponentParameter(3, "OnValueInput", EventCallback.Factory.Create(this, onValueInput));
            builder.AddComponentParameter(4, "Value", value);
            // Wrapping the setter in an EventCallback bound to this component makes Blazor
            // re-render the component after each value change.
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, valueChanged));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Always emits the same div with the message and switches only the class between
        /// "wronginput" and "hidden ". This keeps the render tree shape the same whether the
        /// warning shows or not.
        /// </summary>
        private void AddRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
            builder.AddContent(2, OutOfRangeMessage);
            builder.CloseElement();
            builder.CloseRegion();
        }
        #endregion
    }
}
