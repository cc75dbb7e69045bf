/*
 * Computes aortic valve area, indexed area and velocity ratio from an LVOT diameter or area, the
 * LVOT and aortic valve VTIs, and body surface area, then grades each result. Startup detects
 * whether it runs inside the app or a browser, which picks the store for the saved user details
 * (an injected service, or IndexedDB). It then prefills BSA, height and weight from that store and
 * runs one calculation. Every input change goes through calculateAVARatioVit. That method copies
 * the form's BSA values back into UserDetail, saves them, sets the out-of-range warning flags and
 * fills or clears the results. The render tree is built by hand, and regions keep each helper's
 * sequence numbers separate.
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
using SharedPages.Models.Arotic_Valve;
using SharedPages.Shared;
using SharedPages.Enums;


namespace SharedPages.Pages.Calculations.Arotic_Valve
{
    /// <summary>
    /// The component is reached at this route. It has no parameters, so all of its state lives in
    /// the fields below.
    /// </summary>
    [Microsoft.AspNetCore.Components.Route("/aortic-ava-vr-vti")]
    public class AVARatioVTI : ComponentBase
    {
        #region Properties

        /// <summary>
        /// Used only when IsMobile is false, to open the browser IndexedDB store that holds the
        /// user details.
        /// </summary>
        [Microsoft.AspNetCore.Components.Inject]
        private IIndexedDbFactory DbFactory { get; set; } = default!;

        /// <summary>
        /// Used only when IsMobile is true, to load and save the user details.
        /// </summary>
        [Microsoft.AspNetCore.Components.Inject]
        private IService db { get; set; } = default!;

        [Microsoft.AspNetCore.Components.Inject]
        private IHelperClass _helperClass { get; set; } = default!;

        [Inject] MenuTypeState MenuTypeState { get; set; }

        /// <summary>
        /// Holds every input and result that the page shows. ResetAllValues swaps in a new
        /// instance, so code must not keep a reference to an old one.
        /// </summary>
        private AVARatioVitForm form = new AVARatioVitForm();
        [Inject] public IJSRuntime jsRuntime { get; set; } = default!;

        [Inject] public ResetFormService ResetFormService { get; set; } = default!;

        /// <summary>
        /// Set from the BSA value by several methods. After calculateAVARatioVit it is false only
        /// for a BSA from 0.5 to 5.
        /// </summary>
        public bool IsHidden { get; set; } = true;

        public bool IsDiameter { get; set; } = true;

        /// <summary>
        /// The saved copy of BSA, height and weight. Most methods recreate it when null, so code
        /// after those checks can rely on it being set.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();

        private int? GenderCode;
        /// <summary>
        /// Appended to the BSA row's classes. It is set only when a saved BSA greater than zero was
        /// loaded, and reset clears it.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string GenderHightlightClass { get; set; }
        /// <summary>
        /// Either "Desktop" or the string returned by the isHttp script. FindResponsiveness derives
        /// IsMobile from it.
        /// </summary>
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; } = false;

        /// <summary>
        /// Empty when running in the app and "_blank" otherwise, which suits use as a link target.
        /// </summary>
        public string checkDevice { get; set; }
        /// <summary>
        /// Each of these flags is true while its value is set but outside its accepted range, and
        /// it shows that field's warning. A null value clears the flag in calculateAVARatioVit.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public bool LvotDInput { get; set; } = false;
        public bool LvotVtiInput { get; set; } = false;
        public bool AorticInput { get; set; } = false;
        /// <summary>
        /// Paired with IsDiameter: LvotSelected flips both together and clears the input that is no
        /// longer chosen.
        /// </summary>
        public bool IsArea { get; set; } = true;
        public bool LvotAreaInput { get; set; } = false;

        /// <summary>
        /// Enables the Save button in the BSA dialog only when both height and weight are greater
        /// than zero.
        /// </summary>
        public bool IsValidBtn { get; set; } = false;

        /// <summary>
        /// Shown under any input whose flag marks it as out of range. The warning never blocks the
        /// calculation.
        /// </summary>
        private const string OutOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";
        /// <summary>
        /// Shared by the BSA row and the VTI rows so their label and input columns line up.
        /// </summary>
        private const string InputColumnClass = "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container";

        #endregion Properties

        #region Methods

        /// <summary>
        /// The order matters here. Device detection must come first because GetUserDetails reads
        /// IsMobile to choose a store. The loaded record is saved back and then used for the first
        /// calculation, so any prefilled BSA shows results at once. The reset subscription lets
        /// other components clear this page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            await UpdateUserDetail();
            await calculateAVARatioVit();
        }

        /// <summary>
        /// The validateNumbers script runs again after every render, so newly rendered inputs are
        /// covered. The call is not awaited.
        /// </summary>
        protected override void OnAfterRender(bool isFirstRender)
        {
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// IsMobile ends up true only when the device script reports a device and isHttp then
        /// returns "app", compared case-insensitively. For example, a mobile browser that returns
        /// "http" is treated as desktop. A false first check skips the second script call.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
            if (IsMobile == true)
            {
                checkDevice = "";
            }
            else
            {
                checkDevice = "_blank";
            }
        }

        /// <summary>
        /// Only stored values greater than zero are copied into the form, so a stored height of 0
        /// leaves the field empty rather than showing 0. When no record exists, UserDetail comes
        /// back null and the caller replaces it.
        /// </summary>
        protected async Task GetUserDetails()
        {

            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // The database is disposed at the end of this method. Only the first stored record
                // is read.
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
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

            }

        }

        /// <summary>
        /// On the web path, the store is cleared before the current record is added, so after
        /// saving it holds exactly this record. Callers run this after every BSA change and on
        /// every recalculation.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }

        /// <summary>
        /// Handler for the shared reset event. ResetAllValues is started but not awaited; it
        /// requests its own render once saving completes.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Runs when the BSA dialog opens and on each height or weight input. A missing or
        /// non-positive value counts as 0 when copied to UserDetail. Nothing is saved here; the
        /// copy is saved by the next UpdateUserDetail.
        /// </summary>
        private async Task ValidateBsaModal()
        {
            double height = 0;
            double weight = 0;

            IsHidden = form.BsaValue > 0 ? false : true;


            if ((form != null && form.BsaForm != null))
            {

                if (form.BsaForm.Height != null)
                {
                    if (form.BsaForm.Height > 0)
                    {
                        height = (double)form.BsaForm.Height;
                    }
                }
                if (form.BsaForm.Weight != null)
                {
                    if (form.BsaForm.Weight > 0)
                    {
                        weight = (double)form.BsaForm.Weight;
                    }
                }

                // For example, height 170 and weight 0 leave Save disabled until the weight is
                // greater than zero.
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0 &&
                    form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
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

        private async Task CalculateBsa()
        {
            // A saved BSA is kept only when both dialog fields are empty, which is the state
            // StoreBSAValue leaves behind. Otherwise BSA is the square root of height times weight
            // over 3600, rounded to 2 places.
            if (UserDetail.BSA > 0 && form.BsaForm.Height == null && form.BsaForm.Weight == null)
            {
                form.BsaValue = UserDetail.BSA;
            }
            else
            {
                // Worked example: 170 cm and 70 kg give 11900 / 3600 = 3.3056, whose square root
                // is 1.818, which rounds to 1.82. If either field is null, BSA becomes null.
                form.BsaValue = (form.BsaForm.Height != null && form.BsaForm.Weight != null)
                    ? Math.Round(Math.Sqrt((double)form.BsaForm.Height * (double)form.BsaForm.Weight / 3600), 2)
                    : (double?)null;
            }


            IsHidden = form.BsaValue > 0 ? false : true;


            // A null BSA leaves BSAInput at its earlier value here. calculateAVARatioVit, called
            // at the end, clears it.
            if (form.BsaValue >= 0.5 && form.BsaValue <= 5)
            {
                BSAInput = false;
            }
            else
            {
                if (form.BsaValue != null)
                {
                    BSAInput = true;
                }
            }

            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }

            if (UserDetail != null)
            {
                // Null fields are stored as 0, which GetUserDetails treats as empty on the next
                // load.
                UserDetail.Height = form.BsaForm.Height == null ? 0 : (double)form.BsaForm.Height;
                UserDetail.Weight = form.BsaForm.Weight == null ? 0 : (double)form.BsaForm.Weight;
                UserDetail.BSA = form.BsaValue == null ? 0 : (double)form.BsaValue;
            }

            // The saved record is written here and written again inside calculateAVARatioVit.
            await UpdateUserDetail();
            await calculateAVARatioVit();
        }


        /// <summary>
        /// Callback from DiameterComponent. A zero or negative diameter is stored as null, so it
        /// counts as missing and yields no results. A null diameter passes through as null. The
        /// recalculation is started without awaiting it.
        /// </summary>
        public void HandleLvotDiameterCalculated(double? diameter)
        {
            form.LVOTDiameter = diameter;
            if (diameter <= 0)
            {
                form.LVOTDiameter = null;
            }
            calculateAVARatioVit();
        }


        /// <summary>
        /// Runs when BSA is typed in directly. Height and weight are cleared in both the record and
        /// the dialog, so a typed BSA is never mixed with stale measurements. A cleared BSA is
        /// saved as 0.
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
            // With both fields null, a later Save in the dialog keeps this BSA instead of
            // recomputing it.
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;

            await UpdateUserDetail();
            await calculateAVARatioVit();
        }

        /// <summary>
        /// Switches between diameter and area entry. The input being left is set to null and its
        /// warning is cleared, so the formula can only use the active one.
        /// </summary>
        private async Task LvotSelected()
        {
            IsDiameter = !IsDiameter;
            IsArea = !IsArea;

            if (!IsDiameter)
            {
                form.LVOTDiameter = null;
                LvotDInput = false;
            }
            if (!IsArea)
            {
                form.LVOTArea = null;
                LvotAreaInput = false;

            }

            await calculateAVARatioVit();
            StateHasChanged();
        }

        /// <summary>
        /// Clears the dialog and BSA, and saves zeros. ValidateBsaModal then disables Save. Because
        /// BSA is now null, the recalculation clears all results.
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
            await ValidateBsaModal();


            await calculateAVARatioVit();
        }

        /// <summary>
        /// The central step, which every input path ends in. It first mirrors the form's height,
        /// weight and BSA into UserDetail and saves them, with null stored as 0. It then sets each
        /// warning flag for its range: BSA 0.5–5, diameter 1–5, area 1–20, aortic VTI 5–500, LVOT
        /// VTI 5–250. Finally it computes or clears the three results and requests a render.
        /// </summary>
        private async Task calculateAVARatioVit()
        {
            double height = 0;
            double weight = 0;
            double bsa = 0;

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

            // This is overwritten by the range check below, so the final value depends only on
            // whether BSA lies in 0.5–5.
            IsHidden = form.BsaValue > 0 ? false : true;


            if ((form.BsaValue >= 0.5 && form.BsaValue <= 5) || form.BsaValue == null)
            {
                BSAInput = false;
            }
            else
            {
                if (form.BsaValue != null)
                {
                    BSAInput = true;
                }
            }

            if (form.BsaValue >= 0.5 && form.BsaValue <= 5)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }





            // For example, a diameter of 0.8 sets LvotDInput and shows the warning, but the
            // calculation still uses 0.8.
            if ((form.LVOTDiameter >= 1 && form.LVOTDiameter <= 5) || form.LVOTDiameter == null)
            {
                LvotDInput = false;
            }
            else
            {
                if (form.LVOTDiameter != null)
                {
                    LvotDInput = true;
                }
            }
            if ((form.LVOTArea >= 1 && form.LVOTArea <= 20) || form.LVOTArea == null)
            {
                LvotAreaInput = false;
            }
            else
            {
                if (form.LVOTArea != null)
                {
                    LvotAreaInput = true;
                }
            }




            if ((form.AorticValueVit >= 5 && form.AorticValueVit <= 500) || form.AorticValueVit == null)
            {
                AorticInput = false;
            }
            else
            {
                if (form.AorticValueVit != null)
                {
                    AorticInput = true;
                }
            }

            if ((form.LVOTVit >= 5 && form.LVOTVit <= 250) || form.LVOTVit == null)
            {
                LvotVtiInput = false;
            }
            else
            {
                if(form.LVOTVit != null)
                {
                    LvotVtiInput = true;
                }
            }



            // All four inputs must be present. When both diameter and area are set, the diameter
            // wins.
            if ((form.LVOTDiameter != null || form.LVOTArea != null) && form.LVOTVit != null && form.AorticValueVit != null && form.BsaValue != null)
            {
                double lvoa = 0.00;
                if (form.LVOTDiameter != null)
                {
                    // Circle area is pi/4 times the diameter squared, multiplied by the VTI ratio.
                    // Worked example: diameter 2.0 with VTIs 20 and 80 gives 0.785 × 4 × 0.25 =
                    // 0.785.
                    lvoa = (0.785 * ((double)form.LVOTDiameter * (double)form.LVOTDiameter) * ((double)form.LVOTVit / (double)form.AorticValueVit));
                }
                else if (form.LVOTArea != null)
                {
                    // With an entered area of 3.0 and the same VTIs, the result is 3.0 × 0.25 =
                    // 0.75, which rounds to 0.8 below.
                    lvoa = ((double)form.LVOTArea * ((double)form.LVOTVit / (double)form.AorticValueVit));
                }



                // A BSA of zero or less forces the area to 0, which is then graded as Severe.
                double lvoa1 = bsa > 0 ? lvoa : 0;

                // Rounded to 1 decimal, with midpoint values rounded away from zero: 0.785 becomes
                // 0.8 and 0.75 becomes 0.8. The grading below uses this rounded value.
                var ava = Math.Round(lvoa1, 1, MidpointRounding.AwayFromZero);
                // The indexed area divides the already rounded area by BSA. For example, 0.8 /
                // 1.82 = 0.4396, which rounds to 0.44 below.
                var iava = (bsa > 0 && form.AorticValueVit != null) ? (ava) / (bsa) : 0;

                // The velocity ratio is the LVOT VTI over the aortic valve VTI. For example, 20 /
                // 80 = 0.25.
                var vr = bsa > 0 && form.AorticValueVit != null && form.LVOTVit != null ? ((double)form.LVOTVit / (double)form.AorticValueVit) : 0;

                var iAV = Math.Round(iava, 2, MidpointRounding.AwayFromZero);
                var vR = Math.Round(vr, 2, MidpointRounding.AwayFromZero);

                form.AVAValue = ava;
                form.IndexedAVAValue = iAV;
                form.velocityRatioValue = vR;

                // Area grades: above 1.5 is Mild, 1 to 1.5 is Moderate, below 1 is Severe. The
                // example value 0.8 is Severe.
                if (ava > 1.5)
                {
                    form.AVARange = "Mild";
                }
                else if (ava >= 1 && ava <= 1.5)
                {
                    form.AVARange = "Moderate";
                }
                else if (ava < 1)
                {
                    form.AVARange = "Severe";
                }

                // Indexed grades: above 0.85 is Mild, 0.6 to 0.85 is Moderate, below 0.6 is
                // Severe. The example value 0.44 is Severe.
                if (iAV > 0.85)
                {
                    form.IndexedAVARange = "Mild";
                }
                else if (iAV >= 0.6 && iAV <= 0.85)
                {
                    form.IndexedAVARange = "Moderate";
                }
                else if (iAV < 0.6)
                {
                    form.IndexedAVARange = "Severe";
                }

                // Ratio grades: above 0.50 is Mild, 0.25 up to 0.50 is Moderate, below 0.25 is
                // Severe. The example value of exactly 0.25 is Moderate.
                if (vR > 0.50)
                {
                    form.velocityRatioRange = "Mild";
                }
                else if (vR >= 0.25)
                {
                    form.velocityRatioRange = "Moderate";
                }
                else if (vR < 0.25)
                {
                    form.velocityRatioRange = "Severe";
                }
            }
            else
            {
                // With any input missing, the values become null and render as blank, and the
                // grades become empty.
                form.AVAValue = form.IndexedAVAValue = form.velocityRatioValue = null;
                form.IndexedAVARange = form.AVARange = form.velocityRatioRange = "";
            }

            // Needed because the callers include dialog handlers and a callback that is not
            // awaited, not only event handlers.
            StateHasChanged();
        }


        /// <summary>
        /// Returns the page to its first-load state and saves a cleared record, including a null
        /// gender, so the next load prefills nothing.
        /// </summary>
        public async Task ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            // A new BsaForm is set explicitly so the dialog's height and weight bindings have an
            // object to write to.
            form = new AVARatioVitForm();
            form.BsaForm = new BsaForm();
            LvotDInput = LvotAreaInput = LvotAreaInput = false;

            IsDiameter = true;
            // Reset always returns to diameter entry.
            IsArea = false;

            form.BsaValue = null;
            GenderCode = null;
            BSAHighlightClass = "";

            AorticInput = false;
            BSAInput = false;
            LvotDInput = false;
            LvotVtiInput = false;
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


                await UpdateUserDetail();

            }

            StateHasChanged();
        }

        #endregion Methods

        #region Rendering

        /// <summary>
        /// The menu type is set during every render. The Header gets both data services and this
        /// page's title and formula list id. The form body is handed to EditForm as its child
        /// content, with form as the model.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));

            builder.OpenComponent<Header>(1);
            builder.AddComponentParameter(2, "DbService", db);
            builder.AddComponentParameter(3, "DbFactory", DbFactory);
            builder.AddComponentParameter(4, "Title", "AVA, indexed AVA, and velocity ratio by VTI");
            builder.AddComponentParameter(5, "FormulaMainListId", 16);
            builder.CloseComponent();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "page-content-container");
            builder.OpenComponent<EditForm>(8);
            builder.AddComponentParameter(9, "Model", form);
            builder.AddComponentParameter(10, "id", "AVA-Ratio-Vit");
            // The EditContext argument is not used; the same fragment is rendered for every
            // context.
            builder.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormContent));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Lays out the page top to bottom: the BSA row and its warning, the LVOT input, the two
        /// VTI rows with warnings, the three results, the reference block, the reference table
        /// dialog and the BSA dialog. The four closing calls at the end match the four wrapper divs
        /// opened here.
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
            builder.AddAttribute(4, "class", "container mb-5");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3  mar-bot-80 ");

            RenderBsaRow(builder, 11);
            RenderRangeWarning(builder, 12, BSAInput);

            // Diameter changes flow back through HandleLvotDiameterCalculated. The current
            // diameter and area are passed in so the child shows what the form holds.
            builder.OpenComponent<DiameterComponent>(13);
            builder.AddComponentParameter(14, "Label", "LVOT Input*");
            builder.AddComponentParameter(15, "ColumnSize", "5");
            builder.AddComponentParameter(16, "DiameterRange", "1-5");
            builder.AddComponentParameter(17, "DiameterParam", form.LVOTDiameter);
            builder.AddComponentParameter(18, "AreaParam", form.LVOTArea);
            builder.AddComponentParameter(19, "OnDiameterChanged", EventCallback.Factory.Create<double?>(this, HandleLvotDiameterCalculated));
            builder.CloseComponent();

            RenderVtiRow(builder, 20, "LVOT VTI*", form.LVOTVit, value => form.LVOTVit = value);
            RenderRangeWarning(builder, 21, LvotVtiInput);

            RenderVtiRow(builder, 22, "Aortic Valve VTI*", form.AorticValueVit, value => form.AorticValueVit = value);
            RenderRangeWarning(builder, 23, AorticInput);

            RenderResultRow(builder, 24, "col-12", "AVA (cm<sup>2</sup>)", form.AVAValue, form.AVARange);
            RenderResultRow(builder, 25, "col-12 ", "Indexed AVA (cm<sup>2</sup>/m<sup>2</sup>)", form.IndexedAVAValue, form.IndexedAVARange);
            RenderResultRow(builder, 26, "col-12 ", "Velocity Ratio", form.velocityRatioValue, form.velocityRatioRange);

            // A fixed guideline citation with an external link that opens in a new tab.
            builder.AddMarkupContent(27,
                "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\">" +
                "<div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>" +
                "<div>Baumgartner H, Hung J, Bermejo J et al. Recommendations on the Echocardiographic Assessment of Aortic Valve Stenosis: A Focused Update from the European Association of Cardiovascular Imaging and the American Society of Echocardiography. J Am Soc Echocardiogr 2017;30:372-392. " +
                "<a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf</u></a></div></div>");

            builder.OpenComponent<ReferenceTableModal>(28);
            builder.AddComponentParameter(29, "ReferenceImageSource", "Images/ReferenceTables/AV/TableAorticValve-1bAVA.png");
            builder.CloseComponent();

            // The dialog is rendered inside the form. Its element id must match the data-target on
            // the BSA row's calculator icon.
            RenderBsaModal(builder, 30);

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each helper opens its own region, so its inner sequence numbers can restart at 0 without
        /// clashing with the caller's.
        /// </summary>
        private void RenderBsaRow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            // The highlight class is added only while a saved BSA was prefilled.
            builder.AddAttribute(1, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", InputColumnClass);
            builder.AddMarkupContent(4, "<div class=\"label-text\"> BSA*</div>");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "input-container");
            // Typing BSA runs StoreBSAValue, which drops height and weight and recalculates.
            RenderNumberInput(builder, 7, form.BsaValue, value => form.BsaValue = value, StoreBSAValue);
            builder.OpenElement(8, "i");
            builder.AddAttribute(9, "class", "input-calc-icon");
            builder.AddAttribute(10, "data-toggle", "modal");
            builder.AddAttribute(11, "data-target", "#LvMass2DMethodBsaModal");
            // Runs validation before the dialog shows, so the Save button reflects whatever height
            // and weight are already entered.
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(13, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(14,
                "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>" +
                "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Each VTI row writes through its setter and then recalculates on input, so the results
        /// follow typing.
        /// </summary>
        private void RenderVtiRow(RenderTreeBuilder builder, int sequence, string label, double? value, Action<double?> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row input-row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", InputColumnClass);
            builder.AddMarkupContent(4, "<div class=\"label-text label-white-space\">" + label + "</div>");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "input-container");
            RenderNumberInput(builder, 7, value, setValue, calculateAVARatioVit);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(8,
                "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>" +
                "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps CustomInput with a value and a change callback for two-way binding, plus a
        /// separate input callback for the follow-up work. Both callbacks are created against this
        /// component.
        /// </summary>
        private void RenderNumberInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> setValue, Func<Task> onValueInput)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomInput>(0);
            builder.AddComponentParameter(1, "AdditionalClasses", "");
            builder.AddComponentParameter(2, "Placeholder", "");
            builder.AddComponentParameter(3, "OnValueInput", EventCallback.Factory.Create(this, onValueInput));
            builder.AddComponentParameter(4, "Value", value);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The warning is always rendered; only its class switches between visible and hidden, so
        /// the layout keeps its elements stable.
        /// </summary>
        private static void RenderRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
            builder.AddContent(2, OutOfRangeMessage);
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static void RenderResultRow(RenderTreeBuilder builder, int sequence, string columnClass, string heading, double? result, string range)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            builder.OpenComponent<ResultRow>(2);
            builder.AddComponentParameter(3, "Heading", heading);
            // Boxing first means a null result becomes an empty string, which shows as a blank
            // result.
            builder.AddComponentParameter(4, "Result", Convert.ToString((object)result));
            builder.AddComponentParameter(5, "ResultRange", range);
            builder.AddComponentParameter(6, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// A dialog with height and weight inputs. Reset runs ResetBsaModal. Save runs CalculateBsa
        /// and closes the dialog. While IsValidBtn is false, Save is both disabled and styled as
        /// disabled.
        /// </summary>
        private void RenderBsaModal(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade modal-custom");
            builder.AddAttribute(2, "id", "LvMass2DMethodBsaModal");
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
                "<div class=\"modal-header\"><h5 class=\"modal-title lv-font-color font-weight-bold\" id=\"exampleModalLabel\">BSA</h5>" +
                "<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-body");
            RenderModalInputRow(builder, 15, "Height*", "cm", form.BsaForm.Height, value => form.BsaForm.Height = value);
            RenderModalInputRow(builder, 16, "Weight*", "kg", form.BsaForm.Weight, value => form.BsaForm.Weight = value);
            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "modal-reset");
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(22, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(23, "button");
            builder.AddAttribute(24, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(25, "data-dismiss", "modal");
            builder.AddAttribute(26, "type", "submit");
            // Blocks the Save click until both height and weight are greater than zero.
            builder.AddAttribute(27, "disabled", !IsValidBtn);
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(29, "SAVE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Each height or weight change runs ValidateBsaModal, so Save becomes enabled as soon as
        /// both values are positive.
        /// </summary>
        private void RenderModalInputRow(RenderTreeBuilder builder, int sequence, string label, string unit, double? value, Action<double?> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row input-row");
            builder.AddMarkupContent(2, "<div class=\"col-2 mt-2 lv-font-color label-bold\">" + label + "</div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            RenderNumberInput(builder, 5, value, setValue, ValidateBsaModal);
            builder.CloseElement();
            builder.AddMarkupContent(6, "<div class=\"col-2 mt-2 lv-font-color\">" + unit + "</div>");
            builder.CloseElement();
            builder.CloseRegion();
        }

        #endregion Rendering
    }


}
