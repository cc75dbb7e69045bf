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
using IndexedDB.Blazor;




namespace SharedPages.Pages.Calculations.ProstheticValve
{
    [Route("/prosthetic-ajv")]
    public class AlgorithmForIntegrationMultipleParameters : ComponentBase
    {
        /// <summary>
        /// Scope attribute added to every element and embedded markup so the component's scoped CSS
        /// matches. It must stay equal to the attribute written inside the markup strings.
        /// </summary>
        private const string CssScopeAttribute = "b-ekifn20ic3";

        [Inject]
        private IHelperClass helperClass { get; set; }
        [Inject]
        private IService SqliteDb { get; set; }
        [Inject]
        private IIndexedDbFactory IndexedDb { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }

        [Inject]
        public ResetFormService ResetFormService { get; set; }

        [Inject]
        public IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Model for the main jet-contour form: acceleration time, ejection time, both VTIs and the
        /// derived AT/ET and DVI values.
        /// </summary>
        private AlgorithmInitialEvaluationPeak form = new AlgorithmInitialEvaluationPeak();
        /// <summary>
        /// CSS class added to the BSA row when a stored BSA was loaded, to highlight the prefilled
        /// value.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        /// <summary>
        /// Shown in place of AT/ET when the rounded ratio is not positive, for example when no
        /// ejection time was given.
        /// </summary>
        public string CustomATET { get; set; }


        /// <summary>
        /// True hides the BSA result. It follows whether BsaValue is positive.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        public bool IsDiameter { get; set; } = true;
        /// <summary>
        /// The *Input flags mean "show the out-of-range warning", not "field present". A null field
        /// never raises one.
        /// </summary>
        public bool AorticvalueInput { get; set; } = false;
        public bool BSAInput { get; set; } = false;
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        public bool IsValidBtn { get; set; }
        public bool LvotVtiInput { get; set; } = false;
        public bool MitralValveInput { get; set; } = false;
        public bool LvotdInput { get; set; } = false;
        public bool LvotAreaInput { get; set; } = false;
        public bool IsArea { get; set; } = false;
        /// <summary>
        /// Space-separated CSS classes put on the SVG. They pick which diagram boxes are
        /// highlighted, so the strings must match the stylesheet.
        /// </summary>
        public string Algostate { get; set; }
        public string ResultState { get; set; }
        public string ResultText { get; set; }
        public bool EjectionInput { get; set; } = false;

        public bool LvotVTIInput { get; set; } = false;
        public bool AroticInput { get; set; } = false;
        public bool AccelerationInput { get; set; } = false;



        private UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// Model for the EOA / indexed EOA calculator in the modal, including the nested BSA height
        /// and weight form.
        /// </summary>
        EOAandEOAIndexAVModel form1 = new EOAandEOAIndexAVModel();

        /// <summary>
        /// Text1–Text18 fill fixed tspans of the assessment box. Each slot has its own y position,
        /// and several slots share a line (Text1/Text13 at 15–16, Text9/Text15 at 45, Text3/Text16
        /// at 60). Every branch therefore fills one group and blanks the other so lines never
        /// overlap.
        /// </summary>
        public string Text1 { get; set; } = "";
        public string Text2 { get; set; } = "";
        public string Text3 { get; set; } = "";
        public string Text4 { get; set; } = "";
        public string Text5 { get; set; } = "";
        public string Text6 { get; set; } = "";
        public string Text7 { get; set; } = "";
        public string Text8 { get; set; } = "";
        public string Text9 { get; set; } = "";
        public string Text10 { get; set; } = "";
        public string Text11 { get; set; } = "";
        public string Text12 { get; set; } = "";
        public string Text13 { get; set; } = "";
        public string Text14 { get; set; } = "";
        public string Text15 { get; set; } = "";
        public string Text16 { get; set; } = "";
        public string Text17 { get; set; } = "";
        public string Text18 { get; set; } = "";

        /// <summary>
        /// Subscribes to the shared reset event, loads stored measurements, writes them back and
        /// then detects the platform. Loading has to come first, or the write-back would store an
        /// empty record.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The handler stays attached for the component's lifetime, since nothing here removes
            // it.
            ResetFormService.ResetRequested += ResetForm;
            await GetUserDetails();
            await UpdateUserDetail();

            await FindResponsiveness();

        }
        /// <summary>
        /// Persists UserDetail to SQLite when running as the app ("app" from isHttp), otherwise to
        /// the browser's IndexedDB store.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            string protocol = await JSRuntime.InvokeAsync<string>("isHttp");
            if (protocol == "app")
            {
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using ElleTecDB dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                // Clearing before Add keeps exactly one user record in the web store, which
                // GetUserDetails reads back with FirstOrDefault.
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }
        /// <summary>
        /// Sets IsDevice and IsMobile from JavaScript probes. The final IsMobile depends only on
        /// whether IsDevice is "app", whatever isDevice returned.
        /// </summary>
        public async Task FindResponsiveness()
        {
            bool isTrue = await JSRuntime.InvokeAsync<bool>("isDevice");

            if (isTrue)
            {
                IsMobile = true;
                IsDevice = await JSRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                // desktop code
                IsMobile = false;
                IsDevice = "Desktop";
            }

            // IsDevice is never null here: it is either the isHttp result or "Desktop".
            if ((IsDevice.ToLower()) == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }
        /// <summary>
        /// Re-runs the client-side number validation after every render, because rendering can
        /// replace input elements. The call is fire-and-forget and not awaited.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            JSRuntime.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// Loads the single stored user record from the same store UpdateUserDetail writes to, and
        /// prefills only the fields holding positive values. Zero or null means "not stored", so it
        /// never overwrites a field.
        /// </summary>
        protected async Task GetUserDetails()
        {
            string protocol = await JSRuntime.InvokeAsync<string>("isHttp");
            if (protocol == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using ElleTecDB dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                UserDetail = dbWeb.UserDetail.FirstOrDefault();
            }
            if (UserDetail != null)
            {
                if (UserDetail.Height > 0)
                {
                    form1.BsaForm.Height = UserDetail.Height;
                }
                if (UserDetail.Weight > 0)
                {
                    form1.BsaForm.Weight = UserDetail.Weight;
                }

                if (UserDetail.LVOTVTI > 0)
                {
                    form.LvotVti = UserDetail.LVOTVTI;
                }

                if (UserDetail.AroticValveVTI > 0)
                {
                    // The stored value is nullable, so the positive check also excludes null
                    // before the cast.
                    form.AorticValve = (double)UserDetail.AroticValveVTI;
                }
                if (UserDetail.BSA > 0)
                {
                    form1.BsaValue = UserDetail.BSA;
                    // Highlights the BSA row only when the BSA came from storage.
                    BSAHighlightClass = "highlight-text";
                }



            }
            else
            {
                // Nothing was stored yet. A fresh record lets later writes proceed without null
                // checks.
                UserDetail = new UserDetails();
            }
        }

        /// <summary>
        /// Switches the LVOT input between diameter and area. Both flags flip together, so exactly
        /// one of IsDiameter and IsArea stays true.
        /// </summary>
        private async Task LvotSelected()
        {
            IsDiameter = !IsDiameter;
            IsArea = !IsArea;
            // Clears the mode just left, along with the indexed result, so a value from the hidden
            // input cannot feed the next calculation.
            if (!IsDiameter)
            {
                LvotdInput = false;
                form1.LVOTD = null;
                form1.IndexEOA = null;
                form1.IndexEOARange = "";
            }
            if (!IsArea)
            {
                LvotAreaInput = false;
                form1.LVOTArea = null;
                form1.IndexEOA = null;
                form1.IndexEOARange = "";
            }
            await CalculateEoaIndex();
            StateHasChanged();
        }

        /// <summary>
        /// Validates the modal inputs, then computes EOA and indexed EOA. Warning ranges: BSA 0.5–5
        /// m², AV VTI 5–500 cm, LVOT diameter 1–5 cm, LVOT area 1–20 cm², LVOT VTI 5–250 cm. Values
        /// outside a range only raise a warning and are still used.
        /// </summary>
        private async Task CalculateEoaIndex()
        {

            // Validate "BsaValue" property
            if (form1.BsaValue == null || (form1.BsaValue >= 0.5 && form1.BsaValue <= 5))
            {
                
                BSAInput = false;
            }
            else if (form1.BsaValue != null)
            {
                BSAInput = true;
            }

            // Validate "AorticValve" property
            if (form1.AVVTI == null || (form1.AVVTI >= 5 && form1.AVVTI <= 500))
            {
                AorticvalueInput = false;
            }
            else if (form1.AVVTI != null)
            {
                AorticvalueInput = true;
            }

            // Validate "LVOTD" property
            if (form1.LVOTD == null || (form1.LVOTD >= 1 && form1.LVOTD <= 5))
            {
                LvotdInput = false;
            }
            else if (form1.LVOTD != null)
            {
                LvotdInput = true;
            }

            // Validate "LVOTArea" property
            if (form1.LVOTArea == null || (form1.LVOTArea >= 1 && form1.LVOTArea <= 20))
            {
                LvotAreaInput = false;
            }
            else if (form1.LVOTArea != null)
            {
                LvotAreaInput = true;
            }

            // Validate "LVOTVTI" property
            if (form1.LVOTVTI == null || (form1.LVOTVTI >= 5 && form1.LVOTVTI <= 250))
            {
                LvotVtiInput = false;
            }
            else if (form1.LVOTVTI != null)
            {
                LvotVtiInput = true;
            }

            // Calculate "EOA" and "IndexEOA" if specific conditions are met
            if (form1.LVOTVTI > 0 && (form1.LVOTD > 0 || form1.LVOTArea > 0) && form1.AVVTI > 0 && form1.BsaValue > 0)
            {
                // Calculations for "Area," "ATE," and "EOA"
                var lVOTDSquaredPi = form1.LVOTD * form1.LVOTD;
                // VTI ratio. Example: 20 / 80 = 0.25.
                var aTE = form1.LVOTVTI / form1.AVVTI;
                // 0.785 is about π/4, so 0.785·D² is the LVOT cross-section from its diameter.
                var area = 0.785 * lVOTDSquaredPi * aTE;
                double? eOA = 0.0;

                // The diameter formula is used only in diameter mode. Otherwise the entered LVOT
                // area is multiplied by the ratio directly.
                if (form1.LVOTD > 0 & IsDiameter)
                {
                    // Example: D = 2.0 cm with ratio 0.25 gives 0.785 · 4 · 0.25 = 0.785, which
                    // rounds to 0.79 cm².
                    eOA = 0.785 * lVOTDSquaredPi * aTE;
                }
                else
                {
                    eOA = form1.LVOTArea * aTE;
                }

                // Rounding is for display. The index below divides the unrounded eOA.
                form1.EOA = Math.Round((double)eOA, 2, MidpointRounding.AwayFromZero);


                // Calculate "IndexEOA" by dividing "EOA" by "BsaValue"
                double? indexEOA = eOA / form1.BsaValue;
                form1.IndexEOA = Math.Round((double)indexEOA, 2, MidpointRounding.AwayFromZero);

                // Determine text values based on the "IndexEOA" and "BMI" conditions
                if (form1.IndexEOA <= 0.65 && form1.BMI == 30)
                {
                    form1.IndexEOARange = "Severe patient-prosthesis mismatch";
                }
                else if (form1.IndexEOA >= 0.66 && form1.IndexEOA <= 0.85 && form1.BMI == 30)
                {
                    form1.IndexEOARange = "Moderate patient-prosthesis mismatch";
                }
                else if (form1.IndexEOA > 0.85 && form1.BMI == 30)
                {
                    form1.IndexEOARange = "Normal";
                }
                else if (form1.IndexEOA <= 0.55 && form1.BMI == 31)
                {
                    form1.IndexEOARange = "Severe patient-prosthesis mismatch";
                }
                else if (form1.IndexEOA >= 0.56 && form1.IndexEOA <= 0.70 && form1.BMI == 31)
                {
                    form1.IndexEOARange = "Moderate patient-prosthesis mismatch";
                }
                else if (form1.IndexEOA > 0.70 && form1.BMI == 31)
                {
                    form1.IndexEOARange = "Normal";
                }
                else
                {
                    form1.IndexEOA = null;
                    form1.IndexEOARange = "For diagnosis based on indexed EOA, please provide the patient’s BMI";
                }
            }
            else
            {
                form1.IndexEOARange = "";
                form1.EOA = null;
                form1.IndexEOA = null;
            }
        }


        /// <summary>
        /// Runs on every keystroke in the BSA modal and when it opens. It enables SAVE only when
        /// height and weight are both positive.
        /// </summary>
        void ValidateBsaModal()
        {
            IsHidden = !(form1.BsaValue > 0);

            double height = 0;
            double weight = 0;
            if (form1.BsaForm != null)
            {
                if (form1.BsaForm.Height != null && form1.BsaForm.Height > 0)
                {
                    height = (double)form1.BsaForm.Height;
                }

                if (form1.BsaForm.Weight != null && form1.BsaForm.Weight > 0)
                {
                    weight = (double)form1.BsaForm.Weight;
                }

                if (form1.BsaForm.Height != null && form1.BsaForm.Height > 0 && form1.BsaForm.Weight != null && form1.BsaForm.Weight > 0)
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
            // Copies the typed height and weight (0 when missing) into UserDetail without saving.
            // Persisting happens only in CalculateBsa or ResetBsaModal.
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
        /// Runs on each main-form input. Warning ranges: AT 10–200 ms, ET 10–500 ms, both VTIs
        /// 5–250 and 5–500 cm.
        /// </summary>
        protected void ValidateForm()
        {

            // Validate "AccelerationTime" property
            if (form.AccelerationTime == null || (form.AccelerationTime >= 10 && form.AccelerationTime <= 200))
            {
                AccelerationInput = false;
            }
            else if (form.AccelerationTime != null)
            {
                AccelerationInput = true;
            }

            // Validate "EjectionTime" property
            if (form.EjectionTime == null || (form.EjectionTime >= 10 && form.EjectionTime <= 500))
            {
                EjectionInput = false;
            }
            else if (form.EjectionTime != null)
            {
                EjectionInput = true;
            }

            // Validate "LvotVti" property
            if (form.LvotVti == null || (form.LvotVti >= 5 && form.LvotVti <= 250))
            {
                LvotVTIInput = false;
            }
            else if (form.LvotVti != null)
            {
                LvotVTIInput = true;
            }

            // Validate "AorticValve" property
            if (form.AorticValve == null || (form.AorticValve >= 5 && form.AorticValve <= 500))
            {
                AroticInput = false;
            }
            else if (form.AorticValve != null)
            {
                AroticInput = true;
            }


            // Both branches call CalculateDVIValue, which does its own presence checks.
            if (form.AccelerationTime > 0 && form.LvotVti > 0 && form.EjectionTime > 0 && form.AorticValve > 0)
            {
                CalculateDVIValue();
            }
            else
            {
                CalculateDVIValue();
            }
        }

        /// <summary>
        /// BSA = sqrt(height cm × weight kg / 3600). Example: 170 × 70 / 3600 = 3.306, and sqrt
        /// gives 1.818, shown as 1.82. This uses Math.Round's default midpoint rule, unlike the
        /// other results, which round away from zero.
        /// </summary>
        private async Task CalculateBsa()
        {
            form1.BsaValue = (form1.BsaForm.Height == null || form1.BsaForm.Weight == null) ? null : Math.Round(Math.Sqrt(((double)form1.BsaForm.Height * (double)form1.BsaForm.Weight) / 3600), 2);

            // Validate the calculated BsaValue against the range
            if (form1.BsaValue >= 0.5 && form1.BsaValue <= 5)
            {
                BSAInput = false; // Suppress UI error message
            }
            else if (form1.BsaValue != null)
            {
                BSAInput = true; // Show UI error message
            }
            // Set the flag to show the result when CalculateBsa is called
            IsHidden = !(form1.BsaValue > 0);

            // Save the BSA calculation to the database
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.Height = form1.BsaForm.Height.GetValueOrDefault();
                UserDetail.Weight = form1.BsaForm.Weight.GetValueOrDefault();
                UserDetail.BSA = form1.BsaValue.GetValueOrDefault();
            }

            // Saves before recomputing, so the stored BSA matches what the index uses.
            await UpdateUserDetail();
            await CalculateEoaIndex();
        }

        /// <summary>
        /// Handler for the shared reset event. ResetAllValues is started without being awaited, and
        /// it calls StateHasChanged itself when done.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Receives the diameter from DiameterComponent. Zero or negative values are turned into
        /// null so the EOA condition treats them as absent. The recalculation is started without
        /// being awaited.
        /// </summary>
        public void HandleDiameterCalculated(double? diameter)
        {
            form1.LVOTD = diameter;
            if (diameter <= 0)
            {
                
                form1.LVOTD = null;
            }
            CalculateEoaIndex();
        }


        /// <summary>
        /// Clears the BSA inputs and result, stores zeros (meaning "not stored" for
        /// GetUserDetails), then re-evaluates the modal so SAVE is disabled.
        /// </summary>
        private async Task ResetBsaModal()
        {
            form1.BsaForm.Height = null;
            form1.BsaForm.Weight = null;
            form1.BsaValue = null;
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
        /// Copies the stored VTIs into the EOA model. .Value throws if either stored value is null,
        /// so callers need both to be set.
        /// </summary>
        public void ValidateEoaValue()
        {
            var value3 = UserDetail.LVOTVTI.Value;
            form1.LVOTVTI = UserDetail.LVOTVTI.Value;
            var value4 = UserDetail.AroticValveVTI.Value;
            form1.AVVTI = UserDetail.AroticValveVTI.Value;

        }

        /// <summary>
        /// Computes DVI and AT/ET and selects the diagram branch and assessment text. It needs
        /// positive AT, LVOT VTI and AV VTI. ET is optional: when it is missing or 0, the branch is
        /// chosen from AT alone.
        /// </summary>
        protected void CalculateDVIValue()
        {

            if (form.AccelerationTime > 0 && form.LvotVti > 0 && form.AorticValve > 0)
            {
                // Mirrors the main-form VTIs into the EOA modal and into UserDetail, so the
                // calculator opens prefilled. UserDetail is only written here and is saved later.
                form1.AVVTI = (double)form.AorticValve;

                form1.LVOTVTI = (double)form.LvotVti;
                if (form.LvotVti > 0)
                {
                    UserDetail.LVOTVTI = (double)form.LvotVti;
                }

                if (form.AorticValve > 0)
                {
                    UserDetail.AroticValveVTI = (double)form.AorticValve;
                }

                // DVI = LVOT VTI / AV VTI. Example: 22 / 88 = 0.25. It is rounded to 2 decimals,
                // so the DVI bands ≥0.30, 0.25–0.29 and <0.25 leave no gap between 0.29 and 0.30.
                form.DVIValue = (double)form.LvotVti / (double)form.AorticValve;
                form.DVIValue = double.Round((double)form.DVIValue, 2, MidpointRounding.AwayFromZero);

                if (form.EjectionTime != null && form.EjectionTime > 0)
                {
                    // Example: 90 ms / 300 ms = 0.30.
                    form.ATETValue = (double)form.AccelerationTime / (double)form.EjectionTime;
                    CustomATET = "";

                }
                else
                {
                    if (form.EjectionTime == null)
                    {
                        form.ATETValue = null;
                    }
                }

                // A null ratio becomes 0 here. The display then falls back to CustomATET, because
                // only positive values are shown.
                form.ATETValue = Math.Round(form.ATETValue ?? 0, 2, MidpointRounding.AwayFromZero);

                // With ET, the jet contour combines AT (cut at 100 ms) with AT/ET (cut at 0.37).
                // Early peak is AT ≤ 100 with AT/ET ≤ 0.37, late peak is AT > 100 with AT/ET >
                // 0.37, and the mixed combinations get their own texts. AT > 100 with AT/ET ≤ 0.37
                // and DVI ≥ 0.30 has none, so it clears the assessment in the last branch.
                if (form.EjectionTime != null && form.EjectionTime > 0)
                {
                    // Checked before the general early-peak branch. It catches AT exactly 100 with
                    // DVI above 0.3 and gives the same state with the "jet contour" wording.
                    if (form.AccelerationTime == 100 && form.ATETValue < 0.37 && form.DVIValue > 0.3)
                    {
                        // Class names must match the stylesheet rules that highlight the
                        // early-peak box and the DVI ≥0.30 box.
                        Algostate = "early-case mild-case early-mild-case";
                        Text13 = "Normal AVR";
                        Text14 = "§";
                        Text15 = "Indexed EOA(cm2/ m2):";
                        Text16 = "> 0.85: High flow state";
                        Text17 = "< 0.85: Patient - prosthesis mismatch";
                        Text9 = "";
                        Text7 = "If both parameters for jet contour are consistent, the ";
                        Text8 = "specificity of the conclusion is increased.";
                        Text10 = "";
                        Text1 = "";
                        Text2 = "";
                        Text3 = "";
                        Text4 = "";
                        Text5 = "";
                        Text6 = "";
                        Text11 = "";
                        Text18 = "";
                    }
                    else if (form.AccelerationTime <= 100 && form.ATETValue <= 0.37)
                    {
                        if (form.DVIValue >= 0.3)
                        {
                            Algostate = "early-case mild-case early-mild-case";
                            Text13 = "Normal AVR";
                            Text14 = "§";
                            Text15 = "Indexed EOA(cm2/ m2):";
                            Text16 = "> 0.85: High flow state";
                            Text17 = "< 0.85: Patient - prosthesis mismatch";
                            Text9 = "";
                            Text7 = "If both parameters are consistent, the ";
                            Text8 = "specificity of the conclusion is increased.";
                            Text10 = "";
                            Text1 = "";
                            Text2 = "";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                            Text11 = "";
                            Text18 = "";

                        }
                        else if (form.DVIValue >= 0.25 && form.DVIValue <= 0.29)
                        {

                            Algostate = "early-case moderate-case early-moderate-case";
                            Text13 = "Possible Stenosis*";
                            Text14 = "§";
                            Text15 = "Consider:";
                            Text16 = "- Valve stenosis with small LVOT";
                            Text17 = "- Improper position of LVOT PW Doppler";
                            Text18 = "- Underestimation of jet Doppler velocity";
                            Text9 = "";
                            Text7 = "If both parameters are consistent, the ";
                            Text8 = "specificity of the conclusion is increased.";
                            Text12 = "";
                            Text1 = "";
                            Text2 = "";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                            Text10 = "";
                            Text11 = "";
                        }
                        else if (form.DVIValue < 0.25)
                        {

                            Algostate = "early-case severe-case early-severe-case";
                            Text1 = "Because of the discrepancy of findings, we";
                            Text2 = "recommend reviewing the accuracy of the spectral";
                            Text9 = "Doppler tracings and reported measurements.";
                            Text4 = "";
                            Text10 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text3 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                    }
                    else if (form.AccelerationTime > 100 && form.ATETValue > 0.37)
                    {
                        if (form.DVIValue >= 0.3)
                        {

                            // "hide-button" is a class on the SVG. It is used with stylesheet
                            // rules, like the other Algostate classes.
                            Algostate = "late-case mild-case hide-button";
                            Text1 = "Because of the discrepancy of findings, we";
                            Text2 = "recommend reviewing the accuracy of the spectral";
                            Text9 = "Doppler tracings and reported measurements.";
                            Text4 = "";
                            Text10 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                        else if (form.DVIValue >= 0.25 && form.DVIValue <= 0.29)
                        {

                            Algostate = "late-case moderate-case";
                            Text13 = "Possible Stenosis*";
                            Text14 = "§";
                            Text15 = "Consider:";
                            Text16 = "- Valve stenosis with small LVOT";
                            Text17 = "- Improper position of LVOT PW Doppler";
                            Text18 = "- Underestimation of jet Doppler velocity";
                            Text9 = "";
                            Text7 = "If both parameters for jet contour are consistent, ";
                            Text8 = "the specificity of the conclusion is increased.";
                            Text12 = "";
                            Text1 = "";
                            Text2 = "";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                            Text10 = "";
                            Text11 = "";

                        }
                        else if (form.DVIValue < 0.25)
                        {

                            Algostate = "late-case severe-case";
                            Text13 = "Stenosis*";
                            Text14 = "§";
                            Text9 = "";
                            Text15 = "Consider:";
                            Text16 = "- Valvular stenosis including thrombosis";
                            Text17 = "- Sub-valvular stenosis";
                            Text18 = "";
                            Text7 = "If both parameters for jet contour are consistent, ";
                            Text8 = "the specificity of the conclusion is increased.";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text1 = "";
                            Text2 = "";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                        }
                    }
                    else if (form.AccelerationTime <= 100 && form.ATETValue > 0.37)
                    {
                        if (form.DVIValue >= 0.3)
                        {
                            // Mixed case: AT ≤ 100 but AT/ET > 0.37. It reuses the late-case
                            // classes plus late-special-case.
                            Algostate = "late-case mild-case late-special-case  hide-button";
                            Text1 = "Because of the discrepancy of findings, we";
                            Text2 = "recommend reviewing the accuracy of the spectral";
                            Text9 = "Doppler tracings and reported measurements.";
                            Text4 = "";
                            Text10 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text3 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                        else if (form.DVIValue >= 0.25 && form.DVIValue <= 0.29)
                        {

                            Algostate = "late-case moderate-case late-special-case";
                            Text1 = "Likely abnormal - consider low flow state or fast";
                            Text2 = "heart rate";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text9 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                        else if (form.DVIValue < 0.25)
                        {

                            Algostate = "late-case severe-case late-special-case";
                            Text1 = "Likely abnormal - consider low flow state or fast";
                            Text2 = "heart rate";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text9 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                    }
                    else if (form.AccelerationTime > 100 && form.ATETValue <= 0.37 && form.DVIValue < 0.3)
                    {
                        if (form.DVIValue >= 0.25 && form.DVIValue <= 0.29)
                        {

                            Algostate = "late-case moderate-case late-special-case";
                            Text1 = "May be abnormal - possible high flow state or PPM.";
                            Text2 = "";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text9 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                        else if (form.DVIValue < 0.25)
                        {

                            Algostate = "late-case severe-case late-special-case";
                            Text1 = "May be abnormal - possible high flow state or PPM.";
                            Text2 = "";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text9 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                    }
                    else
                    {
                        Algostate = "";
                        Algostate = "";

                        Text1 = "";
                        Text2 = "";
                        Text3 = "";
                        Text4 = "";
                        Text5 = "";
                        Text6 = "";
                        Text7 = "";
                        Text8 = "";
                        Text9 = "";
                        Text10 = "";
                        Text11 = "";
                        Text12 = "";
                        Text13 = "";
                        Text14 = "";
                        Text15 = "";
                        Text16 = "";
                        Text17 = "";
                        Text18 = "";
                    }
                }
                else if (form.EjectionTime == null || form.EjectionTime == 0)
                {
                    if (form.AccelerationTime <= 100)
                    {
                        if (form.DVIValue >= 0.3)
                        {
                            Algostate = "early-case mild-case early-mild-case";
                            Text13 = "Normal AVR";
                            Text14 = "§";
                            Text15 = "Indexed EOA(cm2/ m2):";
                            Text16 = "> 0.85: High flow state";
                            Text17 = "< 0.85: Patient - prosthesis mismatch";
                            Text8 = "";
                            Text9 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text1 = "";
                            Text2 = "";
                            Text5 = "";
                            Text6 = "";
                            Text3 = "";
                            Text4 = "";
                            Text7 = "";
                            Text18 = "";
                        }
                        else if (form.DVIValue >= 0.25 && form.DVIValue <= 0.29)
                        {

                            Algostate = "early-case moderate-case early-moderate-case";
                            Text13 = "Possible Stenosis*";
                            Text14 = "§";
                            Text15 = "Consider:";
                            Text16 = "- Valve stenosis with small LVOT";
                            Text17 = "- Improper position of LVOT PW Doppler";
                            Text18 = "- Underestimation of jet Doppler velocity";
                            Text9 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text1 = "";
                            Text2 = "";
                            Text5 = "";
                            Text6 = "";
                            Text3 = "";
                            Text4 = "";
                            Text7 = "";
                            Text8 = "";
                        }
                        else if (form.DVIValue < 0.25)
                        {

                            Algostate = "early-case severe-case early-severe-case";
                            Text1 = "Because of the discrepancy of findings, we";
                            Text2 = "recommend reviewing the accuracy of the spectral";
                            Text9 = "Doppler tracings and reported measurements.";
                            Text4 = "";
                            Text3 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                    }
                    else if (form.AccelerationTime > 100)
                    {
                        if (form.DVIValue >= 0.3)
                        {

                            Algostate = "late-case mild-case hide-button";
                            Text1 = "Because of the discrepancy of findings, we";
                            Text2 = "recommend reviewing the accuracy of the spectral";
                            Text9 = "Doppler tracings and reported measurements.";
                            Text4 = "";
                            Text3 = "";
                            Text5 = "";
                            Text6 = "";
                            Text7 = "";
                            Text8 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text13 = "";
                            Text14 = "";
                            Text15 = "";
                            Text16 = "";
                            Text17 = "";
                            Text18 = "";
                        }
                        else if (form.DVIValue >= 0.25 && form.DVIValue <= 0.29)
                        {

                            Algostate = "late-case moderate-case";
                            Text13 = "Possible Stenosis*";
                            Text14 = "§";
                            Text15 = "Consider:";
                            Text16 = "- Valve stenosis with small LVOT";
                            Text17 = "- Improper position of LVOT PW Doppler";
                            Text18 = "- Underestimation of jet Doppler velocity";
                            Text9 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text1 = "";
                            Text2 = "";
                            Text5 = "";
                            Text6 = "";
                            Text3 = "";
                            Text4 = "";
                            Text7 = "";
                            Text8 = "";

                        }
                        else if (form.DVIValue < 0.25)
                        {

                            Algostate = "late-case severe-case";
                            Text13 = "Stenosis*";
                            Text14 = "§";
                            Text9 = "";
                            Text15 = "Consider:";
                            Text16 = "- Valvular stenosis including thrombosis";
                            Text17 = "- Sub-valvular stenosis";
                            Text18 = "";
                            Text7 = "";
                            Text8 = "";
                            Text10 = "";
                            Text11 = "";
                            Text12 = "";
                            Text1 = "";
                            Text2 = "";
                            Text3 = "";
                            Text4 = "";
                            Text5 = "";
                            Text6 = "";
                        }
                    }
                    else
                    {
                        Algostate = "";
                        Text1 = "";
                        Text2 = "";
                        Text3 = "";
                        Text4 = "";
                        Text5 = "";
                        Text6 = "";
                        Text7 = "";
                        Text8 = "";
                        Text9 = "";
                        Text10 = "";
                        Text12 = "";
                        Text11 = "";
                        Text13 = "";
                        Text14 = "";
                        Text15 = "";
                        Text16 = "";
                        Text17 = "";
                        Text18 = "";
                    }
                }
            }
            else
            {
                // A required input is missing. Text and ratios are cleared so no stale assessment
                // stays on screen.
                Algostate = "";
                Algostate = "";
                Text1="";
                Text2="";
                Text3="";
                Text4="";
                Text5="";
                Text6="";
                Text7="";
                Text8="";
                Text9="";
                Text10="";
                Text11="";
                Text13="";
                Text14="";
                Text15="";
                Text16="";
                Text17="";
                Text18="";
                Text12 = "";

                form.ATETValue = null;
                form.DVIValue = null;
            }
        }
        






        /// <summary>
        /// Full reset: replaces both models, clears flags and the main texts, resets LVOT mode to
        /// diameter and stores zeros for body size. It persists before the final re-render.
        /// </summary>
        public async Task ResetAllValues()
        {


            BSAInput = false;
            LvotdInput = false;
            AorticvalueInput = false;
            LvotAreaInput = false;
            LvotVtiInput = false;


            IsHidden = true;
            IsValidBtn = false;

            form = new AlgorithmInitialEvaluationPeak();

            form1 = new EOAandEOAIndexAVModel();

            Algostate = "";
            Text1 = "";
            Text2 = "";
            Text3 = "";
            Text4 = "";
            Text5 = "";
            Text6 = "";
            Text7 = "";
            Text8 = "";
            Text9 = "";
            Text10 = "";
            Text11 = "";
            Text12 = "";
            Text13 = "";
            Text14 = "";
            Text15 = "";
            Text16 = "";
            Text17 = "";
            Text18 = "";
            BSAHighlightClass = "";
            // UserDetail is dereferenced here before the null check below, so it is assumed to be
            // set by this point, which GetUserDetails ensures.
            UserDetail.LVOTVTI = null;
            UserDetail.AroticValveVTI = null;
            LvotAreaInput = false;
            LvotdInput = false;
            AorticvalueInput = false;
            LvotVtiInput = false;
            BSAHighlightClass = "";
            IsDiameter = true;
            IsArea = false;
            BSAInput = false;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.LVIDd = 0;
                await UpdateUserDetail();
            }
            StateHasChanged();
        }

        /// <summary>
        /// Render tree for the page. Sequence numbers must stay constant per call site for Blazor's
        /// diffing. 19–327 belong to BuildFormContent, which is why this method resumes at 328.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sets the menu type as part of every render.
            builder.AddContent(0, MenuTypeState.SetMenuType(1));
            builder.AddMarkupContent(1, "\r\n");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", " mar-bot-80 tavr-page");
            builder.AddAttribute(4, CssScopeAttribute);
            builder.OpenComponent<Header>(5);
            builder.AddComponentParameter(6, "DbService", SqliteDb);
            builder.AddComponentParameter(7, "DbFactory", IndexedDb);
            builder.AddComponentParameter(8, "Title", "Algorithm for initial evaluation of peak prosthetic aortic jet velocity > 3 m/sec");
            builder.AddComponentParameter(9, "FormulaMainListId", 60);
            builder.AddComponentParameter(10, "TitleContainerClass", "ar-serverity-background");
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\r\n\r\n    ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "page-content-container mar-bot-130");
            builder.AddAttribute(14, CssScopeAttribute);
            builder.OpenComponent<EditForm>(15);
            builder.AddComponentParameter(16, "Model", form);
            builder.AddComponentParameter(17, "id", "lv-form");
            // The form body is built in BuildFormContent. The EditContext argument is unused.
            builder.AddAttribute(18, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.AddMarkupContent(328, "\r\n        ");

            builder.OpenElement(329, "div");
            builder.AddAttribute(330, "class", "modal fade modal-custom modal-custom-position ");
            builder.AddAttribute(331, "id", "integrationMultipleSeverityModal");
            builder.AddAttribute(332, "tabindex", "-1");
            builder.AddAttribute(333, "role", "dialog");
            builder.AddAttribute(334, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(335, "aria-hidden", "true");
            builder.AddAttribute(336, CssScopeAttribute);
            builder.OpenElement(337, "div");
            builder.AddAttribute(338, "class", "modal-dialog modal-dialog-centered mb-100 mx-auto custom-algo-modal");
            builder.AddAttribute(339, "role", "document");
            builder.AddAttribute(340, CssScopeAttribute);
            builder.OpenElement(341, "div");
            builder.AddAttribute(342, "class", "modal-content");
            builder.AddAttribute(343, CssScopeAttribute);
            builder.AddMarkupContent(344, "<div class=\"modal-header\" b-ekifn20ic3><h6 class=\"modal-title severity-modal-heading\" id=\"exampleModalLabel\" b-ekifn20ic3>EOA and EOA index AV (Patient-Prosthesis Mismatch)</h6>\r\n                        <button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\" b-ekifn20ic3><span aria-hidden=\"true\" b-ekifn20ic3>&times;</span></button></div>\r\n                    ");
            builder.OpenElement(345, "div");
            builder.AddAttribute(346, "class", " modal-content-height overflow-auto");
            builder.AddAttribute(347, "style", "height: 80vh;");
            builder.AddAttribute(348, CssScopeAttribute);
            builder.OpenElement(349, "div");
            builder.AddAttribute(350, "class", "container pr-0");
            builder.AddAttribute(351, CssScopeAttribute);
            builder.OpenElement(352, "div");
            builder.AddAttribute(353, "class", "row");
            builder.AddAttribute(354, CssScopeAttribute);
            builder.OpenElement(355, "div");
            builder.AddAttribute(356, "class", "col-12");
            builder.AddAttribute(357, CssScopeAttribute);
            builder.OpenElement(358, "div");
            builder.AddAttribute(359, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");
            builder.AddAttribute(360, CssScopeAttribute);

            builder.OpenElement(361, "div");
            builder.AddAttribute(362, "class", "row input-row " + BSAHighlightClass);
            builder.AddAttribute(363, CssScopeAttribute);
            builder.OpenElement(364, "div");
            builder.AddAttribute(365, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddAttribute(366, CssScopeAttribute);
            builder.AddMarkupContent(367, "<div class=\"label-text\" b-ekifn20ic3> BSA*</div>\r\n                                                ");
            builder.OpenElement(368, "div");
            builder.AddAttribute(369, "class", "input-container");
            builder.AddAttribute(370, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(371);
            builder.AddComponentParameter(372, "AdditionalClasses", "");
            builder.AddComponentParameter(373, "Placeholder", "");
            // OnValueInput recalculates on each keystroke, and ValueChanged writes the value back.
            // The write-back is what makes the new value visible to CalculateEoaIndex.
            builder.AddComponentParameter(374, "OnValueInput", EventCallback.Factory.Create(this, CalculateEoaIndex));
            builder.AddComponentParameter(375, "Value", form1.BsaValue);
            builder.AddComponentParameter(376, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form1.BsaValue = value));
            builder.CloseComponent();
            builder.AddMarkupContent(377, "\r\n                                                    ");
            builder.OpenElement(378, "i");
            builder.AddAttribute(379, "class", "input-calc-icon");
            builder.AddAttribute(380, "data-toggle", "modal");
            builder.AddAttribute(381, "data-target", "#calculateBsaModal");
            builder.AddAttribute(382, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddAttribute(383, CssScopeAttribute);
            builder.AddMarkupContent(384, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\" b-ekifn20ic3>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(385, "\r\n\r\n                                            ");
            builder.AddMarkupContent(386, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\" b-ekifn20ic3><span class=\"align-unit\" b-ekifn20ic3>m<sup b-ekifn20ic3>2</sup></span>\r\n                                                <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></div>");
            builder.CloseElement();
            builder.AddMarkupContent(387, "\r\n                                        ");
            builder.OpenElement(388, "div");
            builder.AddAttribute(389, "class", BSAInput ? "wronginput" : "hidden ");
            builder.AddAttribute(390, CssScopeAttribute);
            builder.AddContent(391, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.AddMarkupContent(392, "\r\n\r\n                                        ");

            builder.OpenElement(393, "div");
            builder.AddAttribute(394, "class", "row input-row");
            builder.AddAttribute(395, CssScopeAttribute);
            builder.OpenElement(396, "div");
            builder.AddAttribute(397, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddAttribute(398, CssScopeAttribute);
            builder.AddMarkupContent(399, "<div class=\"label-text label-white-space\" b-ekifn20ic3>\r\n                                                    LVOT VTI*\r\n                                                </div>\r\n                                                ");
            builder.OpenElement(400, "div");
            builder.AddAttribute(401, "class", "input-container ");
            builder.AddAttribute(402, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(403);
            builder.AddComponentParameter(404, "AdditionalClasses", "");
            builder.AddComponentParameter(405, "Placeholder", "");
            builder.AddComponentParameter(406, "OnValueInput", EventCallback.Factory.Create(this, CalculateEoaIndex));
            builder.AddComponentParameter(407, "Value", form1.LVOTVTI);
            builder.AddComponentParameter(408, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form1.LVOTVTI = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(409, "\r\n                                            ");
            builder.AddMarkupContent(410, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\" b-ekifn20ic3><span class=\"align-unit\" b-ekifn20ic3>cm</span>\r\n                                                <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></div>");
            builder.CloseElement();
            builder.AddMarkupContent(411, "\r\n                                        ");
            builder.OpenElement(412, "div");
            builder.AddAttribute(413, "class", LvotVtiInput ? "wronginput" : "hidden ");
            builder.AddAttribute(414, CssScopeAttribute);
            builder.AddContent(415, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.AddMarkupContent(416, "\r\n\r\n                                        ");

            builder.OpenElement(417, "div");
            builder.AddAttribute(418, "class", "row input-row");
            builder.AddAttribute(419, CssScopeAttribute);
            builder.AddMarkupContent(420, "<div class=\"col-5 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\" b-ekifn20ic3><div class b-ekifn20ic3>\r\n                                                    Aortic Valve VTI*\r\n                                                </div></div>\r\n                                            ");
            builder.OpenElement(421, "div");
            builder.AddAttribute(422, "class", "col-4 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
            builder.AddAttribute(423, CssScopeAttribute);
            builder.OpenElement(424, "div");
            builder.AddAttribute(425, "class", "input-container text-div-size text-div-side-margin");
            builder.AddAttribute(426, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(427);
            builder.AddComponentParameter(428, "AdditionalClasses", "");
            builder.AddComponentParameter(429, "Placeholder", "");
            builder.AddComponentParameter(430, "OnValueInput", EventCallback.Factory.Create(this, CalculateEoaIndex));
            builder.AddComponentParameter(431, "Value", form1.AVVTI);
            builder.AddComponentParameter(432, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form1.AVVTI = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(433, "\r\n\r\n                                            ");
            builder.AddMarkupContent(434, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-3 lv-font-color info-icon-container\" b-ekifn20ic3><span class=\"align-unit\" b-ekifn20ic3>cm</span>\r\n                                                <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></div>");
            builder.CloseElement();
            builder.AddMarkupContent(435, "\r\n                                        ");
            builder.OpenElement(436, "div");
            builder.AddAttribute(437, "class", AorticvalueInput ? "wronginput" : "hidden ");
            builder.AddAttribute(438, CssScopeAttribute);
            builder.AddContent(439, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.AddMarkupContent(440, "\r\n                                        ");

            builder.OpenElement(441, "div");
            builder.AddAttribute(442, "class", "row ar-severity-div-margin");
            builder.AddAttribute(443, CssScopeAttribute);
            builder.OpenElement(444, "div");
            builder.AddAttribute(445, "class", "col-12 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddAttribute(446, CssScopeAttribute);
            builder.AddMarkupContent(447, "<div class=\"algo-label-text label-white-space\" b-ekifn20ic3>\r\n                                                    BMI\r\n                                                </div>\r\n                                                ");
            builder.OpenElement(448, "div");
            builder.AddAttribute(449, "class", "ar-severity-dropdown-line ml-3 input-container");
            builder.AddAttribute(450, CssScopeAttribute);
            builder.OpenElement(451, "select");
            builder.AddAttribute(452, "class", "form-control ar-severity-dropdown");
            builder.AddAttribute(453, "id", "flail-leaflet");
            // onchange recalculates, and oninput updates BMI. The option values 30 and 31 are the
            // codes that CalculateEoaIndex compares against.
            builder.AddAttribute(454, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CalculateEoaIndex));
            builder.AddAttribute(455, "value", BindConverter.FormatValue(form1.BMI));
            builder.AddAttribute(456, "oninput", EventCallback.Factory.CreateBinder(this, (double? value) => form1.BMI = value, form1.BMI));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(457, CssScopeAttribute);
            builder.OpenElement(458, "option");
            builder.AddAttribute(459, "value");
            builder.AddAttribute(460, CssScopeAttribute);
            builder.CloseElement();
            builder.AddMarkupContent(461, "\r\n                                                        ");
            builder.OpenElement(462, "option");
            builder.AddAttribute(463, "value", "30");
            builder.AddAttribute(464, CssScopeAttribute);
            builder.AddContent(465, "<30");
            builder.CloseElement();
            builder.AddMarkupContent(466, "\r\n                                                        ");
            builder.OpenElement(467, "option");
            builder.AddAttribute(468, "value", "31");
            builder.AddAttribute(469, CssScopeAttribute);
            builder.AddMarkupContent(470, ">=30");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(471, "\r\n                                                ");
            builder.AddMarkupContent(472, "<div class=\" pl-0 mt-1 lv-font-color algo-info-icon\" b-ekifn20ic3><i class b-ekifn20ic3><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></i></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(473, "\r\n\r\n                                          ");

            // Diameter and area are passed in one way. Only the diameter comes back, through
            // OnDiameterChanged.
            builder.OpenComponent<DiameterComponent>(474);
            builder.AddComponentParameter(475, "ColumnSize", "5");
            builder.AddComponentParameter(476, "CustomClass", "mt-4");
            builder.AddComponentParameter(477, "Label", "LVOT Input*");
            builder.AddComponentParameter(478, "DiameterRange", "1-5");
            builder.AddComponentParameter(479, "DiameterParam", form1.LVOTD);
            builder.AddComponentParameter(480, "AreaParam", form1.LVOTArea);
            builder.AddComponentParameter(481, "OnDiameterChanged", EventCallback.Factory.Create<double?>(this, HandleDiameterCalculated));
            builder.CloseComponent();
            builder.AddMarkupContent(482, "\r\n\r\n                                        ");

            builder.OpenElement(483, "div");
            builder.AddAttribute(484, "class", "col-12");
            builder.AddAttribute(485, CssScopeAttribute);
            builder.OpenComponent<ResultRow>(486);
            builder.AddComponentParameter(487, "Heading", "Indexed EOA (cm<sup>2</sup>/m<sup>2</sup>)");
            builder.AddComponentParameter(488, "Result", Convert.ToString(form1.IndexEOA));
            builder.AddComponentParameter(489, "ResultRange", form1.IndexEOARange);
            builder.AddComponentParameter(490, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(491, "\r\n                                        ");
            builder.OpenElement(492, "div");
            builder.AddAttribute(493, "class", "row result-row mt-4 mb-3 ml-0 mr-0");
            builder.AddAttribute(494, CssScopeAttribute);
            builder.AddMarkupContent(495, "<div class=\"col-12 col-md-6 result-heading\" b-ekifn20ic3>EOA (cm<sup b-ekifn20ic3>2</sup>)</div>\r\n                                            ");
            builder.OpenElement(496, "div");
            builder.AddAttribute(497, "class", "col-12 col-md-6 result-value-only html-reset p-3");
            builder.AddAttribute(498, CssScopeAttribute);
            builder.AddContent(499, form1.EOA);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(500, "\r\n                                        ");
            builder.AddMarkupContent(501, "<div class=\"col-12 p-0 mb-4 mt-4 mb-5\" b-ekifn20ic3>\r\n                                            For diagnosis based on EOA, please use valve-specific reference EOA.\r\n                                        </div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(502, "\r\n        ");

            builder.OpenElement(503, "div");
            builder.AddAttribute(504, "class", "modal fade modal-custom");
            builder.AddAttribute(505, "id", "calculateBsaModal");
            builder.AddAttribute(506, "tabindex", "-1");
            builder.AddAttribute(507, "role", "dialog");
            builder.AddAttribute(508, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(509, "aria-hidden", "true");
            builder.AddAttribute(510, CssScopeAttribute);
            builder.OpenElement(511, "div");
            builder.AddAttribute(512, "class", "modal-dialog");
            builder.AddAttribute(513, "role", "document");
            builder.AddAttribute(514, CssScopeAttribute);
            builder.OpenElement(515, "div");
            builder.AddAttribute(516, "class", "modal-content");
            builder.AddAttribute(517, CssScopeAttribute);
            builder.AddMarkupContent(518, "<div class=\"modal-header\" b-ekifn20ic3><h5 class=\"modal-title\" id=\"exampleModalLabel\" b-ekifn20ic3>BSA</h5>\r\n                        <button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\" b-ekifn20ic3><span aria-hidden=\"true\" b-ekifn20ic3>&times;</span></button></div>\r\n                    ");
            builder.OpenElement(519, "div");
            builder.AddAttribute(520, "class", "modal-body");
            builder.AddAttribute(521, CssScopeAttribute);
            builder.OpenElement(522, "div");
            builder.AddAttribute(523, "class", "row input-row");
            builder.AddAttribute(524, CssScopeAttribute);
            builder.AddMarkupContent(525, "<div class=\"col-2 mt-2 label-bold\" b-ekifn20ic3>\r\n                                Height*\r\n                            </div>\r\n                            ");
            builder.OpenElement(526, "div");
            builder.AddAttribute(527, "class", "col-8");
            builder.AddAttribute(528, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(529);
            builder.AddComponentParameter(530, "AdditionalClasses", "");
            builder.AddComponentParameter(531, "Placeholder", "");
            builder.AddComponentParameter(532, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(533, "Value", form1.BsaForm.Height);
            builder.AddComponentParameter(534, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form1.BsaForm.Height = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(535, "\r\n                            ");
            builder.AddMarkupContent(536, "<div class=\"col-2 mt-2\" b-ekifn20ic3>\r\n                                cm\r\n                            </div>");
            builder.CloseElement();
            builder.AddMarkupContent(537, "\r\n\r\n                        ");
            builder.OpenElement(538, "div");
            builder.AddAttribute(539, "class", "row input-row");
            builder.AddAttribute(540, CssScopeAttribute);
            builder.AddMarkupContent(541, "<div class=\"col-2 mt-2 label-bold\" b-ekifn20ic3>\r\n                                Weight*\r\n                            </div>\r\n                            ");
            builder.OpenElement(542, "div");
            builder.AddAttribute(543, "class", "col-8");
            builder.AddAttribute(544, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(545);
            builder.AddComponentParameter(546, "AdditionalClasses", "");
            builder.AddComponentParameter(547, "Placeholder", "");
            builder.AddComponentParameter(548, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(549, "Value", form1.BsaForm.Weight);
            builder.AddComponentParameter(550, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form1.BsaForm.Weight = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(551, "\r\n                            ");
            builder.AddMarkupContent(552, "<div class=\"col-2 mt-2\" b-ekifn20ic3>\r\n                                kg\r\n                            </div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(553, "\r\n                    ");
            builder.OpenElement(554, "div");
            // Styling tracks IsValidBtn, which ValidateBsaModal sets.
            builder.AddAttribute(555, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.AddAttribute(556, CssScopeAttribute);
            builder.OpenElement(557, "div");
            builder.AddAttribute(558, "class", "modal-reset");
            builder.AddAttribute(559, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddAttribute(560, CssScopeAttribute);
            builder.AddMarkupContent(561, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\" b-ekifn20ic3>RESET");
            builder.CloseElement();
            builder.AddMarkupContent(562, "\r\n                        ");
            builder.OpenElement(563, "button");
            builder.AddAttribute(564, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(565, "data-dismiss", "modal");
            builder.AddAttribute(566, "type", "submit");
            // SAVE is disabled until height and weight are both positive, so CalculateBsa never
            // runs from here with either value missing.
            builder.AddAttribute(567, "disabled", !IsValidBtn);
            builder.AddAttribute(568, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddAttribute(569, CssScopeAttribute);
            builder.AddContent(570, "SAVE");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Main form content: the four timing and VTI inputs, the ratio results, the decision
        /// diagram and the assessment text.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(19);
            builder.CloseComponent();
            builder.AddMarkupContent(20, "\r\n            ");
            builder.OpenComponent<ValidationSummary>(21);
            builder.CloseComponent();
            builder.AddMarkupContent(22, "\r\n            ");
            builder.OpenComponent<DataAnnotationsValidator>(23);
            builder.CloseComponent();
            builder.AddMarkupContent(24, "\r\n            ");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "container");
            builder.AddAttribute(27, CssScopeAttribute);
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "row");
            builder.AddAttribute(30, CssScopeAttribute);
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "col-12");
            builder.AddAttribute(33, CssScopeAttribute);
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");
            builder.AddAttribute(36, CssScopeAttribute);

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "row input-row");
            builder.AddAttribute(39, CssScopeAttribute);
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddAttribute(42, CssScopeAttribute);
            builder.AddMarkupContent(43, "<div class=\"label-text label-white-space\" b-ekifn20ic3>\r\n                                        Acceleration Time (AT)*\r\n                                    </div>\r\n                                    ");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "input-container ");
            builder.AddAttribute(46, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(47);
            builder.AddComponentParameter(48, "AdditionalClasses", "");
            builder.AddComponentParameter(49, "Placeholder", "");
            builder.AddComponentParameter(50, "OnValueInput", EventCallback.Factory.Create(this, ValidateForm));
            builder.AddComponentParameter(51, "Value", form.AccelerationTime);
            builder.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.AccelerationTime = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(53, "\r\n                                ");
            builder.AddMarkupContent(54, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\" b-ekifn20ic3><span class=\"align-unit\" b-ekifn20ic3>ms</span>\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></div>\r\n                                ");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", (AccelerationInput ? "wronginput" : "hidden ") + " m-0");
            builder.AddAttribute(57, CssScopeAttribute);
            builder.AddContent(58, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(59, "\r\n\r\n                            ");

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "row input-row");
            builder.AddAttribute(62, CssScopeAttribute);
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddAttribute(65, CssScopeAttribute);
            builder.AddMarkupContent(66, "<div class=\"label-text label-white-space\" b-ekifn20ic3>\r\n                                        Ejection Time (ET)\r\n                                    </div>\r\n                                    ");
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "input-container ");
            builder.AddAttribute(69, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(70);
            builder.AddComponentParameter(71, "AdditionalClasses", "");
            builder.AddComponentParameter(72, "Placeholder", "");
            builder.AddComponentParameter(73, "OnValueInput", EventCallback.Factory.Create(this, ValidateForm));
            builder.AddComponentParameter(74, "Value", form.EjectionTime);
            builder.AddComponentParameter(75, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.EjectionTime = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(76, "\r\n                                ");
            builder.AddMarkupContent(77, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\" b-ekifn20ic3><span class=\"align-unit\" b-ekifn20ic3>ms</span>\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></div>\r\n                                ");
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", (EjectionInput ? "wronginput" : "hidden ") + " m-0");
            builder.AddAttribute(80, CssScopeAttribute);
            builder.AddContent(81, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(82, "\r\n\r\n                            ");

            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "row input-row");
            builder.AddAttribute(85, CssScopeAttribute);
            builder.AddMarkupContent(86, "<div class=\"col-5 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\" b-ekifn20ic3><div class b-ekifn20ic3>\r\n                                        LVOT VTI*\r\n                                    </div></div>\r\n                                ");
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "col-4 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
            builder.AddAttribute(89, CssScopeAttribute);
            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "input-container text-div-size text-div-side-margin");
            builder.AddAttribute(92, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(93);
            builder.AddComponentParameter(94, "AdditionalClasses", "");
            builder.AddComponentParameter(95, "Placeholder", "");
            builder.AddComponentParameter(96, "OnValueInput", EventCallback.Factory.Create(this, ValidateForm));
            builder.AddComponentParameter(97, "Value", form.LvotVti);
            builder.AddComponentParameter(98, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.LvotVti = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(99, "\r\n\r\n                                ");
            builder.AddMarkupContent(100, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-3 lv-font-color info-icon-container\" b-ekifn20ic3><span class=\"align-unit\" b-ekifn20ic3>cm</span>\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></div>\r\n                                ");
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "class", (LvotVTIInput ? "wronginput" : "hidden ") + " m-0");
            builder.AddAttribute(103, CssScopeAttribute);
            builder.AddContent(104, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(105, "\r\n\r\n\r\n                            ");

            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "class", "row input-row");
            builder.AddAttribute(108, CssScopeAttribute);
            builder.AddMarkupContent(109, "<div class=\"col-5 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\" b-ekifn20ic3><div class b-ekifn20ic3>\r\n                                        Aortic Valve VTI*\r\n                                    </div></div>\r\n                                ");
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "col-4 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
            builder.AddAttribute(112, CssScopeAttribute);
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "input-container text-div-size text-div-side-margin");
            builder.AddAttribute(115, CssScopeAttribute);
            builder.OpenComponent<CustomInput>(116);
            builder.AddComponentParameter(117, "AdditionalClasses", "");
            builder.AddComponentParameter(118, "Placeholder", "");
            builder.AddComponentParameter(119, "OnValueInput", EventCallback.Factory.Create(this, ValidateForm));
            builder.AddComponentParameter(120, "Value", form.AorticValve);
            builder.AddComponentParameter(121, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.AorticValve = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(122, "\r\n\r\n                                ");
            builder.AddMarkupContent(123, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-3 lv-font-color info-icon-container\" b-ekifn20ic3><span class=\"align-unit\" b-ekifn20ic3>cm</span>\r\n                                    <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\" b-ekifn20ic3></div>\r\n                                 ");
            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", (AroticInput ? "wronginput" : "hidden ") + " m-0");
            builder.AddAttribute(126, CssScopeAttribute);
            builder.AddContent(127, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(128, "\r\n                ");

            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", " row result-row mt-4 mb-3 ml-0 mr-0");
            builder.AddAttribute(131, CssScopeAttribute);
            builder.OpenElement(132, "div");
            builder.AddAttribute(133, "class", "col-12 d-flex p-0");
            builder.AddAttribute(134, CssScopeAttribute);
            builder.OpenElement(135, "div");
            builder.AddAttribute(136, "class", "col-6 col-md-6 result-value  ");
            builder.AddAttribute(137, CssScopeAttribute);
            builder.AddMarkupContent(138, "\r\n                            AT/ET = ");
            // Shows AT/ET only when positive. Otherwise it shows CustomATET.
            builder.AddContent(139, form.ATETValue > 0 ? (object)form.ATETValue : CustomATET);
            builder.CloseElement();
            builder.AddMarkupContent(140, "\r\n                        ");
            builder.OpenElement(141, "div");
            builder.AddAttribute(142, "class", "col-6 col-md-6  result-value");
            builder.AddAttribute(143, CssScopeAttribute);
            builder.AddContent(144, " DVI = ");
            builder.AddContent(145, form.DVIValue);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(146, "\r\n              \r\n                ");

            builder.OpenElement(147, "div");
            builder.AddAttribute(148, "class", "row mt-3 ");
            builder.AddAttribute(149, CssScopeAttribute);
            builder.OpenElement(150, "div");
            builder.AddAttribute(151, "class", "col-12 mt-3 text-center svg-div");
            builder.AddAttribute(152, "id", "svg-div");
            builder.AddAttribute(153, CssScopeAttribute);
            builder.OpenElement(154, "div");
            builder.AddAttribute(155, "id", "ilitial-integration-algo");
            builder.AddAttribute(156, CssScopeAttribute);
            builder.OpenElement(157, "svg");
            builder.AddAttribute(158, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(159, "xmlns:xlink", "http://www.w3.org/1999/xlink");
            builder.AddAttribute(160, "width", "375");
            builder.AddAttribute(161, "height", "594");
            builder.AddAttribute(162, "viewBox", "0 0 375 594");
            // Algostate classes on the svg root control which boxes are highlighted through scoped
            // CSS.
            builder.AddAttribute(163, "class", Algostate + " " + ResultState + " " + ResultText + " custom-svg-width algorithm-custom-width");
            builder.AddAttribute(164, CssScopeAttribute);
            builder.AddMarkupContent(165, "<defs b-ekifn20ic3><linearGradient id=\"linear-gradient\" x1=\"0.5\" x2=\"0.5\" y2=\"1\" gradientUnits=\"objectBoundingBox\" b-ekifn20ic3><stop offset=\"0\" stop-color=\"#0674e0\" b-ekifn20ic3></stop>\r\n                                        <stop offset=\"1\" stop-color=\"#003d79\" b-ekifn20ic3></stop></linearGradient>\r\n                                    <filter id=\"btn01_background\" x=\"17.5\" y=\"453.286\" width=\"343\" height=\"118\" filterUnits=\"userSpaceOnUse\" b-ekifn20ic3><feOffset dx=\"2\" dy=\"2\" input=\"SourceAlpha\" b-ekifn20ic3></feOffset>\r\n                                        <feGaussianBlur stdDeviation=\"5\" result=\"blur\" b-ekifn20ic3></feGaussianBlur>\r\n                                        <feFlood flood-opacity=\"0.447\" b-ekifn20ic3></feFlood>\r\n                                        <feComposite operator=\"in\" in2=\"blur\" b-ekifn20ic3></feComposite>\r\n                                        <feComposite in=\"SourceGraphic\" b-ekifn20ic3></feComposite></filter>\r\n                                    <clipPath id=\"clip-SVG\" b-ekifn20ic3><rect width=\"375\" height=\"594\" b-ekifn20ic3></rect></clipPath></defs>\r\n                                ");
            builder.OpenElement(166, "g");
            builder.AddAttribute(167, "id", "SVG");
            builder.AddAttribute(168, "clip-path", "url(#clip-SVG)");
            builder.AddAttribute(169, CssScopeAttribute);
            builder.AddMarkupContent(170, "<rect width=\"375\" height=\"594\" fill=\"#f7f7f7\" b-ekifn20ic3></rect>\r\n                                    ");
            builder.AddMarkupContent(171, "<g id=\"DIAGNOSIS-LINES\" transform=\"translate(0 -451.018)\" b-ekifn20ic3><line id=\"dline03\" y2=\"20\" transform=\"translate(295.5 697.067)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></line>\r\n                                        <line id=\"dline02\" y2=\"20\" transform=\"translate(181.5 697.067)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></line>\r\n                                        <line id=\"dline01\" y2=\"20\" transform=\"translate(67.5 697.067)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></line></g>\r\n                                    ");
            builder.AddMarkupContent(172, "<g id=\"DVI03\" transform=\"translate(206 198.049)\" b-ekifn20ic3><g id=\"DVI03_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\" b-ekifn20ic3><rect width=\"105\" height=\"31\" stroke=\"none\" b-ekifn20ic3></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"30\" fill=\"none\" b-ekifn20ic3></rect></g>\r\n                                        <text id=\"DVI03_text\" transform=\"translate(87 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\" b-ekifn20ic3><tspan x=\"-17.192\" y=\"0\" b-ekifn20ic3>&lt;0.25</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(173, "<g id=\"DVI02\" transform=\"translate(92 198.049)\" b-ekifn20ic3><g id=\"DVI02_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\" b-ekifn20ic3><rect width=\"105\" height=\"31\" stroke=\"none\" b-ekifn20ic3></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"30\" fill=\"none\" b-ekifn20ic3></rect></g>\r\n                                        <text id=\"DVI02_text\" transform=\"translate(87 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\" b-ekifn20ic3><tspan x=\"-29.2\" y=\"0\" b-ekifn20ic3>0.25-0.29</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(174, "<g id=\"DVI01\" transform=\"translate(-22 198.049)\" b-ekifn20ic3><g id=\"DVI01_outline\" transform=\"translate(37 17)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\" b-ekifn20ic3><rect width=\"105\" height=\"31\" stroke=\"none\" b-ekifn20ic3></rect>\r\n                                            <rect x=\"0.5\" y=\"0.5\" width=\"104\" height=\"30\" fill=\"none\" b-ekifn20ic3></rect></g>\r\n                                        <text id=\"DVI01_text\" transform=\"translate(87 37)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\" b-ekifn20ic3><tspan x=\"-17.295\" y=\"0\" b-ekifn20ic3>≥0.30</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(175, "<g id=\"LINES02\" transform=\"translate(0 -247.639)\" b-ekifn20ic3><line id=\"lines02-03\" y2=\"29.971\" transform=\"translate(295.5 432.096)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></line>\r\n                                        <line id=\"lines02-02\" y2=\"29.971\" transform=\"translate(182 432.096)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></line>\r\n                                        <line id=\"lines02-01\" y2=\"29.971\" transform=\"translate(67.5 432.096)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></line></g>\r\n                                    ");
            builder.AddMarkupContent(176, "<g id=\"JET-BOX\" transform=\"translate(0 -304.487)\" b-ekifn20ic3><rect id=\"jetbox_outline\" width=\"346\" height=\"98\" transform=\"translate(15 390)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></rect></g>\r\n                                    ");
            builder.AddMarkupContent(177, "<g id=\"LATE_PEAK\" data-name=\"LATE PEAK\" transform=\"translate(184 -294.487)\" b-ekifn20ic3><rect id=\"LP_outline\" width=\"151.75\" height=\"78.79\" transform=\"translate(15 390)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></rect>\r\n                                        <text id=\"LP_text02\" transform=\"translate(22.875 437.895)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\" b-ekifn20ic3><tspan x=\"0\" y=\"0\" b-ekifn20ic3>AT &gt; 100ms</tspan><tspan x=\"0\" y=\"15\" b-ekifn20ic3>AT/ET &gt; 0.37</tspan></text>\r\n                                        <text id=\"LP_text01\" transform=\"translate(22.875 414.04)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\" b-ekifn20ic3><tspan x=\"0\" y=\"0\" b-ekifn20ic3>Late Peak</tspan></text>\r\n                                        <path id=\"LP_shape\" d=\"M-210.141-242.75h41.57s1.288,64.457-21.2,64.457S-210.141-242.75-210.141-242.75Z\" transform=\"translate(326.345 640.79)\" fill=\"#aaa8a8\" stroke=\"#4a4a4a\" stroke-width=\"1\" b-ekifn20ic3></path></g>\r\n                                    ");
            builder.AddMarkupContent(178, "<g id=\"EARLY_PEAK\" data-name=\"EARLY PEAK\" transform=\"translate(10 -294.487)\" b-ekifn20ic3><rect id=\"EP_outline\" width=\"151.75\" height=\"78.79\" transform=\"translate(15 390)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></rect>\r\n                                        <text id=\"EP_text02\" transform=\"translate(22.875 437.895)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Regular, Roboto\" b-ekifn20ic3><tspan x=\"0\" y=\"0\" b-ekifn20ic3>AT ≤ 100ms</tspan><tspan x=\"0\" y=\"15\" b-ekifn20ic3>AT/ET ≤ 0.37</tspan></text>\r\n                                        <text id=\"EP_text01\" transform=\"translate(22.875 414.04)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\" b-ekifn20ic3><tspan x=\"0\" y=\"0\" b-ekifn20ic3>Early Peak</tspan></text>\r\n                                        <path id=\"EP_shape\" d=\"M-211.127-242.75h27.279s-5.22,64.622-19.976,64.622S-211.127-242.75-211.127-242.75Z\" transform=\"translate(339.201 639.334)\" fill=\"#aaa8a8\" stroke=\"#4a4a4a\" stroke-width=\"1\" b-ekifn20ic3></path></g>\r\n                                    ");
            builder.AddMarkupContent(179, "<g id=\"LINES01\" transform=\"translate(0 -377.237)\" b-ekifn20ic3><line id=\"lines01-01\" y2=\"29.971\" transform=\"translate(188 432.096)\" fill=\"none\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></line></g>\r\n                                    ");
            builder.AddMarkupContent(180, "<g id=\"BOX-TITLE\" transform=\"translate(0 -377.237)\" b-ekifn20ic3><rect id=\"boxtitle_outline\" width=\"346\" height=\"42\" transform=\"translate(15 390)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></rect>\r\n                                        <text id=\"boxtitle_text\" transform=\"translate(188 416)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\" b-ekifn20ic3><tspan x=\"-115.903\" y=\"0\" b-ekifn20ic3>Prosthetic Aortic Jet Velocity &gt; 3m/s</tspan></text></g>\r\n                                    ");
            builder.AddMarkupContent(181, "<text id=\"DVI\" transform=\"translate(15 210.049)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\" b-ekifn20ic3><tspan x=\"0\" y=\"0\" b-ekifn20ic3>DVI</tspan></text>\r\n                                    ");
            builder.AddMarkupContent(182, "<text id=\"DVI-2\" data-name=\"DVI\" transform=\"translate(15 80.359)\" fill=\"#4a4a4a\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\" b-ekifn20ic3><tspan x=\"0\" y=\"0\" b-ekifn20ic3>Jet Contour</tspan></text>\r\n                                    ");

            builder.OpenElement(183, "g");
            builder.AddAttribute(184, "id", "DIAGNOSIS_TEXT");
            builder.AddAttribute(185, "data-name", "DIAGNOSIS TEXT");
            builder.AddAttribute(186, "transform", "translate(0 -509.951)");
            builder.AddAttribute(187, CssScopeAttribute);
            builder.AddMarkupContent(188, "<rect id=\"diagtext_outline01\" width=\"346\" height=\"271\" transform=\"translate(15 812.489)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-width=\"1\" b-ekifn20ic3></rect>\r\n                                        ");
            builder.OpenElement(189, "text");
            builder.AddAttribute(190, "id", "diagnosis_text01");
            builder.AddAttribute(191, "transform", "translate(24.5 828.25)");
            builder.AddAttribute(192, "fill", "#4a4a4a");
            builder.AddAttribute(193, "font-size", "14");
            builder.AddAttribute(194, "font-family", "Roboto-Regular, Roboto");
            builder.AddAttribute(195, CssScopeAttribute);

            builder.OpenElement(196, "tspan");
            builder.AddAttribute(197, "x", "0");
            builder.AddAttribute(198, "y", "15");
            builder.AddAttribute(199, CssScopeAttribute);
            builder.AddContent(200, Text1);
            builder.CloseElement();

            builder.OpenElement(201, "tspan");
            builder.AddAttribute(202, "x", "0");
            builder.AddAttribute(203, "y", "16");
            builder.AddAttribute(204, CssScopeAttribute);
            builder.AddContent(205, Text13);
            builder.CloseElement();

            builder.OpenElement(206, "tspan");
            builder.AddAttribute(207, "x", "0");
            builder.AddAttribute(208, "y", "30");
            builder.AddAttribute(209, CssScopeAttribute);
            builder.AddContent(210, Text2);
            builder.CloseElement();

            // No x is set, so this superscript follows the Text13 line.
            builder.OpenElement(211, "tspan");
            builder.AddAttribute(212, "y", "16");
            builder.AddAttribute(213, "font-size", "8.166");
            builder.AddAttribute(214, "baseline-shift", "4.666199819518059");
            builder.AddAttribute(215, CssScopeAttribute);
            builder.AddContent(216, Text14);
            builder.CloseElement();

            builder.OpenElement(217, "tspan");
            builder.AddAttribute(218, "x", "0");
            builder.AddAttribute(219, "y", "45");
            builder.AddAttribute(220, CssScopeAttribute);
            builder.AddContent(221, Text9);
            builder.CloseElement();

            builder.OpenElement(222, "tspan");
            builder.AddAttribute(223, "font-family", "Roboto-Bold, Roboto");
            builder.AddAttribute(224, "font-weight", "700");
            builder.AddAttribute(225, CssScopeAttribute);
            builder.OpenElement(226, "tspan");
            builder.AddAttribute(227, "x", "0");
            builder.AddAttribute(228, "y", "60");
            builder.AddAttribute(229, CssScopeAttribute);
            builder.AddContent(230, Text3);
            builder.CloseElement();
            builder.OpenElement(231, "tspan");
            builder.AddAttribute(232, "y", "60");
            builder.AddAttribute(233, "font-size", "8.166");
            builder.AddAttribute(234, "baseline-shift", "4.666199819518059");
            builder.AddAttribute(235, CssScopeAttribute);
            builder.AddContent(236, Text4);
            builder.CloseElement();
            builder.AddMarkupContent(237, "<tspan y=\"60\" b-ekifn20ic3></tspan>");
            builder.CloseElement();

            builder.OpenElement(238, "tspan");
            builder.AddAttribute(239, "x", "0");
            builder.AddAttribute(240, "y", "45");
            builder.AddAttribute(241, CssScopeAttribute);
            builder.AddContent(242, Text15);
            builder.CloseElement();

            builder.OpenElement(243, "tspan");
            builder.AddAttribute(244, "x", "0");
            builder.AddAttribute(245, "y", "60");
            builder.AddAttribute(246, CssScopeAttribute);
            builder.AddContent(247, Text16);
            builder.CloseElement();

            builder.OpenElement(248, "tspan");
            builder.AddAttribute(249, "x", "0");
            builder.AddAttribute(250, "y", "75");
            builder.AddAttribute(251, CssScopeAttribute);
            builder.AddContent(252, Text10);
            builder.CloseElement();

            builder.OpenElement(253, "tspan");
            builder.AddAttribute(254, "x", "0");
            builder.AddAttribute(255, "y", "90");
            builder.AddAttribute(256, CssScopeAttribute);
            builder.AddContent(257, Text5);
            builder.CloseElement();

            builder.OpenElement(258, "tspan");
            builder.AddAttribute(259, "x", "0");
            builder.AddAttribute(260, "y", "75");
            builder.AddAttribute(261, CssScopeAttribute);
            builder.AddContent(262, Text17);
            builder.CloseElement();

            builder.OpenElement(263, "tspan");
            builder.AddAttribute(264, "x", "0");
            builder.AddAttribute(265, "y", "90");
            builder.AddAttribute(266, CssScopeAttribute);
            builder.AddContent(267, Text18);
            builder.CloseElement();

            builder.OpenElement(268, "tspan");
            builder.AddAttribute(269, "x", "0");
            builder.AddAttribute(270, "y", "105");
            builder.AddAttribute(271, CssScopeAttribute);
            builder.AddContent(272, Text6);
            builder.CloseElement();

            builder.OpenElement(273, "tspan");
            builder.AddAttribute(274, "x", "0");
            builder.AddAttribute(275, "y", "120");
            builder.AddAttribute(276, CssScopeAttribute);
            builder.AddContent(277, Text7);
            builder.CloseElement();

            builder.OpenElement(278, "tspan");
            builder.AddAttribute(279, "x", "0");
            builder.AddAttribute(280, "y", "135");
            builder.AddAttribute(281, CssScopeAttribute);
            builder.AddContent(282, Text8);
            builder.CloseElement();

            builder.OpenElement(283, "tspan");
            builder.AddAttribute(284, "x", "0");
            builder.AddAttribute(285, "y", "150");
            builder.AddAttribute(286, CssScopeAttribute);
            builder.AddContent(287, Text12);
            builder.CloseElement();

            builder.AddMarkupContent(288, "<tspan x=\"0\" y=\"165\" b-ekifn20ic3></tspan>");

            builder.OpenElement(289, "tspan");
            builder.AddAttribute(290, "x", "0");
            builder.AddAttribute(291, "y", "180");
            builder.AddAttribute(292, CssScopeAttribute);
            builder.AddContent(293, Text11);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(294, "\r\n                                    ");
            builder.AddMarkupContent(295, "<g id=\"DIAGNOSIS\" transform=\"translate(0 -508.951)\" b-ekifn20ic3><rect id=\"diagnosis_outline\" width=\"346\" height=\"38\" transform=\"translate(15 775)\" fill=\"#fff\" stroke=\"#aaa8a8\" stroke-linecap=\"square\" stroke-width=\"1\" b-ekifn20ic3></rect>\r\n                                        <text id=\"diagnosis_title\" transform=\"translate(189 800)\" fill=\"#750809\" font-size=\"14\" font-family=\"Roboto-Bold, Roboto\" font-weight=\"700\" b-ekifn20ic3><tspan x=\"-45.203\" y=\"0\" b-ekifn20ic3>ASSESSMENT</tspan></text></g>\r\n                                    ");

            builder.OpenElement(296, "g");
            builder.AddAttribute(297, "id", "BUTTON");
            // The EOA calculator button group starts hidden through d-none. Clicking it
            // recalculates before the modal opens.
            builder.AddAttribute(298, "class", "d-none");
            builder.AddAttribute(299, "transform", "translate(85.5 -266.714)");
            builder.AddAttribute(300, CssScopeAttribute);
            builder.OpenElement(301, "g");
            builder.AddAttribute(302, "transform", "matrix(1, 0, 0, 1, -85.5, 266.71)");
            builder.AddAttribute(303, "filter", "url(#btn01_background)");
            builder.AddAttribute(304, "data-toggle", "modal");
            builder.AddAttribute(305, "data-target", "#integrationMultipleSeverityModal");
            builder.AddAttribute(306, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateEoaIndex));
            builder.AddAttribute(307, CssScopeAttribute);
            builder.AddMarkupContent(308, "<g id=\"btn01_background-2\" data-name=\"btn01_background\" transform=\"translate(30.5 466.29)\" stroke=\"#fff\" stroke-width=\"2\" fill=\"url(#linear-gradient)\" b-ekifn20ic3><rect width=\"313\" height=\"88\" rx=\"15\" stroke=\"none\" b-ekifn20ic3></rect>\r\n                                                <rect x=\"1\" y=\"1\" width=\"311\" height=\"86\" rx=\"14\" fill=\"none\" b-ekifn20ic3></rect></g>");
            builder.CloseElement();
            builder.AddMarkupContent(309, "\r\n                                        ");
            builder.OpenElement(310, "text");
            builder.AddAttribute(311, "data-toggle", "modal");
            builder.AddAttribute(312, "data-target", "#integrationMultipleSeverityModal");
            builder.AddAttribute(313, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateEoaIndex));
            builder.AddAttribute(314, "id", "btn01_text02");
            builder.AddAttribute(315, "transform", "translate(-35 758)");
            builder.AddAttribute(316, "fill", "#fff");
            builder.AddAttribute(317, "font-size", "14");
            builder.AddAttribute(318, "font-family", "Roboto-Regular, Roboto");
            builder.AddAttribute(319, CssScopeAttribute);
            builder.AddMarkupContent(320, "<tspan x=\"22.531\" y=\"15\" b-ekifn20ic3>View EOA and EOA index AV (Patient-</tspan>");
            builder.AddMarkupContent(321, "<tspan x=\"36.175\" y=\"33\" b-ekifn20ic3>Prosthesis Mismatch) Calculator</tspan>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(322, "\r\n                ");
            builder.AddMarkupContent(323, "<div class=\"col-12 p-0  mb-4 mt-3 mb-5\" b-ekifn20ic3><div b-ekifn20ic3>\r\n                        *Valve stenosis is further substantiated by EOA compared to respective reference values of similar valve type and size. § Assessment of mechanical valve motion: fluroscopy & CT > TEE; Etiology of Valve stenosis: CT angiography & TEE > CMR.                        </div></div>\r\n                   ");
            builder.AddMarkupContent(324, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\" b-ekifn20ic3><div class=\"mb-2 font-weight-bold mt-3 \" b-ekifn20ic3>\r\n           GUIDELINE REFERENCE:\r\n       </div>\r\n       <div b-ekifn20ic3>\r\nZoghbi WA, Jone PN, Chamsi-Pasha MA, Chen T, Collins KA, Desai MY, Grayburn P, Groves DW, Hahn RT, Little SH, Kruse E, Sanborn D, Shah SB, Sugeng L, Swaminathan M, Thaden J, Thavendiranathan P, Tsang W, Weir-McCall JR, Gill E. Guidelines for the Evaluation of Prosthetic Valve Function With Cardiovascular Imaging: A Report From the American Society of Echocardiography Developed in Collaboration With the Society for Cardiovascular Magnetic Resonance and the Society of Cardiovascular Computed Tomography. J Am Soc Echocardiogr. 2024 Jan;37(1):2-63.\r\n           <a href=\"https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf\" target=\"_blank\" b-ekifn20ic3><u b-ekifn20ic3>https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf</u></a></div></div>");
            builder.CloseElement();
            builder.AddMarkupContent(325, "\r\n            ");
            builder.OpenComponent<ReferenceTableModal>(326);
            builder.AddComponentParameter(327, "ReferenceImageSource", "Images/ReferenceTables/ProstheticValve/Prosthetic1balgorithmalgo.png");
            builder.CloseComponent();
        }
    }
}
