/*
 * Blazor page that collects left-ventricular diameters (LVIDd, LVIDs) and a body surface area,
 * divides each diameter by BSA, and labels every measurement against gender-specific bands.
 * OnInitializedAsync runs FindResponsiveness first, so IsMobile is settled before GetUserDetails
 * picks a storage path, and then CalculateLV runs once on the loaded values. The stored record
 * lives in UserDetail and goes either to the injected IService (app) or to the browser IndexedDB
 * "ElleTecDB" (version 2). Every input handler edits form and UserDetail, saves through
 * UpdateUserDetail, then calls CalculateLV, which rewrites all results and their range labels.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models;


namespace SharedPages.Pages.Calculations.LV
{
    [Route("/lv-dimensions")]
    public partial class LV : ComponentBase
    {
        /// <summary>
        /// Opens the "ElleTecDB" IndexedDB store (version 2); it is used only when IsMobile is
        /// false.
        /// </summary>
        [Inject] IIndexedDbFactory DbFactory { get; set; } = null!;
        /// <summary>
        /// Storage service used in place of IndexedDB when the page runs inside the app (IsMobile
        /// true).
        /// </summary>
        [Inject] IService db { get; set; } = null!;
        [Inject] IHelperClass helperClass { get; set; } = default!;

        [Inject] MenuTypeState MenuTypeState { get; set; } = null!;

        [Inject] public IJSRuntime? JsRuntime { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; } = default!;
        /// <summary>
        /// True whenever the form has no positive BSA; ValidateBsaModal, CalculateBsa and
        /// CalculateLV all recompute it as !(BsaValue &gt; 0).
        /// </summary>
        public bool IsHidden { get; set; } = true;
        private UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// Set once IsMobile is final: empty for the app, "_blank" for every other environment.
        /// </summary>
        public string? checkDevice { get; set; }
        public string? IsDevice { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>
        /// These three flags are true only when a non-null entry falls outside its accepted range:
        /// 1–20 for LVIDd and LVIDs, 0.5–5 for BSA.
        /// </summary>
        public bool LviddInput { get; set; }
        public bool LvidsInput { get; set; }
        public bool BSAInput { get; set; }
        /// <summary>
        /// True only when the BSA form holds both a positive height and a positive weight; see
        /// ValidateBsaModal.
        /// </summary>
        public bool IsValidBtn { get; set; }
        /// <summary>
        /// The three highlight classes are set by GetUserDetails when a value was restored from
        /// storage, and ResetAllValues clears them.
        /// </summary>
        public string? BSAHighlightClass { get; set; }
        public string? GenderHightlightClass { get; set; }
        public string? LviddHightlightClass { get; set; }
        /// <summary>
        /// Input and output model shared by every handler; ResetAllValues replaces it with a new
        /// instance instead of clearing it field by field.
        /// </summary>
        private LinearVariationForm form = new LinearVariationForm();
        /// <summary>
        /// 1 is written to storage as "Male", 2 as "Female", and null means no gender is known;
        /// CalculateLV clears all results while this is null.
        /// </summary>
        private int? GenderCode;

        protected override async Task OnInitializedAsync()
        {
            // Subscribes so that an outside reset request clears this page through ResetForm.
            ResetFormService.ResetRequested += ResetForm;
            // The order matters, because GetUserDetails reads IsMobile to decide where the stored
            // record is loaded from.
            await FindResponsiveness();
            await GetUserDetails();
            // Runs once on the restored values, so results show without user input; it also saves
            // the record back.
            await CalculateLV();

            if (IsMobile)
            {
                checkDevice = "";
            }
            else
            {
                checkDevice = "_blank";
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Runs the page's "validateNumbers" script after every render, first or not, and the
            // call is not awaited.
            JsRuntime!.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// Loads the single stored record and copies its non-empty fields into the form; only
        /// positive numbers are copied, so 0 in storage leaves the field empty.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // In the browser the record is the first row of the UserDetail table, or null when
                // the table is empty.
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = dbWeb.UserDetail.FirstOrDefault()!;
                }
            }

            // Nothing is restored on an empty store, so GenderCode stays null and CalculateLV
            // later shows no results.
            if (UserDetail != null)
            {
                form.Gender = (UserDetail.Gender != "Male");
                // Marked as selected whenever a record exists, even if its Gender is neither
                // "Male" nor "Female".
                form.IsGenderSelected = true;
                // The match is exact and case-sensitive; any other text, including null, gives
                // GenderCode null and no highlight.
                switch (UserDetail.Gender)
                {
                    case "Male":
                        GenderCode = 1;
                        GenderHightlightClass = "Gender-highlight";
                        break;
                    case "Female":
                        GenderCode = 2;
                        GenderHightlightClass = "Gender-highlight";
                        break;
                    default:
                        GenderCode = null;
                        break;
                }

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

                // Only LVIDd is restored; LVIDs is never stored, so it starts empty each time.
                if (UserDetail.LVIDd > 0)
                {
                    form.LVIDd = UserDetail.LVIDd;
                    LviddHightlightClass = "highlight-text";
                }
            }
        }

        /// <summary>
        /// Saves the whole UserDetail. On the app path the service receives it; in the browser the
        /// table is cleared and this one record added, so it always holds at most one row.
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
        /// Asks JavaScript whether this is a device and, if so, what "isHttp" reports. IsMobile
        /// ends up true only when that report equals "app" in any letter case, so a device reached
        /// through a browser is treated like a desktop.
        /// </summary>
        public async Task FindResponsiveness()
        {
            bool isMobile = await JsRuntime!.InvokeAsync<bool>("isDevice");
            IsMobile = isMobile;
            if (IsMobile)
            {
                IsDevice = await JsRuntime.InvokeAsync<string>("isHttp");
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
        /// Event handler for ResetFormService; ResetAllValues runs without being awaited and calls
        /// StateHasChanged again when it finishes.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Checks the BSA dialog inputs without computing a BSA. Height and weight that are missing
        /// or not positive are copied into UserDetail as 0, and this method does not save them.
        /// </summary>
        private void ValidateBsaModal()
        {
            IsHidden = !(form.BsaValue > 0);

            double Height = 0, Weight = 0;
            if (form.BsaForm != null)
            {

                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    Height = (double)form.BsaForm.Height;
                }

                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    Weight = (double)form.BsaForm.Weight;
                }

                // For example, height 170 with weight null leaves the button disabled, while 170
                // with 70 enables it.
                if ((form.BsaForm.Height != null && form.BsaForm.Height > 0 &&
                    form.BsaForm.Weight != null && form.BsaForm.Weight > 0))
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
                UserDetail.Height = Height;
                UserDetail.Weight = Weight;
            }

        }

        /// <summary>
        /// Event handler for the gender choice, declared async void, so its caller cannot await the
        /// save and recalculation it starts.
        /// </summary>
        private async void GenderChanged(int gender)
        {
            form.Gender = (gender == 1);
            form.IsGenderSelected = true;
            // Any value other than 1 is saved as "Female" below, but only 1 and 2 have bands in
            // CalculateLV.
            GenderCode = gender;
            StateHasChanged();

            if (UserDetail != null)
            {
                UserDetail.Gender = (gender == 1 ? "Male" : "Female");
            }
            else
            {
                UserDetail = new UserDetails
                {
                    Id = 1,
                    Gender = (gender == 1 ? "Male" : "Female")
                };
            }

            // The record is saved before CalculateLV reads GenderCode, which then saves it once
            // more.
            await UpdateUserDetail();
            await CalculateLV();
        }

        /// <summary>
        /// Decides BSA from the height and weight in the dialog, then saves and recalculates.
        /// </summary>
        private async Task CalculateBsa()
        {
            // Height or weight typed into the dialog overrides a stored BSA; the stored BSA is
            // used only when it is positive and both dialog fields are empty.
            if (UserDetail.BSA <= 0 || (form.BsaForm.Height != null || form.BsaForm.Weight != null))
            {
                // BSA is sqrt(height × weight / 3600), rounded to 2 decimals. For example, 170 and
                // 70 give sqrt(11900 / 3600) = sqrt(3.306) ≈ 1.818, which rounds to 1.82. If only
                // one of the two is entered, BsaValue becomes null.
                form.BsaValue = ((form.BsaForm.Height != null && form.BsaForm.Weight != null) ? Math.Round(Math.Sqrt((double)((form.BsaForm.Height * form.BsaForm.Weight) / 3600)), 2) : null);
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }

            IsHidden = !(form.BsaValue > 0);

            // A null BSA leaves BSAInput unchanged, whereas CalculateLV resets it to false first.
            if ((form.BsaValue >= 0.5 && form.BsaValue <= 5))
            {
                BSAInput = false;
            }
            else if ((form.BsaValue != null))
            {
                BSAInput = true;
            }

            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }

            if (UserDetail != null)
            {
                // Missing values are saved as 0, which GetUserDetails later treats as "not set".
                UserDetail.Height = (double)(form.BsaForm.Height ?? 0);
                UserDetail.Weight = (double)(form.BsaForm.Weight ?? 0);
                UserDetail.BSA = (double)(form.BsaValue ?? 0);
            }

            await UpdateUserDetail();
            await CalculateLV();
        }

        /// <summary>
        /// Clears the dialog and the stored BSA, height and weight, saves the record, then lets
        /// ValidateBsaModal hide the BSA and disable the button.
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
        /// Keeps a BSA typed in directly. Height and weight are zeroed and the dialog cleared, so a
        /// later CalculateBsa takes the stored BSA instead of recomputing it from old dimensions.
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
                UserDetail.BSA = (double)(form.BsaValue ?? 0);
            }

            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;

            await UpdateUserDetail();
            await CalculateLV();
        }

        /// <summary>
        /// Main calculation, called after every change. It sets the range flags, copies form values
        /// into UserDetail and saves it, then derives the rounded diameters and BSA-indexed values
        /// and their range labels for the current GenderCode.
        /// </summary>
        private async Task CalculateLV()
        {
            // Flags start false on each pass so that an entry that has been emptied loses its
            // warning.
            LviddInput = LvidsInput = BSAInput = false;

            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }

            // LVIDd is the only diameter kept in UserDetail; an empty field is saved as 0.
            if (form.LVIDd != null)
            {
                UserDetail.LVIDd = (double)(form.LVIDd == null ? 0 : form.LVIDd);
            }
            else
            {
                UserDetail.LVIDd = 0;
            }

            if ((form.LVIDd >= 1 && form.LVIDd <= 20))
            {
                LviddInput = false;
            }
            else if ((form.LVIDd != null))
            {
                LviddInput = true;
            }

            if ((form.LVIDs >= 1 && form.LVIDs <= 20))
            {
                LvidsInput = false;
            }
            else if ((form.LVIDs != null))
            {
                LvidsInput = true;
            }

            if ((form.BsaValue >= 0.5 && form.BsaValue <= 5))
            {
                BSAInput = false;
            }
            else if ((form.BsaValue != null))
            {
                BSAInput = true;
            }

            // The form is the source of truth here, so a null height, weight or BSA overwrites the
            // stored value with 0 on each save.
            double Height = 0, Weight = 0, BSA = 0;
            if (UserDetail != null)
            {
                if (form.BsaForm.Height != null)
                {
                    Height = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null)
                {
                    Weight = (double)form.BsaForm.Weight;
                }
                if (form.BsaValue != null)
                {
                    BSA = (double)form.BsaValue;
                }

                UserDetail.Height = Height;
                UserDetail.Weight = Weight;
                UserDetail.BSA = BSA;

                await UpdateUserDetail();
            }

            // Recomputed after the save, so the BSA panel state matches the value just stored.
            IsHidden = !(form.BsaValue > 0);

            // Results need a known gender, because each band set below is chosen by GenderCode.
            if (GenderCode != null)
            {
                bool isLVIDd = form.LVIDd != null;
                bool isLVIDs = form.LVIDs != null;

                double LVIDd = 0, LVIDs = 0;

                // In-range and out-of-range entries are computed the same way; the branches differ
                // only in the flag they set, so an out-of-range diameter still gets a result and a
                // label.
                if (isLVIDd && (form.LVIDd >= 1 && form.LVIDd <= 20))
                {
                    LviddInput = false;
                    LVIDd = isLVIDd ? Math.Round((double)form.LVIDd, 1, MidpointRounding.AwayFromZero) : 0;
                    form.LV = LVIDd;
                    // This local named LVIDs holds LVIDd divided by BSA, using the unrounded
                    // LVIDd, rounded to one decimal half away from zero. For example, 5.0 / 1.82 =
                    // 2.747, which gives 2.7. Without a positive BSA it is 0.
                    LVIDs = form.BsaValue > 0 ? Math.Round((double)(form.LVIDd / form.BsaValue), 1, MidpointRounding.AwayFromZero) : 0;
                    form.LVbyBSA = LVIDs;
                }
                else if (form.LVIDd != null)
                {
                    LviddInput = true;
                    LVIDd = isLVIDd ? Math.Round((double)form.LVIDd, 1, MidpointRounding.AwayFromZero) : 0;
                    LVIDs = form.BsaValue > 0 ? Math.Round((double)(form.LVIDd / form.BsaValue), 1, MidpointRounding.AwayFromZero) : 0;

                    form.LV = LVIDd;
                    form.LVbyBSA = LVIDs;
                }

                // LVIDs1 is the rounded LVIDs and LVbLVIDs is LVIDs divided by BSA, both following
                // the same rules as the diastolic pair.
                double LVIDs1 = 0, LVbLVIDs = 0;

                if (isLVIDs && (form.LVIDs >= 1 && form.LVIDs <= 20))
                {
                    LvidsInput = false;
                    LVIDs1 = Math.Round((double)form.LVIDs, 1, MidpointRounding.AwayFromZero);
                    form.LVSystolic = LVIDs1;
                    LVbLVIDs = form.BsaValue > 0 ? Math.Round((double)(form.LVIDs / form.BsaValue), 1, MidpointRounding.AwayFromZero) : 0;
                    form.LVSystolicbyBSA = LVbLVIDs;
                }
                else if (form.LVIDs != null)
                {
                    LvidsInput = true;
                    LVIDs1 = Math.Round((double)form.LVIDs, 1, MidpointRounding.AwayFromZero);
                    LVbLVIDs = form.BsaValue > 0 ? Math.Round((double)(form.LVIDs / form.BsaValue), 1, MidpointRounding.AwayFromZero) : 0;

                    form.LVSystolic = LVIDs1;
                    form.LVSystolicbyBSA = LVbLVIDs;
                }

                // These assignments override the branch results above: any value that is not
                // positive, such as an index without BSA, is shown as empty instead of 0.
                form.LVSystolic = LVIDs1 > 0 ? LVIDs1 : null;
                form.LVSystolicbyBSA = LVbLVIDs > 0 ? LVbLVIDs : null;

                form.LV = LVIDd > 0 ? LVIDd : null;
                form.LVbyBSA = LVIDs > 0 ? LVIDs : null;

                // Codes other than 1 and 2 match no case, so the range texts keep whatever they
                // held before.
                switch (GenderCode)
                {
                    // Code 1 ("Male") bands: LVIDd normal 4.2–5.8, index 2.2–3.0; LVIDs normal
                    // 2.5–4.0, index 1.3–2.1. Each upper bound is inclusive, and values above it
                    // step through mild, moderate and severe.
                    case 1:
                        if (isLVIDd)
                        {
                            // Values are already rounded to one decimal, so each band edge falls
                            // exactly on a step. For example, 6.0 is above 5.8 and not above 6.3,
                            // so it reads "Mildly Abnormal".
                            if (LVIDd < 4.2 && LVIDd > 0)
                            {
                                form.LVRange = "Below Normal Range";
                            }
                            else if (LVIDd >= 4.2 && LVIDd <= 5.8)
                            {
                                form.LVRange = "Normal Range";
                            }
                            else if (LVIDd > 5.8 && LVIDd <= 6.3)
                            {
                                form.LVRange = "Mildly Abnormal";
                            }
                            else if (LVIDd > 6.3 && LVIDd <= 6.8)
                            {
                                form.LVRange = "Moderately Abnormal";
                            }
                            else if (LVIDd > 6.8)
                            {
                                form.LVRange = "Severely Abnormal";
                            }

                            // The index is tested only when LVIDd is entered; with no BSA it is 0,
                            // which matches no band.
                            if (LVIDs > 0 && LVIDs < 2.2)
                            {
                                form.LVbyBSARange = "Below Normal Range";
                            }
                            else if (LVIDs >= 2.2 && LVIDs <= 3)
                            {
                                form.LVbyBSARange = "Normal Range";
                            }
                            else if (LVIDs > 3 && LVIDs <= 3.3)
                            {
                                form.LVbyBSARange = "Mildly Abnormal";
                            }
                            else if (LVIDs > 3.3 && LVIDs <= 3.6)
                            {
                                form.LVbyBSARange = "Moderately Abnormal";
                            }
                            else if (LVIDs > 3.6)
                            {
                                form.LVbyBSARange = "Severely Abnormal";

                            }
                        }
                        else
                        {
                            form.LVRange = "";
                            form.LVbyBSARange = "";
                        }

                        // LVIDs is labelled separately, so either diameter can be shown without
                        // the other.
                        if (isLVIDs)
                        {
                            if (LVIDs1 < 2.5 && LVIDs1 > 0)
                            {
                                form.LVSystolicRange = "Below Normal Range";
                            }
                            else if (LVIDs1 >= 2.5 && LVIDs1 <= 4)
                            {
                                form.LVSystolicRange = "Normal Range";
                            }
                            else if (LVIDs1 > 4 && LVIDs1 <= 4.3)
                            {
                                form.LVSystolicRange = "Mildly Abnormal";
                            }
                            else if (LVIDs1 > 4.3 && LVIDs1 <= 4.5)
                            {
                                form.LVSystolicRange = "Moderately Abnormal";
                            }
                            else if (LVIDs1 > 4.5)
                            {
                                form.LVSystolicRange = "Severely Abnormal";
                            }
                            if (LVbLVIDs < 1.3 && LVbLVIDs > 0)
                            {
                                form.LVSystolicbyBSARange = "Below Normal Range";
                            }
                            else if (LVbLVIDs >= 1.3 && LVbLVIDs <= 2.1)
                            {
                                form.LVSystolicbyBSARange = "Normal Range";
                            }
                            else if (LVbLVIDs > 2.1 && LVbLVIDs <= 2.3)
                            {
                                form.LVSystolicbyBSARange = "Mildly Abnormal";
                            }
                            else if (LVbLVIDs > 2.3 && LVbLVIDs <= 2.5)
                            {
                                form.LVSystolicbyBSARange = "Moderately Abnormal";
                            }
                            else if (LVbLVIDs > 2.5)
                            {
                                form.LVSystolicbyBSARange = "Severely Abnormal";
                            }
                        }
                        else
                        {
                            form.LVSystolicRange = form.LVSystolicbyBSARange = "";
                        }
                        break;

                    // Code 2 ("Female") bands: LVIDd normal 3.8–5.2, index 2.3–3.1; LVIDs normal
                    // 2.2–3.5. The LVIDs index keeps normal 1.3–2.1 but extends the moderate band
                    // to 2.6.
                    case 2:
                        if (isLVIDd)
                        {
                            if (LVIDd < 3.8 && LVIDd > 0)
                            {
                                form.LVRange = "Below Normal Range";
                            }
                            else if (LVIDd >= 3.8 && LVIDd <= 5.2)
                            {
                                form.LVRange = "Normal Range";
                            }
                            else if (LVIDd > 5.2 && LVIDd <= 5.6)
                            {
                                form.LVRange = "Mildly Abnormal";
                            }
                            else if (LVIDd > 5.6 && LVIDd <= 6.1)
                            {
                                form.LVRange = "Moderately Abnormal";
                            }
                            else if (LVIDd > 6.1)
                            {
                                form.LVRange = "Severely Abnormal";
                            }

                            if (LVIDs < 2.3 && LVIDs > 0)
                            {
                                form.LVbyBSARange = "Below Normal Range";
                            }
                            else if (LVIDs >= 2.3 && LVIDs <= 3.1)
                            {
                                form.LVbyBSARange = "Normal Range";
                            }
                            else if (LVIDs > 3.1 && LVIDs <= 3.4)
                            {
                                form.LVbyBSARange = "Mildly Abnormal";
                            }
                            else if (LVIDs > 3.4 && LVIDs <= 3.7)
                            {
                                form.LVbyBSARange = "Moderately Abnormal";
                            }
                            else if (LVIDs > 3.7)
                            {
                                form.LVbyBSARange = "Severely Abnormal";
                            }

                        }
                        else
                        {
                            form.LVRange = form.LVbyBSARange = "";
                        }

                        if (isLVIDs)
                        {
                            if (LVIDs1 < 2.2 && LVIDs1 > 0)
                            {
                                form.LVSystolicRange = "Below Normal Range";
                            }
                            else if (LVIDs1 >= 2.2 && LVIDs1 <= 3.5)
                            {
                                form.LVSystolicRange = "Normal Range";
                            }
                            else if (LVIDs1 > 3.5 && LVIDs1 <= 3.8)
                            {
                                form.LVSystolicRange = "Mildly Abnormal";
                            }
                            else if (LVIDs1 > 3.8 && LVIDs1 <= 4.1)
                            {
                                form.LVSystolicRange = "Moderately Abnormal";
                            }
                            else if (LVIDs1 > 4.1)
                            {
                                form.LVSystolicRange = "Severely Abnormal";
                            }

                            // For example, LVIDs 4.4 over BSA 1.7 is 2.588, rounded to 2.6; it
                            // lies above 2.3 and not above 2.6, so it reads "Moderately Abnormal".
                            if (LVbLVIDs < 1.3 && LVbLVIDs > 0)
                            {
                                form.LVSystolicbyBSARange = "Below Normal Range";
                            }
                            else if (LVbLVIDs >= 1.3 && LVbLVIDs <= 2.1)
                            {
                                form.LVSystolicbyBSARange = "Normal Range";
                            }
                            else if (LVbLVIDs > 2.1 && LVbLVIDs <= 2.3)
                            {
                                form.LVSystolicbyBSARange = "Mildly Abnormal";
                            }
                            else if (LVbLVIDs > 2.3 && LVbLVIDs <= 2.6)
                            {
                                form.LVSystolicbyBSARange = "Moderately Abnormal";
                            }
                            else if (LVbLVIDs > 2.6)
                            {
                                form.LVSystolicbyBSARange = "Severely Abnormal";
                            }
                        }
                        else
                        {
                            form.LVSystolicRange = form.LVSystolicbyBSARange = "";
                        }
                        break;
                }
            }
            else
            {
                // With no gender known, every result and label is blanked.
                form.LVbyBSA = form.LV = null;
                form.LVRange = form.LVbyBSARange = "";
                form.LVSystolicbyBSA = form.LVSystolic = null;
                form.LVSystolicRange = form.LVSystolicbyBSARange = "";
            }

            // Called here because CalculateLV also runs from event handlers whose changes must
            // appear at once.
            StateHasChanged();
        }

        /// <summary>
        /// Returns the page to its empty state and saves a blank record (zeros and null Gender), so
        /// a reload restores nothing.
        /// </summary>
        public async Task ResetAllValues()
        {
            IsHidden = true;
            LviddInput = false;
            LvidsInput = false;
            BSAInput = false;
            IsValidBtn = false;

            // A new form instance with a new BsaForm, so no earlier input or result survives the
            // reset.
            form = new LinearVariationForm
            {
                BsaForm = new BsaForm(),
                BsaValue = null,
                LVIDd = null
            };

            BSAHighlightClass = "";
            GenderHightlightClass = "";
            LviddHightlightClass = "";
            // Clearing GenderCode makes the next CalculateLV blank all results until a gender is
            // chosen again.
            GenderCode = null;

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
                UserDetail.LVIDd = 0;
                await UpdateUserDetail();
            }
            StateHasChanged();
        }
    }
}
