/*
 * Code-behind for the page at /aortic-stenosis. It validates measurement inputs and derives valve
 * areas, stroke volume, cardiac output, their BSA-indexed values and severity labels. On start it
 * asks JavaScript whether it runs in the app host, which picks the store for the single saved user
 * record: the injected DbService or a browser IndexedDB database. It then prefills height, weight
 * and BSA from that record and runs CalculateLinearMethod. The BSA, LVOT-mode and LVOT-diameter
 * handlers change inputs on the shared form model and then call CalculateLinearMethod, which sets
 * per-field range flags and either fills or clears every output. A reset event from
 * ResetFormService replaces the form and zeroes the stored record.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SharedPages;
using IndexedDB.Blazor;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models;
using SharedPages.Models.Arotic_Valve;

namespace SharedPages.Pages.Calculations.Arotic_Valve
{
    [Microsoft.AspNetCore.Components.Route("/aortic-stenosis")]
    public partial class AorticStenosisCalculator
    {
        [Inject] public IJSRuntime JsRuntime { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        [Inject] public ResetFormService ResetFormService { get; set; }
        [Inject] private IService DbService { get; set; }
        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        [Inject] private IHelperClass _helperClass { get; set; }
        public string? checkdevice { get; set; }
        /// <summary>
        /// CSS class for the BSA field; it becomes highlight-text when a saved BSA is loaded and is
        /// cleared on reset.
        /// </summary>
        public string BSAHighlightClass { get; set; }

        public string GenderHightlightClass { get; set; }
        /// <summary>
        /// Set by FindResponsiveness to the isHttp answer on a mobile device, otherwise "Desktop";
        /// only the value "app", in any letter case, makes IsMobile true.
        /// </summary>
        public string IsDevice { get; set; }
        /// <summary>
        /// Chooses the storage path: true uses DbService, false uses the IndexedDB store.
        /// </summary>
        public bool IsMobile { get; set; }
        /// <summary>
        /// Flipped by the BSA checks and by the calculation mode: mode 1 sets it true, mode 2 sets
        /// it false.
        /// </summary>
        public bool IsHidden { get; set; } = true;

        /// <summary>
        /// Enables the BSA modal's confirm button only when height and weight are both positive
        /// (see ValidateBsaModal).
        /// </summary>
        public bool IsValidBtn { get; set; } = false;
        /// <summary>
        /// Each of these *Input flags is true when its field holds a value outside its accepted
        /// range; CalculateLinearMethod sets them, and in mode 1 an empty field counts as in range.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public bool LvotDInput { get; set; } = false;
        public bool LvotVtiInput { get; set; } = false;
        public bool LvotVmaxInput { get; set; } = false;
        public bool AorticVmaxInput { get; set; } = false;
        public bool AorticMeanInput { get; set; } = false;
        public bool AorticVTIInput { get; set; } = false;
        public bool HeartRateInput { get; set; } = false;
        /// <summary>
        /// Calculation mode read by CalculateLinearMethod: 1 takes the VTI-ratio branch, 2 the
        /// velocity-ratio branch, and any other value clears the results. ResetAllValues sets it
        /// back to 1.
        /// </summary>
        private int? VTIVMAXCode = 1;
        /// <summary>
        /// IsDiameter and IsArea are always flipped together by LvotSelected, so from the initial
        /// true/false pair exactly one of them is true.
        /// </summary>
        public bool IsDiameter { get; set; } = true;
        public bool IsArea { get; set; } = false;
        public bool LvotAreaInput { get; set; } = false;

        /// <summary>
        /// Empty in mode 1 once all required inputs are present, "*" in mode 2.
        /// </summary>
        public string DynamicAstics { get; set; } = "";

        /// <summary>
        /// Holds "hidden" or an empty string; mode 2 empties it only when LVOT Vmax is under 4, the
        /// mean gradient under 40 and AVA by Vmax under 1.
        /// </summary>
        public string ShowButton { get; set; } = "hidden";
        private UserDetails UserDetail { get; set; } = new();
        /// <summary>
        /// ShowStrokeVolumeButton and ShowStrokeVolumeText are set as opposites: a stroke volume
        /// index under 35 shows the button and hides the text.
        /// </summary>
        public string ShowStrokeVolumeButton { get; set; } = "hidden";
        public string ShowStrokeVolumeText { get; set; } = "";
        public string? checkDevice { get; set; }
        /// <summary>
        /// The one model the page binds to and every method reads and writes; ResetAllValues swaps
        /// in a new instance, so a reference held elsewhere would go stale.
        /// </summary>
        private SharedPages.Models.Arotic_Valve.AroticStenosisModel form = new AroticStenosisModel();

        /// <summary>
        /// The order matters: FindResponsiveness runs first because GetUserDetails picks its store
        /// from IsMobile, and the saved BSA is loaded before the first calculation so results can
        /// show at once.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            // Subscribes to the shared reset event so ResetForm can clear this page.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            await CalculateLinearMethod();

        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Runs the JS validateNumbers function after every render; the call is started without
            // awaiting it, so rendering does not wait on it.
            _ = JsRuntime.InvokeVoidAsync("validateNumbers");
        }


        public async Task FindResponsiveness()
        {
            // isDevice only decides whether isHttp is asked; IsMobile is overwritten further down.
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");
            if (IsMobile == true)
            {
                IsDevice = await JsRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                IsDevice = "Desktop";
            }
            // The final IsMobile is true only when IsDevice equals "app" ignoring case; a mobile
            // device that answers anything else takes the browser-store path.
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
        /// Loads the stored user record and prefills the BSA form. Only positive values are copied,
        /// so zeros in an empty record leave the form fields unchanged.
        /// </summary>
        protected async Task GetUserDetails()
        {

            if (IsMobile)
            {
                UserDetail = await DbService.GetUserDetailsAsync();
            }
            else
            {
                // The browser path opens IndexedDB database ElleTecDB at version 2 and takes the
                // first UserDetail record, which is null when the store is empty.
                using (var db = await DbFactory.Create<SharedPages.Data.ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = db.UserDetail.FirstOrDefault();
                }
            }



            // A null record leaves the form as it was and skips the re-render.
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
                // A saved BSA is shown directly and highlighted, so height and weight need not be
                // entered again.
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
                StateHasChanged();
            }
        }
        /// <summary>
        /// Writes UserDetail to the store chosen by IsMobile.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await DbService.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using (var dbWeb = await DbFactory.Create<SharedPages.Data.ElleTecDB>("ElleTecDB", 2))
                {
                    // Clearing before adding keeps the browser store at a single record, which is
                    // the one FirstOrDefault in GetUserDetails reads.
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }
        }
        /// <summary>
        /// Handler for ResetFormService.ResetRequested; ResetAllValues renders again at its end.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();

        }
        /// <summary>
        /// Re-evaluates the BSA modal after an edit. It enables the confirm button only when height
        /// and weight are both positive. It copies both into UserDetail, using 0 for a missing or
        /// non-positive value. It neither persists nor recalculates.
        /// </summary>
        private void ValidateBsaModal()
        {

            // With a null BsaValue the lifted comparison is false, so IsHidden becomes false; only
            // a value of 0 or below sets it true.
            IsHidden = (form.BsaValue <= 0);

            double h = 0;
            double w = 0;
            if (form.BsaForm != null)
            {
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    h = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    w = (double)form.BsaForm.Weight;
                }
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

            // Creates an empty record so the writes below have a target when nothing was loaded.
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.Height = h;
                UserDetail.Weight = w;
            }


        }

        /// <summary>
        /// Closes the lowflowgradient modal that ShowModal opens.
        /// </summary>
        private async Task CloseModel()
        {
            string id = "lowflowgradient";
            await JsRuntime.InvokeVoidAsync("CloseModal", id);
        }
        /// <summary>
        /// Saves a directly entered BSA. Height and weight are zeroed in the record and nulled in
        /// the form, so CalculateBsa later takes its stored-BSA branch instead of recomputing. It
        /// then persists and recalculates.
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
            await CalculateLinearMethod();
        }
        /// <summary>
        /// Derives BSA from height and weight, range-checks it, writes height, weight and BSA back
        /// to the store and recalculates.
        /// </summary>
        private async Task CalculateBsa()
        {
            // A stored BSA is reused only while both height and weight are empty; entering either
            // one switches to the formula.
            if (UserDetail.BSA > 0 && form.BsaForm.Height == null && form.BsaForm.Weight == null)
            {
                form.BsaValue = UserDetail.BSA;
            }
            else
            {
                // Square root of height × weight / 3600, rounded to 2 places; for example, 170 and
                // 70 give sqrt(11900 / 3600) = sqrt(3.3056) ≈ 1.82. If either value is missing,
                // the result is null.
                form.BsaValue = (form.BsaForm.Height != null && form.BsaForm.Weight != null) ? Math.Round(Math.Sqrt(((double)form.BsaForm.Height * (double)form.BsaForm.Weight) / 3600), 2) : null;
            }
            IsHidden = (form.BsaValue <= 0);

            // The accepted BSA range is 0.5 to 5 inclusive; a null BSA leaves BSAInput as it was.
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
                // Nulls are stored as 0, the value GetUserDetails treats as not set.
                UserDetail.Height = (form.BsaForm.Height == null) ? 0 : (double)form.BsaForm.Height;
                UserDetail.Weight = (form.BsaForm.Weight == null) ? 0 : (double)form.BsaForm.Weight;
                UserDetail.BSA = (form.BsaValue == null) ? 0 : (double)form.BsaValue;
            }
            await UpdateUserDetail();
            await CalculateLinearMethod();

        }

        /// <summary>
        /// Receives an LVOT diameter. Zero or a negative value is stored as empty, so the area rule
        /// falls back to LVOTArea or the result gate fails.
        /// </summary>
        public void HandleLVOTCalculated(double? diameter)
        {
            form.LVOTD = diameter;
            if (diameter <= 0) { form.LVOTD = null; }
            // Recalculates so the results follow the new diameter.
            CalculateLinearMethod();
        }
        /// <summary>
        /// Clears BSA inputs in both the form and the saved record, then runs ValidateBsaModal so
        /// the confirm button turns off; results are not recalculated here.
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

        private async Task LvotSelected()
        {

            //-----------Calculate Diameter or Area--------------
            IsDiameter = !IsDiameter;
            // Flipping both flags switches between diameter entry and area entry.
            IsArea = !IsArea;
            // Leaving diameter mode clears the diameter and the derived results, because the area
            // rule uses LVOTD whenever it is positive and a kept diameter would override the
            // entered area. The aortic Vmax input is cleared as well.
            if (!IsDiameter)
            {
                LvotDInput = false;
                form.LVOTD = null;
                form.AvaByVTI = null;
                form.IndexedAVAVTI = null;
                form.AroticValveVMax = null;
                form.AvaByVTIRange = "";
                form.AvaByVMax = null;
                form.AvaByVMaxRange = "";
                form.AvaByVMax = null;
                form.AvaByVMaxRange = "";
                form.IndexdedAvaVmax = null;
                form.IndexdedAvaVmaxRange = "";
                form.IndexedAVAVTI = null;
                form.IndexedAVAVTIRange = "";
                form.AorticValocityVTI = null;
                form.AorticValocityVTIRange = "";
                form.StrokeVolume = null;
                form.CardiacOutput = null;
                form.CardicIndex = null;
                form.StrokeVolumeIndex = null;
                form.LVOTD = null;
            }
            // Leaving area mode clears LVOTArea and the same results, including the aortic Vmax
            // input.
            if (!IsArea)
            {
                form.LVOTArea = null;
                form.AvaByVTI = null;
                form.AroticValveVMax = null;
                form.AvaByVTIRange = "";
                form.AvaByVMax = null;
                form.AvaByVMaxRange = "";
                form.AvaByVMax = null;
                form.AvaByVMaxRange = "";
                form.IndexdedAvaVmax = null;
                form.IndexdedAvaVmaxRange = "";
                form.IndexedAVAVTI = null;
                form.IndexedAVAVTIRange = "";
                form.AorticValocityVTI = null;
                form.AorticValocityVTIRange = "";
                form.StrokeVolume = null;
                form.CardiacOutput = null;
                form.CardicIndex = null;
                form.StrokeVolumeIndex = null;
                form.LVOTArea = null;
            }

            // Recalculating after clearing makes the range flags and outputs match the inputs that
            // remain.
            await CalculateLinearMethod();
            StateHasChanged();
        }

        /// <summary>
        /// Closes any open modal through JS without waiting, then navigates inside the app to the
        /// criteria route; forceLoad false keeps the running app instead of reloading the page.
        /// </summary>
        private void ViewCriteria()
        {
            _ = JsRuntime.InvokeVoidAsync("closeModal");
            NavigationManager.NavigateTo("/aortic-criteria-severe-as", forceLoad: false);
        }

        /// <summary>
        /// Same pattern as ViewCriteria, for the dobutamine protocol route.
        /// </summary>
        private void LowDosePage()
        {
            _ = JsRuntime.InvokeVoidAsync("closeModal");
            NavigationManager.NavigateTo("/aortic-dobutamine-protocol", forceLoad: false);
        }

        private async Task ShowModal()
        {
            await JsRuntime.InvokeVoidAsync("showModal", "lowflowgradient");
        }
        /// <summary>
        /// Central calculation. It checks each input against its range into the *Input flags. If
        /// every required input is positive, it derives areas, stroke volume, cardiac output and
        /// the indexed values and labels them; otherwise it nulls the outputs. VTIVMAXCode picks
        /// the branch.
        /// </summary>
        private async Task CalculateLinearMethod()
        {

            // A heart rate of 10 to 200, or none, is accepted. It is optional for the results; a
            // missing rate makes cardiac output and cardiac index 0.
            if ((form.HeartRate >= 10 && form.HeartRate <= 200) || form.HeartRate == null)
            {
                HeartRateInput = false;
            }
            else
            {

                if (form.HeartRate != null)
                {
                    HeartRateInput = true;
                }
            }


            if (VTIVMAXCode == 1)
            {

                IsHidden = true;
                // In mode 1 each flag is cleared when its field is empty or in range, and set only
                // for a present out-of-range value.
                if (form.LVOTMax >= 0.5 && form.LVOTMax <= 10 || form.LVOTMax == null)
                {
                    LvotVmaxInput = false;
                }
                else
                {

                    if (form.LVOTMax != null)
                    {
                        LvotVmaxInput = true;
                    }
                }

                if (form.BsaValue >= .5 && form.BsaValue <= 5 || form.BsaValue == null)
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

                if (form.LVOTD >= 1 && form.LVOTD <= 5 || form.LVOTD == null)
                {
                    LvotDInput = false;
                }
                else
                {

                    if (form.LVOTD != null)
                    {

                        LvotDInput = true;
                    }
                }

                if (form.LVOTArea >= 1 && form.LVOTArea <= 20 || form.LVOTArea == null)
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
                if (form.LVOTArea >= 1 && form.LVOTArea <= 20 || form.LVOTArea == null)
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
                if (form.LVOTVTI >= 5 && form.LVOTVTI <= 250 || form.LVOTVTI == null)
                {
                    LvotVtiInput = false;
                }
                else
                {

                    if (form.LVOTVTI != null)
                    {

                        LvotVtiInput = true;
                    }
                }
                if (form.AroticValveMean >= 1 && form.AroticValveMean <= 80 || form.AroticValveMean == null)
                {
                    AorticMeanInput = false;
                }
                else
                {

                    if (form.AroticValveMean != null)
                    {
                        AorticMeanInput = true;
                    }
                }
                if (form.AroticValveVTI >= 5 && form.AroticValveVTI <= 500 || form.AroticValveVTI == null)
                {
                    AorticVTIInput = false;
                }
                else
                {

                    if (form.AroticValveVTI != null)
                    {
                        AorticVTIInput = true;
                    }
                }
                if (form.AroticValveVMax >= 0.5 && form.AroticValveVMax <= 10 || form.AroticValveVMax == null)
                {
                    AorticVmaxInput = false;
                }
                else
                {

                    if (form.AroticValveVMax != null)
                    {
                        AorticVmaxInput = true;
                    }
                }
                // Results need all of these positive: BSA, LVOT diameter or area, LVOT VTI, aortic
                // mean, aortic VTI and aortic Vmax. An empty value fails its lifted comparison.
                if ((form.BsaValue > 0) && (form.LVOTD > 0 || form.LVOTArea > 0) && form.LVOTVTI > 0 && form.AroticValveMean > 0 &&
                    form.AroticValveVTI > 0 && form.AroticValveVMax > 0)
                {
                    DynamicAstics = "";
                    double area = 0;

                    // A positive diameter wins; a diameter of 2.0 gives 4.0. Otherwise area is
                    // LVOTArea / 0.785, so that 0.785 × area below gives back the entered area:
                    // 3.14 becomes 4.0, and 0.785 × 4.0 = 3.14.
                    area = (form.LVOTD > 0) ? (double)form.LVOTD * (double)form.LVOTD : (double)form.LVOTArea / 0.785;


                    // Ratio of LVOT VTI to aortic VTI, e.g. 20 / 80 = 0.25.
                    double? r1 = form.LVOTVTI / form.AroticValveVTI;
                    double h = 0;
                    // A missing heart rate leaves h at 0.
                    if (form.HeartRate != null)
                    {
                        h = (double)form.HeartRate;
                    }
                    // With area 4.0 and ratio 0.25: 0.785 × 4.0 × 0.25 = 0.785, and rounding to
                    // one decimal away from zero gives 0.8.
                    form.AvaByVTI = 0.785 * area * r1;
                    form.AvaByVTI = Math.Round((double)form.AvaByVTI, 1, MidpointRounding.AwayFromZero);
                    // Uses the velocity ratio already held on the form; when it is null the lifted
                    // product is null.
                    form.AvaByVMax = 0.785 * area * form.AorticValocityVmax;
                    // Same example with LVOT VTI 20: 0.785 × 4.0 × 20 = 62.8.
                    form.StrokeVolume = 0.785 * area * form.LVOTVTI;
                    form.StrokeVolume = Math.Round((double)form.StrokeVolume, 2, MidpointRounding.AwayFromZero);
                    // Indexed from the already rounded AVA, e.g. 0.8 / 1.82 = 0.4396 → 0.44.
                    form.IndexedAVAVTI = form.AvaByVTI / form.BsaValue;
                    form.IndexedAVAVTI = Math.Round((double)form.IndexedAVAVTI, 2, MidpointRounding.AwayFromZero);
                    form.AorticValocityVTI = form.LVOTVTI / form.AroticValveVTI;
                    form.AorticValocityVTI = Math.Round((double)form.AorticValocityVTI, 2, MidpointRounding.AwayFromZero);
                    form.IndexdedAvaVmax = form.AvaByVMax / form.BsaValue;
                    // Example: 62.8 / 1.82 = 34.505 → 34.51.
                    form.StrokeVolumeIndex = form.StrokeVolume / form.BsaValue;
                    form.StrokeVolumeIndex = Math.Round((double)form.StrokeVolumeIndex, 2, MidpointRounding.AwayFromZero);
                    // Stroke volume times heart rate divided by 1000, e.g. 62.8 × 70 / 1000 =
                    // 4.396 → 4.4; the index is then 4.4 / 1.82 = 2.4176 → 2.42.
                    form.CardiacOutput = (form.StrokeVolume * h) / 1000;
                    form.CardiacOutput = Math.Round((double)form.CardiacOutput, 2, MidpointRounding.AwayFromZero);
                    form.CardicIndex = form.CardiacOutput / form.BsaValue;
                    form.CardicIndex = Math.Round((double)form.CardicIndex, 2, MidpointRounding.AwayFromZero);

                    // Above 1.5 is Mild, 1 to 1.5 is Moderate and below 1 is Severe; the example's
                    // 0.8 is Severe.
                    if (form.AvaByVTI > 1.5)
                    {
                        form.AvaByVTIRange = "Mild";
                    }
                    else if (form.AvaByVTI >= 1)
                    {
                        form.AvaByVTIRange = "Moderate";

                    }
                    else if (form.AvaByVTI < 1)
                    {
                        form.AvaByVTIRange = "Severe";
                    }


                    // Indexed bands split at 0.85 and 0.6; the example's 0.44 is Severe.
                    if (form.IndexedAVAVTI > 0.85)
                    {
                        form.IndexedAVAVTIRange = "Mild";
                    }
                    else if (form.IndexedAVAVTI >= 0.6)
                    {
                        form.IndexedAVAVTIRange = "Moderate";

                    }
                    else if (form.IndexedAVAVTI < 0.6)
                    {
                        form.IndexedAVAVTIRange = "Severe";
                    }





                    // Ratio bands split at 0.5 and 0.25; the example's 0.25 is Moderate because
                    // the middle band includes 0.25.
                    if (form.AorticValocityVTI > 0.5)
                    {
                        form.AorticValocityVTIRange = "Mild";
                    }
                    else if (form.AorticValocityVTI >= 0.25)
                    {
                        form.AorticValocityVTIRange = "Moderate";

                    }
                    else if (form.AorticValocityVTI < 0.25)
                    {
                        form.AorticValocityVTIRange = "Severe";
                    }




                }

                // The exact negation of the gate above: any missing or non-positive required input
                // clears the outputs and labels, so no stale result stays on screen.
                if (!((form.BsaValue > 0) && (form.LVOTD > 0 || form.LVOTArea > 0) && form.LVOTVTI > 0 && form.AroticValveMean > 0 &&
                    form.AroticValveVTI > 0 && form.AroticValveVMax > 0))
                {
                    form.AvaByVTI = null;
                    form.StrokeVolume = null;
                    form.IndexedAVAVTI = null;
                    form.AorticValocityVTI = null;
                    form.AorticValocityVmax = null;
                    form.IndexdedAvaVmax = null;
                    form.StrokeVolumeIndex = null;
                    form.CardiacOutput = null;
                    form.CardicIndex = null;
                    form.AvaByVTIRange = "";
                    form.AvaByVMaxRange = "";
                    form.StrokeVolumeIndexRange = "";
                    form.StrokeVolumeRange = "";
                    form.IndexedAVAVTIRange = "";
                    form.AorticValocityVTIRange = "";
                    form.AorticValocityVmaxRange = "";
                    form.IndexdedAvaVmaxRange = "";
                    form.CardicIndexRange = "";
                    form.CardiacOutputRange = "";
                    form.AvaByVTIRange = "";
                }


                StateHasChanged();
            }
            else if (VTIVMAXCode == 2)
            {
                IsHidden = false;
                DynamicAstics = "*";
                // In mode 2 the checks for BSA, LVOT diameter, the VTIs, the aortic values and
                // LVOT Vmax have no empty case: an empty field leaves its flag as it was, while
                // LVOTArea still resets to false when empty.
                if (form.BsaValue >= .5 && form.BsaValue <= 5)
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

                if (form.LVOTD >= 1 && form.LVOTD <= 5)
                {
                    LvotDInput = false;
                }
                else
                {

                    if (form.LVOTD != null)
                    {

                        LvotDInput = true;
                    }
                }
                if (form.LVOTArea >= 1 && form.LVOTArea <= 20 || form.LVOTArea == null)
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
                if (form.LVOTVTI >= 5 && form.LVOTVTI <= 250)
                {
                    LvotVtiInput = false;
                }
                else
                {

                    if (form.LVOTVTI != null)
                    {

                        LvotVtiInput = true;
                    }
                }
                if (form.AroticValveMean >= 1 && form.AroticValveMean <= 80)
                {
                    AorticMeanInput = false;
                }
                else
                {
                    if (form.AroticValveMean != null)
                    {
                        AorticMeanInput = true;
                    }
                }
                if (form.AroticValveVTI >= 5 && form.AroticValveVTI <= 500)
                {
                    AorticVTIInput = false;
                }
                else
                {
                    if (form.AroticValveVTI != null)
                    {
                        AorticVTIInput = true;
                    }
                }
                if (form.AroticValveVMax >= 0.5 && form.AroticValveVMax <= 10)
                {
                    AorticVmaxInput = false;
                }
                else
                {

                    if (form.AroticValveVMax != null)
                    {
                        AorticVmaxInput = true;
                    }
                }

                if (form.LVOTMax >= 0.5 && form.LVOTMax <= 10)
                {
                    LvotVmaxInput = false;

                }
                else
                {


                    if (form.LVOTMax != null)
                    {

                        LvotVmaxInput = true;
                    }
                }

                // Mode 2 also requires a positive LVOT Vmax.
                if ((form.BsaValue > 0) && (form.LVOTD > 0 || form.LVOTArea > 0) && form.LVOTVTI > 0 && form.AroticValveVMax > 0
                    && form.AroticValveMean > 0 && form.AroticValveVTI > 0 && form.LVOTMax > 0)
                {

                    double h1 = 0;
                    if (form.HeartRate != null)
                    {
                        h1 = (double)form.HeartRate;
                    }
                    double area1 = 0;
                    // Same area rule as in mode 1.
                    area1 = (form.LVOTD > 0) ? (double)form.LVOTD * (double)form.LVOTD : (double)form.LVOTArea / 0.785;
                    // Velocity ratio, e.g. LVOT Vmax 1.0 over aortic Vmax 4.0 = 0.25; with area
                    // 4.0, AvaByVMax is then 0.785 × 4.0 × 0.25 = 0.785 → 0.79.
                    form.AorticValocityVmax = (double)form.LVOTMax / (double)form.AroticValveVMax;
                    form.AorticValocityVmax = Math.Round((double)form.AorticValocityVmax, 2, MidpointRounding.AwayFromZero);

                    form.AvaByVMax = 0.785 * area1 * form.AorticValocityVmax;
                    form.AvaByVMax = Math.Round((double)form.AvaByVMax, 2, MidpointRounding.AwayFromZero);
                    form.StrokeVolume = 0.785 * area1 * form.LVOTVTI;
                    form.StrokeVolume = Math.Round((double)form.StrokeVolume, 2, MidpointRounding.AwayFromZero);
                    form.IndexdedAvaVmax = form.AvaByVMax / form.BsaValue;
                    form.IndexdedAvaVmax = Math.Round((double)form.IndexdedAvaVmax, 2, MidpointRounding.AwayFromZero);
                    form.StrokeVolumeIndex = form.StrokeVolume / form.BsaValue;
                    form.StrokeVolumeIndex = Math.Round((double)form.StrokeVolumeIndex, 2, MidpointRounding.AwayFromZero);
                    form.CardiacOutput = (form.StrokeVolume * h1) / 1000;
                    form.CardiacOutput = Math.Round((double)form.CardiacOutput, 2, MidpointRounding.AwayFromZero);
                    form.CardicIndex = form.CardiacOutput / form.BsaValue;
                    form.CardicIndex = Math.Round((double)form.CardicIndex, 2, MidpointRounding.AwayFromZero);

                    // The test uses the raw LVOT Vmax with the rounded AVA; for example, 1.0, a
                    // mean of 30 and 0.79 show the button.
                    if (form.LVOTMax < 4 && form.AroticValveMean < 40 && form.AvaByVMax < 1)
                    {
                        ShowButton = "";
                    }
                    else
                    {
                        ShowButton = "hidden";
                    }

                    // The same Mild/Moderate/Severe bands as the VTI results, applied to the Vmax
                    // values.
                    if (form.AvaByVMax > 1.5)
                    {
                        form.AvaByVMaxRange = "Mild";
                    }
                    else if (form.AvaByVMax >= 1)
                    {
                        form.AvaByVMaxRange = "Moderate";

                    }
                    else if (form.AvaByVMax < 1)
                    {
                        form.AvaByVMaxRange = "Severe";
                    }





                    if (form.IndexdedAvaVmax > 0.85)
                    {
                        form.IndexdedAvaVmaxRange = "Mild";
                    }
                    else if (form.IndexdedAvaVmax >= 0.6)
                    {
                        form.IndexdedAvaVmaxRange = "Moderate";

                    }
                    else if (form.IndexdedAvaVmax < 0.6)
                    {
                        form.IndexdedAvaVmaxRange = "Severe";
                    }



                    if (form.AorticValocityVmax > 0.5)
                    {
                        form.AorticValocityVmaxRange = "Mild";
                    }
                    else if (form.AorticValocityVmax >= 0.25)
                    {
                        form.AorticValocityVmaxRange = "Moderate";

                    }
                    else if (form.AorticValocityVmax < 0.25)
                    {
                        form.AorticValocityVmaxRange = "Severe";
                    }


                    // With the earlier numbers the index is 34.51, under 35, so the button is
                    // shown.
                    if (form.StrokeVolumeIndex < 35)
                    {
                        ShowStrokeVolumeButton = "";
                        ShowStrokeVolumeText = "hidden";
                    }
                    else if (form.StrokeVolumeIndex >= 35)
                    {
                        ShowStrokeVolumeButton = "hidden";
                        ShowStrokeVolumeText = "";
                    }

                }
                // A failed mode 2 gate also hides the button and clears AvaByVMax along with the
                // other outputs.
                if (!(((form.BsaValue > 0) && (form.LVOTD > 0 || form.LVOTArea > 0) && form.LVOTVTI > 0 && form.AroticValveVMax > 0
                    && form.AroticValveMean > 0 && form.AroticValveVTI > 0 && form.LVOTMax > 0)))
                {
                    ShowButton = "hidden";
                    form.AvaByVMax = null;
                    form.AvaByVTI = null;
                    form.StrokeVolume = null;
                    form.IndexedAVAVTI = null;
                    form.AorticValocityVTI = null;
                    form.AorticValocityVmax = null;
                    form.IndexdedAvaVmax = null;
                    form.StrokeVolumeIndex = null;
                    form.CardiacOutput = null;
                    form.CardicIndex = null;
                    form.AvaByVTIRange = "";
                    form.AvaByVMaxRange = "";
                    form.StrokeVolumeIndexRange = "";
                    form.StrokeVolumeRange = "";
                    form.IndexedAVAVTIRange = "";
                    form.AorticValocityVTIRange = "";
                    form.AorticValocityVmaxRange = "";
                    form.IndexdedAvaVmaxRange = "";
                    form.CardicIndexRange = "";
                    form.CardiacOutputRange = "";
                    form.AvaByVTIRange = "";

                }


                StateHasChanged();
            }
            else
            {
                // Any mode other than 1 or 2 only clears the outputs; the range flags keep their
                // previous values.
                form.AvaByVTI = null;
                form.StrokeVolume = null;
                form.IndexedAVAVTI = null;
                form.AorticValocityVTI = null;
                form.AorticValocityVmax = null;
                form.IndexdedAvaVmax = null;
                form.StrokeVolumeIndex = null;
                form.CardiacOutput = null;
                form.CardicIndex = null;
                form.AvaByVTIRange = "";
                form.AvaByVMaxRange = "";
                form.StrokeVolumeIndexRange = "";
                form.StrokeVolumeRange = "";
                form.IndexedAVAVTIRange = "";
                form.AorticValocityVTIRange = "";
                form.AorticValocityVmaxRange = "";
                form.IndexdedAvaVmaxRange = "";
                form.CardicIndexRange = "";
                form.CardiacOutputRange = "";
                form.AvaByVTIRange = "";
            }



            StateHasChanged();

        }



        /// <summary>
        /// Restores the starting state: a new form, diameter entry, mode 1 and range flags cleared.
        /// The saved record is zeroed, including Gender and LVIDd, and written back so a reload
        /// does not bring the old values back.
        /// </summary>
        public void ResetAllValues()
        {

            IsHidden = true;
            IsValidBtn = false;
            IsDiameter = true;
            IsArea = false;
            // Replacing the model drops every input and output at once.
            form = new SharedPages.Models.Arotic_Valve.AroticStenosisModel();
            form.BsaValue = null;
            AorticMeanInput = false;
            AorticVmaxInput = false;
            AorticVTIInput = false;
            BSAInput = false;
            HeartRateInput = false;
            HeartRateInput = false;
            LvotDInput = false;
            LvotVmaxInput = false;
            LvotVtiInput = false;
            BSAHighlightClass = "";
            GenderHightlightClass = "";
            VTIVMAXCode = 1;
            IsHidden = true;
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
                UserDetail.LVIDd = null;

                UpdateUserDetail();
            }
            StateHasChanged();
        }


    }
}
