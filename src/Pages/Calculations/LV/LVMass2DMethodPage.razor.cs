/*
 * Computes a left-ventricular mass from four 2D measurements and rates it against sex-specific
 * bands, both as an absolute value and divided by body surface area (BSA). Initialisation first
 * asks JavaScript whether the page runs inside the app; that choice decides where the user-details
 * record is read and written (the injected service in the app, IndexedDB in a browser). The stored
 * sex, height, weight and BSA then prefill the form before a first calculation. Every measurement
 * input, sex choice and BSA save ends in Calculate2DMethod, which sets the range-warning flags,
 * saves height, weight and BSA, computes the results and re-renders.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using IndexedDB.Blazor;
using Microsoft.JSInterop;
using Microsoft.VisualBasic;
using SharedPages.Shared;
using SharedPages.Models;
using System.Globalization;
using SharedPages.Data;
using UserDetails = SharedPages.UserDetails;
using SharedPages.Enums;


namespace SharedPages.Pages.Calculations.LV
{
    /// <summary>
    /// Page reached at this route; the markup comes from BuildRenderTree and its helpers, not from
    /// a Razor template.
    /// </summary>
    [Route("/lv-mass-2d")]
    public class LVMass2DMethodPage : ComponentBase
    {
        /// <summary>
        /// Shared text for every out-of-range warning; AddRangeWarning always renders it and only
        /// switches its CSS class between visible and hidden.
        /// </summary>
        private const string RangeWarningText = "\r\nRecommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.\r\n";

        [Inject]
        public IJSRuntime JsRuntime { get; set; }
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }
        [Inject]
        private Data.Interface.IService db { get; set; }
        [Inject]
        private Interface.IHelperClass helperClass { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        /// <summary>
        /// Either "Desktop" or whatever the isHttp script returns; FindResponsiveness compares it
        /// case-insensitively with "app".
        /// </summary>
        public string IsDevice { get; set; }
        /// <summary>
        /// True only when running inside the app; every load and save of the user details branches
        /// on it.
        /// </summary>
        public bool IsMobile { get; set; }
        /// <summary>
        /// 1 for male, 2 for female, null when unknown; while null, Calculate2DMethod clears the
        /// results instead of computing them.
        /// </summary>
        private int? GenderCode;
        /// <summary>
        /// Set to "highlight-text" only when a stored BSA was restored, and appended to the BSA
        /// row's class list.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string GenderHightlightClass { get; set; }
        /// <summary>
        /// True while no positive BSA is known; BuildFormContent uses it so that exactly one of the
        /// two result rows is shown.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// The four measurement flags below are true only when a value has been entered and lies
        /// outside its accepted range, which makes the warning under that input visible.
        /// </summary>
        public bool EpicardialInput { get; set; }
        public bool EndocardialInput { get; set; }
        public bool ApexInput { get; set; }
        public bool MitralvalueInput { get; set; }
        /// <summary>
        /// Same for BSA, whose accepted range is 0.5 to 5.
        /// </summary>
        public bool BSAInput { get; set; }
        /// <summary>
        /// Enables the BSA modal's save button; true only when both modal height and weight are
        /// positive.
        /// </summary>
        public bool IsValidBtn { get; set; }



        /// <summary>
        /// Bound to the EditForm; ResetAllValues swaps in a new instance with an empty BsaForm.
        /// </summary>
        private Models.LVMass2DMethod form = new Models.LVMass2DMethod();
        /// <summary>
        /// In-memory copy of the persisted user record, written back by UpdateUserDetail after most
        /// changes.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();

        /// <summary>
        /// Responsiveness must be known before loading user details, because IsMobile selects the
        /// storage; the first calculation then works on the restored sex and BSA.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Lets a reset requested from elsewhere clear this page through ResetForm.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            await Calculate2DMethod();
        }

        /// <summary>
        /// Page tracking is sent on the first render only, while validateNumbers runs after every
        /// render because inputs are rebuilt each time; neither call is awaited.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                JsRuntime.InvokeVoidAsync("trackPageView", "/lv-mass-2d", "LV Mass 2D Dimensions");
            }

            JsRuntime.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// IsMobile ends up true only when isDevice reports a device and isHttp then returns "app"
        /// in any letter case; a device reporting anything else is treated like a desktop.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await JsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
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
        /// Loads the user record from the platform's storage and copies it into the form; nothing
        /// is copied when no record exists.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // Opens the browser database by name and schema version 2 and takes its first
                // stored record, or null when the store is empty.
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = dbWeb.UserDetail.FirstOrDefault();
                }
            }

            if (UserDetail != null)
            {
                // Any stored value other than "Male", null included, sets form.Gender to true.
                form.Gender = UserDetail.Gender == "Male" ? false : true;
                // Only "Male" and "Female" give a sex code and highlight the sex row; any other
                // value leaves the code null, so no result is shown until a sex is chosen.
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
                {
                    GenderCode = null;
                }

                // Zero or negative stored values mean "not entered", so they don't overwrite the
                // empty modal fields.
                if (UserDetail.Height > 0)
                {
                    form.BsaForm.Height = UserDetail.Height;
                }
                if (UserDetail.Weight > 0)
                {
                    form.BsaForm.Weight = UserDetail.Weight;
                }
                // A stored BSA is used directly and marks the BSA row as prefilled.
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
            }
        }

        /// <summary>
        /// Persists UserDetail; in the browser the store is emptied before the add, so it holds
        /// just this one record afterwards.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using (var dbWeb = await DbFactory.Create<ElleTecDB>())
                {
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }

        }

        /// <summary>
        /// Runs when ResetFormService raises ResetRequested; ResetAllValues itself calls
        /// StateHasChanged again after clearing everything.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Runs when the BSA calculator icon is clicked and on each modal input; it enables the
        /// save button only when both height and weight are positive and mirrors them into
        /// UserDetail (0 when missing) without saving.
        /// </summary>
        private void ValidateBsaModal()
        {
            var validheight = form.BsaValue > 0 ? true : false;
            IsHidden = !validheight;

            double tempHeight = 0;
            double tempWeight = 0;
            if (form.BsaForm != null)
            {
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    tempHeight = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    tempWeight = (double)form.BsaForm.Weight;
                }

                if ((form.BsaForm.Height != null && form.BsaForm.Height > 0)
                                    && (form.BsaForm.Weight != null && form.BsaForm.Weight > 0))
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
                UserDetail.Height = tempHeight;
                UserDetail.Weight = tempWeight;
            }
        }

        /// <summary>
        /// Handles typing a BSA directly into the main field: it stores the value as is and clears
        /// height and weight both in UserDetail and in the modal. With both modal fields null, a
        /// later CalculateBsa keeps the stored BSA instead of recomputing it.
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
            await Calculate2DMethod();
        }

        /// <summary>
        /// The radio options call this as async void without awaiting, so an exception thrown here
        /// is not passed back to the click handler.
        /// </summary>
        private async void GenderChanged(int gender)
        {
            // form.Gender becomes true only for code 1, whereas GetUserDetails sets it to false
            // for a stored "Male".
            form.Gender = (gender == 1);
            GenderCode = gender;
            StateHasChanged();
            if (UserDetail != null)
            {
                UserDetail.Gender = gender == 1 ? "Male" : "Female";
            }
            else
            {
                // Creates a record with Id 1 when none exists yet, so the sex choice can still be
                // saved.
                UserDetail = new UserDetails()
                {
                    Id = 1,
                    Gender = gender == 1 ? "Male" : "Female"
                };
            }
            // The save finishes before the recalculation starts.
            await UpdateUserDetail();
            await Calculate2DMethod();
        }

        /// <summary>
        /// Runs when the modal's SAVE is clicked. The BSA is recomputed when no positive BSA is
        /// stored or either modal field holds a value; otherwise the stored BSA is kept.
        /// </summary>
        private async Task CalculateBsa()
        {
            if (UserDetail.BSA <= 0 || (form.BsaForm.Height != null || form.BsaForm.Weight != null))
            {
                // Square root of height times weight over 3600, rounded to two places: 170 cm and
                // 70 kg give sqrt(11900 / 3600) = sqrt(3.3056) ≈ 1.818, stored as 1.82. If either
                // field is missing the BSA becomes null.
                form.BsaValue = (form.BsaForm.Height != null && form.BsaForm.Weight != null) ? Math.Round(Math.Sqrt(((double)form.BsaForm.Height * (double)form.BsaForm.Weight) / 3600), 2) : null;
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }
            var validheight = form.BsaValue > 0 ? true : false;
            IsHidden = !validheight;
            // A null BSA fails this comparison and raises the warning flag, but Calculate2DMethod,
            // called at the end, sets the flag back to false for null.
            if ((form.BsaValue >= 0.5) && (form.BsaValue <= 5))
            {
                BSAInput = false;
            }
            else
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

            // The record is saved before the recalculation, which saves it again with the same
            // values.
            await UpdateUserDetail();
            await Calculate2DMethod();
        }

        /// <summary>
        /// Clears the modal and the stored BSA and saves, then ValidateBsaModal disables the save
        /// button and hides the indexed result; the results are not recomputed here.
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
        }

        /// <summary>
        /// Central recalculation, run after every measurement input, sex change, BSA save and at
        /// start-up. It first sets the warning flags, then saves height, weight and BSA, then
        /// computes the results and re-renders.
        /// </summary>
        private async Task Calculate2DMethod()
        {
            var culture = CultureInfo.CurrentCulture;
            // Each check treats a null value as in range; a value outside the range only sets the
            // flag because the else branch is reached only for non-null values.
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

            // Both areas are accepted from 1 to 500 and the two distances from 1 to 20; a value
            // such as 0.5 cm² shows the warning but is still used in the formula.
            if ((form.Epicardial >= 1 && form.Epicardial <= 500) || form.Epicardial == null)
            {
                EpicardialInput = false;
            }
            else
            {
                if (form.Epicardial != null)
                {
                    EpicardialInput = true;
                }
            }

            if ((form.Endocardial >= 1 && form.Endocardial <= 500) || form.Endocardial == null)
            {
                EndocardialInput = false;
            }
            else
            {
                if (form.Endocardial != null)
                {
                    EndocardialInput = true;
                }
            }

            if ((form.Apex >= 1 && form.Apex <= 20) || form.Apex == null)
            {
                ApexInput = false;
            }
            else
            {
                if (form.Apex != null)
                {
                    ApexInput = true;
                }
            }

            if ((form.MitralValue >= 1 && form.MitralValue <= 20) || form.MitralValue == null)
            {
                MitralvalueInput = false;
            }
            else
            {
                if (form.MitralValue != null)
                {
                    MitralvalueInput = true;
                }
            }

            // UserDetail holds non-nullable numbers, so empty form values are stored as 0, which
            // GetUserDetails later reads as "not entered".
            double tempHeight = 0; //not nullable
            double tempWeight = 0; //not nullable
            double tempBSA = 0; //not nullable
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                if (form.BsaForm.Height != null)
                {
                    tempHeight = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null)
                {
                    tempWeight = (double)form.BsaForm.Weight;
                }
                if (form.BsaValue != null)
                {
                    tempBSA = (double)form.BsaValue;
                }

                UserDetail.Height = tempHeight;
                UserDetail.Weight = tempWeight;
                UserDetail.BSA = tempBSA;
                // Called on every recalculation, so each keystroke in a measurement field also
                // saves the user record.
                await UpdateUserDetail();
            }

            // Only a positive BSA reveals the indexed result; null or zero hides it.
            var validheight = form.BsaValue > 0 ? true : false;
            IsHidden = !validheight;
            if (form.BsaValue > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }

            // Without a sex code no band can be picked, so both results and both band texts are
            // cleared.
            if (GenderCode == null)
            {
                form.LVMass = form.LVMassBSA = null;
                form.LVMassRange = form.LVMassBSARange = "";
            }
            else
            {
                // All four measurements are needed; if any is missing the results are cleared in
                // the else branch.
                if (form.Apex != null &&
                form.Endocardial != null &&
                form.Epicardial != null &&
                form.MitralValue != null)
                {
                    // Each area is turned into the radius of a circle of that area; a zero or
                    // negative area gives a radius of 0.
                    var epiRadius = (form.Epicardial > 0) ? Math.Sqrt((double)form.Epicardial / Math.PI) : 0;
                    var endoRadius = (form.Endocardial > 0) ? Math.Sqrt((double)form.Endocardial / Math.PI) : 0;
                    // The radius difference is rounded to a whole number before use. Example:
                    // areas of 30 and 15 cm² give radii of about 3.090 and 2.185, a difference of
                    // 0.905, which rounds to 1.
                    var lengthSep = Math.Round((double)(epiRadius - endoRadius), 0, MidpointRounding.AwayFromZero);
                    // Continuing the example with 5 cm to the apex and 3 cm to the mitral plane:
                    // outer volume 0.85 × 30 × (5 + 3 + 1) = 229.5 and inner volume 0.85 × 15 × (5
                    // + 3) = 102; either volume is 0 when a distance is not positive.
                    var totalEpiVol = (form.Apex > 0 && form.MitralValue > 0) ? 0.85d * (double)form.Epicardial * ((double)form.Apex + (double)form.MitralValue + lengthSep) : 0;
                    var totalEndVol = (form.Apex > 0 && form.MitralValue > 0) ? 0.85d * (double)form.Endocardial * ((double)form.Apex + (double)form.MitralValue) : 0;

                    // 1.05 × (229.5 − 102) = 133.875, rounded half away from zero to 134 g.
                    var totalDifference = 1.05d * (totalEpiVol - totalEndVol);
                    totalDifference = Math.Round(totalDifference, 0, MidpointRounding.AwayFromZero);
                    // With a BSA of 1.9, 134 / 1.9 ≈ 70.53, rounded to 71; without a positive BSA
                    // the indexed value is 0.
                    var totalDifferenceBSA = form.BsaValue > 0 ? totalDifference / (double)form.BsaValue : 0;

                    totalDifferenceBSA = Math.Round(totalDifferenceBSA, 0, MidpointRounding.AwayFromZero);

                    form.LVMass = totalDifference;
                    form.LVMassBSA = totalDifferenceBSA;

                    // Both values are whole numbers at this point, so each if/else chain puts
                    // every possible value into exactly one band, negatives included as below
                    // normal. A sex code other than 1 or 2 keeps the previous band texts.
                    switch (GenderCode)
                    {
                        case 1:
                            // Male absolute bands: under 96 below, 96 to 200 normal, 201 to 227
                            // mild, 228 to 254 moderate, above 254 severe; the example's 134 g is
                            // normal.
                            if (totalDifference < 96)
                            {
                                form.LVMassRange = "Below Normal Range";
                            }
                            else if (totalDifference >= 96 && totalDifference <= 200)
                            {
                                form.LVMassRange = "Normal Range";
                            }
                            else if (totalDifference > 200 && totalDifference <= 227)
                            {
                                form.LVMassRange = "Mildly Abnormal";
                            }
                            else if (totalDifference > 227 && totalDifference <= 254)
                            {
                                form.LVMassRange = "Moderately Abnormal";
                            }
                            else if (totalDifference > 254)
                            {
                                form.LVMassRange = "Severely Abnormal";
                            }

                            // Male indexed bands: under 50 below, 50 to 102 normal, 103 to 116
                            // mild, 117 to 130 moderate, above 130 severe; the example's 71 is
                            // normal.
                            if (totalDifferenceBSA < 50)
                            {
                                form.LVMassBSARange = "Below Normal Range";
                            }
                            else if (totalDifferenceBSA >= 50 && totalDifferenceBSA <= 102)
                            {
                                form.LVMassBSARange = "Normal Range";
                            }
                            else if (totalDifferenceBSA > 102 && totalDifferenceBSA <= 116)
                            {
                                form.LVMassBSARange = "Mildly Abnormal";
                            }
                            else if (totalDifferenceBSA > 116 && totalDifferenceBSA <= 130)
                            {
                                form.LVMassBSARange = "Moderately Abnormal";
                            }
                            else if (totalDifferenceBSA > 130)
                            {
                                form.LVMassBSARange = "Severely Abnormal";
                            }

                            break;
                        case 2:
                            // Female absolute bands: under 66 below, 66 to 150 normal, 151 to 171
                            // mild, 172 to 182 moderate, above 182 severe.
                            if (totalDifference < 66)
                            {
                                form.LVMassRange = "Below Normal Range";
                            }
                            else if (totalDifference >= 66 && totalDifference <= 150)
                            {
                                form.LVMassRange = "Normal Range";
                            }
                            else if (totalDifference > 150 && totalDifference <= 171)
                            {
                                form.LVMassRange = "Mildly Abnormal";
                            }
                            else if (totalDifference > 171 && totalDifference <= 182)
                            {
                                form.LVMassRange = "Moderately Abnormal";
                            }
                            else if (totalDifference > 182)
                            {
                                form.LVMassRange = "Severely Abnormal";
                            }

                            // Female indexed bands: under 44 below, 44 to 88 normal, 89 to 100
                            // mild, 101 to 112 moderate, above 112 severe.
                            if (totalDifferenceBSA < 44)
                            {
                                form.LVMassBSARange = "Below Normal Range";
                            }
                            else if (totalDifferenceBSA >= 44 && totalDifferenceBSA <= 88)
                            {
                                form.LVMassBSARange = "Normal Range";
                            }
                            else if (totalDifferenceBSA > 88 && totalDifferenceBSA <= 100)
                            {
                                form.LVMassBSARange = "Mildly Abnormal";
                            }
                            else if (totalDifferenceBSA > 100 && totalDifferenceBSA <= 112)
                            {
                                form.LVMassBSARange = "Moderately Abnormal";
                            }
                            else if (totalDifferenceBSA > 112)
                            {
                                form.LVMassBSARange = "Severely Abnormal";
                            }

                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    form.LVMass = form.LVMassBSA = null;
                    form.LVMassRange = form.LVMassBSARange = "";
                }
            }
            // Needed because this method also runs from ValueInput callbacks and from async void
            // code, where the new results must be rendered explicitly.
            StateHasChanged();
        }

        /// <summary>
        /// Returns the page to an empty state, clears sex, height, weight and BSA in UserDetail,
        /// and saves that empty record.
        /// </summary>
        public void ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            // A new model instance also gives the EditForm a new Model, dropping earlier field
            // state.
            form = new Models.LVMass2DMethod
            {
                BsaForm = new BsaForm(),
                BsaValue = null
            };
            GenderCode = null;
            BSAHighlightClass = "";
            GenderHightlightClass = "";
            BSAInput = false;
            EndocardialInput = false;
            EpicardialInput = false;
            ApexInput = false;
            MitralvalueInput = false;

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
                // This save is not awaited, so StateHasChanged below can run before storage is
                // updated.
                UpdateUserDetail();
            }
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers must stay fixed for each call site so Blazor can diff renders; repeated
        /// rows go through helpers that open their own regions.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType is called on every render and its return value is written into the
            // output as content.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-container");
            builder.OpenComponent<Header>(3);
            // The header gets both storage handles, so it can work with either the app service or
            // the browser database.
            builder.AddComponentParameter(4, "DbService", db);
            builder.AddComponentParameter(5, "DbFactory", DbFactory);
            builder.AddComponentParameter(6, "Title", "LV mass by 2D method");
            builder.AddComponentParameter(7, "FormulaMainListId", 4);
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\r\n");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-content-container");
            builder.OpenComponent<EditForm>(11);
            builder.AddComponentParameter(12, "Model", form);
            builder.AddComponentParameter(13, "id", "lv-mass-2d-method");
            // The EditContext argument is not used; BuildFormContent is used directly as the
            // form's child content.
            builder.AddComponentParameter(14, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\r\n");
            builder.OpenComponent<ValidationSummary>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<DataAnnotationsValidator>(4);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container mb-5");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-12");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-md-12 col-sm-12 mt-3  mar-bot-80 ");

            // BSA
            builder.OpenElement(14, "div");
            // The highlight class is empty unless a stored BSA was restored.
            builder.AddAttribute(15, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(18, "<div class=\"label-text\"> BSA</div>\r\n");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "input-container");
            // Typing a BSA calls StoreBSAValue, which treats the value as entered by hand and
            // clears any modal height and weight.
            AddCustomInput(builder, 21, form.BsaValue, value => form.BsaValue = value, EventCallback.Factory.Create(this, StoreBSAValue));
            builder.AddMarkupContent(22, "\r\n");
            builder.OpenElement(23, "i");
            builder.AddAttribute(24, "class", "input-calc-icon");
            builder.AddAttribute(25, "data-toggle", "modal");
            // Bootstrap attributes open the modal whose id is set further down; the click also
            // runs ValidateBsaModal so the save button reflects the current modal values.
            builder.AddAttribute(26, "data-target", "#LvMass2DMethodBsaModal");
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(28, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n");
            builder.AddMarkupContent(30, "<div class=\"col-3 col-md-2 col-lg-1  mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n");
            // Shown while BSAInput is true, that is, while the BSA lies outside 0.5 to 5.
            AddRangeWarning(builder, 32, BSAInput);
            builder.AddMarkupContent(33, "\r\n");

            // Gender
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "row input-row " + GenderHightlightClass + " gender-container-width");
            builder.AddMarkupContent(36, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">\r\nGender*\r\n</div>\r\n");
            // Both options share one radio name, so the browser lets only one be checked; their
            // checked state comes from GenderCode on each render.
            AddGenderOption(builder, 37, "form-check form-check-inline ", "label radio-label", "Male", "rbMale", 1);
            builder.AddMarkupContent(38, "\r\n");
            AddGenderOption(builder, 39, "form-check form-check-inline", "label radio-label custom-check", "Female", "rbFemale", 2);
            builder.CloseElement();
            builder.AddMarkupContent(40, "\r\n");

            // Measurements
            AddMeasurementRow(builder, 41, "Epicardial cross-sectional area in SAX at papillary muscle level*",
                "col-3 col-md-2 col-lg-1 pl-0  info-icon-container lv-font-color", "cm<sup>2</sup>",
                form.Epicardial, value => form.Epicardial = value, EpicardialInput);
            // Every measurement row recalculates on input, so results update as the user types.
            AddMeasurementRow(builder, 42, "Endocardial cross-sectional area in SAX at papillary muscle level*",
                "col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color icon-design", "cm<sup>2</sup>",
                form.Endocardial, value => form.Endocardial = value, EndocardialInput);
            AddMeasurementRow(builder, 43, "Distance from short axis plane to the apex*",
                "col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color icon-design", "cm",
                form.Apex, value => form.Apex = value, ApexInput);
            AddMeasurementRow(builder, 44, "Distance from short axis plane to the mitral valve plane*",
                "col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color", "cm",
                form.MitralValue, value => form.MitralValue = value, MitralvalueInput);

            // Results
            AddResultRow(builder, 45, "LV mass (g)", Convert.ToString(form.LVMass), form.LVMassRange, !IsHidden);
            // The result rows take opposite flags: with a positive BSA the absolute row is hidden
            // and the indexed row shown, and without one the reverse.
            AddResultRow(builder, 46, "LV mass/BSA (g/m<sup>2</sup>)", Convert.ToString(form.LVMassBSA), form.LVMassBSARange, IsHidden);
            builder.AddMarkupContent(47, "<div class=\"col-12 p-0 citations-top-border mb-4\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nLang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14.\r\n<a href=\"https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf </u></a></div></div>\r\n");
            // Shows the reference table image in a modal.
            builder.OpenComponent<ReferenceTableModal>(48);
            builder.AddComponentParameter(49, "ReferenceImageSource", "Images/ReferenceTables/LV/LVMass2DMethodd.png");
            builder.CloseComponent();
            builder.AddMarkupContent(50, "\r\n");

            // BSA modal
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "modal fade modal-custom");
            // Must match the data-target of the calculator icon above, or the icon no longer opens
            // this dialog.
            builder.AddAttribute(53, "id", "LvMass2DMethodBsaModal");
            builder.AddAttribute(54, "tabindex", "-1");
            builder.AddAttribute(55, "role", "dialog");
            builder.AddAttribute(56, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(57, "aria-hidden", "true");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(60, "role", "document");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "modal-content");
            builder.AddMarkupContent(63, "<div class=\"modal-header\"><h5 class=\"modal-title lv-font-color\" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>\r\n");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "modal-body");
            AddModalInputRow(builder, 66, "Height*", "cm", form.BsaForm.Height, value => form.BsaForm.Height = value);
            builder.AddMarkupContent(67, "\r\n");
            AddModalInputRow(builder, 68, "Weight*", "kg", form.BsaForm.Weight, value => form.BsaForm.Weight = value);
            builder.CloseElement();
            builder.AddMarkupContent(69, "\r\n");
            builder.OpenElement(70, "div");
            // The footer and save button only change style with IsValidBtn; the disabled attribute
            // below is what blocks clicks.
            builder.AddAttribute(71, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "modal-reset");
            builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(75, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.AddMarkupContent(76, "\r\n");
            builder.OpenElement(77, "button");
            builder.AddAttribute(78, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(79, "data-dismiss", "modal");
            builder.AddAttribute(80, "type", "submit");
            builder.AddAttribute(81, "disabled", !IsValidBtn);
            // SAVE runs CalculateBsa, while data-dismiss closes the modal on the same click.
            builder.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(83, "SAVE");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each call opens a region, so the numbers 0 to 5 inside it can't clash with the caller's
        /// sequence numbers even when the helper is used several times in one builder.
        /// </summary>
        private void AddCustomInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> valueChanged, EventCallback onValueInput)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomInput>(0);
            builder.AddComponentParameter(1, "AdditionalClasses", "");
            builder.AddComponentParameter(2, "Placeholder", "");
            // Runs while the user types, giving live recalculation; ValueChanged below writes the
            // value back into the model first through the setter lambda.
            builder.AddComponentParameter(3, "OnValueInput", onValueInput);
            builder.AddComponentParameter(4, "Value", value);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Both warning states render the same text; only the class decides whether it is visible.
        /// </summary>
        private static void AddRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
            builder.AddMarkupContent(2, RangeWarningText);
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddGenderOption(RenderTreeBuilder builder, int sequence, string containerClass, string labelClass, string text, string id, int gender)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", containerClass);
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "custom-radio-btn");
            builder.AddMarkupContent(4, $"<span class=\"{labelClass}\">{text}</span>\r\n");
            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "type", "radio");
            builder.AddAttribute(7, "id", id);
            builder.AddAttribute(8, "name", "inlineRadioOptions");
            builder.AddAttribute(9, "class", "form-check-input ");
            // Recomputed on every render, so the radios follow GenderCode after a reset or after
            // loading stored details.
            builder.AddAttribute(10, "checked", GenderCode == gender);
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // GenderCode is set here before GenderChanged is called, so the checked state is
                // right even before that method's awaits finish.
                GenderCode = gender;
                GenderChanged(gender);
            }));
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n<span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds one labelled measurement field with its unit and range warning; every input
        /// triggers Calculate2DMethod.
        /// </summary>
        private void AddMeasurementRow(RenderTreeBuilder builder, int sequence, string label, string unitClass, string unit, double? value, Action<double?> valueChanged, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row input-row");
            builder.AddMarkupContent(2, $"<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">\r\n{label}\r\n</div>\r\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-9 col-md-10 col-lg-11 pl-0");
            AddCustomInput(builder, 5, value, valueChanged, EventCallback.Factory.Create(this, Calculate2DMethod));
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n");
            builder.AddMarkupContent(7, $"<div class=\"{unitClass}\"><span class=\"align-unit\">{unit}</span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n");
            AddRangeWarning(builder, 9, isOutOfRange);
            builder.AddMarkupContent(10, "\r\n");
            builder.CloseRegion();
        }

        /// <summary>
        /// isResultRowHidden is passed straight to ResultRow, which decides whether the heading,
        /// value and band are displayed.
        /// </summary>
        private static void AddResultRow(RenderTreeBuilder builder, int sequence, string heading, string result, string resultRange, bool isResultRowHidden)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenComponent<ResultRow>(2);
            builder.AddComponentParameter(3, "Heading", heading);
            builder.AddComponentParameter(4, "Result", result);
            builder.AddComponentParameter(5, "ResultRange", resultRange);
            builder.AddComponentParameter(6, "IsResultRowHidden", isResultRowHidden);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(7, "\r\n");
            builder.CloseRegion();
        }

        /// <summary>
        /// Modal fields only re-check whether the save button can be enabled; the BSA itself is
        /// computed when SAVE is clicked.
        /// </summary>
        private void AddModalInputRow(RenderTreeBuilder builder, int sequence, string label, string unit, double? value, Action<double?> valueChanged)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row input-row");
            builder.AddMarkupContent(2, $"<div class=\"col-2 mt-2 lv-font-color\">\r\n{label}\r\n</div>\r\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            AddCustomInput(builder, 5, value, valueChanged, EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n");
            builder.AddMarkupContent(7, $"<div class=\"col-2 mt-2 lv-font-color\">\r\n{unit}\r\n</div>");
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
