/*
 * Renders a Blazor calculator page that takes body surface area (BSA), gender and four aortic root
 * diameters in centimetres. It divides each diameter by BSA and labels the result "Normal Range"
 * or "Dilated" against a gender-specific cut-off. Every field's input callback ends in
 * CalculateDiagnosis, which recomputes the range warnings, indexed values and labels into the
 * shared form object that the render methods read. Height, weight, BSA and gender live in one
 * UserDetails record that is written back after most changes, through IService on the app and
 * IndexedDB in the browser, and read again at start-up to prefill the page. FindResponsiveness
 * must run before any load or save, because IsMobile chooses the storage path.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using SharedPages.Models;
using SharedPages.Data.Interface;
using SharedPages.Data;
using SharedPages.Shared;
using IndexedDB.Blazor;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.Aorta
{
    [Route("/aorta-root-dimensions-multiple-levels")]
    public class AorticRootDimensionsAtMultipleLevels : ComponentBase
    {
        /// <summary>
        /// Text for every out-of-range warning. AddRangeWarning puts it in the DOM on every render
        /// and only switches the class between visible and hidden.
        /// </summary>
        private const string RangeWarningText = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";
        /// <summary>
        /// Column classes shared by the BSA row and each AddMeasurementRow, so labels and inputs
        /// line up across rows.
        /// </summary>
        private const string InputColumnClass = "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container";
        /// <summary>
        /// Unit cell reused by AddMeasurementRow for the annulus, sinus and ST junction rows. The
        /// proximal aorta row writes its own cell with a different class order.
        /// </summary>
        private const string CentimetreUnitMarkup = "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>";

        /// <summary>
        /// Its SetMenuType result is the first content BuildRenderTree adds, and it is called on
        /// every render.
        /// </summary>
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }

        [Inject]
        private SharedPages.Interface.IHelperClass _helperClass { get; set; }
        [Inject]
        public IJSRuntime JsRuntime { get; set; }
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        /// <summary>
        /// Used for loads and saves when IsMobile is true. It is also passed to Header.
        /// </summary>
        [Inject]
        private IService DbService { get; set; }
        /// <summary>
        /// Opens the browser IndexedDB store when IsMobile is false. It is also passed to Header.
        /// </summary>
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }
        /// <summary>
        /// Set once in OnInitializedAsync: an empty string on the app, "_blank" everywhere else.
        /// </summary>
        public string checkDevice { get; set; }

        /// <summary>
        /// The order matters. Device detection comes first because IsMobile picks the store
        /// GetUserDetails reads. Stored values then prefill form, and CalculateDiagnosis runs last
        /// so results for restored values appear before any input.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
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
        /// Calls the script function "validateNumbers" after every render, first or later. The call
        /// is not awaited, so rendering does not wait for it.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            JsRuntime.InvokeVoidAsync("validateNumbers");

        }
        /// <summary>
        /// True when there is no positive BSA. ValidateBsaModal, CalculateBsa, CalculateDiagnosis
        /// and ResetAllValues recompute it.
        /// </summary>
        public bool IsHidden { get; set; } = true;

        /// <summary>
        /// The single persisted record. GetUserDetails can replace it with null when the store is
        /// empty, which is why the methods below recreate it whenever it is null.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// Null until a gender is loaded or clicked. CalculateDiagnosis classifies only when it is
        /// set, and the radio buttons take their checked state from it.
        /// </summary>
        private int? GenderCode;

        /// <summary>
        /// Loads the saved record from the store that IsMobile selects and copies its usable values
        /// into form and the highlight classes.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await DbService.GetUserDetailsAsync();

            }
            else
            {
                // The open call here names database "ElleTecDB" version 2, while UpdateUserDetail
                // opens it without arguments; both are expected to reach the same store.
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    // FirstOrDefault gives null on an empty store; nothing below runs then, and
                    // form keeps its defaults.
                    UserDetail = dbWeb.UserDetail.FirstOrDefault();
                }
            }

            if (UserDetail != null)
            {
                // Here the flag is true for any stored value other than "Male", including null.
                // CalculateDiagnosis keys off GenderCode, not form.Gender.
                form.Gender = UserDetail.Gender != "Male";
                // Only the exact strings "Male" and "Female" map to a code and a highlighted row.
                // Any other value leaves gender unset, so no results show until a radio is
                // clicked.
                if (UserDetail.Gender == "Male")
                {
                    GenderCode = (int)GenderCodeEnum.Male;
                    GenderHightlightClass = "Gender-highlight";
                }
                else if (UserDetail.Gender == "Female")
                {
                    GenderCode = (int)GenderCodeEnum.Female;
                    GenderHightlightClass = "Gender-highlight";
                }
                else
                {
                    GenderCode = null;
                }

                // In the stored record, zero stands for "not entered", so only positive values are
                // copied. Otherwise the form fields stay null, which CalculateBsa and
                // ValidateBsaModal treat as missing.
                if (UserDetail.Height > 0)
                {
                    form.BsaForm.Height = UserDetail.Height;
                }
                if (UserDetail.Weight > 0)
                {
                    form.BsaForm.Weight = UserDetail.Weight;
                }
                // A stored BSA prefills the BSA input and highlights its row.
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
            }
        }

        /// <summary>
        /// Saves UserDetail to the store that IsMobile selects. Callers fill the record before
        /// calling.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await DbService.UpdateUserDetailsAsync(UserDetail);

            }
            else
            {
                using (var dbWeb = await DbFactory.Create<ElleTecDB>())
                {
                    // Clearing before adding keeps one row in the store, and that row is what
                    // FirstOrDefault returns on the next load.
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }
        }
        /// <summary>
        /// Extra CSS classes for the BSA and gender rows. They are set only when GetUserDetails
        /// prefills from storage and are emptied by ResetAllValues.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string GenderHightlightClass { get; set; }


        /// <summary>
        /// Final value comes from FindResponsiveness. It is true only when the device check passes
        /// and "isHttp" answers "app" in any letter case.
        /// </summary>
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        /// <summary>
        /// Range flags: each is true when its value is present and outside the accepted range, and
        /// each drives one AddRangeWarning in BuildFormContent.
        /// </summary>
        public bool BSAInput { get; set; }
        public bool AnnulusInput { get; set; }
        public bool ValsalvaInput { get; set; }
        public bool StJunctioninput { get; set; }
        public bool ProximalInput { get; set; }
        /// <summary>
        /// State shared by the whole page. Input lambdas write here, CalculateDiagnosis and
        /// CalculateBsa write results here, and the render methods read it. ResetAllValues replaces
        /// it whole.
        /// </summary>
        private AorticRootDimensionsAtMultipleLevelsForm form = new AorticRootDimensionsAtMultipleLevelsForm();

        /// <summary>
        /// Cases: a desktop result from "isDevice" skips the second call, so IsDevice is "Desktop"
        /// and IsMobile is false. A device that reports "App" lowercases to "app" and gives true. A
        /// device that reports any other string gives false.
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
        /// Handler for ResetFormService.ResetRequested. ResetAllValues is not awaited. It replaces
        /// form and gender before its first await, and clears the flags and highlights after the
        /// save, then renders again.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }


        /// <summary>
        /// Runs when the calculator icon is clicked and on each height or weight input in the
        /// modal. SAVE is enabled only when both values are present and positive; for example,
        /// height 170 with weight null gives false. The values go into UserDetail in memory only (0
        /// when missing) and are not saved here.
        /// </summary>
        private void ValidateBsaModal()
        {
            IsHidden = !(form.BsaValue > 0);

            double height = 0;
            double weight = 0;
            if (form.BsaForm != null)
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
                // This chain gives IsValidBtn = Height > 0 && Weight > 0, with null counting as
                // false at each level.
                if (form.BsaForm.Height != null)
                {
                    if (form.BsaForm.Height > 0)
                    {
                        if (form.BsaForm.Weight != null)
                        {
                            if (form.BsaForm.Weight > 0)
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
            else
            {
                IsValidBtn = false;
            }
            // Recreated because an empty store can leave UserDetail null after GetUserDetails.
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
        /// Input callback for a BSA typed straight into the field. A typed value replaces any
        /// height and weight basis, so both are zeroed in the record and nulled in the modal before
        /// the save and recompute.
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

            // With both modal fields null, a later CalculateBsa reuses the stored BSA instead of
            // computing one.
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            await UpdateUserDetail();
            await CalculateDiagnosis();
        }
        /// <summary>
        /// Radio handler. form.Gender is true for male here. StateHasChanged runs before the save,
        /// so the radio and row update without waiting for storage. A record with Id 1 is created
        /// when none was loaded.
        /// </summary>
        private async void GenderChanged(int gender)
        {

            form.Gender = gender == (int)GenderCodeEnum.Male;
            GenderCode = gender;
            StateHasChanged();
            if (UserDetail != null)
            {
                UserDetail.Gender = gender == (int)GenderCodeEnum.Male ? "Male" : "Female";
            }
            else
            {
                // Only gender is set on this new record. Height, weight and BSA keep the type's
                // defaults until CalculateDiagnosis fills them from form.
                UserDetail = new UserDetails() { Id = 1, Gender = gender == (int)GenderCodeEnum.Male ? "Male" : "Female" };
            }

            await UpdateUserDetail();
            await CalculateDiagnosis();
        }

        /// <summary>
        /// Handler for the modal SAVE button. Example: height 170 cm and weight 70 kg give 170 × 70
        /// / 3600 = 3.3056, whose square root 1.818 rounds to 1.82. A stored positive BSA is reused
        /// when both modal fields are empty. If only one field is empty, BSA becomes null.
        /// </summary>
        private async Task CalculateBsa()
        {
            if (UserDetail.BSA > 0 && form.BsaForm.Height == null && form.BsaForm.Weight == null)
            {
                form.BsaValue = UserDetail.BSA;
            }
            else
            {
                form.BsaValue = (form.BsaForm.Height == null || form.BsaForm.Weight == null) ? null : Math.Round(Math.Sqrt((double)(form.BsaForm.Height * form.BsaForm.Weight) / 3600), 2);

            }
            // Visibility here uses the 0.5–3 window, while CalculateDiagnosis, called at the end,
            // sets IsHidden again from BSA > 0 alone.
            IsHidden = !(form.BsaValue >= 0.5 && form.BsaValue <= 3);

            // The warning here uses 0.5–3, but CalculateDiagnosis then recomputes BSAInput with
            // 0.5–5, and that later value is what renders. For example, 3.5 is true here and false
            // after the recompute.
            if (form.BsaValue == null || (form.BsaValue >= 0.5 && form.BsaValue <= 3))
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
                // A missing height or weight is saved as 0, which matches the zero-means-absent
                // rule in GetUserDetails.
                UserDetail.Height = form.BsaForm.Height.GetValueOrDefault();
                UserDetail.Weight = form.BsaForm.Weight.GetValueOrDefault();
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();

            }
            await UpdateUserDetail();
            await CalculateDiagnosis();

        }

        /// <summary>
        /// Modal RESET handler. It clears the modal and the stored BSA basis and blanks all
        /// results. ValidateBsaModal then turns SAVE off, and CalculateDiagnosis, seeing a null
        /// BSA, takes its else branch.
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
            // Results are blanked here as well, so they stay empty even if the later recompute is
            // skipped or changes.
            form.AnnulusRange = form.SinusesOfValsalvaRange = form.SinotubularJunctionRange = form.ProximalAscendingAortaRange = "";
            form.AnnulusByBsa = form.SinusesOfValsalvaByBsa = form.SinotubularJunctionByBsa = form.ProximalAscendingAortaByBsa = null;
            ValidateBsaModal();
            await CalculateDiagnosis();
        }

        /// <summary>
        /// Central recompute. It runs at start-up, on every diameter input and after each BSA or
        /// gender change. In order, it sets the BSA warning, saves the BSA basis, sets the four
        /// diameter warnings, and then computes the indexed values and labels.
        /// </summary>
        private async Task CalculateDiagnosis()
        {

            IsHidden = !(form.BsaValue > 0);

            double height = 0;
            double weight = 0;
            double bsa = 0;

            // The BSA warning window is 0.5–5 m², inclusive. An empty BSA never warns.
            if (form.BsaValue == null || (form.BsaValue >= 0.5 && form.BsaValue <= 5))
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
            // Saves on every call, diameter edits included, taking height, weight and BSA from the
            // current form, with nulls stored as 0.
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

            // Each diameter warns outside 1–10 cm, inclusive; for example, 0.8 or 12 warns and an
            // empty field does not. These warnings do not depend on gender or BSA.
            if (form.Annulus == null || (form.Annulus >= 1 && form.Annulus <= 10))
            {
                AnnulusInput = false;
            }
            else if (form.Annulus != null)
            {
                AnnulusInput = true;
            }

            if (form.SinusesOfValsalva == null || (form.SinusesOfValsalva >= 1 && form.SinusesOfValsalva <= 10))
            {
                ValsalvaInput = false;
            }
            else if (form.SinusesOfValsalva != null)
            {
                ValsalvaInput = true;
            }

            if (form.SinotubularJunction == null || (form.SinotubularJunction >= 1 && form.SinotubularJunction <= 10))
            {
                StJunctioninput = false;
            }
            else if (form.SinotubularJunction != null)
            {
                StJunctioninput = true;
            }

            if (form.ProximalAscendingAorta == null || (form.ProximalAscendingAorta >= 1 && form.ProximalAscendingAorta <= 10))
            {
                ProximalInput = false;
            }
            else if (form.ProximalAscendingAorta != null)
            {
                ProximalInput = true;
            }

            // Results need a gender and a positive BSA. The BSA check also means bsa, copied from
            // form.BsaValue above, is non-zero for the divisions below.
            if (GenderCode != null && form.BsaValue > 0)
            {
                bool AnnulusHasValue = form.Annulus.HasValue;
                bool SinusesHasValue = form.SinusesOfValsalva.HasValue;
                bool ShunctionHasValue = form.SinotubularJunction.HasValue;
                bool ProximalHasValue = form.ProximalAscendingAorta.HasValue;

                double annulus = 0;
                double SinusesOfValsalva = 0;
                double SinotubularJunction = 0;
                double ProximalAscendingAorta = 0;

                
                // Indexed value is the diameter divided by BSA, rounded to one decimal with
                // midpoints going away from zero. Example: 2.5 cm / 1.82 = 1.374, which becomes
                // 1.4.
                if (AnnulusHasValue)
                {
                    annulus = Math.Round((double)form.Annulus / bsa, 1, MidpointRounding.AwayFromZero);
                    form.AnnulusByBsa = annulus;
                   
                }
                if (SinusesHasValue)
                {
                    SinusesOfValsalva = Math.Round((double)form.SinusesOfValsalva / bsa, 1, MidpointRounding.AwayFromZero);
                    form.SinusesOfValsalvaByBsa = SinusesOfValsalva;
                 
                }
                if (ShunctionHasValue)
                {
                    SinotubularJunction = Math.Round((double)form.SinotubularJunction / bsa, 1, MidpointRounding.AwayFromZero);
                    form.SinotubularJunctionByBsa = SinotubularJunction;
                  
                }
                if (ProximalHasValue)
                {
                    ProximalAscendingAorta = Math.Round((double)form.ProximalAscendingAorta / bsa, 1, MidpointRounding.AwayFromZero);
                    form.ProximalAscendingAortaByBsa = ProximalAscendingAorta;
                }
                
                // Labels are blanked before the switch. A gender code that matches neither case
                // leaves them empty, while the indexed values computed above remain.
                form.AnnulusRange = form.SinusesOfValsalvaRange = form.SinotubularJunctionRange = form.ProximalAscendingAortaRange = "";
                switch ((int)GenderCode)
                {
                    // Male cut-offs in cm/m², at or below which the value is normal: annulus 1.5,
                    // sinuses 2.1, ST junction 1.9, proximal aorta 1.9. The comparison uses the
                    // rounded value: 3.95 cm / 1.82 = 2.170 rounds to 2.2, which is dilated for a
                    // male.
                    case (int)GenderCodeEnum.Male:

                        if (AnnulusHasValue)
                        {
                            if (annulus <= (double)1.5)
                            {
                                form.AnnulusRange = "Normal Range";
                            }
                            else
                            {
                                form.AnnulusRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.AnnulusRange = "";
                            form.AnnulusByBsa = null;
                        }
                        if (SinusesHasValue)
                        {
                            if (SinusesOfValsalva <= (double)2.1)
                            {
                                form.SinusesOfValsalvaRange = "Normal Range";
                            }
                            else
                            {
                                form.SinusesOfValsalvaRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.SinusesOfValsalvaRange = "";
                            form.SinusesOfValsalvaByBsa = null;
                        }
                        if (ShunctionHasValue)
                        {
                            if (SinotubularJunction <= (double)1.9)
                            {
                                form.SinotubularJunctionRange = "Normal Range";
                            }
                            else
                            {
                                form.SinotubularJunctionRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.SinotubularJunctionRange = "";
                            form.SinotubularJunctionByBsa = null;
                        }

                        if (ProximalHasValue)
                        {
                            if (ProximalAscendingAorta <= (double)1.9)
                            {
                                form.ProximalAscendingAortaRange = "Normal Range";
                            }
                            else
                            {
                                form.ProximalAscendingAortaRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.ProximalAscendingAortaRange = "";
                            form.ProximalAscendingAortaByBsa = null;
                        }
                       
                        break;

                    // Female cut-offs in cm/m²: annulus 1.5, sinuses 2.2, ST junction 1.9,
                    // proximal aorta 2.2. The same 3.95 cm sinus at BSA 1.82 gives 2.2, which is
                    // normal here.
                    case (int)GenderCodeEnum.Female:

                        if (AnnulusHasValue)
                        {
                            if (annulus <= (double)1.5)
                            {
                                form.AnnulusRange = "Normal Range";
                            }
                            else
                            {
                                form.AnnulusRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.AnnulusRange = "";
                            form.AnnulusByBsa = null;
                        }
                        if (SinusesHasValue)
                        {
                            if (SinusesOfValsalva <= (double)2.2)
                            {
                                form.SinusesOfValsalvaRange = "Normal Range";
                            }
                            else
                            {
                                form.SinusesOfValsalvaRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.SinusesOfValsalvaRange = "";
                            form.SinusesOfValsalvaByBsa = null;

                        }
                        if (ShunctionHasValue)
                        {
                            if (SinotubularJunction <= (double)1.9)
                            {
                                form.SinotubularJunctionRange = "Normal Range";
                            }
                            else
                            {
                                form.SinotubularJunctionRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.SinotubularJunctionRange = "";
                            form.SinotubularJunctionByBsa = null;
                        }

                        if (ProximalHasValue)
                        {
                            if (ProximalAscendingAorta <= (double)2.2)
                            {
                                form.ProximalAscendingAortaRange = "Normal Range";
                            }
                            else
                            {
                                form.ProximalAscendingAortaRange = "Dilated";
                            }
                        }
                        else
                        {
                            form.ProximalAscendingAortaRange = "";
                            form.ProximalAscendingAortaByBsa = null;
                        }
                       
                        break;
                    default:

                        break;
                }


            }
            else
            {
                // Without a gender or a positive BSA, every result is blanked, even when diameters
                // are entered.
                form.AnnulusRange = form.SinusesOfValsalvaRange = form.SinotubularJunctionRange = form.ProximalAscendingAortaRange = "";
                form.AnnulusByBsa = form.SinusesOfValsalvaByBsa = form.SinotubularJunctionByBsa = form.ProximalAscendingAortaByBsa = null;
            }

            StateHasChanged();
        }
        /// <summary>
        /// Drives the modal SAVE button, which is styled as active and enabled only when this is
        /// true. ValidateBsaModal sets it, and ResetAllValues clears it.
        /// </summary>
        public bool IsValidBtn { get; set; }

        /// <summary>
        /// Full page reset. The new form is built with a fresh BsaForm because the modal rows and
        /// the BSA methods read form.BsaForm's fields directly. The emptied record, with gender
        /// null, is saved so a reload starts blank too.
        /// </summary>
        public async Task ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            form = new AorticRootDimensionsAtMultipleLevelsForm { BsaForm = new BsaForm(), BsaValue = null };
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
                await UpdateUserDetail();
            }

            AnnulusInput = false;
            BSAInput = false;
            ProximalInput = false;
            ValsalvaInput = false;
            StJunctioninput = false;
            BSAHighlightClass = "";
            GenderHightlightClass = "";
            StateHasChanged();
        }

        /// <summary>
        /// Page shell. Sequence numbers 0–15 are used here and continue from 16 in
        /// BuildFormContent. Blazor's diff matches frames by these numbers, so each must stay fixed
        /// and unique within the component.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.AddMarkupContent(1, "\r\n\r\n\r\n\r\n");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", " mar-bot-80");
            builder.OpenComponent<Header>(4);
            builder.AddComponentParameter(5, "DbService", DbService);
            builder.AddComponentParameter(6, "DbFactory", DbFactory);
            builder.AddComponentParameter(7, "Title", "Aortic root dimensions at multiple levels based on gender and indexed for BSA");
            builder.AddComponentParameter(8, "FormulaMainListId", 12);
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\r\n\r\n    ");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "page-content-container");
            builder.OpenComponent<EditForm>(12);
            builder.AddComponentParameter(13, "Model", form);
            builder.AddComponentParameter(14, "id", "ard-multiple-levels");
            // The EditContext argument is ignored, and the content comes from BuildFormContent.
            // Because form is the Model, replacing it in ResetAllValues hands EditForm a new model
            // on the next render.
            builder.AddAttribute(15, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Helpers take a base sequence number and use fixed offsets from it, so each caller leaves
        /// a gap equal to the helper's span: AddNumberInput 6 (37 to 43), AddRangeWarning 3,
        /// AddGenderOption 13, AddMeasurementRow 15, AddBsaModalRow 13, AddResultRow 7. Adding
        /// frames to a helper means shifting every later number.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(16);
            builder.CloseComponent();
            builder.AddMarkupContent(17, "\r\n            ");
            builder.OpenComponent<ValidationSummary>(18);
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\r\n            ");
            builder.OpenComponent<DataAnnotationsValidator>(20);
            builder.CloseComponent();
            builder.AddMarkupContent(21, "\r\n            ");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "container mar-bot-80");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "row");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "col-12");
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", InputColumnClass);
            builder.AddMarkupContent(34, "<div class=\"label-text\">  BSA*</div>\r\n                                    ");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "input-container");
            // Typing a BSA runs StoreBSAValue, which drops any height and weight basis.
            AddNumberInput(builder, 37, form.BsaValue, value => form.BsaValue = value, EventCallback.Factory.Create(this, StoreBSAValue));
            builder.AddMarkupContent(43, "\r\n\r\n                                        ");
            // The icon opens the modal whose id matches data-target below. Its onclick runs
            // ValidateBsaModal, so the SAVE state reflects the current modal values when the modal
            // opens.
            builder.OpenElement(44, "i");
            builder.AddAttribute(45, "class", "input-calc-icon");
            builder.AddAttribute(46, "data-toggle", "modal");
            builder.AddAttribute(47, "data-target", "#calculateBsaModal");
            builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(49, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, "\r\n\r\n                                ");
            builder.AddMarkupContent(51, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n                            ");
            AddRangeWarning(builder, 53, BSAInput);
            builder.AddMarkupContent(56, "\r\n\r\n                            ");

            builder.OpenElement(57, "div");
            // Both radios share one name, so the browser keeps only one selected. Each radio's
            // checked state comes from GenderCode.
            builder.AddAttribute(58, "class", "row input-row " + GenderHightlightClass);
            builder.AddMarkupContent(59, "<div class=\"col-3  col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">\r\n                                    Gender*\r\n                                </div>\r\n                                ");
            AddGenderOption(builder, 60, "<span class=\"label radio-label\">Male</span>\r\n                                        ", "rbMale", (int)GenderCodeEnum.Male);
            builder.AddMarkupContent(73, "\r\n                                ");
            AddGenderOption(builder, 74, "<span class=\"label radio-label custom-check\">Female</span>\r\n                                        ", "rbFemale", (int)GenderCodeEnum.Female);
            builder.CloseElement();
            builder.AddMarkupContent(87, "\r\n\r\n                            ");

            AddMeasurementRow(builder, 88, "<div class=\"label-text\">  Annulus</div>\r\n                                    ", form.Annulus, value => form.Annulus = value);
            builder.AddMarkupContent(103, "\r\n                            ");
            AddRangeWarning(builder, 104, AnnulusInput);
            builder.AddMarkupContent(107, "\r\n\r\n\r\n                            ");

            AddMeasurementRow(builder, 108, "<div class=\"label-text label-white-space\">  Sinus of Valsalva</div>\r\n                                    ", form.SinusesOfValsalva, value => form.SinusesOfValsalva = value);
            builder.AddMarkupContent(123, "\r\n                            ");
            AddRangeWarning(builder, 124, ValsalvaInput);
            builder.AddMarkupContent(127, "\r\n\r\n\r\n                            ");

            AddMeasurementRow(builder, 128, "<div class=\"label-text label-white-space\"> ST junction</div>\r\n                                    ", form.SinotubularJunction, value => form.SinotubularJunction = value);
            builder.AddMarkupContent(143, "\r\n                            ");
            AddRangeWarning(builder, 144, StJunctioninput);
            builder.AddMarkupContent(147, "\r\n\r\n                            ");

            // The proximal aorta row is built inline with its own layout, but its input runs the
            // same CalculateDiagnosis callback as the rows built by AddMeasurementRow.
            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "row input-row");
            builder.AddMarkupContent(150, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\"> Proximal ascending aorta</div>\r\n                                ");
            builder.OpenElement(151, "div");
            builder.AddAttribute(152, "class", "col-9 col-md-10 col-lg-11 pl-0");
            AddNumberInput(builder, 153, form.ProximalAscendingAorta, value => form.ProximalAscendingAorta = value, EventCallback.Factory.Create(this, CalculateDiagnosis));
            builder.CloseElement();
            builder.AddMarkupContent(159, "\r\n                                ");
            builder.AddMarkupContent(160, "<div class=\"col-3 col-md-2 col-lg-1 pl-0  info-icon-container lv-font-color\"><span class=\"align-unit\">cm</span>\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(161, "\r\n                            ");
            AddRangeWarning(builder, 162, ProximalInput);
            builder.AddMarkupContent(165, "\r\n\r\n\r\n                            ");

            builder.OpenComponent<ReferenceTableModal>(166);
            builder.AddComponentParameter(167, "ReferenceImageSource", "Images/ReferenceTables/Aorta/Aorta_Root_Dimensions_Multiple_Levels.png");
            builder.CloseComponent();
            builder.AddMarkupContent(168, "\r\n\r\n                            ");

            // This id must match the icon's data-target for the modal to open.
            builder.OpenElement(169, "div");
            builder.AddAttribute(170, "class", "modal fade modal-custom");
            builder.AddAttribute(171, "id", "calculateBsaModal");
            builder.AddAttribute(172, "tabindex", "-1");
            builder.AddAttribute(173, "role", "dialog");
            builder.AddAttribute(174, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(175, "aria-hidden", "true");
            builder.OpenElement(176, "div");
            builder.AddAttribute(177, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(178, "role", "document");
            builder.OpenElement(179, "div");
            builder.AddAttribute(180, "class", "modal-content");
            builder.AddMarkupContent(181, "<div class=\"modal-header\"><h5 class=\"modal-title font-weight-bold\" id=\"exampleModalLabel\">BSA</h5>\r\n                                            <button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>\r\n                                        ");
            builder.OpenElement(182, "div");
            builder.AddAttribute(183, "class", "modal-body");
            AddBsaModalRow(builder, 184, "Height*", form.BsaForm.Height, value => form.BsaForm.Height = value, "cm");
            builder.AddMarkupContent(197, "\r\n\r\n                                            ");
            AddBsaModalRow(builder, 198, "Weight*", form.BsaForm.Weight, value => form.BsaForm.Weight = value, "kg");
            builder.CloseElement();
            builder.AddMarkupContent(211, "\r\n                                        ");
            builder.OpenElement(212, "div");
            // Footer and button classes switch on IsValidBtn.
            builder.AddAttribute(213, "class", "modal-footer footer-btn " + (IsValidBtn ? " modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(214, "div");
            builder.AddAttribute(215, "class", "modal-reset");
            // The modal RESET area runs ResetBsaModal.
            builder.AddAttribute(216, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(217, "<span class=\"oi oi-loop-circular menu-icon\"></span>RESET");
            builder.CloseElement();
            builder.AddMarkupContent(218, "\r\n                                            ");
            builder.OpenElement(219, "button");
            builder.AddAttribute(220, "class", "modal-save  " + (IsValidBtn ? " modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(221, "data-dismiss", "modal");
            builder.AddAttribute(222, "type", "submit");
            // The button is disabled while IsValidBtn is false. When enabled, a click runs
            // CalculateBsa, and data-dismiss closes the modal.
            builder.AddAttribute(223, "disabled", !IsValidBtn);
            builder.AddAttribute(224, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(225, "SAVE");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(226, "\r\n                            ");
            // Each result row shows an indexed value and its label. Both are blank when
            // CalculateDiagnosis has not classified that diameter.
            AddResultRow(builder, 227, "Annulus", form.AnnulusByBsa, form.AnnulusRange);
            builder.AddMarkupContent(234, "\r\n                            ");
            AddResultRow(builder, 235, "Sinuses of Valsalva", form.SinusesOfValsalvaByBsa, form.SinusesOfValsalvaRange);
            builder.AddMarkupContent(242, "\r\n                            ");
            AddResultRow(builder, 243, "Sinotubular junction", form.SinotubularJunctionByBsa, form.SinotubularJunctionRange);
            builder.AddMarkupContent(250, "\r\n                            ");
            AddResultRow(builder, 251, "Proximal ascending aorta", form.ProximalAscendingAortaByBsa, form.ProximalAscendingAortaRange);
            builder.AddMarkupContent(258, "\r\n                            ");
            builder.AddMarkupContent(259, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n                                    GUIDELINE REFERENCE:\r\n                                </div>\r\n                                <div>\r\n                                    Lang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14.\r\n                                    <a href=\"https://guidelines.example/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://guidelines.example/wp-content/uploads/2015/01/ChamberQuantification2015.pdf</u></a></div></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps CustomInput in six sequence numbers. Value is the field's current value at render
        /// time, and ValueChanged writes back through the lambda into form, because a double?
        /// cannot be passed by reference. onValueInput is the field's recompute handler. The
        /// callbacks are created with this component as receiver, so it renders again after each
        /// one.
        /// </summary>
        private void AddNumberInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> valueChanged, EventCallback onValueInput)
        {
            builder.OpenComponent<CustomInput>(sequence);
            builder.AddComponentParameter(sequence + 1, "AdditionalClasses", "");
            builder.AddComponentParameter(sequence + 2, "Placeholder", "");
            builder.AddComponentParameter(sequence + 3, "OnValueInput", onValueInput);
            builder.AddComponentParameter(sequence + 4, "Value", value);
            builder.AddComponentParameter(sequence + 5, "ValueChanged", EventCallback.Factory.Create<double?>(this, valueChanged));
            builder.CloseComponent();
        }

        /// <summary>
        /// The warning div is always present with the same text. show chooses between the
        /// "wronginput" class and "hidden ".
        /// </summary>
        private void AddRangeWarning(RenderTreeBuilder builder, int sequence, bool show)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", show ? "wronginput" : "hidden ");
            builder.AddContent(sequence + 2, RangeWarningText);
            builder.CloseElement();
        }

        /// <summary>
        /// One radio option spanning 13 sequence numbers. Its click sets GenderCode before calling
        /// GenderChanged, which is not awaited, so storage and the recompute finish after the
        /// handler returns.
        /// </summary>
        private void AddGenderOption(RenderTreeBuilder builder, int sequence, string labelMarkup, string id, int gender)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "form-check form-check-inline ");
            builder.OpenElement(sequence + 2, "label");
            builder.AddAttribute(sequence + 3, "class", "custom-radio-btn");
            builder.AddMarkupContent(sequence + 4, labelMarkup);
            builder.OpenElement(sequence + 5, "input");
            builder.AddAttribute(sequence + 6, "type", "radio");
            builder.AddAttribute(sequence + 7, "id", id);
            builder.AddAttribute(sequence + 8, "name", "inlineRadioOptions");
            builder.AddAttribute(sequence + 9, "class", "form-check-input ");
            builder.AddAttribute(sequence + 10, "checked", GenderCode == gender);
            builder.AddAttribute(sequence + 11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = gender;
                GenderChanged(gender);
            }));
            builder.CloseElement();
            builder.AddMarkupContent(sequence + 12, "\r\n                                        <span class=\"checkmark\"></span>");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the annulus, sinus and ST junction rows. The nested AddNumberInput at +7 takes +7
        /// to +12, so the markup continues at +13. Every input here runs CalculateDiagnosis.
        /// </summary>
        private void AddMeasurementRow(RenderTreeBuilder builder, int sequence, string labelMarkup, double? value, Action<double?> valueChanged)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "row input-row");
            builder.OpenElement(sequence + 2, "div");
            builder.AddAttribute(sequence + 3, "class", InputColumnClass);
            builder.AddMarkupContent(sequence + 4, labelMarkup);
            builder.OpenElement(sequence + 5, "div");
            builder.AddAttribute(sequence + 6, "class", "input-container");
            AddNumberInput(builder, sequence + 7, value, valueChanged, EventCallback.Factory.Create(this, CalculateDiagnosis));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(sequence + 13, "\r\n\r\n                                ");
            builder.AddMarkupContent(sequence + 14, CentimetreUnitMarkup);
            builder.CloseElement();
        }

        /// <summary>
        /// Height or weight row in the BSA modal. The label and unit are spliced into raw markup.
        /// Input only runs ValidateBsaModal, so BSA is not computed until SAVE.
        /// </summary>
        private void AddBsaModalRow(RenderTreeBuilder builder, int sequence, string label, double? value, Action<double?> valueChanged, string unit)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "row input-row");
            builder.AddMarkupContent(sequence + 2, "<div class=\"col-2 mt-2 font-weight-bold\">\r\n                                                    " + label + "\r\n                                                </div>\r\n                                                ");
            builder.OpenElement(sequence + 3, "div");
            builder.AddAttribute(sequence + 4, "class", "col-8");
            AddNumberInput(builder, sequence + 5, value, valueChanged, EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.CloseElement();
            builder.AddMarkupContent(sequence + 11, "\r\n                                                ");
            builder.AddMarkupContent(sequence + 12, "<div class=\"col-2 mt-2\">\r\n                                                    " + unit + "\r\n                                                </div>");
            builder.CloseElement();
        }

        /// <summary>
        /// ResultRow receives the value through Convert.ToString, which gives an empty string for
        /// null and uses the current culture's number format. The row is always shown.
        /// </summary>
        private void AddResultRow(RenderTreeBuilder builder, int sequence, string heading, double? result, string range)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "col-12");
            builder.OpenComponent<ResultRow>(sequence + 2);
            builder.AddComponentParameter(sequence + 3, "Heading", heading);
            builder.AddComponentParameter(sequence + 4, "Result", Convert.ToString(result));
            builder.AddComponentParameter(sequence + 5, "ResultRange", range);
            builder.AddComponentParameter(sequence + 6, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
