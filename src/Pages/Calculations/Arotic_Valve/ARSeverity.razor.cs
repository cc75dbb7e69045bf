/*
 * Drives an aortic-regurgitation severity page. GetLatestCalculation scores the qualitative
 * criteria in form into MildCount and SevereCount and picks AlgoState. Two calculators, one from
 * PISA inputs and one from stroke volumes, turn their inputs into EROA, RVol and RF strings, and
 * SetARSeverityByPISAOrStroke then appends grade names to CalculatorState. Calculator inputs are
 * kept in a UserDetails record so they prefill the page later. That record is read and written
 * through SQLite when the JS function isHttp reports "app", and through an IndexedDB database
 * otherwise. The Validate methods must run after input changes, because the calculators act only
 * when IsPisaModelValid or IsStrokeModelValid is true.
 */
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;
using IndexedDB.Blazor;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Interface;
using SharedPages.Models;

namespace SharedPages.Pages.Calculations.Arotic_Valve
{
    [Route("/aortic-ar-severity")]
    public partial class ARSeverity
    {
        /// <summary>
        /// Inputs of the stroke-volume calculator, prefilled from UserDetail and replaced by a
        /// fresh instance on every reset.
        /// </summary>
        StrokeVolumeMethodForm severityFormARRegurgiantStroke = new StrokeVolumeMethodForm();
        /// <summary>
        /// Inputs of the PISA calculator, with the same prefill and reset handling as the
        /// stroke-volume form.
        /// </summary>
        PisaMethodForm arSeverityAREroPISA = new PisaMethodForm();
        /// <summary>
        /// Qualitative criteria scored by GetLatestCalculation; each property is compared with
        /// fixed option strings, so a value matching none of them adds to neither count.
        /// </summary>
        ARSeverityModel form = new ARSeverityModel();
        /// <summary>
        /// In-memory copy of the stored record; each calculator replaces it with a fresh load from
        /// storage, so edits made only here are lost unless UpdateUserDetail ran first.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// Set by the Validate methods and read by the calculators; readiness needs every required
        /// value above zero, not inside the display ranges.
        /// </summary>
        public bool IsStrokeModelValid { get; set; }
        public bool IsPisaModelValid { get; set; }
        /// <summary>
        /// Counts of criteria matching mild or severe options; SevereCount is also read by
        /// SetARSeverityByPISAOrStroke, so the grades depend on the last GetLatestCalculation run.
        /// </summary>
        public int MildCount { get; set; }
        public int SevereCount { get; set; }
        /// <summary>
        /// Diameter/area toggles for the LVOT input; LvotSelected flips both together, so they stay
        /// opposite because they start opposite and every reset restores true/false.
        /// </summary>
        public bool IsDiameter { get; set; } = true;
        public bool IsArea { get; set; }
        /// <summary>
        /// Same paired toggles for the mitral input, flipped by MitralSelected.
        /// </summary>
        public bool IsMDiameter { get; set; } = true;
        public bool IsMArea { get; set; }
        /// <summary>
        /// AlgoState holds the qualitative result name; CalculatorState holds a space-separated
        /// list of names built by SetARSeverityByPISAOrStroke and is emptied before each rebuild.
        /// </summary>
        public string AlgoState { get; set; }
        public string CalculatorState { get; set; }
        /// <summary>
        /// Set to "2" only when a PISA result is produced, and cleared on the stroke path and in
        /// the reset methods.
        /// </summary>
        public string Square { get; set; }
        /// <summary>
        /// Enabled by GetLatestCalculation for the conflict, severe and moderate outcomes, but not
        /// for a mild or empty one.
        /// </summary>
        public bool EnableCalculatorButton { get; set; }
        /// <summary>
        /// Result strings built by the calculators; the reset methods test EROAString or RFString
        /// against "" to decide whether to clear CalculatorState.
        /// </summary>
        public string EROAString { get; set; }
        public string RVolPisaString { get; set; }
        public string RVolStrokeString { get; set; }
        public string RFString { get; set; }
        /// <summary>
        /// Out-of-range flags: each is true only when its input holds a non-null value outside the
        /// range checked in ValidateARStrokeModal or ValidateAREroPisaModel, and false when empty
        /// or in range.
        /// </summary>
        public bool FlowConvergenceInput { get; set; }
        public bool AliasingInput { get; set; }
        public bool ARVMaxInput { get; set; }
        public bool ARVTIInput { get; set; }
        public bool LvotDInput { get; set; }
        public bool LvotVTIInput { get; set; }
        public bool MitralDiameterInput { get; set; }
        public bool MitralAreaInput { get; set; }
        public bool lvotAreaInput { get; set; }
        public bool MitralVTIInput { get; set; }

        /// <summary>
        /// Empty inside the app host and "_blank" elsewhere, set once in OnInitializedAsync.
        /// </summary>
        public string checkDevice { get; set; }

        [Inject]
        public IJSRuntime? JSRuntime { get; set; }

        /// <summary>
        /// Storage used when isHttp reports "app"; IndexedDb is used in every other case.
        /// </summary>
        [Inject] private Data.Interface.IService? SqliteDb { get; set; }

        [Inject] private IIndexedDbFactory? IndexedDb { get; set; }
        [Inject]private IHelperClass _helperClass { get; set; }
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        

        [Inject] private MenuTypeState MenuTypeState { get; set; }


        /// <summary>
        /// Subscribes to reset requests, then loads stored inputs and saves them back. The load
        /// turns a missing record into a new UserDetails, so UpdateUserDetail does not receive null
        /// here.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
            await GetUserDetails();
            await UpdateUserDetail();
            await FindResponsiveness();
            // isHttp is queried again rather than reading IsDevice, because FindResponsiveness
            // sets IsDevice from isHttp only when isDevice is true.
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                checkDevice = "";
            }
            else
            {
                checkDevice = "_blank";
            }
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Runs after every render, not only the first, since firstRender is not checked.
            JSRuntime.InvokeVoidAsync("validateNumbers");
        }
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>
        /// IsMobile ends true only when isDevice returns true and isHttp then returns "app" in any
        /// letter case. If isDevice is false, IsDevice becomes "Desktop" and IsMobile ends false;
        /// if isDevice is true but isHttp returns anything else, IsMobile also ends false.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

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
            /// Handler for ResetFormService.ResetRequested; ResetAllValues clears the forms and
            /// results but leaves the stored UserDetail record as it is.
            /// </summary>
            private void ResetForm()
            {
                StateHasChanged();
                ResetAllValues();
                
            }

        /// <summary>
        /// Zero or negative diameters become null so they count as empty, while null stays null
        /// because a lifted comparison with null is false; validation then reruns so readiness
        /// follows the new value.
        /// </summary>
        public void HandleLvotDiameterCalculated(double? diameter)
        {
            
            severityFormARRegurgiantStroke.LVOTDiameter = diameter;
            if (diameter <= 0)
            {
                severityFormARRegurgiantStroke.LVOTDiameter = null;
            }

            ValidateARStrokeModal();
        }

        /// <summary>
        /// Mitral counterpart of HandleLvotDiameterCalculated, with the same non-positive-to-null
        /// rule.
        /// </summary>
        public void HandleMitralDiameterCalculated(double? diameter)
        {
            severityFormARRegurgiantStroke.MitralDiameter = diameter;
            if (diameter <= 0)
            {
                severityFormARRegurgiantStroke.MitralDiameter = null;
            }

            ValidateARStrokeModal();
        }


        /// <summary>
        /// Copies into the two calculator forms only stored values above zero, so a null or zero
        /// stored value keeps the form's current value. The browser path opens version 2 of the
        /// ElleTecDB database and takes its first UserDetail row, which UpdateUserDetail keeps as
        /// the only row.
        /// </summary>
        protected async Task GetUserDetails()
        {
            
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using var usingElleTecDB = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                UserDetail = usingElleTecDB.UserDetail.FirstOrDefault();
            }

            if (UserDetail != null)
            {
                severityFormARRegurgiantStroke.LVOTDiameter = UserDetail.LVOTDiameter > 0
                    ? UserDetail.LVOTDiameter
                    : severityFormARRegurgiantStroke.LVOTDiameter;

                severityFormARRegurgiantStroke.LVOTVTI = UserDetail.LVOTVTI > 0
                    ? UserDetail.LVOTVTI
                    : severityFormARRegurgiantStroke.LVOTVTI;
                severityFormARRegurgiantStroke.MitralDiameter = UserDetail.MitralDiameter > 0
                    ? UserDetail.MitralDiameter
                    : severityFormARRegurgiantStroke.MitralDiameter;
                severityFormARRegurgiantStroke.MitralVTI = UserDetail.MitralVTI > 0
                    ? UserDetail.MitralVTI
                    : severityFormARRegurgiantStroke.MitralVTI;
                severityFormARRegurgiantStroke.MitralArea = UserDetail.MRS_mitralArea > 0
                    ? UserDetail.MRS_mitralArea
                    : severityFormARRegurgiantStroke.MitralArea;
                severityFormARRegurgiantStroke.LvotArea = UserDetail.MRS_LvotArea > 0
                    ? UserDetail.MRS_LvotArea
                    : severityFormARRegurgiantStroke.LvotArea;

                arSeverityAREroPISA.AliasingVelocity = UserDetail.AliasingVelocity > 0
                    ? UserDetail.AliasingVelocity
                    : arSeverityAREroPISA.AliasingVelocity;
                arSeverityAREroPISA.PISAVMax = UserDetail.PISAVMax > 0
                    ? UserDetail.PISAVMax
                    : arSeverityAREroPISA.PISAVMax;
                arSeverityAREroPISA.PISAVTI = UserDetail.PISAVTI > 0
                    ? UserDetail.PISAVTI
                    : arSeverityAREroPISA.PISAVTI;
                arSeverityAREroPISA.FlowConvergenceRadius = UserDetail.FlowConvergenceRadius > 0
                    ? UserDetail.FlowConvergenceRadius
                    : arSeverityAREroPISA.FlowConvergenceRadius;
                
            }
            
            else
            {
                // Without a stored record a fresh one is kept, so later resets and saves have an
                // object to write.
                UserDetail = new UserDetails();
            }
        }

        /// <summary>
        /// Rebuilds both counts from zero, so repeated calls do not accumulate. CWDopplerJet only
        /// feeds MildCount, and FlailLeaflet and HolodiastolicFlow only feed SevereCount.
        /// CalculatorState and Square are cleared here, while the EROA, RVol and RF strings keep
        /// their values.
        /// </summary>
        protected async Task GetLatestCalculation()
        {
            MildCount = 0;
            SevereCount = 0;
            Square = null;
            EnableCalculatorButton = false;
            CalculatorState = "";
            AlgoState = "";
            if (form.VenaContractaWidth == "<0.3cm")
            {
                MildCount++;
            }

            if (form.CentralJet == "25%")
            {
                MildCount++;
            }

            if (form.FlowConvergence == "Small or None")
            {
                MildCount++;
            }

            if (form.CWDopplerJet == "Faint or incomplete")
            {
                MildCount++;
            }

            if (form.PHT == ">500 ms")
            {
                MildCount++;
            }

            if (form.LVSize == "Normal")
            {
                MildCount++;
            }


            if (form.VenaContractaWidth == ">=0.6cm")
            {
                SevereCount++;
            }

            if (form.CentralJet == ">=65%")
            {
                SevereCount++;
            }

            if (form.FlowConvergence == "Large")
            {
                SevereCount++;
            }

            if (form.PHT == "<200")
            {
                SevereCount++;
            }

            if (form.LVSize == "Enlarged with normal function")
            {
                SevereCount++;
            }

            if (form.FlailLeaflet == "Present")
            {
                SevereCount++;
            }

            if (form.HolodiastolicFlow == "Present")
            {
                SevereCount++;
            }


            // Branch order matters: the 4/4 tie is tested first, then severe, then moderate, so
            // one severe criterion with five mild ones gives moderate-state. Severe 4 with mild 0
            // gives severe-state, and mild 4 with severe 0 gives mild-state. Zero on both leaves
            // AlgoState empty and the calculator button disabled.
            if (SevereCount == 4 && MildCount == 4)
            {
                EnableCalculatorButton = true;
                AlgoState = "conflict-state";
                // The conflict outcome also opens the arConflictModal dialog through JS.
                await JSRuntime.InvokeVoidAsync("showModal", "arConflictModal");
            }

            else if (SevereCount > 3)
            {
                EnableCalculatorButton = true;
                AlgoState = "severe-state";
            }
            else if (((SevereCount > 0 && SevereCount < 4) || (MildCount > 0 && MildCount < 4)))
            {
                AlgoState = "moderate-state";
                EnableCalculatorButton = true;
            }

            else if (MildCount > 3)
            {
                AlgoState = "mild-state";
            }
        }

        /// <summary>
        /// Inclusive display ranges are LVOT diameter 1–5, LVOT area 1–20, LVOT VTI 5–250, mitral
        /// diameter 1–10, mitral area 1–80 and mitral VTI 1–100. A null value clears its flag,
        /// because the range test is false but the null test is true.
        /// </summary>
        protected void ValidateARStrokeModal()
        {
            if ((severityFormARRegurgiantStroke.LVOTDiameter >= 1 && severityFormARRegurgiantStroke.LVOTDiameter <= 5) ||
                severityFormARRegurgiantStroke.LVOTDiameter == null)
            {
                LvotDInput = false;
            }
            else if (severityFormARRegurgiantStroke.LVOTDiameter != null)
            {
                LvotDInput = true;
            }
            
            if ( (severityFormARRegurgiantStroke.LvotArea >= 1 && severityFormARRegurgiantStroke.LvotArea <= 20) ||
                severityFormARRegurgiantStroke.LvotArea == null)
            {
                lvotAreaInput = false;
            }
            else if (severityFormARRegurgiantStroke.LvotArea != null)
            {
                lvotAreaInput = true;
            }
            
            if ( (severityFormARRegurgiantStroke.LVOTVTI >= 5 && severityFormARRegurgiantStroke.LVOTVTI <= 250) ||
                severityFormARRegurgiantStroke.LVOTVTI == null)
            {
                LvotVTIInput = false;
            }
            else if (severityFormARRegurgiantStroke.LVOTVTI != null)
            {
                LvotVTIInput = true;
            }
            
            if ((severityFormARRegurgiantStroke.MitralDiameter >= 1 && severityFormARRegurgiantStroke.MitralDiameter <= 10) ||
                severityFormARRegurgiantStroke.MitralDiameter == null)
            {
                MitralDiameterInput = false;
            }
            else if (severityFormARRegurgiantStroke.MitralDiameter != null)
            {
                MitralDiameterInput = true;
            }
            
            
            if ((severityFormARRegurgiantStroke.MitralArea >= 1 && severityFormARRegurgiantStroke.MitralArea <= 80) ||
                severityFormARRegurgiantStroke.MitralArea == null)
            {
                MitralAreaInput = false;
            }
            else if (severityFormARRegurgiantStroke.MitralArea != null)
            {
                MitralAreaInput = true;
            }
            
            
            if ((severityFormARRegurgiantStroke.MitralVTI >= 1 && severityFormARRegurgiantStroke.MitralVTI <= 100) ||
                severityFormARRegurgiantStroke.MitralVTI == null)
            {
                MitralVTIInput = false;
            }
            else if (severityFormARRegurgiantStroke.MitralVTI != null)
            {
                MitralVTIInput = true;
            }
            
            
            
            // Readiness needs an LVOT diameter or area, an LVOT VTI, a mitral diameter or area and
            // a mitral VTI, each above zero. It ignores the out-of-range flags: an LVOT diameter
            // of 7 sets LvotDInput yet still allows calculation.
            if ((severityFormARRegurgiantStroke.LVOTDiameter > 0 ||
                 severityFormARRegurgiantStroke.LvotArea > 0))
                
            {
                if (severityFormARRegurgiantStroke.LVOTVTI > 0 &&
                    (severityFormARRegurgiantStroke.MitralDiameter > 0 ||
                     severityFormARRegurgiantStroke.MitralArea > 0))
                {
                    if (severityFormARRegurgiantStroke.MitralVTI > 0)
                    {
                        IsStrokeModelValid = true;
                        return;
                    }
                }

            }

            IsStrokeModelValid = false;
        }

        /// <summary>
        /// Inclusive ranges are flow convergence radius 0.1–5, aliasing velocity 10–50, AR Vmax
        /// 100–800 and AR VTI 10–500; each flag is true only for a non-null value outside its
        /// range.
        /// </summary>
        protected void ValidateAREroPisaModel()
        {
            if ((arSeverityAREroPISA.FlowConvergenceRadius >= 0.1 &&
                 arSeverityAREroPISA.FlowConvergenceRadius <= 5) || arSeverityAREroPISA.FlowConvergenceRadius == null)
            {
                FlowConvergenceInput = false;
            }
            else if (arSeverityAREroPISA.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = true;
            }
            
            if ((arSeverityAREroPISA.AliasingVelocity >= 10 && arSeverityAREroPISA.AliasingVelocity <= 50) ||
                arSeverityAREroPISA.AliasingVelocity == null)
            {
                AliasingInput = false;
            }
            else if (arSeverityAREroPISA.AliasingVelocity != null)
            {
                AliasingInput = true;
            }
            
            
            if ((arSeverityAREroPISA.PISAVMax >= 100 && arSeverityAREroPISA.PISAVMax <= 800) ||
                arSeverityAREroPISA.PISAVMax == null)
            {
                ARVMaxInput = false;
            }
            else if (arSeverityAREroPISA.PISAVMax != null)
            {
                ARVMaxInput = true;
            }
            
            
            if ((arSeverityAREroPISA.PISAVTI >= 10 && arSeverityAREroPISA.PISAVTI <= 500) ||
                arSeverityAREroPISA.PISAVTI == null)
            {
                ARVTIInput = false;
            }
            else if (arSeverityAREroPISA.PISAVTI != null)
            {
                ARVTIInput = true;
            }
            
            

            // The nested checks require all four PISA values to be non-null and above zero; any
            // missing or non-positive value falls through to false.
            if (arSeverityAREroPISA.AliasingVelocity != null)
            {
                if (arSeverityAREroPISA.AliasingVelocity > 0)
                {
                    if (arSeverityAREroPISA.FlowConvergenceRadius != null)
                    {
                        if (arSeverityAREroPISA.PISAVMax != null)
                        {
                            if (arSeverityAREroPISA.PISAVTI != null)
                            {
                                if (arSeverityAREroPISA.FlowConvergenceRadius > 0 &&
                                    arSeverityAREroPISA.PISAVMax > 0 && arSeverityAREroPISA.PISAVTI > 0)
                                {
                                    IsPisaModelValid = true;
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            IsPisaModelValid = false;
        }

        /// <summary>
        /// Replacing the form leaves every input null, so the following validation clears all six
        /// stroke flags and readiness. The stored stroke fields are then cleared and saved, so the
        /// next GetUserDetails does not prefill them.
        /// </summary>
        protected async Task ResetARSeverityStrokemodal()
        {
            LvotVTIInput = false;
            LvotDInput = false;
            MitralVTIInput = false;
            MitralDiameterInput = false;
            severityFormARRegurgiantStroke = new StrokeVolumeMethodForm();
            StateHasChanged();
            IsDiameter = true;
            IsArea = false;
            IsMArea = false;
            IsMDiameter = true;
            ValidateARStrokeModal();

            if (UserDetail != null)
            {
                UserDetail.LVOTDiameter = null;
                UserDetail.LVOTVTI = null;
                UserDetail.MitralDiameter = null;
                UserDetail.MitralVTI = null;
                UserDetail.MRS_LvotArea = null;
                UserDetail.MRS_mitralArea = null;
                await UpdateUserDetail();
            }

            // A non-empty RFString means a stroke result was produced, so its grade names are
            // cleared.
            if (RFString != "")
            {
                CalculatorState = "";
            }

            // With readiness now false, this call only reloads UserDetail from storage and
            // computes nothing.
            await CalculateSeverityByStrokeVolume();
        }

        /// <summary>
        /// Switches the LVOT input between diameter and area, emptying the form value of the mode
        /// just left, clearing a field on UserDetail and saving it. Validation then runs, so
        /// readiness drops when the emptied value was needed.
        /// </summary>
        private async Task LvotSelected()
        {
            IsDiameter = !IsDiameter;
            IsArea = !IsArea;
            
            if (IsDiameter == false)
            {
                severityFormARRegurgiantStroke.LVOTDiameter = null;
                LvotDInput = false;
                UserDetail.MR_LVOTD = null;
                await UpdateUserDetail();
            }
            
            if (IsArea == false)
            {
                severityFormARRegurgiantStroke.LvotArea = null;
                lvotAreaInput = false;
                UserDetail.MRS_LvotArea = null;
                await UpdateUserDetail();
            }
            
            ValidateARStrokeModal();
            StateHasChanged();
        }

        /// <summary>
        /// Mitral counterpart of LvotSelected, switching between mitral diameter and mitral area.
        /// </summary>
        private async Task MitralSelected()
        {
            IsMDiameter = !IsMDiameter;
            IsMArea = !IsMArea;
            
            if (IsMDiameter == false)
            {
                severityFormARRegurgiantStroke.MitralDiameter = null;
                MitralDiameterInput = false;
                UserDetail.MR_MitralDiameter = null;
                await UpdateUserDetail();
            }
            
            if (IsMArea == false)
            {
                severityFormARRegurgiantStroke.MitralArea = null;
                MitralAreaInput = false;
                UserDetail.MRS_mitralArea = null;
                await UpdateUserDetail();
            }
            
            ValidateARStrokeModal();
            StateHasChanged();
        }

        /// <summary>
        /// Replacing the form leaves every PISA input null, so the following validation clears all
        /// four flags and readiness. The stored PISA fields are then cleared and saved.
        /// </summary>
        protected async Task ResetArEroPISAModal()
        {
            AliasingInput = false;
            ARVMaxInput = false;
            ARVTIInput = false;
            FlowConvergenceInput = false;
            arSeverityAREroPISA = new PisaMethodForm();
            StateHasChanged();
            ValidateAREroPisaModel();
            if (UserDetail != null)
            {
                UserDetail.FlowConvergenceRadius = null;
                UserDetail.AliasingVelocity = null;
                UserDetail.PISAVMax = null;
                UserDetail.PISAVTI = null;
                await UpdateUserDetail();
            }

            // A non-empty EROAString means a PISA result was produced, so its grade names are
            // cleared.
            if (EROAString != "")
            {
                CalculatorState = "";
            }

            // With readiness false, this call only reloads UserDetail from storage.
            await CalculateSeverityByPISA();
        }

        /// <summary>
        /// Returns the page to its initial state: qualitative form, both calculator forms, toggles,
        /// states and result strings. The stored record is not touched, so saved inputs prefill the
        /// calculators again on the next initialization.
        /// </summary>
        public async Task ResetAllValues()
        {
            EnableCalculatorButton = false;
            AliasingInput = false;
            ARVMaxInput = false;
            ARVTIInput = false;
            FlowConvergenceInput = false;
            MitralDiameterInput = false;
            MitralVTIInput = false;
            LvotVTIInput = false;
            LvotDInput = false;
            AlgoState = "";
            CalculatorState = "";
            Square = null;
            IsDiameter = true;
            IsArea = false;
            IsMDiameter = true;
            IsMArea = false;
            form = new ARSeverityModel();
            severityFormARRegurgiantStroke = new StrokeVolumeMethodForm();
            arSeverityAREroPISA = new PisaMethodForm();
            ResetFormulaValue();
            StateHasChanged();
            
        }

        /// <summary>
        /// Empties the result strings, which the reset methods then read as no result.
        /// </summary>
        protected void ResetFormulaValue()
        {
            RVolPisaString = "";
            EROAString = "";
            RVolStrokeString = "";
            RFString = "";
            CalculatorState = "";
            Square = null;
        }

        /// <summary>
        /// Reloads UserDetail first. When the form is ready, it saves the PISA inputs into that
        /// record and computes EROA = 2πr² × aliasing velocity ÷ AR Vmax and RVol = EROA × AR VTI.
        /// </summary>
        protected async Task CalculateSeverityByPISA()
        {
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using var usingElleTecDB = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                UserDetail = usingElleTecDB.UserDetail.FirstOrDefault();
            }

            if (IsPisaModelValid == true)
            {
                CalculatorState = "";
                if (UserDetail == null)
                {
                    UserDetail = new UserDetails();
                }

                UserDetail.AliasingVelocity = arSeverityAREroPISA.AliasingVelocity;
                UserDetail.PISAVMax = arSeverityAREroPISA.PISAVMax;
                UserDetail.PISAVTI = arSeverityAREroPISA.PISAVTI;
                UserDetail.FlowConvergenceRadius = arSeverityAREroPISA.FlowConvergenceRadius;
                await UpdateUserDetail();

                // RFString is cleared because this method produces no RF.
                RFString = "";
                if (arSeverityAREroPISA.AliasingVelocity > 0)
                {
                    if (arSeverityAREroPISA.FlowConvergenceRadius > 0)
                    {
                        if (arSeverityAREroPISA.PISAVMax > 0)
                        {
                            if (arSeverityAREroPISA.PISAVTI > 0)
                            {
                                // Example: r 0.5, aliasing 40 and Vmax 400 give 2π × 0.25 ≈ 1.571,
                                // × 40 ≈ 62.83 and ÷ 400 ≈ 0.157, so EROA 0.16. With VTI 200, RVol
                                // is 0.157 × 200 ≈ 31.42, because RVol uses the unrounded EROA.
                                var areaConvergence = 2 * Math.PI * arSeverityAREroPISA.FlowConvergenceRadius.Value;
                                var flowConvergenceArea = areaConvergence *
                                                          arSeverityAREroPISA.FlowConvergenceRadius.Value;
                                var flowConvergenceAV = flowConvergenceArea *
                                                        arSeverityAREroPISA.AliasingVelocity.Value;
                                var flowConvergenceAVPV = flowConvergenceAV / arSeverityAREroPISA.PISAVMax.Value;
                                Square = "2";
                                var eroa = Math.Round(flowConvergenceAVPV, 2, MidpointRounding.AwayFromZero);
                                EROAString = "EROA = " + eroa + "cm";

                                var rvol = Math.Round(flowConvergenceAVPV * arSeverityAREroPISA.PISAVTI.Value, 2,
                                    MidpointRounding.AwayFromZero);
                                RVolPisaString = "RVol = " + rvol + "mL";

                                // rf is passed as 0 but is not read on this path, because a
                                // non-null eroa selects the PISA thresholds.
                                await SetARSeverityByPISAOrStroke(rvol, 0, eroa);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads UserDetail and, when ready, saves all six stroke inputs. RVol is LVOT flow minus
        /// mitral flow, each flow being area × VTI, with the area entered directly or computed as
        /// 0.785 × diameter². RF is RVol ÷ LVOT flow × 100.
        /// </summary>
        protected async Task CalculateSeverityByStrokeVolume()
        {
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using var usingElleTecDB = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                UserDetail = usingElleTecDB.UserDetail.FirstOrDefault();
            }

            if (IsStrokeModelValid == true)
            {
                CalculatorState = "";
                Square = "";
                if (UserDetail == null)
                {
                    UserDetail = new UserDetails();
                }

                UserDetail.LVOTDiameter = severityFormARRegurgiantStroke.LVOTDiameter;
                UserDetail.LVOTVTI = severityFormARRegurgiantStroke.LVOTVTI;
                UserDetail.MitralDiameter = severityFormARRegurgiantStroke.MitralDiameter;
                UserDetail.MitralVTI = severityFormARRegurgiantStroke.MitralVTI;
                UserDetail.MRS_mitralArea = severityFormARRegurgiantStroke.MitralArea;
                UserDetail.MRS_LvotArea = severityFormARRegurgiantStroke.LvotArea;
                await UpdateUserDetail();


                EROAString = "";
                if ( (severityFormARRegurgiantStroke.LVOTDiameter > 0 ||
                     severityFormARRegurgiantStroke.LvotArea > 0))
                {
                    if (severityFormARRegurgiantStroke.LVOTVTI > 0)
                    {
                        if (((severityFormARRegurgiantStroke.MitralDiameter > 0 ||
                              severityFormARRegurgiantStroke.MitralArea > 0)))
                        {
                            if (severityFormARRegurgiantStroke.MitralVTI > 0)
                            {
                                double lvotArea = 0;
                                double mitralArea = 0;

                                // The first matching pair wins: both diameters, then both areas,
                                // then mitral area with LVOT diameter, then LVOT area with mitral
                                // diameter; lvotArea and mitralArea hold the area × VTI products.
                                if (severityFormARRegurgiantStroke.LVOTDiameter != null &&
                                    severityFormARRegurgiantStroke.MitralDiameter != null)
                                {
                                    var mitralFirst = 0.785 * (severityFormARRegurgiantStroke.MitralDiameter.Value *
                                                               severityFormARRegurgiantStroke.MitralDiameter.Value);
                                    var mitralTwo = mitralFirst * severityFormARRegurgiantStroke.MitralVTI.Value;
                                    mitralArea = mitralTwo;

                                    var lvotfirst = 0.785 * (severityFormARRegurgiantStroke.LVOTDiameter.Value *
                                                             severityFormARRegurgiantStroke.LVOTDiameter.Value);
                                    var lvotsecond = lvotfirst * severityFormARRegurgiantStroke.LVOTVTI.Value;
                                    lvotArea = lvotsecond;
                                }
                                else if (severityFormARRegurgiantStroke.MitralArea != null &&
                                         severityFormARRegurgiantStroke.LvotArea != null)
                                {
                                    mitralArea = severityFormARRegurgiantStroke.MitralArea.Value *
                                                 severityFormARRegurgiantStroke
                                                     .MitralVTI.Value;
                                    lvotArea = severityFormARRegurgiantStroke.LvotArea.Value *
                                               severityFormARRegurgiantStroke
                                                   .LVOTVTI.Value;
                                }
                                else if (severityFormARRegurgiantStroke.MitralArea != null &&
                                         severityFormARRegurgiantStroke.LVOTDiameter != null)
                                {
                                    var lVOTfirst = severityFormARRegurgiantStroke.LVOTDiameter.Value *
                                                    severityFormARRegurgiantStroke.LVOTDiameter.Value;
                                    var lvot = 0.785 * lVOTfirst;
                                    var lvotsecond = lvot * severityFormARRegurgiantStroke.LVOTVTI.Value;
                                    lvotArea = lvotsecond;
                                    mitralArea = severityFormARRegurgiantStroke.MitralArea.Value *
                                                 severityFormARRegurgiantStroke
                                                     .MitralVTI.Value;
                                }
                                else if (severityFormARRegurgiantStroke.LvotArea != null &&
                                         severityFormARRegurgiantStroke.MitralDiameter != null)
                                {
                                    lvotArea = severityFormARRegurgiantStroke.LvotArea.Value *
                                               severityFormARRegurgiantStroke
                                                   .LVOTVTI.Value;

                                    var mitralFirst = 0.785 * (severityFormARRegurgiantStroke.MitralDiameter.Value *
                                                               severityFormARRegurgiantStroke.MitralDiameter.Value);
                                    var mitral = mitralFirst * severityFormARRegurgiantStroke.MitralVTI.Value;
                                    mitralArea = mitral;
                                    
                                }


                                // Example: LVOT diameter 2 with VTI 25 gives 0.785 × 4 × 25 =
                                // 78.5, and mitral diameter 3 with VTI 10 gives 0.785 × 9 × 10 =
                                // 70.65. That makes RVol ≈ 7.85 and RF ≈ 10. A larger mitral flow
                                // gives a negative RVol, which falls in the under-30 band.
                                var rvl = lvotArea - mitralArea;
                                rvl = Math.Round(rvl, 2, MidpointRounding.AwayFromZero);
                                RVolStrokeString = "RVol = " + rvl + "mL";
                                RVolPisaString = "";
                                EROAString = "";
                                Square = null;
                                // RF divides the rounded RVol by the unrounded LVOT flow.
                                var rFvalue = Math.Round((rvl / lvotArea) * 100, 2, MidpointRounding.AwayFromZero);
                                RFString = "RF = " + rFvalue + "%";
                                await SetARSeverityByPISAOrStroke(rvl, rFvalue, null);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A non-null eroa selects the PISA thresholds; otherwise rf is used. Names are only
        /// appended, and each test ORs the RVol band with the EROA or RF band, so one result can
        /// carry several grades. For example, RVol 50 with EROA 0.15 appends both
        /// moderate-tr-state-II and moderate-tr-state-III.
        /// </summary>
        private async Task SetARSeverityByPISAOrStroke(double rVol, double rf, double? eroa)
        {
            if (eroa != null)
            {
                CalculatorState = CalculatorState + " pisa-calculator";
                if ((rVol < 30) || (eroa < 0.1))
                {
                    CalculatorState = CalculatorState + " mild-tr-state";
                }

                if ((rVol >= 30 && rVol <= 44) || (eroa >= 0.1 && eroa <= 0.19))
                {
                    CalculatorState = CalculatorState + " moderate-tr-state-II";
                }

                if ((rVol > 44 && rVol < 60) || (eroa > 0.19 && eroa <= 0.29))
                {
                    CalculatorState = CalculatorState + " moderate-tr-state-III";
                }

                // In the moderate III band, severe-tr-state is also appended when
                // GetLatestCalculation counted three or more severe criteria.
                if ((rVol > 44 && rVol < 60) || (eroa > 0.19 && eroa <= 0.29))
                {
                    if (SevereCount >= 3)
                    {
                        CalculatorState = CalculatorState + " severe-tr-state";
                    }
                }

                if ((rVol >= 60) || (eroa >= 0.3))
                {
                    CalculatorState = CalculatorState + " severe-tr-state";
                }

                return;
            }

            // Stroke bands: RVol under 30 or RF under 30 is mild; RVol 30–44 or RF 30–39 is
            // moderate II; RVol above 44 and under 60, or RF above 39 and under 50, is moderate
            // III; RVol 60 or more, or RF 50 or more, is severe.
            CalculatorState = CalculatorState + " stroke-calculator";

            if ((rVol < 30) || (rf < 30))
            {
                CalculatorState = CalculatorState + " mild-tr-state";
            }

            if ((rVol >= 30 && rVol <= 44) || (rf >= 30 && rf <= 39))
            {
                CalculatorState = CalculatorState + " moderate-tr-state-II";
            }

            if ((rVol > 44 && rVol < 60) || (rf > 39 && rf < 50))
            {
                CalculatorState = CalculatorState + " moderate-tr-state-III";
            }

            // As on the PISA path, the moderate III band adds severe-tr-state when SevereCount is
            // at least 3.
            if ((rVol > 44 && rVol < 60) || (rf > 39 && rf < 50))
            {
                if (SevereCount >= 3)
                {
                    CalculatorState = CalculatorState + " severe-tr-state";
                }
            }

            if ((rVol >= 60) || (rf >= 50))
            {
                CalculatorState = CalculatorState + " severe-tr-state";
            }
        }

        /// <summary>
        /// Saves UserDetail to the store that isHttp selects. The browser path clears the
        /// UserDetail table before adding the record, leaving one row for the FirstOrDefault reads
        /// elsewhere, and SaveChanges commits both steps.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }
    }
}
