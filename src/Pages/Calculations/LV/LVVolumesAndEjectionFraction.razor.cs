/*
 * Routable Blazor page that works out left-ventricular volumes and ejection fraction from body
 * surface area (BSA), gender and two entered volumes, and grades each result against cut-offs that
 * differ by gender. On start it chooses a storage path, using the injected service on the app and
 * IndexedDB in the browser. It then loads the saved user details, derives or restores BSA and runs
 * the calculation. Each input change calls CalculateLvEjection or a BSA handler, and these write
 * height, weight, BSA and gender back to the stored user details before recomputing. The markup is
 * built by hand in BuildRenderTree, with small render helpers and a modal that derives BSA from
 * height and weight. A reset request from ResetFormService clears both the form and the stored
 * values.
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
using System.Linq;
using System.Threading.Tasks;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.LV
{
    /// <summary>
    /// The class builds its markup in code rather than from a template, so all UI state lives in
    /// the fields and properties below.
    /// </summary>
    [Route("/lv-ejection-fraction")]
    public class LVVolumesAndEjectionFraction : ComponentBase
    {
        /// <summary>
        /// Text of the warning row that RenderRangeWarning shows under the BSA, LV EDV or LV ESV
        /// input when that input's out-of-range flag is set.
        /// </summary>
        private const string RangeWarningText = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";
        private const string InputLabelClass = "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container";
        /// <summary>
        /// Unit column markup shared by both volume input rows.
        /// </summary>
        private const string VolumeUnitMarkup = "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">mL</span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>";

        /// <summary>
        /// Browser IndexedDB factory, used for user details only when IsMobile is false; the app
        /// path uses db instead.
        /// </summary>
        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        [Inject] private IService db { get; set; }
        [Inject] private IHelperClass helperClass { get; set; }
        [Inject] public IJSRuntime JsRuntime { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }
        UserDetails UserDetail { get; set; } = new UserDetails();
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; } = false;
        /// <summary>
        /// Holds every input and computed output. ResetAllValues replaces the whole instance, so
        /// after a reset the EditForm's Model is a new object.
        /// </summary>
        private LvLinearEjectionForm form = new LvLinearEjectionForm();
        /// <summary>
        /// 1 for male, 2 for female, null when unknown. CalculateLvEjection produces results only
        /// while this is non-null, and the gender radio buttons take their checked state from it.
        /// </summary>
        private int? GenderCode;
        /// <summary>
        /// True when BSA is missing or not positive. It also decides which result rows render: the
        /// raw volume rows show while this is true, and the BSA-indexed rows show while it is
        /// false.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// Out-of-range flags for BSA, LV EDV and LV ESV. Each is true only when a value is present
        /// and falls outside its accepted band, and each drives the matching warning row.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public bool LvedeInput { get; set; } = false;
        public bool LvesvInput { get; set; } = false;
        /// <summary>
        /// Enables the BSA modal's Save button; ValidateBsaModal sets it only when both height and
        /// weight are positive.
        /// </summary>
        public bool IsValidBtn { get; set; } = false;
        /// <summary>
        /// Extra CSS classes added to the BSA row and the gender row when the value came from
        /// stored user details.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string GenderHightlightClass { get; set; }
        /// <summary>
        /// The order matters. The storage path depends on the IsMobile value that
        /// FindResponsiveness sets. CalculateBsa relies on the loaded details to decide whether to
        /// keep a stored BSA. CalculateLvEjection needs the gender code and BSA set up first.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            await CalculateBsa();
            await CalculateLvEjection();
        }
        /// <summary>
        /// Runs after every render, so the JavaScript number-validation routine is applied again
        /// each time; the call is not awaited.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            JsRuntime.InvokeVoidAsync("validateNumbers");
        }
        public async Task FindResponsiveness()
        {
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");
            // IsMobile ends up true only when the JavaScript isDevice check is true and isHttp
            // then returns "app" in any letter case. On desktop IsDevice becomes "Desktop", and a
            // device reporting any other string is treated as web and uses IndexedDB.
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
        /// Loads saved details from the app service or, on the web, the first IndexedDB record,
        /// then seeds the form from them.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
                UserDetail = await db.GetUserDetailsAsync();
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>();
                UserDetail = dbWeb.UserDetail.FirstOrDefault();
            }
            // Null details leave the form untouched. A gender string other than "Male" or "Female"
            // leaves GenderCode null, which blanks all results until a radio button is chosen.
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
                // Only positive stored measurements are copied, so a zero saved by a reset stays
                // an empty input. A stored BSA also turns on the highlight class.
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
        /// Handles typing in the BSA box. Height and weight are cleared in both the record and the
        /// form so that the typed BSA stands: CalculateBsa reuses a stored BSA only when neither
        /// height nor weight is present.
        /// </summary>
        public async Task StoreBSAValue()
        {
            if (UserDetail == null) UserDetail = new UserDetails();
            if (UserDetail != null)
            {
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.BSA = form.BsaValue ?? 0;
            }
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            await UpdateUserDetail();
            await CalculateLvEjection();
        }
        /// <summary>
        /// Saves UserDetail through the store for the current platform. On the web the table is
        /// emptied before the add, so it keeps just this one record, which is what the
        /// FirstOrDefault read in GetUserDetails picks up.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
                await db.UpdateUserDetailsAsync(UserDetail);
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>();
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }
        /// <summary>
        /// Called by ResetFormService; ResetAllValues triggers its own re-render after clearing.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }
        /// <summary>
        /// Sets the gender used for grading and saves it as "Male" or "Female", creating a record
        /// with Id 1 if none was loaded, then recalculates. Any code other than 1 is saved as
        /// "Female".
        /// </summary>
        private async void GenderChanged(int gender)
        {
            form.Gender = gender == 1;
            this.GenderCode = gender;
            this.StateHasChanged();
            if (UserDetail != null) { UserDetail.Gender = gender == 1 ? "Male" : "Female"; }
            else UserDetail = new UserDetails { Id = 1, Gender = gender == 1 ? "Male" : "Female" };
            await UpdateUserDetail();
            await CalculateLvEjection();
        }
        /// <summary>
        /// Runs when the BSA modal opens and on each height or weight input. Missing or
        /// non-positive values count as 0 and are copied into UserDetail without saving.
        /// </summary>
        private void ValidateBsaModal()
        {
            IsHidden = !(form.BsaValue > 0);
            var height = 0.0;
            var weight = 0.0;
            if (form.BsaForm != null)
            {
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    height = form.BsaForm.Height.Value;
                }
                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    weight = form.BsaForm.Weight.Value;
                }
                // Both values must be positive; for example, height 170 with weight 0 leaves Save
                // disabled.
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0 && form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    IsValidBtn = true;
                }
                else IsValidBtn = false;
            }
            else IsValidBtn = false;
            // Makes sure UserDetail is non-null so the assignments below always run.
            if (UserDetail == null) UserDetail = new UserDetails();
            if (UserDetail != null)
            {
                UserDetail.Height = (double)height;
                UserDetail.Weight = (double)weight;
            }
        }
        /// <summary>
        /// Save handler of the BSA modal, also run during initialisation. BSA is recomputed
        /// whenever there is no positive stored BSA or a height or weight is present; otherwise the
        /// stored BSA is reused.
        /// </summary>
        private async Task CalculateBsa()
        {
            if (UserDetail == null) UserDetail = new UserDetails();
            if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
            {
                // BSA is the square root of height in cm times weight in kg over 3600, rounded to
                // 2 places, and null if either value is missing. Example: 170 cm and 70 kg give
                // 11900/3600 = 3.306, whose root 1.818 rounds to 1.82.
                form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null ? Math.Round(Math.Sqrt(form.BsaForm.Height.Value * form.BsaForm.Weight.Value / 3600), 2) : (double?)null;
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }
            // Values from 0.5 to 5 m² inclusive clear the warning and any other value sets it; a
            // null BSA leaves BSAInput unchanged here.
            IsHidden = !(form.BsaValue > 0);
            if (form.BsaValue >= .5 && form.BsaValue <= 5)
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }
            if (UserDetail == null) UserDetail = new UserDetails();
            if (UserDetail != null)
            {
                UserDetail.Height = form.BsaForm.Height ?? 0;
                UserDetail.Weight = form.BsaForm.Weight ?? 0;
                UserDetail.BSA = form.BsaValue ?? 0;
            }
            // Saves first, then recalculates so the indexed volumes use the new BSA;
            // CalculateLvEjection saves once more.
            await UpdateUserDetail();
            await CalculateLvEjection();
        }
        /// <summary>
        /// Clears the modal's inputs and the BSA and saves zeros. ValidateBsaModal then re-derives
        /// IsHidden and disables Save.
        /// </summary>
        private async Task ResetBsaModal()
        {
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            form.BsaValue = null;
            if (UserDetail == null) UserDetail = new UserDetails();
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
        /// Central recalculation, run on start and after each volume, BSA or gender change. It
        /// first copies the form's height, weight and BSA into UserDetail and saves them, then sets
        /// the warning flags, then derives the rounded outputs and their range labels.
        /// </summary>
        private async Task CalculateLvEjection()
        {
            var height = 0.0;
            var weight = 0.0;
            if (UserDetail == null) UserDetail = new UserDetails();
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
                UserDetail.Height = height;
                UserDetail.Weight = weight;
                UserDetail.BSA = form.BsaValue ?? 0;
                await UpdateUserDetail();
            }
            if (form.BsaValue > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }
            // A missing value never raises a warning. For example, LV EDV 20 sets LvedeInput
            // because it is below 25, while anything from 25 to 500 clears it. LV ESV uses a band
            // of 15 to 500.
            if (form.BsaValue == null || (form.BsaValue >= .5 && form.BsaValue <= 5))
                BSAInput = false;
            else if (form.BsaValue != null)
                BSAInput = true;
            if (form.LVEDV == null || (form.LVEDV >= 25 && form.LVEDV <= 500))
                LvedeInput = false;
            else if (form.LVEDV != null)
                LvedeInput = true;
            if (form.LVESV == null || (form.LVESV >= 15 && form.LVESV <= 500))
                LvesvInput = false;
            else if (form.LVESV != null)
                LvesvInput = true;
            // Without a gender code every output and label is cleared instead.
            if (GenderCode != null)
            {
                double? LVDV = form.LVDV;
                double? LVSV = form.LVESV;
                // -1 marks a value that was not computed. Every range test requires a value of at
                // least 0, so a -1 gets no label.
                var LVDVBSA = -1.0;
                var LVSVBSA = -1.0;
                var LVEF = -1.0;
                // Lifted comparisons on double? are false for null, so a missing LVEDV falls to
                // the else branch and clears LVDV.
                if (form.LVEDV > 0)
                {
                    LVDV = Math.Round((double)form.LVEDV, 0);
                    form.LVDV = LVDV;
                }
                else form.LVDV = null;
                if (form.LVESV > 0)
                {
                    // Systolic volume rounds to whole mL away from zero, so 44.5 becomes 45. The
                    // diastolic rounding above uses the default to-even mode, which turns 44.5
                    // into 44.
                    LVSV = Math.Round((double)form.LVESV, 0, MidpointRounding.AwayFromZero);
                    form.LVSV = LVSV;
                }
                else form.LVSV = null;
                if (form.LVEDV > 0 && form.BsaValue > 0)
                {
                    // Indexed values divide the unrounded volume by BSA. For example, LVEDV 120
                    // with BSA 1.82 gives 65.93, stored as 66.
                    LVDVBSA = Math.Round((double)form.LVEDV / (double)form.BsaValue, 0, MidpointRounding.AwayFromZero);
                    form.LVDVBSA = LVDVBSA;
                }
                else form.LVDVBSA = null;
                if (form.LVESV > 0 && form.BsaValue > 0)
                {
                    LVSVBSA = Math.Round((double)form.LVESV / (double)form.BsaValue, 0, MidpointRounding.AwayFromZero);
                    form.LVSVBSA = LVSVBSA;
                }
                else form.LVSVBSA = null;
                // EF is the share of the diastolic volume ejected, as a percentage of the
                // unrounded inputs. For example, LVEDV 120 and LVESV 50 give 70/120 × 100 = 58.33,
                // stored as 58.
                if (form.LVEDV > 0 && form.LVESV > 0)
                {
                    form.LVEF = (((double)form.LVEDV - (double)form.LVESV) / (double)form.LVEDV) * 100;
                    // A non-positive EF, which happens when ESV is at or above EDV, is stored as 0
                    // and therefore graded Severely Abnormal.
                    LVEF = form.LVEF > 0 ? Math.Round((double)form.LVEF, 0, MidpointRounding.AwayFromZero) : 0;
                    form.LVEF = LVEF;
                }
                else form.LVEF = null;
                // LVSV started as the raw LVESV, so this stops a zero entry from being graded
                // Below Normal Range.
                if (form.LVESV == 0) LVSV = null;
                // Labels are blanked first so that a missing or unmatched value never shows a
                // stale label.
                form.LVDVRange = form.LVSVRange = form.LVDVBSARange = form.LVSVBSARange = form.LVEFRange = "";
                // Each gender case grades five values with its own cut-offs. The bands are
                // contiguous, so any value of 0 or more gets exactly one label. Male example: LVDV
                // 120 is Normal (62 to 150), LVDVBSA 66 is Normal (34 to 74) and EF 58 is Normal
                // (above 51 up to 72).
                switch (GenderCode)
                {
                    case 1:
                        if (form.LVDV < 62 && form.LVDV >= 0)
                        {
                            form.LVDVRange = "Below Normal Range";
                        }
                        else if (form.LVDV >= 62 && form.LVDV <= 150)
                        {
                            form.LVDVRange = "Normal Range";
                        }
                        else if (form.LVDV > 150 && form.LVDV <= 174)
                        {
                            form.LVDVRange = "Mildly Abnormal";
                        }
                        else if (form.LVDV > 174 && form.LVDV <= 200)
                        {
                            form.LVDVRange = "Moderately Abnormal";
                        }
                        else if (form.LVDV > 200)
                        {
                            form.LVDVRange = "Severely Abnormal";
                        }
                        if (LVSV < 21 && LVSV >= 0)
                        {
                            form.LVSVRange = "Below Normal Range";
                        }
                        else if (LVSV >= 21 && LVSV <= 61)
                        {
                            form.LVSVRange = "Normal Range";
                        }
                        else if (LVSV > 61 && LVSV <= 73)
                        {
                            form.LVSVRange = "Mildly Abnormal";
                        }
                        else if (LVSV > 73 && LVSV <= 85)
                        {
                            form.LVSVRange = "Moderately Abnormal";
                        }
                        else if (LVSV > 85)
                        {
                            form.LVSVRange = "Severely Abnormal";
                        }
                        if (LVDVBSA < 34 && LVDVBSA >= 0)
                        {
                            form.LVDVBSARange = "Below Normal Range";
                        }
                        else if (LVDVBSA >= 34 && LVDVBSA <= 74)
                        {
                            form.LVDVBSARange = "Normal Range";
                        }
                        else if (LVDVBSA > 74 && LVDVBSA <= 89)
                        {
                            form.LVDVBSARange = "Mildly Abnormal";
                        }
                        else if (LVDVBSA > 89 && LVDVBSA <= 100)
                        {
                            form.LVDVBSARange = "Moderately Abnormal";
                        }
                        else if (LVDVBSA > 100)
                        {
                            form.LVDVBSARange = "Severely Abnormal";
                        }
                        if (LVSVBSA < 11 && LVSVBSA >= 0)
                        {
                            form.LVSVBSARange = "Below Normal Range";
                        }
                        else if (LVSVBSA >= 11 && LVSVBSA <= 31)
                        {
                            form.LVSVBSARange = "Normal Range";
                        }
                        else if (LVSVBSA > 31 && LVSVBSA <= 38)
                        {
                            form.LVSVBSARange = "Mildly Abnormal";
                        }
                        else if (LVSVBSA > 38 && LVSVBSA <= 45)
                        {
                            form.LVSVBSARange = "Moderately Abnormal";
                        }
                        else if (LVSVBSA > 45)
                        {
                            form.LVSVBSARange = "Severely Abnormal";
                        }
                        //EF range
                        if (LVEF > 72)
                        {
                            form.LVEFRange = "Above Normal Range";
                        }
                        else if (LVEF > 51 && LVEF <= 72)
                        {
                            form.LVEFRange = "Normal Range";
                        }
                        else if (LVEF > 40 && LVEF <= 51)
                        {
                            form.LVEFRange = "Mildly Abnormal";
                        }
                        else if (LVEF >= 30 && LVEF <= 40)
                        {
                            form.LVEFRange = "Moderately Abnormal";
                        }
                        else if (LVEF < 30 && LVEF >= 0)
                        {
                            form.LVEFRange = "Severely Abnormal";
                        }
                        break;
                    // Female cut-offs. The same example grades differently here: LVDV 120 is
                    // Mildly Abnormal (above 106 up to 120), LVDVBSA 66 is Mildly Abnormal (above
                    // 61 up to 70), and EF 58 stays Normal (above 53 up to 74).
                    case 2:
                        if (form.LVDV < 46 && form.LVDV >= 0)
                        {
                            form.LVDVRange = "Below Normal Range";
                        }
                        else if (form.LVDV >= 46 && form.LVDV <= 106)
                        {
                            form.LVDVRange = "Normal Range";
                        }
                        else if (form.LVDV > 106 && form.LVDV <= 120)
                        {
                            form.LVDVRange = "Mildly Abnormal";
                        }
                        else if (form.LVDV > 120 && form.LVDV <= 130)
                        {
                            form.LVDVRange = "Moderately Abnormal";
                        }
                        else if (form.LVDV > 130)
                        {
                            form.LVDVRange = "Severely Abnormal";
                        }
                        if (LVSV < 14 && LVSV >= 0)
                        {
                            form.LVSVRange = "Below Normal Range";
                        }
                        else if (LVSV >= 14 && LVSV <= 42)
                        {
                            form.LVSVRange = "Normal Range";
                        }
                        else if (LVSV > 42 && LVSV <= 55)
                        {
                            form.LVSVRange = "Mildly Abnormal";
                        }
                        else if (LVSV > 55 && LVSV <= 67)
                        {
                            form.LVSVRange = "Moderately Abnormal";
                        }
                        else if (LVSV > 67)
                        {
                            form.LVSVRange = "Severely Abnormal";
                        }
                        if (LVDVBSA < 29 && LVDVBSA >= 0)
                        {
                            form.LVDVBSARange = "Below Normal Range";
                        }
                        else if (LVDVBSA >= 29 && LVDVBSA <= 61)
                        {
                            form.LVDVBSARange = "Normal Range";
                        }
                        else if (LVDVBSA > 61 && LVDVBSA <= 70)
                        {
                            form.LVDVBSARange = "Mildly Abnormal";
                        }
                        else if (LVDVBSA > 70 && LVDVBSA <= 80)
                        {
                            form.LVDVBSARange = "Moderately Abnormal";
                        }
                        else if (LVDVBSA > 80)
                        {
                            form.LVDVBSARange = "Severely Abnormal";
                        }
                        if (LVSVBSA < 8 && LVSVBSA >= 0)
                        {
                            form.LVSVBSARange = "Below Normal Range";
                        }
                        else if (LVSVBSA >= 8 && LVSVBSA <= 24)
                        {
                            form.LVSVBSARange = "Normal Range";
                        }
                        else if (LVSVBSA > 24 && LVSVBSA <= 32)
                        {
                            form.LVSVBSARange = "Mildly Abnormal";
                        }
                        else if (LVSVBSA > 32 && LVSVBSA <= 40)
                        {
                            form.LVSVBSARange = "Moderately Abnormal";
                        }
                        else if (LVSVBSA > 40)
                        {
                            form.LVSVBSARange = "Severely Abnormal";
                        }
                        if (LVEF > 74)
                        {
                            form.LVEFRange = "Above Normal Range";
                        }
                        else if (LVEF > 53 && LVEF <= 74)
                        {
                            form.LVEFRange = "Normal Range";
                        }
                        else if (LVEF > 40 && LVEF <= 53)
                        {
                            form.LVEFRange = "Mildly Abnormal";
                        }
                        else if (LVEF >= 30 && LVEF <= 40)
                        {
                            form.LVEFRange = "Moderately Abnormal";
                        }
                        else if (LVEF < 30 && LVEF >= 0)
                        {
                            form.LVEFRange = "Severely Abnormal";
                        }
                        break;
                }
            }
            else
            {
                // Clears every computed value so no result row shows a number without a gender.
                form.LVDV = form.LVSV = form.LVEF = form.LVDVBSA = form.LVSVBSA = null;
                form.LVDVRange = form.LVSVRange = form.LVDVBSARange = form.LVSVBSARange = form.LVEFRange = "";
            }
            // Re-renders so the new outputs, labels and warning flags appear.
            StateHasChanged();
        }
        /// <summary>
        /// Returns every flag, highlight and input to its starting state and zeroes the stored BSA,
        /// height, weight and gender. The save is started without being awaited.
        /// </summary>
        public void ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            this.form = new LvLinearEjectionForm
            {
                BsaForm = new BsaForm(),
                BsaValue = null
            };
            BSAInput = false;
            LvedeInput = false;
            LvesvInput = false;
            GenderCode = null;
            BSAHighlightClass = "";
            GenderHightlightClass = "";
            if (UserDetail == null) UserDetail = new UserDetails();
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
        /// Outer layout: the shared header and an EditForm bound to form, whose body comes from
        /// BuildFormContent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Passes the Calculations menu value to MenuTypeState on every render.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-container  mar-bot-130");
            builder.OpenComponent<Header>(3);
            builder.AddAttribute(4, "DbService", db);
            builder.AddAttribute(5, "DbFactory", DbFactory);
            builder.AddAttribute(6, "Title", "LV volumes and ejection fraction");
            builder.AddAttribute(7, "FormulaMainListId", 2);
            builder.CloseComponent();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-content-container");
            builder.OpenComponent<EditForm>(10);
            builder.AddAttribute(11, "Model", form);
            builder.AddAttribute(12, "id", "lv-linear-ejection");
            // The EditContext argument is ignored; the method group BuildFormContent is converted
            // into the RenderFragment returned for it.
            builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
        /// <summary>
        /// Builds, in this order, the BSA row, the gender radios, the two volume rows, the result
        /// rows, the guideline citation, the reference table modal and the BSA calculator modal.
        /// The helpers wrap their output in regions, so the sequence numbers passed here only need
        /// to be unique and stable within this method.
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

            builder.OpenElement(11, "div");
            // The row gets the highlight class when BSA came from stored details.
            builder.AddAttribute(12, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", InputLabelClass);
            builder.AddMarkupContent(15, "<div class=\"label-text\"> BSA</div>");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "input-container");
            // A typed BSA is written into the form, and then StoreBSAValue runs, which clears
            // height and weight.
            RenderNumberInput(builder, 18, form.BsaValue, value => form.BsaValue = value, EventCallback.Factory.Create(this, StoreBSAValue));
            builder.OpenElement(19, "i");
            builder.AddAttribute(20, "class", "input-calc-icon");
            builder.AddAttribute(21, "data-toggle", "modal");
            builder.AddAttribute(22, "data-target", "#calculateBsaModal");
            // Opening the calculator modal first runs ValidateBsaModal, so the Save button matches
            // the current height and weight.
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(24, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(25, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            // Warning rows always render; only their class switches between visible and hidden.
            RenderRangeWarning(builder, 26, BSAInput);

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "row input-row " + GenderHightlightClass + " gender-container-width");
            builder.AddMarkupContent(29, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">Gender*</div>");
            // Codes 1 and 2 here match the cases in CalculateLvEjection's switch.
            RenderGenderOption(builder, 30, "<span class=\"label radio-label\">Male</span>", "rbMale", 1);
            RenderGenderOption(builder, 31, "<span class=\"label radio-label custom-check\">Female</span>", "rbFemale", 2);
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "row input-row");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", InputLabelClass);
            builder.AddMarkupContent(36, "<div class=\"label-text label-white-space\"> LV EDV</div>");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "input-container");
            RenderNumberInput(builder, 39, form.LVEDV, value => form.LVEDV = value, EventCallback.Factory.Create(this, CalculateLvEjection));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(40, VolumeUnitMarkup);
            builder.CloseElement();
            RenderRangeWarning(builder, 41, LvedeInput);

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "row input-row");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", InputLabelClass);
            builder.AddMarkupContent(46, "<div class=\"label-text label-white-space\">  LV ESV</div>");
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "input-container");
            RenderNumberInput(builder, 49, form.LVESV, value => form.LVESV = value, EventCallback.Factory.Create(this, CalculateLvEjection));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, VolumeUnitMarkup);
            builder.CloseElement();
            RenderRangeWarning(builder, 51, LvesvInput);

            // Raw volume rows show while IsHidden is true, meaning there is no usable BSA; the
            // indexed rows below show while it is false. Convert.ToString of a null double? yields
            // an empty string, so a missing value shows as blank.
            RenderResultRow(builder, 52, "LV diastolic volume (mL)", Convert.ToString(form.LVDV), form.LVDVRange, !IsHidden);
            RenderResultRow(builder, 53, "LV systolic volume (mL)", Convert.ToString(form.LVSV), form.LVSVRange, !IsHidden);
            RenderResultRow(builder, 54, "LV diastolic volume/BSA (mL/m<sup>2</sup>)", Convert.ToString(form.LVDVBSA), form.LVDVBSARange, IsHidden);
            RenderResultRow(builder, 55, " LV systolic volume/BSA (mL/m<sup>2</sup>)", Convert.ToString(form.LVSVBSA), form.LVSVBSARange, IsHidden);
            // The EF row is never hidden.
            RenderResultRow(builder, 56, "LV EF (%)", Convert.ToString(form.LVEF), form.LVEFRange, false);

            builder.AddMarkupContent(57, "<div class=\"col-12 p-0 citations-top-border mb-4\"><div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>"
                + "<div>Lang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14. "
                + "<a href=\"https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf</u></a></div></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Modal showing the reference table image for this calculation.
            builder.OpenComponent<ReferenceTableModal>(58);
            builder.AddAttribute(59, "ReferenceImageSource", "Images/ReferenceTables/LV/TableVolumesandEjectionFraction.png");
            builder.CloseComponent();

            // Bootstrap-style modal opened by the calculator icon through its data-target id; it
            // edits the height and weight in form.BsaForm.
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "modal fade modal-custom");
            builder.AddAttribute(62, "id", "calculateBsaModal");
            builder.AddAttribute(63, "tabindex", "-1");
            builder.AddAttribute(64, "role", "dialog");
            builder.AddAttribute(65, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(66, "aria-hidden", "true");
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(69, "role", "document");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "modal-content");
            builder.AddMarkupContent(72, "<div class=\"modal-header\"><h5 class=\"modal-title font-weight-bold\" id=\"exampleModalLabel\">BSA</h5><button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "modal-body");
            RenderModalInputRow(builder, 75, "Height*", "cm", form.BsaForm.Height, value => form.BsaForm.Height = value);
            RenderModalInputRow(builder, 76, "Weight*", "kg", form.BsaForm.Weight, value => form.BsaForm.Weight = value);
            builder.CloseElement();
            builder.OpenElement(77, "div");
            // The footer styling follows IsValidBtn, so the buttons look disabled until both
            // measurements are positive.
            builder.AddAttribute(78, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "modal-reset");
            builder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(82, "<img src=\"Images/iconreset.svg \" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(83, "button");
            builder.AddAttribute(84, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(85, "data-dismiss", "modal");
            // Save is disabled unless IsValidBtn is true; a click closes the modal through
            // data-dismiss and runs CalculateBsa.
            builder.AddAttribute(86, "type", "submit");
            builder.AddAttribute(87, "disabled", !IsValidBtn);
            builder.AddAttribute(88, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(89, "SAVE");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        /// <summary>
        /// Wraps CustomInput. ValueChanged writes the new value into the form through the given
        /// setter, and OnValueInput runs the handler that recalculates or validates.
        /// </summary>
        private void RenderNumberInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> valueChanged, EventCallback onValueInput)
        {
            // The region gives this helper its own sequence space, so its numbers 0 to 5 never
            // clash with the caller's.
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomInput>(0);
            builder.AddAttribute(1, "AdditionalClasses", "");
            builder.AddAttribute(2, "Placeholder", "");
            builder.AddAttribute(3, "OnValueInput", onValueInput);
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, valueChanged));
            builder.CloseComponent();
            builder.CloseRegion();
        }
        /// <summary>
        /// Keeps the warning element in the tree and switches its class between the warning style
        /// and hidden.
        /// </summary>
        private static void RenderRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
            builder.AddContent(2, RangeWarningText);
            builder.CloseElement();
            builder.CloseRegion();
        }
        /// <summary>
        /// Renders one radio button in the shared inlineRadioOptions group. The checked state comes
        /// from GenderCode, so only the button whose code matches is marked.
        /// </summary>
        private void RenderGenderOption(RenderTreeBuilder builder, int sequence, string labelMarkup, string inputId, int code)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-check form-check-inline ");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "custom-radio-btn");
            builder.AddMarkupContent(4, labelMarkup);
            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "type", "radio");
            builder.AddAttribute(7, "id", inputId);
            builder.AddAttribute(8, "name", "inlineRadioOptions");
            builder.AddAttribute(9, "class", "form-check-input ");
            builder.AddAttribute(10, "checked", GenderCode == code);
            // GenderChanged is started without being awaited; it assigns the code again, updates
            // the form, saves and recalculates.
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = code;
                GenderChanged(code);
            }));
            builder.CloseElement();
            builder.AddMarkupContent(12, "<span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
        /// <summary>
        /// Wraps ResultRow in a full-width column and passes the hidden flag through unchanged.
        /// </summary>
        private static void RenderResultRow(RenderTreeBuilder builder, int sequence, string heading, string result, string resultRange, bool isResultRowHidden)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenComponent<ResultRow>(2);
            builder.AddAttribute(3, "Heading", heading);
            builder.AddAttribute(4, "Result", result);
            builder.AddAttribute(5, "ResultRange", resultRange);
            builder.AddAttribute(6, "IsResultRowHidden", isResultRowHidden);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }
        /// <summary>
        /// One height or weight row in the BSA modal. Each input change runs ValidateBsaModal, so
        /// the Save button updates as the user types.
        /// </summary>
        private void RenderModalInputRow(RenderTreeBuilder builder, int sequence, string label, string unit, double? value, Action<double?> valueChanged)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row input-row");
            builder.AddMarkupContent(2, "<div class=\"col-2 mt-2 font-weight-bold\">" + label + "</div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            RenderNumberInput(builder, 5, value, valueChanged, EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.CloseElement();
            builder.AddMarkupContent(6, "<div class=\"col-2 mt-2\">" + unit + "</div>");
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
