/*
 * Blazor page that calculates left-ventricular mass indexed to body surface area (BSA) and
 * relative wall thickness from IVSd, LVIDd, PWTd, BSA and gender, then turns them into range
 * labels and a geometry category and draws them. On start it asks JavaScript whether it runs
 * inside the app host. That answer picks the storage: the injected service in the app, browser
 * IndexedDB elsewhere. It then loads the stored user record into the form and runs the
 * calculation. The main input handlers write the new value into the form, copy the inputs back
 * into the shared UserDetail record, save it and rerun CalculateLinearMethod, which sets the
 * result fields, warning flags and CSS state that BuildRenderTree renders. BSA can be typed in
 * directly or computed from height and weight in a modal, and a reset event from ResetFormService
 * clears both the form and the stored record.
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
    /// The component builds its markup by hand in BuildRenderTree. All handlers share one form
    /// model, one UserDetail record and a set of flag and class strings held in instance state.
    /// </summary>
    [Route("/lv-mass-linear")]
    public class LVMassLinearMethod : ComponentBase
    {
        #region Inject
        /// <summary>
        /// Opens the browser IndexedDB database whenever IsMobile is false, for both loading and
        /// saving the user record.
        /// </summary>
        [Inject] IIndexedDbFactory DbFactory { get; set; }
        /// <summary>
        /// Storage service used in place of IndexedDB when IsMobile is true, that is, when the host
        /// reported itself as the app.
        /// </summary>
        [Inject] IService db { get; set; }
        [Inject] IHelperClass helperClass { get; set; }
        /// <summary>
        /// Each render calls SetMenuType with the calculations menu value and emits its return
        /// value as content.
        /// </summary>
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// Used for the device checks in FindResponsiveness and for the validateNumbers call after
        /// every render.
        /// </summary>
        [Inject] public IJSRuntime jsRuntime { get; set; }
        #endregion
        /// <summary>
        /// Its ResetRequested event is subscribed in OnInitializedAsync and routed to ResetForm.
        /// </summary>
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        /// <summary>
        /// Holds "Desktop" when the isDevice check is false, otherwise whatever string isHttp
        /// returns. It is compared to "app" without regard to case.
        /// </summary>
        public string IsDevice { get; set; }
        /// <summary>
        /// Single persisted record that mirrors the current inputs (height, weight, BSA, gender,
        /// LVIDd). Loading may leave it null, so most writers recreate it before use.
        /// </summary>
        UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// Set to false when the BSA value is positive and to true otherwise, both when the modal
        /// is validated and after a BSA calculation.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// Ends up true only when the host string is "app". Every storage call branches on it, so
        /// it must be settled before the first load or save.
        /// </summary>
        public bool IsMobile { get; set; }

        #region Variables
        /// <summary>
        /// Holds both the user inputs and the computed outputs, and serves as the EditForm model.
        /// ResetAllValues swaps in a new instance, so code should not keep a reference to an older
        /// one.
        /// </summary>
        LvMassLinearMethodForm form = new LvMassLinearMethodForm();
        /// <summary>
        /// Gets "highlight-text" when a stored BSA is loaded, so the row shows that the value came
        /// from storage.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string GenderHightlightClass { get; set; }
        /// <summary>
        /// Gets "highlight-text" when a stored LVIDd above zero is loaded.
        /// </summary>
        public string LviddHightlightClass { get; set; }
        /// <summary>
        /// 1 for male, 2 for female, null when unknown. The calculation runs only when it is
        /// non-null, and it picks which set of thresholds applies.
        /// </summary>
        int? GenderCode = null;
        /// <summary>
        /// Geometry category written into the chart's class list. It is empty,
        /// concentric_remodeling, normal_geometry, concentric_hypertrophy or eccentric_hypertrophy.
        /// </summary>
        public string AlgoState { get; set; }
        /// <summary>
        /// "show" only in the normal-geometry case where the wall-thickness ratio alone would have
        /// pointed to remodeling. Otherwise empty, and it becomes the overlay group's class.
        /// </summary>
        public string OverlayClass { get; set; }
        /// <summary>
        /// Each of these four flags becomes true when its input is non-null and outside that
        /// input's plausible range, and it swaps the warning div from "hidden" to "wronginput".
        /// </summary>
        public bool BSAInput { get; set; }
        public bool IVSDInput { get; set; }
        public bool LVIDInput { get; set; }
        public bool PWTInput { get; set; }
        /// <summary>
        /// True only when the modal's height and weight are both above zero. It enables the modal's
        /// SAVE button and picks the footer styling.
        /// </summary>
        public bool IsValidBtn { get; set; }

        #endregion
        /// <summary>
        /// The order matters: the host check sets IsMobile, which GetUserDetails needs to choose
        /// storage, and the stored values must be in the form before the first calculation reads
        /// them.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Lets another part of the page clear this form through the shared reset service.
            this.ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            // Running the calculation here fills the results straight away when the stored record
            // already holds every input. It also saves the record back from the form.
            await CalculateLinearMethod();
        }

        /// <summary>
        /// firstRender is not checked, so the JavaScript number validation is invoked after every
        /// render, including the ones triggered by each calculation.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }

        public async Task FindResponsiveness()
        {
            // First check: the isDevice script decides whether to ask for a host string at all.
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            if (IsMobile)
            {
                // On a device, the isHttp script returns the host string that is tested against
                // "app" below.
                IsDevice = await jsRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                IsDevice = "Desktop";
            }

            // Overrides the earlier device answer. A mobile browser whose host string is not "app"
            // is treated as non-mobile and uses IndexedDB. For example, "App" gives true and
            // "Desktop" gives false.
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
        /// Loads the stored record and copies each usable value into the form. Zero or missing
        /// height, weight, BSA and LVIDd are left empty instead of being shown as 0.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile == true)
            {
                // In the app host the record comes from the injected service.
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // Elsewhere the IndexedDB database is opened and the first stored record is read.
                // FirstOrDefault leaves UserDetail null when the store is empty, which skips the
                // whole copy block.
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = dbWeb.UserDetail.FirstOrDefault();
                }
            }

            if (UserDetail != null)
            {
                // form.Gender becomes true for any stored text other than exactly "Male",
                // including a null gender.
                form.Gender = UserDetail.Gender != "Male";
                // Only the exact strings "Male" and "Female" give a gender code. Any other text
                // leaves GenderCode null, and the calculation then stays blank until a radio
                // button is chosen.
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

                // Height and weight are copied so the BSA modal opens pre-filled. They do not set
                // a highlight.
                if (UserDetail.Height > 0)
                {
                    form.BsaForm.Height = UserDetail.Height;
                }
                if (UserDetail.Weight > 0)
                {
                    form.BsaForm.Weight = UserDetail.Weight;
                }
                // A stored BSA above zero is used directly as the form's BSA, so
                // CalculateLinearMethod can run without reopening the modal.
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
                if (UserDetail.LVIDd > 0)
                {
                    form.LVIDd = UserDetail.LVIDd;
                    LviddHightlightClass = "highlight-text";
                }
                // Requests a render because the form changed after the initial render may already
                // have happened.
                StateHasChanged();
            }
        }
        /// <summary>
        /// Saves the current UserDetail to whichever store IsMobile selects. Every calculation and
        /// most handlers call it.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile == true)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                // Opens the IndexedDB database for writing the user record.
                using (var dbWeb = await DbFactory.Create<ElleTecDB>())
                {
                    // Clearing before adding keeps the store at one record, which is what the
                    // FirstOrDefault load expects.
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    // Changes to the store are written only by this call.
                    await dbWeb.SaveChanges();
                }
            }
        }
        /// <summary>
        /// Handler for the shared reset event. It clears all values, and ResetAllValues requests
        /// another render itself.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }
        /// <summary>
        /// Runs when BSA is typed directly. It drops any height and weight so the typed BSA stands
        /// on its own, saves, and recalculates.
        /// </summary>
        public async Task StoreBSAValue()
        {
            // The record can be null after an empty load, so it is created before being written.
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                // Zeroing the stored height and weight stops an earlier height and weight pair
                // from being shown as the source of this BSA.
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }
            // Clearing the modal fields matters: CalculateBsa keeps a stored BSA only when both
            // fields are null, and CalculateLinearMethod copies these fields back into the record.
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;

            // Saves first, then recalculates. CalculateLinearMethod saves again with the same BSA.
            await UpdateUserDetail();
            await CalculateLinearMethod();
        }
        /// <summary>
        /// Sets the gender from a radio button: 1 is male, any other code is stored as female. It
        /// saves the choice and reruns the calculation with the matching thresholds.
        /// </summary>
        private async void GenderChanged(int gender)
        {
            // form.Gender becomes true for male here.
            form.Gender = gender == 1;
            GenderCode = gender;
            StateHasChanged();
            if (UserDetail != null)
            {
                if (gender == 1)
                {
                    UserDetail.Gender = "Male";
                }
                else
                {
                    UserDetail.Gender = "Female";
                }
            }
            else
            {
                // Without a loaded record, a new one is created with Id 1 before the gender is
                // stored.
                UserDetail = new UserDetails()
                {
                    Id = 1
                };
                if (gender == 1)
                {
                    UserDetail.Gender = "Male";
                }
                else
                {
                    UserDetail.Gender = "Female";
                }
            }
            // The await happens after the render request above, so the radio state updates before
            // the save and recalculation finish.
            await UpdateUserDetail();
            await CalculateLinearMethod();
        }
        /// <summary>
        /// Runs when the BSA calculator icon is clicked and on each height or weight input in the
        /// modal. It updates the SAVE button state and copies the fields into the record without
        /// saving or recalculating.
        /// </summary>
        private void ValidateBsaModal()
        {
            // Follows the current BSA value, not the modal fields.
            if (form.BsaValue > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }

            double ketHeight = 0;
            double kgWeight = 0;
            // Missing or non-positive height and weight are written into the record as 0. For
            // example, a height of -5 is stored as 0.
            if (form.BsaForm != null)
            {
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    ketHeight = (double)form.BsaForm.Height;
                }
                else
                {
                    ketHeight = 0;
                }
                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    kgWeight = (double)form.BsaForm.Weight;
                }
                else
                {
                    kgWeight = 0;
                }


                // SAVE is enabled only when both fields are positive, for example 170 and 70. A
                // height of 170 with an empty weight keeps it disabled.
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0 && form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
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
            // Creates the record when loading left it null, so the copy below has a target.
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                // Only height and weight are changed in memory here. They are saved on the next
                // UpdateUserDetail call.
                UserDetail.Height = ketHeight;
                UserDetail.Weight = kgWeight;
            }
        }
        /// <summary>
        /// SAVE handler of the BSA modal. It sets the form's BSA, flags implausible values, saves
        /// the record and recalculates.
        /// </summary>
        private async Task CalculateBsa()
        {
            // If a positive BSA is stored and both modal fields are empty, the stored BSA is kept.
            // This is the case after a BSA was typed directly.
            if (UserDetail.BSA > 0 && form.BsaForm.Height == null && form.BsaForm.Weight == null)
            {
                form.BsaValue = UserDetail.BSA;
            }
            else
            {
                // BSA is the square root of height in cm times weight in kg over 3600, rounded to
                // 2 places. For example, 170 × 70 = 11900, divided by 3600 gives 3.3056, whose
                // root rounds to 1.82. If either field is null, BSA becomes null.
                form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null ? (double)Math.Round(Math.Sqrt(((double)form.BsaForm.Height * (double)form.BsaForm.Weight) / 3600), 2) : null;
            }

            if (form.BsaValue > 0)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }
            // Plausible BSA lies from 0.5 to 5 inclusive. A null BSA leaves the previous flag as
            // it was. For example, height 20 and weight 5 give 0.17, which sets the warning.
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
                // Null fields and a null BSA are stored as 0, matching the load code, which treats
                // values of 0 or below as absent.
                UserDetail.Height = form.BsaForm.Height == null ? 0 : (double)form.BsaForm.Height;
                UserDetail.Weight = form.BsaForm.Weight == null ? 0 : (double)form.BsaForm.Weight;
                UserDetail.BSA = form.BsaValue == null ? 0 : (double)form.BsaValue;
            }


            // The record is saved before the recalculation, which saves it again together with
            // LVIDd.
            await UpdateUserDetail();
            await CalculateLinearMethod();
        }
        /// <summary>
        /// RESET handler of the BSA modal. It empties the modal and the form's BSA, and zeroes and
        /// saves the stored BSA, height and weight.
        /// </summary>
        private async Task ResetBsaModal()
        {
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            // Clears the BSA warning because BSA becomes null.
            BSAInput = false;
            form.BsaValue = null;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                // Zeroes are written and saved so a reload does not bring back the cleared BSA.
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                await UpdateUserDetail();
            }
            // With both fields now null, this sets IsValidBtn to false and IsHidden to true,
            // disabling SAVE.
            ValidateBsaModal();
        }


        /// <summary>
        /// Core calculation. It flags implausible inputs, syncs the inputs into the record and
        /// saves it, then derives posterior wall thickness, LV mass per BSA and relative wall
        /// thickness, and picks range labels and a geometry category. Any missing required input
        /// clears the outputs instead.
        /// </summary>
        private async Task CalculateLinearMethod()
        {
            // && binds tighter than ||, so this reads as "within 0.5 to 5, or null". A missing BSA
            // therefore clears the warning instead of raising it.
            if (form.BsaValue >= 0.5 && form.BsaValue <= 5 || form.BsaValue == null)
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }
            // The record is created if it is null, so the writes that follow cannot hit a null
            // reference.
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            // A missing LVIDd is stored as 0, which loading treats as absent.
            UserDetail.LVIDd = form.LVIDd == null ? 0 : (double)form.LVIDd;
            // Both display states are cleared at the start of each run, so a previous result's
            // chart highlight cannot remain when the inputs no longer support it.
            OverlayClass = "";
            AlgoState = "";
            double heightResult = 0;
            double weightResult = 0;
            double bsaResult = 0;
            // The record is non-null at this point. Null form values are stored as 0, and
            // bsaResult is reused below as the divisor.
            if (UserDetail != null)
            {
                if (form.BsaForm.Height != null)
                {
                    heightResult = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null)
                {
                    weightResult = (double)form.BsaForm.Weight;
                }
                if (form.BsaValue != null)
                {
                    bsaResult = (double)form.BsaValue;
                }
                UserDetail.Height = heightResult;
                UserDetail.Weight = weightResult;
                UserDetail.BSA = bsaResult;
                // The record is saved on every calculation, so each keystroke in IVSd, LVIDd or
                // PWTd also saves the record.
                await UpdateUserDetail();
            }
            // IVSd is plausible from 0.1 to 10 cm, LVIDd from 1 to 20 cm and PWTd from 0.1 to 10
            // cm, all inclusive. Null is not flagged.
            if (form.IVSd >= 0.1 && form.IVSd <= 10 || form.IVSd == null)
            {
                IVSDInput = false;
            }
            else if (form.IVSd != null)
            {
                IVSDInput = true;
            }
            if (form.LVIDd >= 1 && form.LVIDd <= 20 || form.LVIDd == null)
            {
                LVIDInput = false;
            }
            else if (form.LVIDd != null)
            {
                LVIDInput = true;
            }
            if (form.PWTd >= 0.1 && form.PWTd <= 10 || form.PWTd == null)
            {
                PWTInput = false;
            }
            else if (form.PWTd != null)
            {
                PWTInput = true;
            }

            // Results are produced only when gender, PWTd, LVIDd, IVSd and BSA are all present.
            // The null-checks inside the block therefore always pass.
            if (GenderCode != null && form.PWTd != null && form.LVIDd != null && form.IVSd != null && form.BsaValue != null)
            {
                // The displayed posterior wall thickness is PWTd rounded to 1 decimal with default
                // midpoint rounding. This rounded value, not PWTd, is used in the mass sum and in
                // RWT.
                form.PWT = form.PWTd != null ? Math.Round((double)form.PWTd, 1) : (double?)null;
                // IVSd and LVIDd are rounded to 2 decimals before they are cubed.
                var ivsd = form.IVSd != null ? Math.Round((double)form.IVSd, 2) : (double?)null;
                var Lvidd = form.LVIDd != null ? Math.Round((double)form.LVIDd, 2) : (double?)null;
                // Total thickness is IVSd + LVIDd + PWT. For example, 1.0 + 4.8 + 1.0 = 6.8.
                double TWT = ivsd != null && Lvidd != null && form.PWTd != null ? (double)(ivsd + Lvidd + form.PWT) : 0;
                double TWTCube = TWT * TWT * TWT;
                double LvidCube = Lvidd != null ? (double)(Lvidd * Lvidd * Lvidd) : 0;
                // Mass is the constant times the difference of the cubes, plus 0.6. For example,
                // 6.8³ = 314.432 and 4.8³ = 110.592, the difference is 203.84, and 0.832 × 203.84
                // + 0.6 ≈ 170.19.
                double lvMass = 0.8320000000000001 * ((double)TWTCube - (double)LvidCube) + 0.6;
                // Mass is divided by BSA. A BSA of 0 or below gives 0, which then falls into the
                // below-normal band and leaves the chart blank. For example, 170.19 / 1.82 ≈
                // 93.51.
                form.LvMassBSA = bsaResult > 0 ? (lvMass / bsaResult) : 0;
                // Rounded to whole units with halves going up, for example 93.51 to 94 and 115.5
                // to 116. The band limits below are integers.
                form.LvMassBSA = (double)(Math.Round((double)form.LvMassBSA, 0, MidpointRounding.AwayFromZero));
                var lvMassBsa = (double)(form.LvMassBSA);
                // RWT = 2 × PWT / LVIDd, rounded to 2 places with halves going up. For example, 2
                // × 1.0 / 4.8 = 0.4167, which gives 0.42 and counts as ≤ 0.42. An LVIDd of 0 gives
                // an infinite ratio, not an exception, because this is double arithmetic.
                var RWT = (ivsd != null && Lvidd != null) ? (double)(Math.Round(2 * (double)form.PWT / (double)Lvidd, 2, MidpointRounding.AwayFromZero)) : (double?)0;
                // Only codes 1 and 2 are assigned anywhere in this class. The default branch
                // leaves the range labels untouched.
                switch (GenderCode)
                {
                    case 1:
                        // Male PWT bands: below 0.6, then 0.6–1.0 normal, then up to 1.3 mild, up
                        // to 1.6 moderate, and above that severe. Upper limits are inclusive, so
                        // 1.0 is normal and 1.3 is mild.
                        if (form.PWT < 0.6) form.PWTRange = "Below Normal Range";
                        else if ((form.PWT >= 0.6) && (form.PWT <= 1.0)) form.PWTRange = "Normal Range";
                        else if ((form.PWT > 1.0 && form.PWT <= 1.3)) form.PWTRange = "Mildly Abnormal";
                        else if ((form.PWT > 1.3 && form.PWT <= 1.6)) form.PWTRange = "Moderately Abnormal";
                        else if (form.PWT > 1.6) form.PWTRange = "Severely Abnormal";
                        // Male mass-index bands: below 49, then 49–115 normal, then up to 131
                        // mild, up to 148 moderate, and above that severe. The worked value 94 is
                        // normal.
                        if (lvMassBsa < 49) form.LvMsaaBSARange = "Below Normal Range";
                        else if ((lvMassBsa >= 49) && (lvMassBsa <= 115)) form.LvMsaaBSARange = "Normal Range";
                        else if ((lvMassBsa > 115) && (lvMassBsa <= 131)) form.LvMsaaBSARange = "Mildly Abnormal";
                        else if ((lvMassBsa > 131) && (lvMassBsa <= 148)) form.LvMsaaBSARange = "Moderately Abnormal";
                        else if (lvMassBsa > 148) form.LvMsaaBSARange = "Severely Abnormal";

                        // A below-normal mass index or PWT leaves the chart blank, even though
                        // both range labels were set above.
                        if (lvMassBsa < 49 || form.PWT < 0.6)
                        {
                            AlgoState = "";
                        }
                        else
                        {
                            // Male geometry uses RWT above 0.42 and a mass index above 115. With a
                            // high RWT and normal mass, the wall thickness decides the outcome:
                            // PWT above 1.0 gives remodeling, otherwise normal geometry.
                            if (RWT > 0.42 && lvMassBsa <= 115 && form.PWT > 1)
                            {
                                AlgoState = "concentric_remodeling";
                            }
                            else if (RWT > 0.42 && lvMassBsa <= 115 && form.PWT <= 1)
                            {
                                // For example, PWT 0.9 and LVIDd 4.0 give RWT 0.45 and fall here.
                                // The overlay then explains that the normal wall thickness
                                // overrides the high ratio.
                                AlgoState = "normal_geometry";
                                OverlayClass = "show";
                            }
                            else if (RWT > 0.42 && lvMassBsa > 115)
                            {
                                // A high RWT with an enlarged mass index gives concentric
                                // hypertrophy.
                                AlgoState = "concentric_hypertrophy";
                            }
                            else if (RWT <= 0.42 && lvMassBsa > 115)
                            {
                                // A low RWT with an enlarged mass index gives eccentric
                                // hypertrophy.
                                AlgoState = "eccentric_hypertrophy";
                            }
                            else if (RWT <= 0.42 && lvMassBsa <= 115)
                            {
                                // The worked example (RWT 0.42, index 94) lands here without the
                                // overlay.
                                AlgoState = "normal_geometry";
                            }
                            else AlgoState = "";
                        }
                        break;
                    // Female path with the same structure as the male one but lower limits.
                    case 2:
                        // Female PWT bands: below 0.6, then 0.6–0.9 normal, then up to 1.2 mild,
                        // up to 1.5 moderate, and above that severe.
                        if (form.PWT < 0.6) form.PWTRange = "Below Normal Range";
                        else if ((form.PWT >= 0.6) && (form.PWT <= 0.9)) form.PWTRange = "Normal Range";
                        else if ((form.PWT > 0.9 && form.PWT <= 1.2)) form.PWTRange = "Mildly Abnormal";
                        else if ((form.PWT > 1.2 && form.PWT <= 1.5)) form.PWTRange = "Moderately Abnormal";
                        else if (form.PWT > 1.5) form.PWTRange = "Severely Abnormal";
                        // Female mass-index bands: below 43, then 43–95 normal, then up to 108
                        // mild, up to 121 moderate, and above that severe.
                        if (lvMassBsa < 43) form.LvMsaaBSARange = "Below Normal Range";
                        else if (lvMassBsa >= 43 && lvMassBsa <= 95) form.LvMsaaBSARange = "Normal Range";
                        else if (lvMassBsa > 95 && lvMassBsa <= 108) form.LvMsaaBSARange = "Mildly Abnormal";
                        else if (lvMassBsa > 108 && lvMassBsa <= 121) form.LvMsaaBSARange = "Moderately Abnormal";
                        else if (lvMassBsa > 121) form.LvMsaaBSARange = "Severely Abnormal";
                        // As in the male path, a below-normal index or PWT leaves the chart blank.
                        if (lvMassBsa < 43 || form.PWT < 0.6)
                        {
                            AlgoState = "";
                        }
                        else
                        {
                            // Female geometry limits are 95 for the mass index and 0.9 for PWT.
                            // Because of the check just above, the index is at least 43 here.
                            if (RWT > 0.42 && lvMassBsa <= 95 && lvMassBsa > 42 && form.PWT > 0.9)
                            {
                                AlgoState = "concentric_remodeling";
                            }
                            else if (RWT > 0.42 && lvMassBsa <= 95 && lvMassBsa > 42 && form.PWT <= 0.9 && form.PWT > 0.5)
                            {
                                // Female counterpart of the overlay case: high RWT, normal mass
                                // and PWT from 0.6 to 0.9.
                                AlgoState = "normal_geometry";
                                OverlayClass = "show";
                            }
                            else if (RWT > 0.42 && lvMassBsa > 95)
                            {
                                AlgoState = "concentric_hypertrophy";
                            }
                            else if (RWT <= 0.42 && lvMassBsa > 95)
                            {
                                AlgoState = "eccentric_hypertrophy";
                            }
                            else if (RWT <= 0.42 && lvMassBsa <= 95 && lvMassBsa > 42)
                            {
                                AlgoState = "normal_geometry";
                            }
                            else AlgoState = "";
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Missing inputs clear both results and both range labels. AlgoState and
                // OverlayClass were already cleared at the start of the run.
                form.PWT = form.LvMassBSA = null;
                form.PWTRange = form.LvMsaaBSARange = "";
            }
            StateHasChanged();
        }

        /// <summary>
        /// Returns the page to an empty state: new form model, cleared warnings, highlights, gender
        /// and chart state, and a stored record with BSA, height, weight, gender and LVIDd wiped.
        /// </summary>
        public void ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            // A new form object replaces the old one, so every result field and range label starts
            // empty along with the inputs.
            form = new LvMassLinearMethodForm()
            {
                BsaForm = new BsaForm(),
                LVIDd = null,
                BsaValue = null,
            };
            BSAInput = false;
            IVSDInput = false;
            LVIDInput = false;
            PWTInput = false;
            BSAHighlightClass = "";
            GenderHightlightClass = "";
            LviddHightlightClass = "";
            // Clearing GenderCode unchecks both radio buttons at the next render and blocks the
            // calculation until a gender is chosen again.
            GenderCode = null;
            form.LVIDd = null;

            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            // Wipes the stored values too, so the next load does not bring back the cleared
            // inputs.
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.Gender = null;
                UserDetail.LVIDd = null;
                // The returned task is not awaited, so the render request below can run before the
                // save finishes.
                UpdateUserDetail();
            }
            AlgoState = "";
            OverlayClass = "";
            StateHasChanged();
        }

        /// <summary>
        /// Builds the page: header, then an EditForm holding the BSA, gender, IVSd, LVIDd and PWTd
        /// inputs, the BSA modal, the geometry chart and two result rows. The second argument of
        /// each builder call is the sequence number Blazor uses to match nodes between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Runs on every render, so the calculations menu stays selected while this page is
            // shown.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-container  mar-bot-80");
            // The header receives both storage handles and the page title. FormulaMainListId is
            // passed as 3.
            builder.OpenComponent<Header>(3);
            builder.AddComponentParameter(4, "DbService", db);
            builder.AddComponentParameter(5, "DbFactory", DbFactory);
            builder.AddComponentParameter(6, "Title", "LV mass by linear method and relative wall thickness");
            builder.AddComponentParameter(7, "FormulaMainListId", 3);
            builder.CloseComponent();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-content-container");
            // The form model is the shared form object. ResetAllValues replaces it and the next
            // render passes the new instance.
            builder.OpenComponent<EditForm>(11);
            builder.AddComponentParameter(12, "Model", form);
            builder.AddComponentParameter(13, "id", "lv-mass-linear-method");
            // The child content is a render fragment that receives the EditContext and writes into
            // its own builder, named content.
            builder.AddComponentParameter(14, "ChildContent", (RenderFragment<EditContext>)(context => content =>
            {
                content.OpenComponent<DataAnnotationsValidator>(15);
                content.CloseComponent();
                content.OpenComponent<ValidationSummary>(17);
                content.CloseComponent();
                content.OpenComponent<DataAnnotationsValidator>(19);
                content.CloseComponent();
                content.OpenElement(21, "div");
                content.AddAttribute(22, "class", "container mb-5");
                content.OpenElement(23, "div");
                content.AddAttribute(24, "class", "row");
                content.OpenElement(25, "div");
                content.AddAttribute(26, "class", "col-12");
                content.OpenElement(27, "div");
                content.AddAttribute(28, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

                // BSA
                content.OpenElement(29, "div");
                // Gets the stored-value highlight when BSA was loaded from the record.
                content.AddAttribute(30, "class", "row input-row " + BSAHighlightClass);
                content.OpenElement(31, "div");
                content.AddAttribute(32, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
                content.AddMarkupContent(33, "<div class=\"label-input\">BSA*</div>\r\n                                    ");
                content.OpenElement(34, "div");
                content.AddAttribute(35, "class", "input-container");
                content.OpenComponent<CustomInput>(36);
                content.AddComponentParameter(37, "AdditionalClasses", "");
                content.AddComponentParameter(38, "Placeholder", "");
                // Typing a BSA value runs StoreBSAValue, which drops the height and weight and
                // recalculates. ValueChanged stores the number in the form.
                content.AddComponentParameter(39, "OnValueInput", EventCallback.Factory.Create(this, StoreBSAValue));
                content.AddComponentParameter(40, "Value", form.BsaValue);
                content.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaValue = value));
                content.CloseComponent();
                // The calculator icon is marked to open the BSA modal by its id. Its click also
                // runs ValidateBsaModal so SAVE starts in the right state.
                content.OpenElement(43, "i");
                content.AddAttribute(44, "class", "input-calc-icon");
                content.AddAttribute(45, "data-toggle", "modal");
                content.AddAttribute(46, "data-target", "#calculateBsaModal");
                content.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
                content.AddMarkupContent(48, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(50, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
                content.CloseElement();
                content.OpenElement(52, "div");
                // The warning text appears only while its flag is set. Otherwise the div gets the
                // "hidden" class.
                content.AddAttribute(53, "class", BSAInput ? "wronginput" : "hidden ");
                content.AddMarkupContent(54, "\r\n                                Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.\r\n                            ");
                content.CloseElement();

                // Gender
                content.OpenElement(56, "div");
                // Gets the highlight when the gender came from the stored record.
                content.AddAttribute(57, "class", "row input-row " + GenderHightlightClass + " gender-container-width");
                content.AddMarkupContent(58, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">\r\n                                    Gender*\r\n                                </div>\r\n                                ");
                content.OpenElement(59, "div");
                content.AddAttribute(60, "class", "form-check form-check-inline ");
                content.OpenElement(61, "label");
                content.AddAttribute(62, "class", "custom-radio-btn");
                content.AddMarkupContent(63, "<span class=\"label radio-label\">Male</span>\r\n                                        ");
                content.OpenElement(64, "input");
                content.AddAttribute(65, "type", "radio");
                content.AddAttribute(66, "id", "rbMale");
                content.AddAttribute(67, "name", "inlineRadioOptions");
                content.AddAttribute(68, "class", "form-check-input ");
                // The checked state follows GenderCode. The shared input name makes the two
                // options mutually exclusive.
                content.AddAttribute(69, "checked", GenderCode == 1);
                // Sets the code right away so the radio state is correct before GenderChanged
                // saves and recalculates. Code 1 means male.
                content.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    GenderCode = 1;
                    GenderChanged(1);
                }));
                content.CloseElement();
                content.AddMarkupContent(71, "\r\n                                        <span class=\"checkmark\"></span>");
                content.CloseElement();
                content.CloseElement();
                content.OpenElement(73, "div");
                content.AddAttribute(74, "class", "form-check form-check-inline ");
                content.OpenElement(75, "label");
                content.AddAttribute(76, "class", "custom-radio-btn");
                content.AddMarkupContent(77, "<span class=\"label radio-label custom-check\">Female</span>\r\n                                        ");
                content.OpenElement(78, "input");
                content.AddAttribute(79, "type", "radio");
                content.AddAttribute(80, "id", "rbFemale");
                content.AddAttribute(81, "name", "inlineRadioOptions");
                content.AddAttribute(82, "class", "form-check-input ");
                // Code 2 selects female, through the same GenderChanged path.
                content.AddAttribute(83, "checked", GenderCode == 2);
                content.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    GenderCode = 2;
                    GenderChanged(2);
                }));
                content.CloseElement();
                content.AddMarkupContent(85, "\r\n                                        <span class=\"checkmark\"></span>");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                // IVSd
                content.OpenElement(87, "div");
                content.AddAttribute(88, "class", "row input-row");
                content.OpenElement(89, "div");
                content.AddAttribute(90, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
                content.AddMarkupContent(91, "<div class=\"label-text\"> IVSd*</div>\r\n                                    ");
                content.OpenElement(92, "div");
                content.AddAttribute(93, "class", "input-container");
                content.OpenComponent<CustomInput>(94);
                content.AddComponentParameter(95, "AdditionalClasses", "");
                content.AddComponentParameter(96, "Placeholder", "");
                // Each IVSd input reruns the full calculation, which reads form.IVSd as stored by
                // the ValueChanged callback.
                content.AddComponentParameter(97, "OnValueInput", EventCallback.Factory.Create(this, CalculateLinearMethod));
                content.AddComponentParameter(98, "Value", form.IVSd);
                content.AddComponentParameter(99, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.IVSd = value));
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(101, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
                content.CloseElement();
                content.OpenElement(103, "div");
                content.AddAttribute(104, "class", IVSDInput ? "wronginput" : "hidden ");
                content.AddMarkupContent(105, "\r\n                                Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.\r\n                            ");
                content.CloseElement();

                // LVIDd
                content.OpenElement(107, "div");
                // Gets the highlight when LVIDd came from the stored record.
                content.AddAttribute(108, "class", "row input-row " + LviddHightlightClass);
                content.OpenElement(109, "div");
                content.AddAttribute(110, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
                content.AddMarkupContent(111, "<div class=\"label-text\"> LVIDd*</div>\r\n                                    ");
                content.OpenElement(112, "div");
                content.AddAttribute(113, "class", "input-container");
                content.OpenComponent<CustomInput>(114);
                content.AddComponentParameter(115, "AdditionalClasses", "");
                content.AddComponentParameter(116, "Placeholder", "");
                // LVIDd input also reruns the calculation, which saves LVIDd into the record.
                content.AddComponentParameter(117, "OnValueInput", EventCallback.Factory.Create(this, CalculateLinearMethod));
                content.AddComponentParameter(118, "Value", form.LVIDd);
                content.AddComponentParameter(119, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.LVIDd = value));
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(121, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
                content.CloseElement();
                content.OpenElement(123, "div");
                content.AddAttribute(124, "class", LVIDInput ? "wronginput" : "hidden ");
                content.AddMarkupContent(125, "\r\n                                Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.\r\n                            ");
                content.CloseElement();

                // PWTd
                content.OpenElement(127, "div");
                content.AddAttribute(128, "class", "row input-row");
                content.OpenElement(129, "div");
                content.AddAttribute(130, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
                content.AddMarkupContent(131, "<div class=\"label-text\">PWTd* </div>\r\n                                    ");
                content.OpenElement(132, "div");
                content.AddAttribute(133, "class", "input-container");
                content.OpenComponent<CustomInput>(134);
                content.AddComponentParameter(135, "AdditionalClasses", "");
                content.AddComponentParameter(136, "Placeholder", "");
                // PWTd input reruns the calculation. The displayed PWT is this value rounded to 1
                // decimal.
                content.AddComponentParameter(137, "OnValueInput", EventCallback.Factory.Create(this, CalculateLinearMethod));
                content.AddComponentParameter(138, "Value", form.PWTd);
                content.AddComponentParameter(139, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.PWTd = value));
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(141, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
                content.CloseElement();
                content.OpenElement(143, "div");
                content.AddAttribute(144, "class", PWTInput ? "wronginput" : "hidden ");
                content.AddMarkupContent(145, "\r\n                                Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.\r\n                            ");
                content.CloseElement();

                // Shows the reference-table image for this calculation.
                content.OpenComponent<ReferenceTableModal>(147);
                content.AddComponentParameter(148, "ReferenceImageSource", "Images/ReferenceTables/LV/LVMassLinearMethodd.png");
                content.CloseComponent();

                // BSA modal
                content.OpenElement(150, "div");
                content.AddAttribute(151, "class", "modal fade modal-custom");
                // This id is the target named by the calculator icon's data-target attribute, so
                // both must stay in step.
                content.AddAttribute(152, "id", "calculateBsaModal");
                content.AddAttribute(153, "tabindex", "-1");
                content.AddAttribute(154, "role", "dialog");
                content.AddAttribute(155, "aria-labelledby", "exampleModalLabel");
                content.AddAttribute(156, "aria-hidden", "true");
                content.OpenElement(157, "div");
                content.AddAttribute(158, "class", "modal-dialog modal-dialog-centered");
                content.AddAttribute(159, "role", "document");
                content.OpenElement(160, "div");
                content.AddAttribute(161, "class", "modal-content");
                content.AddMarkupContent(162, "<div class=\"modal-header\"><h5 class=\"modal-title font-weight-bold\" id=\"exampleModalLabel\">BSA</h5>\r\n                                            <button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>\r\n                                        ");
                content.OpenElement(163, "div");
                content.AddAttribute(164, "class", "modal-body");
                content.OpenElement(165, "div");
                content.AddAttribute(166, "class", "row input-row");
                content.AddMarkupContent(167, "<div class=\"col-2 mt-2 font-weight-bold\">\r\n                                                    Height*\r\n                                                </div>\r\n                                                ");
                content.OpenElement(168, "div");
                content.AddAttribute(169, "class", "col-8");
                content.OpenComponent<CustomInput>(170);
                content.AddComponentParameter(171, "AdditionalClasses", "");
                content.AddComponentParameter(172, "Placeholder", "");
                // Height and weight inputs only revalidate the SAVE button and copy the values
                // into the record. BSA is computed when SAVE is pressed.
                content.AddComponentParameter(173, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
                content.AddComponentParameter(174, "Value", form.BsaForm.Height);
                content.AddComponentParameter(175, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Height = value));
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(177, "<div class=\"col-2 mt-2\">\r\n                                                    cm\r\n                                                </div>");
                content.CloseElement();
                content.OpenElement(179, "div");
                content.AddAttribute(180, "class", "row input-row");
                content.AddMarkupContent(181, "<div class=\"col-2 mt-2 font-weight-bold\">\r\n                                                    Weight*\r\n                                                </div>\r\n                                                ");
                content.OpenElement(182, "div");
                content.AddAttribute(183, "class", "col-8");
                content.OpenComponent<CustomInput>(184);
                content.AddComponentParameter(185, "AdditionalClasses", "");
                content.AddComponentParameter(186, "Placeholder", "");
                content.AddComponentParameter(187, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
                content.AddComponentParameter(188, "Value", form.BsaForm.Weight);
                content.AddComponentParameter(189, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Weight = value));
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(191, "<div class=\"col-2 mt-2\">\r\n                                                    kg\r\n                                                </div>");
                content.CloseElement();
                content.CloseElement();
                content.OpenElement(193, "div");
                // The footer styling switches between enabled and disabled classes according to
                // IsValidBtn.
                content.AddAttribute(194, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
                content.OpenElement(195, "div");
                content.AddAttribute(196, "class", "modal-reset");
                // RESET clears the modal fields, the BSA and the stored values through
                // ResetBsaModal.
                content.AddAttribute(197, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
                content.AddMarkupContent(198, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
                content.CloseElement();
                content.OpenElement(200, "button");
                content.AddAttribute(201, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
                content.AddAttribute(202, "data-dismiss", "modal");
                content.AddAttribute(203, "type", "submit");
                // The button is disabled unless both height and weight are positive.
                content.AddAttribute(204, "disabled", !IsValidBtn);
                // SAVE computes BSA from the modal fields through CalculateBsa. The data-dismiss
                // attribute marks the modal to close.
                content.AddAttribute(205, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
                content.AddContent(206, "SAVE");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                // Geometry chart
                content.OpenElement(208, "div");
                content.AddAttribute(209, "class", "row col-12  text-center linear-method-algo");
                content.OpenElement(210, "div");
                content.AddAttribute(211, "class", "col-12 mt-5");
                content.AddAttribute(212, "id", "linear-method-algo-svg");
                // Geometry chart. Four boxes with ids CR, NG, CH and EH match the four category
                // names, and the axes are labelled by the same limits the calculation uses.
                content.OpenElement(213, "svg");
                content.AddAttribute(214, "xmlns", "http://www.w3.org/2000/svg");
                content.AddAttribute(215, "xmlns:xlink", "http://www.w3.org/1999/xlink");
                content.AddAttribute(216, "width", "280");
                content.AddAttribute(217, "viewBox", "0 0 357 292");
                // AlgoState goes first in the class list. An empty state leaves only lv-mass-svg.
                content.AddAttribute(218, "class", AlgoState + " lv-mass-svg");
                content.AddMarkupContent(219, "<defs><clipPath id=\"clip-LV-3a-SVG-LV-mass-by-linear-method\"><rect width=\"357\" height=\"292\"></rect></clipPath></defs>\r\n                                        ");
                content.OpenElement(220, "g");
                content.AddAttribute(221, "id", "LV-3a-SVG-LV-mass-by-linear-method");
                content.AddAttribute(222, "clip-path", "url(#clip-LV-3a-SVG-LV-mass-by-linear-method)");
                content.AddMarkupContent(223, "<rect width=\"357\" height=\"292\" fill=\"#f7f7f7\"></rect>\r\n                                            ");
                // The top row holds the two categories with RWT above 0.42 (CR and CH), and the
                // bottom row holds the two with RWT at or below 0.42 (NG and EH).
                content.AddMarkupContent(224, "<g id=\"CR\" transform=\"translate(-11 -414)\"><g id=\"cr_box\" transform=\"translate(71 422)\" fill=\"#fff\" stroke=\"#707070\" stroke-width=\"1\"><rect width=\"145\" height=\"112\" stroke=\"none\"></rect>\r\n                                                    <rect x=\"0.5\" y=\"0.5\" width=\"144\" height=\"111\" fill=\"none\"></rect></g>\r\n                                                <text id=\"cr_text\" transform=\"translate(145 474)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-36.068\" y=\"0\">Concentric</tspan><tspan x=\"-39.631\" y=\"20\">Remodeling</tspan></text></g>\r\n                                            ");
                content.AddMarkupContent(225, "<g id=\"NG\" transform=\"translate(-11 -414)\"><g id=\"ng_box\" transform=\"translate(71 533)\" fill=\"#fff\" stroke=\"#707070\" stroke-width=\"1\"><rect width=\"145\" height=\"112\" stroke=\"none\"></rect>\r\n                                                    <rect x=\"0.5\" y=\"0.5\" width=\"144\" height=\"111\" fill=\"none\"></rect></g>\r\n                                                <text id=\"ng_text\" transform=\"translate(145 585)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-24.635\" y=\"0\">Normal</tspan><tspan x=\"-32.443\" y=\"20\">Geometry</tspan></text></g>\r\n                                            ");
                content.AddMarkupContent(226, "<g id=\"CH\" transform=\"translate(-11 -414)\"><g id=\"ch_box\" transform=\"translate(215 422)\" fill=\"#fff\" stroke=\"#707070\" stroke-width=\"1\"><rect width=\"145\" height=\"112\" stroke=\"none\"></rect>\r\n                                                    <rect x=\"0.5\" y=\"0.5\" width=\"144\" height=\"111\" fill=\"none\"></rect></g>\r\n                                                <text id=\"ch_text\" transform=\"translate(289 474)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-36.068\" y=\"0\">Concentric</tspan><tspan x=\"-40.876\" y=\"20\">Hypertrophy</tspan></text></g>\r\n                                            ");
                content.AddMarkupContent(227, "<g id=\"EH\" transform=\"translate(-11 -414)\"><g id=\"eh_box\" transform=\"translate(215 533)\" fill=\"#fff\" stroke=\"#707070\" stroke-width=\"1\"><rect width=\"145\" height=\"112\" stroke=\"none\"></rect>\r\n                                                    <rect x=\"0.5\" y=\"0.5\" width=\"144\" height=\"111\" fill=\"none\"></rect></g>\r\n                                                <text id=\"eh_text\" transform=\"translate(289 585)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"-30.89\" y=\"0\">Eccentric</tspan><tspan x=\"-40.876\" y=\"20\">Hypertrophy</tspan></text></g>\r\n                                            ");
                content.AddMarkupContent(228, "<g id=\"L-AXIS\"><text id=\"l-axis_04202\" transform=\"translate(51 196) rotate(-90)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"0\" y=\"0\">≤ 0.42</tspan></text>\r\n                                                <text id=\"l-axis_04201\" transform=\"translate(51 85) rotate(-90)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"0\" y=\"0\">&gt; 0.42</tspan></text>\r\n                                                <line id=\"l-axis_line02\" x1=\"28.5\" transform=\"translate(31.5 119.5)\" fill=\"none\" stroke=\"#707070\" stroke-width=\"1\"></line>\r\n                                                <line id=\"l-axis_line01\" x2=\"223\" transform=\"translate(31 9) rotate(90)\" fill=\"none\" stroke=\"#707070\" stroke-width=\"1\"></line>\r\n                                                <text id=\"l-axis_axis-label\" transform=\"translate(20 198) rotate(-90)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Medium, Roboto\" font-weight=\"500\"><tspan x=\"0\" y=\"0\">Relative Wall Thickness</tspan></text></g>\r\n                                            ");
                // The axis labels show 95 for female and 115 for male, the same mass-index limits
                // that split normal from enlarged mass in CalculateLinearMethod.
                content.AddMarkupContent(229, "<g id=\"BOT-AXIS\"><text id=\"bot-axis_95F02\" transform=\"translate(68 250)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"0\" y=\"0\">≤ 95 (F)</tspan></text>\r\n                                                <text id=\"bot-axis_115M02\" transform=\"translate(127 250)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"0\" y=\"0\">≤ 115 (M)</tspan></text>\r\n                                                <text id=\"bot-axis_95F01\" transform=\"translate(217 250)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"0\" y=\"0\">&gt; 95 (F)</tspan></text>\r\n                                                <text id=\"bot-axis_115M01\" transform=\"translate(276 250)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Regular, Roboto\"><tspan x=\"0\" y=\"0\">&gt; 115 (M)</tspan></text>\r\n                                                <line id=\"bot-axis_line01\" x1=\"28.5\" transform=\"translate(204.5 259.5) rotate(-90)\" fill=\"none\" stroke=\"#707070\" stroke-width=\"1\"></line>\r\n                                                <line id=\"bot-axis_line01-2\" data-name=\"bot-axis_line01\" y2=\"287\" transform=\"translate(61 260) rotate(-90)\" fill=\"none\" stroke=\"#707070\" stroke-width=\"1\"></line>\r\n                                                <text id=\"bot-axis-label\" transform=\"translate(83 282)\" fill=\"#4a4a4a\" font-size=\"15\" font-family=\"Roboto-Medium, Roboto\" font-weight=\"500\"><tspan x=\"0\" y=\"0\">Left Ventricular Mass Index (gm/m</tspan><tspan y=\"0\" font-size=\"8.75\" baseline-shift=\"4.999500156940817\">2</tspan><tspan y=\"0\">)</tspan></text></g>\r\n                                            ");
                content.OpenElement(230, "g");
                content.AddAttribute(231, "xmlns", "http://www.w3.org/2000/svg");
                content.AddAttribute(232, "id", "msg-overlay");
                content.AddAttribute(233, "transform", "translate(-13 -396)");
                // OverlayClass is "show" only in the normal-geometry case reached with a high RWT.
                // The group's text states that normal geometry came from normal wall thickness.
                content.AddAttribute(234, "class", OverlayClass);
                content.AddMarkupContent(235, "<g id=\"msg-overlay_box\" transform=\"translate(97 491)\" fill=\"#fff\" stroke=\"#750809\" stroke-width=\"2\"><rect width=\"242\" height=\"52\" stroke=\"none\"></rect>\r\n                                                    <rect x=\"1\" y=\"1\" width=\"240\" height=\"50\" fill=\"none\"></rect></g>\r\n                                                ");
                content.AddMarkupContent(236, "<text id=\"msg-overlay_text\" transform=\"translate(218 513)\" fill=\"#750809\" font-size=\"15\" font-family=\"Roboto-Medium, Roboto\" font-weight=\"500\"><tspan x=\"-113.712\" y=\"0\">Output is normal geometry based </tspan><tspan x=\"-83.434\" y=\"20\">on normal wall thickness</tspan></text>");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                // Results
                content.OpenElement(238, "div");
                content.AddAttribute(239, "class", "col-12");
                content.OpenComponent<ResultRow>(240);
                content.AddComponentParameter(241, "Heading", "Posterior wall thickness (cm)");
                // Convert.ToString turns a null PWT into an empty string, so the result row shows
                // nothing until every input is present.
                content.AddComponentParameter(242, "Result", Convert.ToString(form.PWT));
                content.AddComponentParameter(243, "ResultRange", form.PWTRange);
                content.AddComponentParameter(244, "IsResultRowHidden", false);
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(246, "div");
                content.AddAttribute(247, "class", "col-12");
                content.OpenComponent<ResultRow>(248);
                content.AddComponentParameter(249, "Heading", "LV mass/BSA (g/m<sup>2</sup>)");
                // Shows the mass index rounded to whole units, or an empty string while inputs are
                // missing.
                content.AddComponentParameter(250, "Result", Convert.ToString(form.LvMassBSA));
                content.AddComponentParameter(251, "ResultRange", form.LvMsaaBSARange);
                content.AddComponentParameter(252, "IsResultRowHidden", false);
                content.CloseComponent();
                content.CloseElement();
                // Static guideline reference block shown below the results.
                content.AddMarkupContent(254, "<div class=\"col-12 p-0 citations-top-border mb-4\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n                                    GUIDELINE REFERENCE:\r\n                                </div>\r\n                                <div>\r\n                                    Lang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14.\r\n                                    <a href=\"https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf </u></a></div></div>");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }));
            // Closes the EditForm, then the content container and the top container, in the
            // reverse order of opening.
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
