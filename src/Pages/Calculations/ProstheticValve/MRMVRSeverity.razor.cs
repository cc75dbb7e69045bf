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
using SharedPages.Models.Mitral_Valve;
using SharedPages.Models.Prosthetic_Valve;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
    [Route("/prosthetic-mr-severity")]
    public class MRMVRSeverity : ComponentBase
    {
        #region Property Declarations

        public bool IsValidVolumetricBtn { get; set; } = false;
        public bool IsValidBtn { get; set; } = false;
        public bool AREROValidBtn { get; set; } = false;
        private MRPisaMethodForm pisaForm = new();
        private MRSeverityVolumetricMethodForm VolumetricForm = new();
        private MRStrokeVolumeMethodForm strokeForm = new();
        public int Mildcount { get; set; }
        public int Severecount { get; set; }
        public bool IsDiameter { get; set; } = true;
        public string AlgoState { get; set; }
        public string MildState { get; set; } = "";
        public string ResultState { get; set; }
        public string RvolVolumetric { get; set; } = "";
        public string RFVolumetric { get; set; } = "";
        public string RVolPisaString { get; set; } = "";
        public string RVolSevereString { get; set; } = "";
        public string RFString { get; set; } = "";
        public string EROAString { get; set; } = "";
        public bool FlowConvergenceInput { get; set; } = false;
        public bool LvotDInput { get; set; } = false;
        public bool LvotVTIInput { get; set; } = false;
        public bool IsArea { get; set; } = false;
        public bool LvotDVolumetricInput { get; set; } = false;
        public bool LvotAreaVolumetricInput { get; set; } = false;
        public bool LvotVTIVolumetricInput { get; set; } = false;
        public bool MitralDiameterInput { get; set; } = false;
        public bool MitralVTIInput { get; set; } = false;
        public bool AliasingInput { get; set; } = false;
        public bool LVDInput { get; set; } = false;
        public bool LVSInput { get; set; } = false;
        public bool ArVmaxInput { get; set; } = false;
        public bool ArVtiInput { get; set; } = false;
        [Inject] public IJSRuntime JsRuntime { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }
        public bool Svg_box_A { get; set; } = false;
        public bool Svg_box_B { get; set; } = false;
        public bool Svg_box_C { get; set; } = false;
        public bool Svg_box_D { get; set; } = false;
        public double? Square { get; set; }
        public bool IsValidCriteria { get; set; } = false;
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject] private IService SqliteDb { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; }
        [Inject] private IIndexedDbFactory IndexedDb { get; set; }

        private UserDetails UserDetail { get; set; } = new UserDetails();

        private const string OutOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";
        private const string CriteriaContainerClass = "col-12 mt-2 lv-font-color font-weight-bold text-input-container";
        private const string InfoIconMarkup = """<div class="pl-0 mt-1 lv-font-color algo-info-icon"><img class="tap-img hidden" src="Images/iconinfo.svg" alt="image"></div>""";
        private const string InfoIconItalicMarkup = """<div class="pl-0 mt-1 lv-font-color algo-info-icon"><i class=""><img class="tap-img hidden" src="Images/iconinfo.svg" alt="image"></i></div>""";

        #endregion

        /// <summary>
        /// Helpers class for using get and post methods globally
        /// </summary>
        [Inject] private IHelperClass helperClass { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        private MRSeverityMVR form = new();

        #region Override Methods

        /// <summary>
        /// This is a lifecycle method that is called after the component is initialized.
        /// It subscribes to the ResetRequested event of the ResetFormService and sets up
        /// an event handler to call the Reset method when the event is triggered.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // ResetForm is attached to a shared service event. It stays attached for the
            // component's lifetime, as no unsubscribe appears in this class.
            this.ResetFormService.ResetRequested += ResetForm;

            // Fetch user details
            await GetUserDetails();

            // Update user details
            await UpdateUserDetail();

            // This runs after the storage calls, so IsMobile and IsDevice are not yet set while
            // user details load.
            await FindResponsiveness();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // This runs after every render, not just the first, because re-rendered inputs need
            // the JS number validation attached again. The call is not awaited.
            JSRuntime.InvokeVoidAsync("validateNumbers"); // reinitialize the number validation everytime the component is rendered
        }

        #endregion

        #region Method Declarations

        public async Task FindResponsiveness()
        {
            // IsMobile is reused as a temporary value. Its final value is true only when the
            // isHttp JS function reports "app". A mobile browser that reports otherwise ends as
            // false.
            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await JsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            IsMobile = (IsDevice.ToLower() == "app" ? true : false);
        }

        /// <summary>
        /// Fetch user details
        /// </summary>
        /// <returns></returns>
        protected async Task GetUserDetails()
        {
            // Check the application is mobile or web
            // If the condition holds it represents mobile and hence we proceed with sqlite in mobile
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                // Fetching user details from sqlite
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                // Proceed with indexed db while the platform is web
                using var db = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);
                // The web store is expected to hold a single row, since UpdateUserDetail clears
                // the table before adding. FirstOrDefault returns null on first use, which is
                // handled below.
                UserDetail = db.UserDetail.FirstOrDefault();
            }

            // Updating the values to stroke model
            // Thecondition will set the values only if the value is > 0
            
            if (UserDetail != null)
            {
                // Only stored values greater than zero replace the form's own defaults. A null or
                // zero saved value leaves the form field unchanged.
                strokeForm.LVOTDiameter = ((UserDetail.MR_LVOTDiameter ?? 0) > 0) ? UserDetail.MR_LVOTDiameter : strokeForm.LVOTDiameter;
                strokeForm.LVOTVTI = ((UserDetail.MR_LVOTVTI ?? 0) > 0) ? UserDetail.MR_LVOTVTI : strokeForm.LVOTVTI;
                strokeForm.MitralDiameter = ((UserDetail.MR_MitralDiameter ?? 0) > 0) ? UserDetail.MR_MitralDiameter : strokeForm.MitralDiameter;
                strokeForm.MitralVTI = ((UserDetail.MR_MitralVTI ?? 0) > 0) ? UserDetail.MR_MitralVTI : strokeForm.MitralVTI;

                pisaForm.AliasingVelocity = ((UserDetail.MR_AliasingVelocity ?? 0) > 0) ? UserDetail.MR_AliasingVelocity : pisaForm.AliasingVelocity;
                pisaForm.PISAVMax = ((UserDetail.MR_PISAVMax ?? 0) > 0) ? UserDetail.MR_PISAVMax : pisaForm.PISAVMax;
                pisaForm.PISAVTI = ((UserDetail.MR_PISAVTI ?? 0) > 0) ? UserDetail.MR_PISAVTI : pisaForm.PISAVTI;
                pisaForm.FlowConvergenceRadius = ((UserDetail.MR_FlowConvergenceRadius ?? 0) > 0) ? UserDetail.MR_FlowConvergenceRadius : pisaForm.FlowConvergenceRadius;

                VolumetricForm.LVEndDiastolic = ((UserDetail.MR_Distolic ?? 0) > 0) ? UserDetail.MR_Distolic : VolumetricForm.LVEndDiastolic;
                VolumetricForm.LVEndSystolic = ((UserDetail.MR_Systolic ?? 0) > 0) ? UserDetail.MR_Systolic : VolumetricForm.LVEndSystolic;
                VolumetricForm.LVOTDiameter = ((UserDetail.MR_LVOTD ?? 0) > 0) ? UserDetail.MR_LVOTD : VolumetricForm.LVOTDiameter;
                VolumetricForm.LVOTVTI = ((UserDetail.MR_LVOT ?? 0) > 0) ? UserDetail.MR_LVOT : VolumetricForm.LVOTVTI;
                // Unlike the other fields, a non-positive stored LVOT area sets 0 rather than
                // keeping the form value.
                VolumetricForm.LVOTArea = ((UserDetail.MR_LVOTArea ?? 0) > 0) ? UserDetail.MR_LVOTArea : 0;
            }
            else
            {
                // A fresh record is created so later writes to UserDetail properties do not need
                // null checks on first launch.
                UserDetail = new();
            }
        }

        /// <summary>
        /// Method to Update User Details to database and variables in webview
        /// </summary>
        /// <returns></returns>
        protected async Task UpdateUserDetail()
        {
            // Check the application is mobile or web
            // If the condition holds it represents mobile and hence we proceed with sqlite in mobile
            if (await JSRuntime.InvokeAsync<string>("isHttp") == "app")
            {
                // Update User Details
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                // Update User Details
                // Initialize the ElleTec DB in the shared project

                // Proceed with Indexed db if the platform is web
                using var dbWeb = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2);

                // Clear the table before adding value
                dbWeb.UserDetail.Clear();

                // Add Value to the DB
                dbWeb.UserDetail.Add(UserDetail);

                // Indexed db will not do auto save, so required to call this function
                await dbWeb.SaveChanges();
            }
        }

        #endregion

        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        #region User Interaction Reset and calculate
        /// <summary>
        /// Out-of-range flags only show the warning message. The Calculate button depends solely on
        /// all four values being positive, so out-of-range numbers can still be calculated.
        /// </summary>
        protected void ValidateARStrokeModal()
        {
            MitralDiameterInput = false;
            MitralVTIInput = false;
            LvotVTIInput = false;
            LvotDInput = false;

            // Mitral Annular Diameter in cm
            if (strokeForm.MitralDiameter >= 1 && strokeForm.MitralDiameter <= 10 && strokeForm.MitralDiameter != null)
            {
                MitralDiameterInput = false;
            }
            else if (strokeForm.MitralDiameter != null)
            {
                MitralDiameterInput = true;
            }

            // Mitral VTI in cm
            if (strokeForm.MitralVTI >= 1 && strokeForm.MitralVTI <= 100 && strokeForm.MitralVTI != null)
            {
                MitralVTIInput = false;
            }
            else if (strokeForm.MitralVTI != null)
            {
                MitralVTIInput = true;
            }

            // LVOT Input in cm
            if (strokeForm.LVOTDiameter >= 1 && strokeForm.LVOTDiameter <= 5 && strokeForm.LVOTDiameter != null)
            {
                LvotDInput = false;
            }
            else if (strokeForm.LVOTDiameter != null)
            {
                LvotDInput = true;
            }

            // LVOT VTI in cm
            if (strokeForm.LVOTVTI >= 5 && strokeForm.LVOTVTI <= 250 && strokeForm.LVOTVTI != null)
            {
                LvotVTIInput = false;
            }
            else if (strokeForm.LVOTVTI != null)
            {
                LvotVTIInput = true;
            }

            // Any null makes the comparison false in C# lifted operators, so an empty field keeps
            // the button disabled.
            if (strokeForm.LVOTDiameter > 0 && strokeForm.LVOTVTI > 0 
                && strokeForm.MitralDiameter > 0 && strokeForm.MitralVTI > 0)
            {
                IsValidBtn = true;
            }
            else
            {
                IsValidBtn = false;
            }
        }

        /// <summary>
        /// The diameter component reports its value here. A non-positive diameter is stored as null
        /// so that it counts as empty rather than as an invalid entry.
        /// </summary>
        public void HandleDiameterCalculated(double? diameter)
        {
            // here you can update your form model with the calculated diameter
            VolumetricForm.LVOTDiameter = diameter;

            // Update form field if the value <= 0
            if (diameter <= 0)
            {
                VolumetricForm.LVOTDiameter = null;
            }

            // then call your validation
            ValidateMRVolumetric();
        }

        protected void ValidateMRVolumetric()
        {
            LVDInput = false;
            LVSInput = false;
            LvotVTIVolumetricInput = false;
            LvotDVolumetricInput = false;
            LvotAreaVolumetricInput = false;

            // LVED Input in mL
            if (VolumetricForm.LVEndDiastolic >= 25 && VolumetricForm.LVEndDiastolic <= 500 && VolumetricForm.LVEndDiastolic != null)
            {
                LVDInput = false;
            }
            else if (VolumetricForm.LVEndDiastolic != null)
            {
                LVDInput = true;
            }

            // LVES Input in mL
            if (VolumetricForm.LVEndSystolic >= 15 && VolumetricForm.LVEndSystolic <= 500 && VolumetricForm.LVEndSystolic != null)
            {
                LVSInput = false;
            }
            else if (VolumetricForm.LVEndSystolic != null)
            {
                LVSInput = true;
            }

            // LVOT Input in cm
            if (VolumetricForm.LVOTDiameter >= 1 && VolumetricForm.LVOTDiameter <= 5 && VolumetricForm.LVOTDiameter != null)
            {
                LvotDVolumetricInput = false;
            }
            else if (VolumetricForm.LVOTDiameter != null)
            {
                LvotDVolumetricInput = true;
            }

            // LVOT VTI in cm
            if (VolumetricForm.LVOTVTI >= 5 && VolumetricForm.LVOTVTI <= 250 && VolumetricForm.LVOTVTI != null)
            {
                LvotVTIVolumetricInput = false;
            }
            else if (VolumetricForm.LVOTVTI != null)
            {
                LvotVTIVolumetricInput = true;
            }

            //// LVOT Area in cm
            if (VolumetricForm.LVOTArea >= 1 && VolumetricForm.LVOTArea <= 20 && VolumetricForm.LVOTArea != null)
            {
                LvotAreaVolumetricInput = false;
            }
            else if (VolumetricForm.LVOTArea != null)
            {
                LvotAreaVolumetricInput = true;
            }

            // The LVOT area is not part of this check, so an area-only entry leaves Calculate
            // disabled even though CalculateVolumetricMethod can use an area.
            if (VolumetricForm.LVEndDiastolic > 0 && VolumetricForm.LVOTVTI > 0 && VolumetricForm.LVEndSystolic > 0 && VolumetricForm.LVOTDiameter > 0)
            {
                IsValidVolumetricBtn = true;
            }
            else
            {
                IsValidVolumetricBtn = false;
            }
           
        }

        protected void ValidateAREroPisaModel()
        {
            ArVtiInput = false;
            ArVmaxInput = false;
            AliasingInput = false;
            FlowConvergenceInput = false;

            // Aliasing Velocity in cm
            if (pisaForm.AliasingVelocity >= 10 && pisaForm.AliasingVelocity <= 50 && pisaForm.AliasingVelocity != null)
            {
                AliasingInput = false;
            }
            else if (pisaForm.AliasingVelocity != null)
            {
                AliasingInput = true;
            }

            // Flow Convergence Radius in cm
            if (pisaForm.FlowConvergenceRadius >= 0.1 && pisaForm.FlowConvergenceRadius <= 5 && pisaForm.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = false;
            }
            else if (pisaForm.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = true;
            }

            // PISA Max Velocity in cm
            if (pisaForm.PISAVMax >= 100 && pisaForm.PISAVMax <= 1000 && pisaForm.PISAVMax != null)
            {
                ArVmaxInput = false;
            }
            else if (pisaForm.PISAVMax != null)
            {
                ArVmaxInput = true;
            }

            // PISA VTI in cm
            if (pisaForm.PISAVTI >= 10 && pisaForm.PISAVTI <= 500 && pisaForm.PISAVTI != null)
            {
                ArVtiInput = false;
            }
            else if (pisaForm.PISAVTI != null)
            {
                ArVtiInput = true;
            }

            // All four PISA inputs must be positive. Ranges only drive the warning text, not the
            // button.
            if (pisaForm.FlowConvergenceRadius > 0 
                && pisaForm.PISAVMax > 0 
                && pisaForm.PISAVTI > 0
                && pisaForm.AliasingVelocity > 0)
            {
                AREROValidBtn = true;
            }
            else
            {
                AREROValidBtn = false;
            }
        }

        protected async Task ResetARSeverityStrokemodal()
        {
            MitralDiameterInput = false;
            MitralVTIInput = false;
            LvotVTIInput = false;
            LvotDInput = false;

            // Reset acts only when the form was complete. Pressing it on a partly filled form does
            // nothing, including keeping the entered values.
            if (IsValidBtn == true)
            {
                // The form is replaced before validating, so the flags and the button state
                // reflect the empty form.
                strokeForm = new();

                ValidateARStrokeModal();

                // Reset User Details if not null
                if (UserDetail != null)
                {
                    // Reset User Details
                    UserDetail.MR_LVOTDiameter = null;
                    UserDetail.MR_LVOTVTI = null;
                    UserDetail.MR_MitralDiameter = null;
                    UserDetail.MR_MitralVTI = null;

                    // Update User Details
                    await UpdateUserDetail();
                }

                // Result text and highlight boxes are cleared only if an RF result was showing.
                // The diagram state is returned to its default class.
                if (RFString != "")
                {
                    AlgoState = "normalShow";
                    RVolSevereString = "";
                    RFString = "";
                    Svg_box_A = false;
                    Svg_box_B = false;
                    Svg_box_C = false;
                    Svg_box_D = false;
                }

                StateHasChanged();
            }
        }

        protected async Task ResetMRVolumeticModal()
        {
            LVDInput = false;
            LVSInput = false;
            LvotVTIVolumetricInput = false;
            LvotDVolumetricInput = false;
            LvotAreaVolumetricInput = false;

            if (IsValidVolumetricBtn == true)
            {
                // The recalculation below runs on the empty form. It writes no values and computes
                // nothing, leaving only the clearing that follows.
                VolumetricForm = new();

                ValidateMRVolumetric();
                await CalculateVolumetricMethod();

                // Reset User Details if not null
                if (UserDetail != null)
                {

                    // Reset User Details
                    UserDetail.MR_Distolic = null;
                    UserDetail.MR_Systolic = null;
                    UserDetail.MR_LVOTD = null;
                    UserDetail.MR_LVOT = null;
                    UserDetail.MR_LVOTArea = null;
                    // Update User Details
                    await UpdateUserDetail();
                }

                if (RvolVolumetric != "")
                {
                    AlgoState = "normalShow";
                    RVolSevereString = "";
                    RFString = "";
                    IsDiameter = false;
                    IsArea = false;
                    ResultState = "";
                    RvolVolumetric = "";
                    RFVolumetric = "";
                    Svg_box_A = false;
                    Svg_box_B = false;
                    Svg_box_C = false;
                    Svg_box_D = false;
                }

                StateHasChanged();
            }
        }

        protected async Task ResetArEroPISAModal()
        {
            ArVtiInput = false;
            ArVmaxInput = false;
            AliasingInput = false;
            FlowConvergenceInput = false;

            if (AREROValidBtn == true)
            {
                // The PISA form is recreated before recalculating, so no new EROA is produced and
                // the stored PISA values are then nulled.
                pisaForm = new();

                ValidateAREroPisaModel();

                await CalculatePisaMethod();

                // Reset User Details if not null
                if (UserDetail != null)
                {
                    // Reset User Details
                    UserDetail.MR_FlowConvergenceRadius = null;
                    UserDetail.MR_AliasingVelocity = null;
                    UserDetail.MR_PISAVMax = null;
                    UserDetail.MR_PISAVTI = null;

                    // Update User Details
                    await UpdateUserDetail();

                }
                // The EROA check decides whether the PISA result and superscript are cleared along
                // with the highlight boxes.
                if (EROAString != "")
                {
                    AlgoState = "normalShow";
                    RVolPisaString = "";
                    EROAString = "";
                    Square = null;
                    ResultState = "";
                    Svg_box_A = false;
                    Svg_box_B = false;
                    Svg_box_C = false;
                    Svg_box_D = false;
                }

                StateHasChanged();
            }
        }

        protected async Task CalculateMRSeverity()
        {
            // This id must match the conflict modal's markup id added in BuildFormContent.
            var ModalId = "mrConflictModal";
            // The formula strings and highlight boxes are cleared before every regrade, so a
            // changed selection never leaves a stale PISA or RF result beside the new grade.
            ResetFormulaValue();
            // Counts restart at zero on each change because every select posts here and all eight
            // criteria are recounted from the form.
            Mildcount = 0;
            Severecount = 0;
            var VCW = form.VenaContractaWidth;
            var CJ = form.CentralJet;
            var PR = form.PISARadius;
            var CWJ = form.CWDopplerJet;
            var MEA = form.MitralInflow;
            var VCA = form.VenaContractaArea;
            var FL = form.FlailLeaflet;
            var PV = form.PulmonaryVein;

            // Matching uses the option value strings from BuildCriteriaSelect, not the visible
            // labels. The value "<0.3cm" is labelled ≤0.3 cm, so any edit to an option value must
            // be mirrored here.
            if (VCW == "<0.3cm")
            {
                Mildcount++;
            }

            if (VCA == "<0.2cm")
            {
                Mildcount++;
            }

            if (CJ == "Small")
            {
                Mildcount++;
            }
            if (PR == "<=0.3cm")
            {
                Mildcount++;
            }

            // Only a soft or incomplete CW jet counts toward mild. "no" adds to neither count.
            if (CWJ == "yes")
            {
                Mildcount++;
            }

            if (MEA == "<1")
            {
                Mildcount++;
            }

            if (VCW == ">=0.7cm")
            {
                Severecount++;
            }

            // The value ">0.7cm" is the vena contracta area option labelled ≥0.4 cm². The string
            // must stay identical to the one passed in BuildCriteriaSelect.
            if (VCA == ">0.7cm")
            {
                Severecount++;
            }

            if (CJ == "Large")
            {
                Severecount++;
            }

            // The PISA radius severe option value is ">=1", with no unit, unlike the other values.
            if (PR == ">=1")
            {
                Severecount++;
            }

            // Flail leaflet and pulmonary vein reversal contribute only to the severe count. Mild
            // criteria come only from the first six selects.
            if (FL == "Present")
            {
                Severecount++;
            }

            if (PV == "Present")
            {
                Severecount++;
            }
            // With nothing selected, or only N/A, moderate bands or "Absent" chosen, both counts
            // are zero and every result string and the diagram state are cleared.
            if (Mildcount == 0 && Severecount == 0)
            {
                AlgoState = "";
                ResultState = "";
                IsValidCriteria = false;
                EROAString = "";
                RVolPisaString = "";
                RVolSevereString = "";
                RvolVolumetric = "";
                RFVolumetric = "";
                RFString = "";
                Square = null;
                RVolPisaString = "";
                Square = null;
            }
            else if (Mildcount == 4 && Severecount == 4)
            {
                AlgoState = "moderate-case";

                //To Apply the moderate input for user
                await JSRuntime.InvokeVoidAsync("showModal", ModalId);
                // The conflict case also enables quantification, so the user can resolve it by
                // measurement.
                Square = null;
                IsValidCriteria = true;
            }
            else if (Mildcount >= 4)
            {
                ResultState = "";
                AlgoState = "";
                EROAString = "";
                RVolSevereString = "";
                RvolVolumetric = "";
                RFVolumetric = "";
                AlgoState = "mild-result-show mild-case";
                IsValidCriteria = false;
                Square = null;
            }
            else if (Severecount >= 4)
            {
                ResultState = "";
                AlgoState = "";
                EROAString = "";
                RVolSevereString = "";
                RvolVolumetric = "";
                RFVolumetric = "";
                AlgoState = "severe-case severe-result-show";
                IsValidCriteria = true;
                Square = null;
            }
            else if ((Severecount >= 1 && Severecount < 4) || (Mildcount >= 1 && Mildcount < 4))
            {
                AlgoState = "moderate-case";
                IsValidCriteria = true;
                Square = null;
            }
        }


        protected async Task CalculatePisaMethod()
        {
            // Entered values are copied into UserDetail before validation, so they persist even
            // when out of range. Null fields keep their previously stored value.
            if(pisaForm.AliasingVelocity != null)
            {
                UserDetail.MR_AliasingVelocity = pisaForm.AliasingVelocity ?? 0.00;
            }

            if(pisaForm.FlowConvergenceRadius != null)
            {
                UserDetail.MR_FlowConvergenceRadius = pisaForm.FlowConvergenceRadius ?? 0.00;
            }

            if(pisaForm.PISAVMax != null)
            {
                UserDetail.MR_PISAVMax = pisaForm.PISAVMax ?? 0.00;
            }

            if(pisaForm.PISAVTI != null)
            {
                UserDetail.MR_PISAVTI = pisaForm.PISAVTI ?? 0.00;
            }

            if (pisaForm.AliasingVelocity >= 10 && pisaForm.AliasingVelocity <= 50 && pisaForm.AliasingVelocity != null)
            {
                AliasingInput = false;
            }
            else if (pisaForm.AliasingVelocity != null)
            {
                AliasingInput = true;
            }

            ArVtiInput = false;
            ArVmaxInput = false;
            AliasingInput = false;
            FlowConvergenceInput = false;
            // Flow Convergence Radius in cm
            if (pisaForm.FlowConvergenceRadius >= 0.1 && pisaForm.FlowConvergenceRadius <= 5 && pisaForm.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = false;
            }
            else if (pisaForm.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = true;
            }

            // PISA Max Velocity in cm
            if (pisaForm.PISAVMax >= 100 && pisaForm.PISAVMax >= 100 && pisaForm.PISAVMax <= 1000 && pisaForm.PISAVMax != null)
            {
                ArVmaxInput = false;
            }
            else if (pisaForm.PISAVMax != null)
            {
                ArVmaxInput = true;
            }

            // PISA VTI in cm
            if (pisaForm.PISAVTI >= 10 && pisaForm.PISAVTI <= 500 && pisaForm.PISAVTI != null)
            {
                ArVtiInput = false;
            }
            else if (pisaForm.PISAVTI != null)
            {
                ArVtiInput = true;
            }

            // Details are saved before the calculation, so an incomplete form still persists what
            // has been entered.
            await UpdateUserDetail();

            if (pisaForm.FlowConvergenceRadius > 0 && pisaForm.PISAVMax > 0 && pisaForm.PISAVTI > 0
                && pisaForm.AliasingVelocity > 0)
            {
                // Flow convergence area is 2πr² scaled by aliasing velocity over peak velocity.
                // With r = 1 cm, aliasing 30 cm/s and Vmax 500 cm/s it is 2π × 1 × 30 / 500 ≈
                // 0.377. The null-coalescing default of 0 applies only if an operand were null,
                // and the guard above excludes that.
                Double flowconvergencearea = 2 * Math.PI * pisaForm.FlowConvergenceRadius * pisaForm.FlowConvergenceRadius * pisaForm.AliasingVelocity / pisaForm.PISAVMax ?? 0.00;
                // A value of 2 renders as a raised superscript after the EROA text so it reads as
                // cm². It is cleared to null wherever the EROA text is cleared.
                Square = 2;
                // The unrounded area is multiplied by the VTI, so this uses full precision: 0.377
                // × 150 cm ≈ 56.5, which rounds to 57. Although named eroa, this value is the one
                // shown as RVol in mL.
                var eroa = Math.Round(flowconvergencearea * pisaForm.PISAVTI ?? 0.00, 0, MidpointRounding.AwayFromZero);
                // The area is rounded to two decimals only after the RVol product is taken, so
                // 0.377 is shown as 0.38 while RVol still uses 0.377.
                flowconvergencearea = Math.Round(flowconvergencearea, 2, MidpointRounding.AwayFromZero);
                EROAString = "EROA = " + flowconvergencearea.ToString() + "cm";
                RVolPisaString = "RVol = " + eroa.ToString() + "mL";
                RVolSevereString = "";
                RFString = "";
                RvolVolumetric = "";
                RFVolumetric = "";
                // The PISA result likewise clears the volumetric and stroke-method strings before
                // new classes are appended.
                ResultState = "";

                // The three bands are tested independently and appended, not chosen exclusively.
                // RVol 70 with an area of 0.15 adds both result-a and result-c. The diagram CSS
                // receives every class that matched.
                if (eroa < 30 || flowconvergencearea < 0.2)
                {
                    ResultState += " result-a mild-result-show " ;
                }

                // Moderate covers RVol 30–59 or area 0.2–0.39. Because the area is rounded to two
                // decimals first, no value can fall between 0.39 and 0.4.
                if ((eroa >= 30 && eroa <= 59) || (flowconvergencearea >= 0.2 && flowconvergencearea <= 0.39))
                {
                    ResultState += " result-b moderate-result-show ";
                }

                if (eroa >= 60 || flowconvergencearea >= 0.4)
                {
                    ResultState += " result-c severe-result-show ";
                }
            }
        }

        protected async Task CalculateVolumetricMethod()
        {
            // The volumetric inputs are saved in the same way as the PISA ones: only non-null
            // fields overwrite the stored record.
            if(VolumetricForm.LVEndDiastolic != null)
            {
                UserDetail.MR_Distolic = VolumetricForm.LVEndDiastolic ?? 0.00;
            }

            if(VolumetricForm.LVEndSystolic != null)
            {
                UserDetail.MR_Systolic = VolumetricForm.LVEndSystolic ?? 0.00;
            }

            if(VolumetricForm.LVOTDiameter != null)
            {
                UserDetail.MR_LVOTD = VolumetricForm.LVOTDiameter ?? 0.00;
            }

            if(VolumetricForm.LVOTVTI != null)
            {
                UserDetail.MR_LVOT = VolumetricForm.LVOTVTI ?? 0.00;
            }

            if(VolumetricForm.LVOTArea != null)
            {
                UserDetail.MR_LVOTArea = VolumetricForm.LVOTArea ?? 0.00;
            }

            // LVED Input in mL
            if (VolumetricForm.LVEndDiastolic >= 25 && VolumetricForm.LVEndDiastolic <= 500 && VolumetricForm.LVEndDiastolic != null)
            {
                LVDInput = false;
            }
            else if (VolumetricForm.LVEndDiastolic != null)
            {
                LVDInput = true;
            }

            // LVES Input in mL
            if (VolumetricForm.LVEndSystolic >= 15 && VolumetricForm.LVEndSystolic <= 500 && VolumetricForm.LVEndSystolic != null)
            {
                LVSInput = false;
            }
            else if (VolumetricForm.LVEndSystolic != null)
            {
                LVSInput = true;
            }

            // LVOT Input in cm
            if (VolumetricForm.LVOTDiameter >= 1 && VolumetricForm.LVOTDiameter <= 5 && VolumetricForm.LVOTDiameter != null)
            {
                LvotDVolumetricInput = false;
            }
            else if (VolumetricForm.LVOTDiameter != null)
            {
                LvotDVolumetricInput = true;
            }

            // LVOT VTI in cm
            if (VolumetricForm.LVOTVTI >= 5 && VolumetricForm.LVOTVTI <= 250 && VolumetricForm.LVOTVTI != null)
            {
                LvotVTIVolumetricInput = false;
            }
            else if (VolumetricForm.LVOTVTI != null)
            {
                LvotVTIVolumetricInput = true;
            }

            //// LVOT Area in cm
            if (VolumetricForm.LVOTArea >= 1 && VolumetricForm.LVOTArea <= 20 && VolumetricForm.LVOTArea != null)
            {
                LvotAreaVolumetricInput = false;
            }
            else if (VolumetricForm.LVOTArea != null)
            {
                LvotAreaVolumetricInput = true;
            }

            // Saving happens whether or not enough inputs exist to compute RVol and RF.
            await UpdateUserDetail();

            // Either an LVOT diameter or an LVOT area is accepted, but the three volume inputs
            // must all be positive. Otherwise the previous result strings are left unchanged.
            if (VolumetricForm.LVOTDiameter > 0 || VolumetricForm.LVOTArea > 0)
            {
                if (VolumetricForm.LVEndSystolic > 0 && VolumetricForm.LVEndDiastolic > 0 && VolumetricForm.LVOTVTI > 0)
                {
                    double votArea = 0;
                    double remainingvolume = 0;
                    // Diameter takes priority when both diameter and area are set. The area path
                    // is used only when the diameter is null.
                    if (VolumetricForm.LVOTDiameter != null)
                    {
                        votArea = (VolumetricForm.LVOTDiameter * VolumetricForm.LVOTDiameter).Value;
                        // The LVOT area is approximated as 0.785 × D², with 0.785 taken as π/4.
                        // With EDV 150, ESV 50, D 2 cm and VTI 20 cm, forward flow is 0.785 × 4 ×
                        // 20 = 62.8. RVol is 150 − 50 − 62.8 = 37.2.
                        remainingvolume = VolumetricForm.LVEndDiastolic.Value - VolumetricForm.LVEndSystolic.Value - (0.785 * votArea) * VolumetricForm.LVOTVTI.Value;
                    }
                    else if (VolumetricForm.LVOTArea != null)
                    {
                        votArea = VolumetricForm.LVOTArea.Value;
                        // Here votArea is reused to hold area × VTI, which is the forward stroke
                        // volume, not an area.
                        votArea = (votArea * VolumetricForm.LVOTVTI).Value;
                        remainingvolume = VolumetricForm.LVEndDiastolic.Value - VolumetricForm.LVEndSystolic.Value - votArea;
                    }
                    double MRVolumeValue = 0.00;

                   

                    // Equal volumes would make the stroke volume zero and the fraction a division
                    // by zero, so RF is forced to 0. RVol is then shown unrounded.
                    if (VolumetricForm.LVEndDiastolic.Value == VolumetricForm.LVEndSystolic.Value)
                    {
                        MRVolumeValue = 0.00;
                        //Here the value of the Denominator is 0 Since If a denominator is equal to zero in mathematics it is undefined, infinite or non existent
                    }
                    else
                    {
                        // RF is RVol divided by total stroke volume, computed before RVol is
                        // rounded. From 37.2 / 100 the result is 0.372, then 37.2%, then 37%.
                        MRVolumeValue = remainingvolume / (VolumetricForm.LVEndDiastolic.Value - VolumetricForm.LVEndSystolic.Value);///Here Denominator is non zero 
                        // RVol is rounded after it has been used as the numerator, so the fraction
                        // keeps full precision.
                        remainingvolume = Math.Round(remainingvolume, 0, MidpointRounding.AwayFromZero);
                        MRVolumeValue = MRVolumeValue * 100;
                        MRVolumeValue = Math.Round(MRVolumeValue, 0, MidpointRounding.AwayFromZero);
                    }

                    // RVol and RF strings appear inside the Method 1 button on the diagram.
                    RvolVolumetric = "RVol = " + remainingvolume.ToString() + "mL";
                    RFVolumetric = "RF = " + MRVolumeValue.ToString() + "%";
                    RVolSevereString = "";
                    RFString = "";
                    EROAString = "";
                    // A volumetric result clears the PISA strings, so only one method's result is
                    // shown at a time.
                    Square = null;
                    RVolPisaString = "";
                    ResultState = "";

                    // Start assigning the result class to component
                    // All the classes in this part are not useless, the classes are used when downloadding the svg
                    if (remainingvolume < 30 || MRVolumeValue < 30)
                    {
                        ResultState += " result-a mild-result-show ";
                    }

                    // The RF moderate band is 30–49 while the RVol band is 30–59. An RF of exactly
                    // 50 falls only in the severe band.
                    if ((remainingvolume >= 30 && remainingvolume <= 59) || (MRVolumeValue >= 30 && MRVolumeValue <= 49))
                    {
                        ResultState += " result-b moderate-result-show ";
                    }

                    if (remainingvolume >= 60 || MRVolumeValue >= 50)
                    {
                        ResultState += " result-c severe-result-show ";
                    }
                }
            }
        }

        /// <summary>
        /// Switch SVG for LVOT Input and calculation based on user choice
        /// </summary>
        private async Task LvotSelected()
        {
            // Swap input buttons for toggle boolean
            IsDiameter = !IsDiameter; // switch between Diameter and Area
            // The two flags are flipped together, so exactly one stays true if they start
            // opposite. If both start false, as after a volumetric reset, both become true.
            IsArea = !IsArea; // Switch between diameter <-> area

            // Check true for diameter and area selected
            // Reset values of lvot to null and make text field clear

            if (IsDiameter == false)
            {
                // Switching away from diameter clears the stored diameter too, so it is not
                // restored on the next page load.
                VolumetricForm.LVOTDiameter = null;
                LvotDVolumetricInput = false;
                UserDetail.MR_LVOTD = null;
                await UpdateUserDetail();
            }

            if (IsArea == false)
            {
                VolumetricForm.LVOTArea = null;
                LvotAreaVolumetricInput = false;
                UserDetail.MR_LVOTArea = null;
                await UpdateUserDetail();
            }

            ValidateMRVolumetric();
            CalculateVolumetricMethod();
            StateHasChanged();
        }

        /// <summary>
        /// This clears the quantification output but leaves AlgoState, ResultState and the
        /// volumetric strings alone. Callers reset those themselves where needed.
        /// </summary>
        protected void ResetFormulaValue()
        {
            RVolPisaString = "";
            EROAString = "";
            RVolSevereString = "";
            RFString = "";
            Square = null;
            Svg_box_A = false;
            Svg_box_B = false;
            Svg_box_C = false;
            Svg_box_D = false;
        }

        /// <summary>
        /// To reset all the values from modal
        /// </summary>
        /// <returns></returns>
        public async Task ResetAllValues()
        {
            IsValidCriteria = false;
            IsValidBtn = false;
            IsValidVolumetricBtn = false;
            AREROValidBtn = false;
            ArVtiInput = false;
            ArVmaxInput = false;
            AliasingInput = false;
            FlowConvergenceInput = false;
            LVDInput = false;
            LVSInput = false;
            LvotDInput = false;
            LvotDVolumetricInput = false;
            LvotVTIVolumetricInput = false;
            LvotVTIInput = false;
            MitralVTIInput = false;
            MitralDiameterInput = false;
            AlgoState = "";
            ResultState = "";
            MildState = "";
            Square = null;

            form = new();
            strokeForm = new();
            pisaForm = new();

            VolumetricForm = new();
            RvolVolumetric = "";
            RFVolumetric = "";
            ResetFormulaValue();

            StateHasChanged();
        }

        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType is called during each render and its result is added as content.
            builder.AddContent(0, MenuTypeState.SetMenuType(1));

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "tavr-page  mar-bot-80");

            builder.OpenComponent<Header>(3);
            builder.AddAttribute(4, "DbService", SqliteDb);
            builder.AddAttribute(5, "DbFactory", IndexedDb);
            builder.AddAttribute(6, "Title", "Algorithm for the integration of multiple parameters of MR severity after MVR");
            builder.AddAttribute(7, "FormulaMainListId", 61);
            builder.AddAttribute(8, "TitleContainerClass", "ar-serverity-background");
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-content-container");

            builder.OpenComponent<EditForm>(11);
            builder.AddAttribute(12, "Model", form);
            builder.AddAttribute(13, "id", "lv-form");
            // The criteria form model is the string-valued MRSeverityMVR. The calculators' models
            // are bound separately through their own inputs.
            builder.AddAttribute(14, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();
            builder.OpenComponent<DataAnnotationsValidator>(2);
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container mr-severity input-row");

            // Child fragments passed as method groups render inside this element. Their own
            // sequence numbers start from 0 within each region.
            builder.AddContent(5, BuildCriteriaForm);

            // Both calculator modals share one builder, each supplying its own inputs, validity
            // flag, reset handler and calculate handler.
            BuildModal(builder, 6, "mrVolumetricModal", "modal-dialog modal-dialog-centered",
                "MR regurgitant volume and regurgitant fraction by stroke volume volumetric method",
                BuildVolumetricInputs, IsValidVolumetricBtn, ResetMRVolumeticModal, CalculateVolumetricMethod);

            BuildModal(builder, 7, "arEroPISASeverityModal", "modal-dialog modal-dialog-centered mb-100",
                "MR EROA and RVol by PISA method",
                BuildPisaInputs, AREROValidBtn, ResetArEroPISAModal, CalculatePisaMethod);

            // Shown when criteria for both mild and severe are met
            builder.AddMarkupContent(8, """<div class="modal fade modal-custom modal-custom-position" id="mrConflictModal" tabindex="-1" role="dialog" aria-hidden="true"><div class="modal-dialog modal-dialog-centered" role="document"><div class="modal-content"><div class="modal-header"><button type="button" class="close" data-dismiss="modal" aria-label="Close"><span aria-hidden="true">&times;</span></button></div><div class=" modal-content-height"><div class="container pr-0"><div class="row"><div class="row col-12 input-row ">Criteria for both mild and severe mitral regurgitation are met, we recommend reviewing the accuracy of the measurements, and performing quantification.</div></div></div></div></div></div></div>""");

            builder.OpenComponent<ReferenceTableModal>(9);
            // The reference table image path is fixed for this page.
            builder.AddAttribute(10, "ReferenceImageSource", "Images/ReferenceTables/ProstheticValve/Prosthetic4balgorithmmrmvralgo.png");
            builder.CloseComponent();

            builder.AddContent(11, BuildAlgorithmDiagram);

            builder.AddMarkupContent(12, """<div class="mb-5 pl-3 mt-3">* Beware of underestimation of MR severity by color Doppler on TTE because of flow masking, particularly in mechanical valves. Beware of underestimation of severity by color Doppler in eccentric, wall impinging jets.<br> ** EROA by PISA may overestimate severity if PISA is ovoid shape, constrained by the LV wall. <br>¶Regurgitant volume cut-offs for severe MR may be lower in low flow conditions.</div>""");
            builder.AddMarkupContent(13, """<div class="col-12 p-0 citations-top-border mb-4 mt-3 mb-5"><div class="mb-2 font-weight-bold mt-3 ">GUIDELINE REFERENCE:</div><div>Zoghbi WA, Jone PN, Chamsi-Pasha MA, Chen T, Collins KA, Desai MY, Grayburn P, Groves DW, Hahn RT, Little SH, Kruse E, Sanborn D, Shah SB, Sugeng L, Swaminathan M, Thaden J, Thavendiranathan P, Tsang W, Weir-McCall JR, Gill E. Guidelines for the Evaluation of Prosthetic Valve Function With Cardiovascular Imaging: A Report From the American Society of Echocardiography Developed in Collaboration With the Society for Cardiovascular Magnetic Resonance and the Society of Cardiovascular Computed Tomography. J Am Soc Echocardiogr. 2024 Jan;37(1):2-63. <a href="https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf" target="_blank"><u>https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf</u></a></div></div><div class="mb-5"></div>""");

            builder.CloseElement();
        }

        /// <summary>
        /// Dropdowns for the severity criteria
        /// </summary>
        private void BuildCriteriaForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row ar-serverity-background");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            builder.OpenElement(4, "form");
            builder.AddAttribute(5, "id", "ar-severity-form");

            // Central jet size
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row ar-severity-div-margin");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", CriteriaContainerClass);
            builder.AddMarkupContent(10, """<div class="algo-label-text label-white-space mr-2">Central Jet. Size</div>""");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "ar-severity-dropdown-line  input-container");
            BuildCriteriaSelect(builder, 13, "central-jet-width", form.CentralJet, value => form.CentralJet = value, true,
                ("Small", "Small, narrow central jet"),
                ("Large", "Central Large, &gt;50% LA Area"),
                ("N/A", "N/A"));
            builder.CloseElement();
            builder.AddMarkupContent(14, InfoIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            // Vena contracta width
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row mt-3");
            builder.AddMarkupContent(17, """<div class="algo-label-text col-12 font-weight-bold">Vena Contracta Width</div>""");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", CriteriaContainerClass);
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "ar-severity-dropdown-line input-container");
            BuildCriteriaSelect(builder, 22, "vena-contracta-width", form.VenaContractaWidth, value => form.VenaContractaWidth = value, true,
                ("<0.3cm", "≤0.3 cm"),
                ("0.3-0.7 cm", "0.3-0.69 cm"),
                (">=0.7cm", "≥0.7 cm"),
                ("N/A", "N/A"));
            builder.CloseElement();
            builder.AddMarkupContent(23, InfoIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            // Vena contracta area
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "row mt-3");
            builder.AddMarkupContent(26, """<div class="col-12 algo-label-text font-weight-bold">Vena Contracta Area</div>""");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", CriteriaContainerClass);
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "ar-severity-dropdown-line input-container");
            BuildCriteriaSelect(builder, 31, "vena-contracta-Area", form.VenaContractaArea, value => form.VenaContractaArea = value, true,
                ("<0.2cm", "&lt;0.2 cm<sup>2</sup>"),
                ("0.3-0.7 cm", "<p>0.2-0.39 cm<sup>2</sup></p>"),
                (">0.7cm", "≥0.4 cm<sup>2</sup>"));
            builder.CloseElement();
            builder.AddMarkupContent(32, InfoIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            // PISA radius
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "row ar-severity-div-margin mt-3");
            builder.AddMarkupContent(35, """<div class="algo-label-text col-12 font-weight-bold">PISA radius at Nyquist 30-40 cm/s</div>""");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", CriteriaContainerClass);
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "ar-severity-dropdown-line input-container");
            BuildCriteriaSelect(builder, 40, null, form.PISARadius, value => form.PISARadius = value, true,
                ("<=0.3cm", "Absent or &#8804; 0.3 cm"),
                ("0.3-1cm", "0.3-0.99 cm"),
                (">=1", "≥1 cm"));
            builder.CloseElement();
            builder.AddMarkupContent(41, InfoIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            // Mitral inflow E/A ratio
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "row ar-severity-div-margin mt-3");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", CriteriaContainerClass);
            builder.AddMarkupContent(46, """<div class="algo-label-text label-white-space mr-3 ">Mitral Inflow E/A Ratio</div>""");
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "ar-severity-dropdown-line  input-container");
            BuildCriteriaSelect(builder, 49, null, form.MitralInflow, value => form.MitralInflow = value, true,
                ("<1", "&#60;1"),
                (">1", "&gt;1"));
            builder.CloseElement();
            builder.AddMarkupContent(50, InfoIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            // CW Doppler jet appearance
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "row ar-severity-div-margin mt-3");
            builder.AddMarkupContent(53, """<div class="algo-label-text col-12 font-weight-bold">CW Doppler Jet Appearance Soft or incomplete?</div>""");
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", CriteriaContainerClass);
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "ar-severity-dropdown-line input-container");
            BuildCriteriaSelect(builder, 58, "cw-doppler-jet-appearance", form.CWDopplerJet, value => form.CWDopplerJet = value, true,
                ("yes", "Yes"),
                ("no", "No"));
            builder.CloseElement();
            builder.AddMarkupContent(59, InfoIconMarkup);
            builder.CloseElement();
            builder.CloseElement();

            // Valve dehiscence, occluder or flail leaflet
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "row ar-severity-div-margin mt-3");
            builder.AddMarkupContent(62, """<div class="col-12 algo-label-text label-white-space font-weight-bold">Any of the following: valve dehiscence, incomplete occluder closure, bioprosthetic flail leaflet?</div>""");
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", CriteriaContainerClass);
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "ar-severity-dropdown-line  input-container");
            BuildCriteriaSelect(builder, 67, "flail-leaflet", form.FlailLeaflet, value => form.FlailLeaflet = value, false,
                ("Present", "Yes"),
                ("Absent", "No"));
            builder.CloseElement();
            builder.AddMarkupContent(68, InfoIconItalicMarkup);
            builder.CloseElement();
            builder.CloseElement();

            // Pulmonary vein flow reversal
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "row ar-severity-div-margin mt-3");
            builder.AddMarkupContent(71, """<div class="col-12 algo-label-text font-weight-bold">Pulmonary vein holosystolic flow reversal?</div>""");
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", CriteriaContainerClass);
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "ar-severity-dropdown-line  input-container");
            BuildCriteriaSelect(builder, 76, "holodiastolic-flow-reversal", form.PulmonaryVein, value => form.PulmonaryVein = value, false,
                ("Present", "Yes"),
                ("Absent", "No"));
            builder.CloseElement();
            builder.AddMarkupContent(77, InfoIconItalicMarkup);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildCriteriaSelect(RenderTreeBuilder builder, int sequence, string id, string value, Action<string> setter,
            bool emptySelected, params (string Value, string Text)[] options)
        {
            // The region gives this helper its own sequence space, so the same numbers 0–11 can be
            // reused for every select without clashing in the diff.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "class", "form-control ar-severity-dropdown");
            builder.AddAttribute(2, "id", id);
            // Each change regrades all criteria. The oninput binder below must have already stored
            // the value, because CalculateMRSeverity reads it from the form.
            builder.AddAttribute(3, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CalculateMRSeverity));
            builder.AddAttribute(4, "value", BindConverter.FormatValue(value));
            builder.AddAttribute(5, "oninput", EventCallback.Factory.CreateBinder(this, setter, value));
            // This tells the diff that the browser updates "value" itself, so a re-render does not
            // overwrite the user's selection.
            builder.SetUpdatesAttributeName("value");

            builder.OpenElement(6, "option");
            if (emptySelected)
            {
                // The blank first option is preselected only when emptySelected is true. Flail
                // leaflet and pulmonary vein pass false, so the browser shows their first listed
                // option.
                builder.AddAttribute(7, "selected");
            }
            builder.AddAttribute(8, "value");
            builder.CloseElement();

            foreach (var option in options)
            {
                builder.OpenElement(9, "option");
                builder.AddAttribute(10, "value", option.Value);
                // Option text is inserted as raw markup so that entities and sup tags render. The
                // values are literal strings defined in this file.
                builder.AddMarkupContent(11, option.Text);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The modal markup is identical for both calculators. Only the id must match the diagram's
        /// data-target values "#mrVolumetricModal" and "#arEroPISASeverityModal".
        /// </summary>
        private void BuildModal(RenderTreeBuilder builder, int sequence, string id, string dialogClass, string title,
            RenderFragment body, bool isValid, Func<Task> reset, Func<Task> calculate)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade modal-custom modal-custom-position");
            builder.AddAttribute(2, "id", id);
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(6, "aria-hidden", "true");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", dialogClass);
            builder.AddAttribute(9, "role", "document");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-content");
            // The title is concatenated into raw markup, so it must not contain unescaped HTML
            // characters.
            builder.AddMarkupContent(12, "<div class=\"modal-header\"><h6 class=\"modal-title severity-modal-heading\" id=\"exampleModalLabel\">" + title + "</h6><button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", " modal-content-height");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "container pr-0");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "row");
            builder.AddContent(19, body);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            // The footer styling and the disabled attribute follow the same isValid flag captured
            // at render time, so the button state changes only after a re-render.
            builder.AddAttribute(21, "class", "modal-footer footer-btn " + (isValid ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "modal-reset");
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, reset));
            builder.AddMarkupContent(25, """<img src="Images/iconreset.svg" class="mr-2 reset-icon">RESET""");
            builder.CloseElement();
            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "class", "modal-save  " + (isValid ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            // data-dismiss closes the modal on the client while the Blazor click handler runs the
            // calculation.
            builder.AddAttribute(28, "data-dismiss", "modal");
            builder.AddAttribute(29, "type", "submit");
            builder.AddAttribute(30, "disabled", !isValid);
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, calculate));
            builder.AddContent(32, "CALCULATE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void BuildVolumetricInputs(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, """<span class="row col-12 stroke-volume-modal" style="color:#A10F17;">Ensure adequate LV volumes and avoidance of foreshortening. This method is not recommended if >mild aortic regurgitation and if >mild AR one can substitute RVOT for the LVOT.</span>""");

            BuildNumberInput(builder, 1, "row col-12 mt-3", "col-5 col-md-3 mt-1 p-0 font-weight-bold", "LV end diastolic volume",
                "col-5 col-md-8 pl-0 ", VolumetricForm.LVEndDiastolic, value => VolumetricForm.LVEndDiastolic = value, ValidateMRVolumetric,
                "pl-2  mt-2", "mL", LVDInput);

            BuildNumberInput(builder, 2, "row col-12 calculator-input", "col-5 col-md-3 mt-1 p-0 font-weight-bold", "LV end systolic volume*",
                "col-5 col-md-8 pl-0 ", VolumetricForm.LVEndSystolic, value => VolumetricForm.LVEndSystolic = value, ValidateMRVolumetric,
                "pl-2 col-1  mt-2", "mL", LVSInput);

            // The LVOT input switches between diameter and area inside this component. Only a
            // diameter change is reported back, through HandleDiameterCalculated.
            builder.OpenComponent<DiameterComponent>(3);
            builder.AddAttribute(4, "CustomClass", "mt-4");
            builder.AddAttribute(5, "Label", "LVOT Input*");
            builder.AddAttribute(6, "DiameterRange", "1-5");
            builder.AddAttribute(7, "DiameterParam", VolumetricForm.LVOTDiameter);
            builder.AddAttribute(8, "AreaParam", VolumetricForm.LVOTArea);
            builder.AddAttribute(9, "OnDiameterChanged", EventCallback.Factory.Create<double?>(this, HandleDiameterCalculated));
            builder.CloseComponent();

            BuildNumberInput(builder, 10, "row col-12 mb-4 ca", "col-3 col-md-2 mt-2 p-0 font-weight-bold", "LVOT VTI*",
                "col-7 col-md-9 ", VolumetricForm.LVOTVTI, value => VolumetricForm.LVOTVTI = value, ValidateMRVolumetric,
                "pl-2  mt-2", "cm", LvotVTIVolumetricInput);
        }

        private void BuildPisaInputs(RenderTreeBuilder builder)
        {
            BuildNumberInput(builder, 0, "row col-12 mt-3", "col-6 col-md-4 mt-1 p-0 font-weight-bold", "Flow convergence radius*",
                "col-4 col-md-7 ", pisaForm.FlowConvergenceRadius, value => pisaForm.FlowConvergenceRadius = value, ValidateAREroPisaModel,
                "pl-2  mt-2", "cm", FlowConvergenceInput);

            BuildNumberInput(builder, 1, "row col-12 calculator-input", "col-5 col-md-4 mt-1 p-0 font-weight-bold", "Aliasing velocity*",
                "col-5 col-md-7 ", pisaForm.AliasingVelocity, value => pisaForm.AliasingVelocity = value, ValidateAREroPisaModel,
                "pl-2 col-1  mt-2", "cm/s", AliasingInput);

            BuildNumberInput(builder, 2, "row col-12 calculator-input", "col-4 col-md-3 mt-1 p-0 font-weight-bold", "MR Vmax*",
                "col-6 col-md-8 ", pisaForm.PISAVMax, value => pisaForm.PISAVMax = value, ValidateAREroPisaModel,
                "pl-2 col-1 mt-2", "cm/s", ArVmaxInput);

            BuildNumberInput(builder, 3, "row col-12 calculator-input", "col-3 col-md-2 mt-2 p-0 font-weight-bold", "MR VTI*",
                "col-7 col-md-9 ", pisaForm.PISAVTI, value => pisaForm.PISAVTI = value, ValidateAREroPisaModel,
                "pl-2  mt-2", "cm", ArVtiInput);
        }

        private void BuildNumberInput(RenderTreeBuilder builder, int sequence, string rowClass, string labelClass, string label,
            string inputClass, double? value, Action<double?> setter, Action validate, string unitClass, string unit, bool isOutOfRange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", rowClass);
            builder.AddMarkupContent(2, "<div class=\"" + labelClass + "\">" + label + "</div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", inputClass);
            builder.OpenComponent<CustomInput>(5);
            builder.AddAttribute(6, "AdditionalClasses", "");
            builder.AddAttribute(7, "Placeholder", "");
            // Validation runs on each keystroke through OnValueInput, separately from
            // ValueChanged, which writes the value into the form.
            builder.AddAttribute(8, "OnValueInput", EventCallback.Factory.Create(this, validate));
            builder.AddAttribute(9, "Value", value);
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<double?>(this, setter));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(11, "<div class=\"" + unitClass + "\">" + unit + "</div>");
            builder.CloseElement();

            builder.OpenElement(12, "div");
            // The warning is always rendered and toggled by class, so the layout keeps the same
            // element whether or not the value is out of range.
            builder.AddAttribute(13, "class", (isOutOfRange ? "wronginput" : "hidden ") + " m-0");
            builder.AddContent(14, OutOfRangeMessage);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Algorithm diagram; its classes follow the current result
        /// </summary>
        private void BuildAlgorithmDiagram(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-3 algo-border");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 mt-3 text-center svg-div");
            builder.AddAttribute(4, "id", "mr-severity-mvr-algo-svg");
            builder.OpenElement(5, "div");

            builder.OpenElement(6, "svg");
            builder.AddAttribute(7, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(8, "xmlns:xlink", "http://www.w3.org/1999/xlink");
            builder.AddAttribute(9, "width", "375");
            builder.AddAttribute(10, "height", "750");
            builder.AddAttribute(11, "viewBox", "0 0 375 750");
            // The diagram highlights come from CSS classes. AlgoState carries the grade and
            // ResultState carries the quantification bands, and both are joined here.
            builder.AddAttribute(12, "class", AlgoState + " " + ResultState);
            builder.AddMarkupContent(13, """<defs><clipPath id="clip-SVG_EXPORT"><rect width="375" height="750"></rect></clipPath><linearGradient id="linear-gradient" x1="0.5" x2="0.5" y2="1" gradientUnits="objectBoundingBox"><stop offset="0" stop-color="#0674e0"></stop><stop offset="1" stop-color="#003d79"></stop></linearGradient></defs>""");

            builder.OpenElement(14, "g");
            builder.AddAttribute(15, "id", "SVG_EXPORT");
            builder.AddAttribute(16, "data-name", "SVG EXPORT");
            builder.AddAttribute(17, "clip-path", "url(#clip-SVG_EXPORT)");
            builder.AddMarkupContent(18, """<rect width="375" height="750" fill="#f7f7f7"></rect>""");

            builder.OpenElement(19, "g");
            builder.AddAttribute(20, "id", "Group_44");
            builder.AddAttribute(21, "data-name", "Group 44");
            builder.AddAttribute(22, "transform", "translate(-0.75 81)");
            builder.AddMarkupContent(23, """<g id="VERT_LINES" transform="translate(-22 -62)"><line id="line_vert01" y2="535.185" transform="translate(42.5 67.105)" fill="none" stroke="#aaa8a8" stroke-width="1"></line><line id="line_vert02" y2="21" transform="translate(210.5 65.5)" fill="none" stroke="#aaa8a8" stroke-width="1"></line><line id="line_vert03" y2="536.302" transform="translate(377 66.105)" fill="none" stroke="#aaa8a8" stroke-width="1"></line><line id="line_vert04" y2="203.265" transform="translate(106.5 399.025)" fill="none" stroke="#aaa8a8" stroke-width="1"></line><line id="line_vert05" y2="203.265" transform="translate(210.5 399.025)" fill="none" stroke="#aaa8a8" stroke-width="1"></line><line id="line_vert06" y2="203.265" transform="translate(314.5 399.025)" fill="none" stroke="#aaa8a8" stroke-width="1"></line></g>""");
            builder.AddMarkupContent(24, """<g id="BOX01" transform="translate(-22 -86)"><g id="box01_outline" transform="translate(37 17)" fill="#fff" stroke="#aaa8a8" stroke-width="1"><rect width="105" height="73" stroke="none"></rect><rect x="0.5" y="0.5" width="104" height="72" fill="none"></rect></g><text id="box01_text" transform="translate(90 44)" fill="#4a4a4a" font-size="14" font-family="Roboto-Regular, Roboto"><tspan x="-28.998" y="0">4 criteria </tspan><tspan x="-37.892" y="15">for mild MR </tspan><tspan x="-23.471" y="30">present</tspan></text></g>""");
            builder.AddMarkupContent(25, """<g id="BOX02" transform="translate(-22 -86)"><g id="box02_outline" transform="translate(155 17)" fill="#fff" stroke="#aaa8a8" stroke-width="1"><rect width="110" height="73" stroke="none"></rect><rect x="0.5" y="0.5" width="109" height="72" fill="none"></rect></g><text id="box02_text" transform="translate(210 44)" fill="#4a4a4a" font-size="14" font-family="Roboto-Regular, Roboto"><tspan x="-44.813" y="0" xml:space="preserve">&lt;4  criteria for </tspan><tspan x="-45.49" y="15">mild or severe </tspan><tspan x="-37.358" y="30">MR present </tspan></text></g>""");
            builder.AddMarkupContent(26, """<g id="BOX03" transform="translate(-22 -86)"><g id="box03_outline" transform="translate(278 17)" fill="#fff" stroke="#aaa8a8" stroke-width="1"><rect width="105" height="73" stroke="none"></rect><rect x="0.5" y="0.5" width="104" height="72" fill="none"></rect></g><text id="box03_text" transform="translate(331 44)" fill="#4a4a4a" font-size="14" font-family="Roboto-Regular, Roboto"><tspan x="-28.998" y="0">4 criteria </tspan><tspan x="-44.861" y="15">for severe MR </tspan><tspan x="-23.471" y="30">present</tspan></text></g>""");

            // Quantification box with the two calculation methods
            builder.OpenElement(27, "g");
            builder.AddAttribute(28, "id", "BOX04");
            builder.AddAttribute(29, "transform", "translate(-22 -105)");
            builder.AddMarkupContent(30, """<rect id="box04_outline" width="316" height="314" transform="translate(52 129)" fill="#fff" stroke="#aaa8a8" stroke-width="1"></rect>""");
            builder.AddMarkupContent(31, """<text id="box04_title" transform="translate(209 154)" fill="#4a4a4a" font-size="14" font-family="Roboto-Regular, Roboto"><tspan x="-91.807" y="0">PERFORM QUANTIFICATION*</tspan></text>""");
            builder.AddMarkupContent(32, """<text id="box04_text01" transform="translate(209 176)" fill="#4a4a4a" font-size="14" font-family="Roboto-Bold, Roboto" font-weight="700"><tspan x="-114.751" y="0">Click or tap the method below to use</tspan></text><line id="box04_line_horiz" x2="284" transform="translate(68.5 183.5)" fill="none" stroke="#aaa8a8" stroke-width="1"></line>""");

            // Method 1: volumetric
            builder.OpenElement(33, "rect");
            builder.AddAttribute(34, "id", "box04_btn01");
            builder.AddAttribute(35, "width", "145");
            builder.AddAttribute(36, "height", "94");
            builder.AddAttribute(37, "rx", "15");
            builder.AddAttribute(38, "transform", "translate(77 202)");
            builder.AddAttribute(39, "fill", "#aaa8a8");
            builder.AddAttribute(40, "stroke", "#aaa8a8");
            builder.AddAttribute(41, "stroke-width", "1");
            builder.AddAttribute(42, "data-toggle", "modal");
            builder.AddAttribute(43, "data-target", "#mrVolumetricModal");
            builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateMRVolumetric));
            // Method buttons are clickable only when the grade is moderate or severe. Under
            // clickDisable they still carry the modal data attributes.
            builder.AddAttribute(45, "class", IsValidCriteria ? "" : "clickDisable");
            builder.CloseElement();

            builder.OpenElement(46, "text");
            builder.AddAttribute(47, "id", "box04_btn01_text02");
            builder.AddAttribute(48, "data-toggle", "modal");
            builder.AddAttribute(49, "data-target", "#mrVolumetricModal");
            builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateMRVolumetric));
            builder.AddAttribute(51, "class", IsValidCriteria ? "" : "clickDisable");
            builder.AddAttribute(52, "transform", "translate(149 247)");
            builder.AddAttribute(53, "fill", "#fff");
            builder.AddAttribute(54, "font-size", "14");
            builder.AddAttribute(55, "font-family", "Roboto-Regular, Roboto");
            builder.AddMarkupContent(56, """<tspan x="-51.382" y="0">MR RVol and RF </tspan>""");
            builder.OpenElement(57, "tspan");
            builder.AddAttribute(58, "x", "92.382");
            builder.AddAttribute(59, "y", "0");
            builder.AddAttribute(60, "fill", "#750809");
            builder.AddContent(61, RvolVolumetric);
            builder.CloseElement();
            builder.AddMarkupContent(62, """<tspan x="-54.616" y="18">by stroke volume </tspan>""");
            builder.OpenElement(63, "tspan");
            builder.AddAttribute(64, "x", "92.616");
            builder.AddAttribute(65, "y", "18");
            builder.AddAttribute(66, "fill", "#750809");
            builder.AddContent(67, RFVolumetric);
            builder.CloseElement();
            builder.AddMarkupContent(68, """<tspan x="-58.41" y="36">volumetric method</tspan>""");
            builder.CloseElement();

            builder.OpenElement(69, "text");
            builder.AddAttribute(70, "id", "box04_btn01_text01");
            builder.AddAttribute(71, "data-toggle", "modal");
            builder.AddAttribute(72, "data-target", "#mrVolumetricModal");
            builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateMRVolumetric));
            builder.AddAttribute(74, "class", IsValidCriteria ? "" : "clickDisable");
            builder.AddAttribute(75, "transform", "translate(149 225)");
            builder.AddAttribute(76, "fill", "#fff");
            builder.AddAttribute(77, "font-size", "14");
            builder.AddAttribute(78, "font-family", "Roboto-Bold, Roboto");
            builder.AddAttribute(79, "font-weight", "700");
            builder.AddMarkupContent(80, """<tspan x="-34.556" y="0">METHOD 1</tspan>""");
            builder.CloseElement();

            builder.AddMarkupContent(81, """<g id="box04_btn02_sel_outline" transform="translate(68.75 315)" fill="none" stroke="#fff" stroke-width="2"><rect width="284" height="111" rx="15" stroke="none"></rect><rect x="1" y="1" width="282" height="109" rx="14" fill="none"></rect></g>""");

            // Method 2: PISA
            builder.OpenElement(82, "rect");
            builder.AddAttribute(83, "id", "box04_btn02");
            builder.AddAttribute(84, "width", "145");
            builder.AddAttribute(85, "height", "94");
            builder.AddAttribute(86, "rx", "15");
            builder.AddAttribute(87, "transform", "translate(77 324)");
            builder.AddAttribute(88, "fill", "#aaa8a8");
            builder.AddAttribute(89, "stroke", "#aaa8a8");
            builder.AddAttribute(90, "stroke-width", "1");
            builder.AddAttribute(91, "data-toggle", "modal");
            builder.AddAttribute(92, "data-target", "#arEroPISASeverityModal");
            // Opening the PISA modal revalidates first so the warnings and the button state match
            // stored values loaded at start-up.
            builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAREroPisaModel));
            builder.AddAttribute(94, "class", IsValidCriteria ? "" : "clickDisable");
            builder.CloseElement();

            builder.OpenElement(95, "text");
            builder.AddAttribute(96, "id", "box04_btn02_text02");
            builder.AddAttribute(97, "data-toggle", "modal");
            builder.AddAttribute(98, "data-target", "#arEroPISASeverityModal");
            builder.AddAttribute(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAREroPisaModel));
            builder.AddAttribute(100, "class", IsValidCriteria ? "" : "clickDisable");
            builder.AddAttribute(101, "transform", "translate(149 369)");
            builder.AddAttribute(102, "fill", "#fff");
            builder.AddAttribute(103, "font-size", "14");
            builder.AddAttribute(104, "font-family", "Roboto-Regular, Roboto");
            builder.AddMarkupContent(105, """<tspan x="-62.532" y="0" xml:space="preserve">MR EROA and  RVol </tspan>""");
            builder.OpenElement(106, "tspan");
            builder.AddAttribute(107, "x", "92.532");
            builder.AddAttribute(108, "y", "0");
            builder.AddAttribute(109, "fill", "#750809");
            builder.AddAttribute(110, "xml:space", "preserve");
            builder.AddContent(111, RVolPisaString);
            builder.CloseElement();
            builder.AddMarkupContent(112, """<tspan x="-49.67" y="18">by PISA method</tspan>""");
            builder.OpenElement(113, "tspan");
            builder.AddAttribute(114, "x", "92.67");
            builder.AddAttribute(115, "y", "18");
            builder.AddAttribute(116, "fill", "#750809");
            builder.AddContent(117, EROAString);
            builder.CloseElement();
            builder.OpenElement(118, "tspan");
            builder.AddAttribute(119, "y", "18");
            builder.AddAttribute(120, "x", "189.00");
            builder.AddAttribute(121, "fill", "#750808");
            builder.AddAttribute(122, "baseline-shift", "5.332900027028696");
            // Null renders nothing, so the superscript disappears whenever the EROA result is
            // cleared.
            builder.AddContent(123, Square);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(124, "text");
            builder.AddAttribute(125, "id", "box04_btn02_text01");
            builder.AddAttribute(126, "data-toggle", "modal");
            builder.AddAttribute(127, "data-target", "#arEroPISASeverityModal");
            builder.AddAttribute(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAREroPisaModel));
            builder.AddAttribute(129, "class", IsValidCriteria ? "" : "clickDisable");
            builder.AddAttribute(130, "transform", "translate(149 347)");
            builder.AddAttribute(131, "fill", "#fff");
            builder.AddAttribute(132, "font-size", "14");
            builder.AddAttribute(133, "font-family", "Roboto-Bold, Roboto");
            builder.AddAttribute(134, "font-weight", "700");
            builder.AddMarkupContent(135, """<tspan x="-34.556" y="0">METHOD 2</tspan>""");
            builder.CloseElement();

            builder.AddMarkupContent(136, """<g id="box04_btn01_sel_outline" transform="translate(68.75 194)" fill="none" stroke="#fff" stroke-width="2"><rect width="284" height="111" rx="15" stroke="none"></rect><rect x="1" y="1" width="282" height="109" rx="14" fill="none"></rect></g>""");
            builder.CloseElement();

            builder.AddMarkupContent(137, """<g id="BOX05" transform="translate(-20 -11)"><g id="box05_outline" transform="translate(50 369)" fill="#fff" stroke="#aaa8a8" stroke-width="1"><rect width="130" height="74" stroke="none"></rect><rect x="0.5" y="0.5" width="129" height="73" fill="none"></rect></g><text id="box05_text" transform="translate(115 394)" fill="#4a4a4a" font-size="13" font-family="Roboto-Regular, Roboto"><tspan x="-45.649" y="0" xml:space="preserve">Rvol &lt;30mL  </tspan><tspan y="0" font-family="Roboto-Bold, Roboto" font-weight="700">OR</tspan><tspan x="-36.423" y="17">RF &lt; 30% </tspan><tspan y="17" font-family="Roboto-Bold, Roboto" font-weight="700">OR</tspan><tspan x="-48.699" y="34">**EROA &lt; 0.2cm</tspan><tspan y="34" font-size="7.583" baseline-shift="4.332900027028696">2</tspan></text></g>""");
            builder.AddMarkupContent(138, """<g id="BOX06" transform="translate(60.748 79)"><g id="box05_outline-2" data-name="box05_outline" transform="translate(52.252 369)" fill="#fff" stroke="#aaa8a8" stroke-width="1"><rect width="150" height="74" stroke="none"></rect><rect x="0.5" y="0.5" width="149" height="73" fill="none"></rect></g><text id="box05_text-2" data-name="box05_text" transform="translate(127.252 394)" fill="#4a4a4a" font-size="13" font-family="Roboto-Regular, Roboto"><tspan x="-53.006" y="0">¶Rvol 30-59mL </tspan><tspan y="0" font-family="Roboto-Bold, Roboto" font-weight="700">OR</tspan><tspan x="-40.603" y="17">RF 30-49% </tspan><tspan y="17" font-family="Roboto-Bold, Roboto" font-weight="700">OR</tspan><tspan x="-59.848" y="34">**EROA 0.2-0.39 cm</tspan><tspan y="34" font-size="7.583" baseline-shift="4.332900027028696">2</tspan></text></g>""");
            builder.AddMarkupContent(139, """<g id="BOX07" transform="translate(164 -11)"><g id="box07_outline" transform="translate(52 369)" fill="#fff" stroke="#aaa8a8" stroke-width="1"><rect width="130" height="74" stroke="none"></rect><rect x="0.5" y="0.5" width="129" height="73" fill="none"></rect></g><text id="box07_text" transform="translate(117 394)" fill="#4a4a4a" font-size="13" font-family="Roboto-Regular, Roboto"><tspan x="-47.312" y="0">¶Rvol ≥60mL </tspan><tspan y="0" font-family="Roboto-Bold, Roboto" font-weight="700">OR</tspan><tspan x="-36.518" y="17">RF ≥ 50% </tspan><tspan y="17" font-family="Roboto-Bold, Roboto" font-weight="700">OR</tspan><tspan x="-50.403" y="34">**EROA ≥ 0.4 cm</tspan><tspan y="34" font-size="7.583" baseline-shift="4.332900027028696">2</tspan></text></g>""");
            builder.AddMarkupContent(140, """<g id="BOX08" transform="translate(-22 19)"><rect id="box08_title_background" width="346" height="40" transform="translate(37 521)" fill="#fff"></rect><text id="box08_title" transform="translate(211 546)" fill="#4a4a4a" font-size="14" font-family="Roboto-Bold, Roboto" font-weight="700"><tspan x="-45.203" y="0">ASSESSMENT</tspan></text><rect id="box08_outline01" width="174" height="38" transform="translate(37 561)" fill="#fff" stroke="#aaa8a8" stroke-width="1"></rect><text id="box08_text01" transform="translate(124.5 586)" fill="#4a4a4a" font-size="14" font-family="Roboto-Regular, Roboto"><tspan x="-25.611" y="0">Mild MR</tspan></text><rect id="box08_outline02" width="173" height="38" transform="translate(210 561)" fill="#fff" stroke="#aaa8a8" stroke-width="1"></rect><text id="box08_text02" transform="translate(297.5 586)" fill="#4a4a4a" font-size="14" font-family="Roboto-Regular, Roboto"><tspan x="-41.949" y="0">Moderate MR</tspan></text><path id="box08_outline03" d="M0,0H346V38H0Z" transform="translate(37.5 598)" fill="#fff" stroke="#aaa8a8" stroke-width="1"></path><text id="box08_text03" transform="translate(210 623)" fill="#4a4a4a" font-size="14" font-family="Roboto-Regular, Roboto"><tspan x="-33.147" y="0">Severe MR</tspan></text><rect id="box08_outline01-2" data-name="box08_outline01" width="346" height="115" transform="translate(37 521)" fill="none" stroke="#aaa8a8" stroke-width="1"></rect></g>""");

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion
    }
}
