/*
 * Grades pulmonic regurgitation severity from form answers and can also compute a regurgitant
 * fraction from outflow tract measurements. On initialization the page subscribes to the reset
 * service and loads the saved user details. They come from SQLite when the JS "isHttp" call
 * returns "app", and from IndexedDB otherwise. Stored positive measurements seed the fraction
 * form, the details are written back, and the device type is detected. CalculatePRSeverity counts
 * mild and severe criteria to set AlgoState and the fraction button, while
 * CalculateRegrugitantFraction saves the measurements before deriving RF and CalculatorState.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;
using Microsoft.JSInterop;
using SharedPages.Models.Pulmonic_Valve;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;

namespace SharedPages.Pages.Calculations.PV
{
    [Route("/pulmonic-pr-severity")]
    public partial class PRSeverity
    {
        /// <summary>
        /// Holds the six answers read by CalculatePRSeverity; ResetAllValues replaces it with a
        /// fresh instance rather than clearing fields.
        /// </summary>
        PRSeverityForm form = new PRSeverityForm();
        [Inject]
        IHelperClass helperClass { get; set; }
        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
        UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// True only when all four measurements are present and greater than zero, as set by
        /// ValidRegurgitantModal.
        /// </summary>
        public bool IsValidFractionBtn { get; set; }
        public int MildCount { get; set; }
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        public bool IsValidBtn { get; set; }
        public int SevereCount { get; set; }
        public string AlgoState { get; set; }
        public string CalculatorState { get; set; }
        public string Square { get; set; }
        public bool EnableFractionButton { get; set; }
        public string RVolString { get; set; }
        public string RFString { get; set; }
        /// <summary>
        /// Holds the four nullable measurements for the fraction modal; GetUserDetails seeds it
        /// from stored values and the reset methods replace it.
        /// </summary>
        RegurgitantFractionForm fractionForm=new RegurgitantFractionForm();
        /// <summary>
        /// Each of these four flags is true only when its measurement is entered but outside its
        /// allowed range.
        /// </summary>
        public bool RvotVtiInput { get; set; }
        public bool RvotdInput { get; set; }
        public bool LvotdInput { get; set; }
        public bool LvotVtiInput { get; set; }
        [Inject]
        private IService SqliteDb { get; set; }
        [Inject]
        private IIndexedDbFactory IndexedDb { get; set; }
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        #region Initializing Algo
        protected override async Task OnInitializedAsync()
        {
            // Lets a reset raised elsewhere through ResetFormService clear this page via
            // ResetForm.
            ResetFormService.ResetRequested += ResetForm;
            // Details are loaded before they are written back. In web mode a store with no record
            // ends up holding the new empty UserDetails.
            await GetUserDetails();
            await UpdateUserDetail();
            await FindResponsiveness();         
        }
        protected override void OnAfterRender(bool firstRender)
        {
            // Runs after every render, not only the first; the task is discarded so rendering
            // never waits on the JS call.
            _ = JSRuntime.InvokeVoidAsync("validateNumbers");
        }
        #endregion

        #region Find the responsiveness of the application
        public async Task FindResponsiveness()
        {

            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // A device that is not running as "app", for example one returning "web", ends with
            // IsMobile false; desktops get "Desktop" and also end false.
            IsDevice = (IsMobile == true) ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }
        #endregion
        #region Retrieve user details from the database
        protected async Task GetUserDetails()
        {
            // "app" selects the SQLite service; any other value opens IndexedDB "ElleTecDB" at
            // version 2.
            string isHttp = await JSRuntime.InvokeAsync<string>("isHttp");
            if (isHttp == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using (ElleTecDB db = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    // Only the first stored record is used; an empty store gives null, handled
                    // below.
                    UserDetail = db.UserDetail.FirstOrDefault();
                }
            }
            if (UserDetail != null)

            {
                // A stored value replaces the form value only when it is greater than zero; a null
                // or zero stored value leaves the form default in place.
                fractionForm.RVOTdiameter = (UserDetail.PR_RVOTDiameter > 0) ? UserDetail.PR_RVOTDiameter : fractionForm.RVOTdiameter;
                fractionForm.RVOTVTI = (UserDetail.PR_RVOTVTI > 0) ? UserDetail.PR_RVOTVTI : fractionForm.RVOTVTI;
                fractionForm.LVOTdiameter = (UserDetail.PR_LVOTDiameter > 0) ? UserDetail.PR_LVOTDiameter : fractionForm.LVOTdiameter;
                fractionForm.LVOTVTI = (UserDetail.PR_LVOTVTI > 0) ? UserDetail.PR_LVOTVTI : fractionForm.LVOTVTI;
            }
            else
            {
                // Keeps UserDetail non-null so the following UpdateUserDetail has a record to
                // save.
                UserDetail = new UserDetails();
            }
        }
        protected async Task UpdateUserDetail()
        {
            string isHttp = await JSRuntime.InvokeAsync<string>("isHttp");
            if (isHttp == "app")
            {
                await SqliteDb.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using (ElleTecDB dbWeb = await IndexedDb.Create<ElleTecDB>(nameof(ElleTecDB), 2))
                {
                    // Clearing before adding keeps a single user record in the store.
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }
        }
        #endregion
        #region Reset page content
        private void ResetForm()
        {
            StateHasChanged();
            // ResetAllValues has no await inside, so it completes synchronously here and
            // re-renders on its own.
            ResetAllValues();
        }
        #endregion
        #region Validate regurgitant modal input
        protected void ValidRegurgitantModal()
        {
            // A null value raises no flag; only entered values are range-checked. Ranges are 1–5
            // for both diameters, 5–80 for RVOT VTI and 5–100 for LVOT VTI. For example, an RVOT
            // diameter of 6 sets RvotdInput, while a blank one clears it.
            if (!(fractionForm.RVOTdiameter >=1 && fractionForm.RVOTdiameter <=5) && (fractionForm.RVOTdiameter != null))
            {
                RvotdInput = true;
            }
            else
            {
                RvotdInput = false;
            }
            if (!(fractionForm.RVOTVTI >=5 && fractionForm.RVOTVTI <=80) && fractionForm.RVOTVTI!=null)
            {
                RvotVtiInput = true;
            }
            else
            {
                RvotVtiInput = false;
            }
            if (!(fractionForm.LVOTdiameter >= 1 && fractionForm.LVOTdiameter <= 5) && (fractionForm.LVOTdiameter!=null))
            {
                LvotdInput = true;
            }
            else
            {
                LvotdInput = false;
            }
            if (!(fractionForm.LVOTVTI >= 5 && fractionForm.LVOTVTI <= 100) && fractionForm.LVOTVTI!=null)
            {
                LvotVtiInput = true;  
            }
            else
            {
                LvotVtiInput = false;
            }
            // Button validity is separate from the range flags: a diameter of 0.5 is flagged as
            // out of range yet still enables the button because it is positive.
            if (fractionForm.RVOTdiameter != null && fractionForm.RVOTVTI != null && fractionForm.LVOTdiameter != null && fractionForm.LVOTVTI != null
                 && fractionForm.RVOTdiameter >0 && fractionForm.RVOTVTI >0 && fractionForm.LVOTdiameter >0 && fractionForm.LVOTVTI >0)
            {
                IsValidFractionBtn = true;
            }
            else
            {
                IsValidFractionBtn = false;
            }
        }
        #endregion
        #region Reset regurgitant modal
        protected async Task ResetRegurgitantModal()
        {
            LvotdInput = LvotVtiInput = RvotdInput = RvotVtiInput = false;
            fractionForm = new RegurgitantFractionForm();
            StateHasChanged();
            // With every field now null, validation clears all flags and disables the fraction
            // button.
            ValidRegurgitantModal();
            CalculatorState = "";
            if (UserDetail != null)
            {
                // Nulling and saving the stored measurements stops GetUserDetails from reseeding
                // them on the next load.
                UserDetail.PR_LVOTDiameter = null;
                UserDetail.PR_LVOTVTI = null;
                UserDetail.PR_RVOTDiameter = null;
                UserDetail.PR_RVOTVTI = null;
                await UpdateUserDetail();
            }
            RVolString = "";
            RFString = "";
            Square = null;
        }

        #endregion

        #region Calculate regurgitant fraction
        protected async Task CalculateRegrugitantFraction()
        {
            // The record is reloaded from storage before the entered measurements overwrite it, so
            // other saved fields are kept.
            string isHttp = await JSRuntime.InvokeAsync<string>("isHttp");
            if (isHttp == "app")
            {
                UserDetail = await SqliteDb.GetUserDetailsAsync();
            }
            else
            {
                using (ElleTecDB db = await IndexedDb.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = db.UserDetail.FirstOrDefault();
                }
            }
            CalculatorState = "";
            // Only fields with a value overwrite the stored measurement; a blank field keeps the
            // previously saved one.
            if (fractionForm.LVOTdiameter != null)
            {
                UserDetail.PR_LVOTDiameter = fractionForm.LVOTdiameter != null ? fractionForm.LVOTdiameter : 0;
            }
            if (fractionForm.LVOTVTI != null)
            {
                UserDetail.PR_LVOTVTI = fractionForm.LVOTVTI != null ? fractionForm.LVOTVTI : 0;
            }
            if (fractionForm.RVOTdiameter != null)
            {
                UserDetail.PR_RVOTDiameter = fractionForm.RVOTdiameter != null ? fractionForm.RVOTdiameter : 0;
            }
            if (fractionForm.RVOTVTI != null)
            {
                UserDetail.PR_RVOTVTI = fractionForm.RVOTVTI != null ? fractionForm.RVOTVTI : 0;
            }
            // Measurements are saved before the completeness check, so partial input persists even
            // when no RF is computed.
            await UpdateUserDetail();
            if (fractionForm.RVOTdiameter != null && fractionForm.RVOTVTI != null && fractionForm.LVOTdiameter != null && fractionForm.LVOTVTI != null)
            {
                double LVOTVTI = (double)fractionForm.LVOTVTI;
                double LVOTDiameter = (double)fractionForm.LVOTdiameter;
                double RVOTVTI= (double)fractionForm.RVOTVTI;
                double RVOTDiameter = (double)fractionForm.RVOTdiameter;
                // RF is (RVOT flow − LVOT flow) / RVOT flow, with each flow equal to VTI × 0.785 ×
                // diameter², which is π/4 × d². For RVOT d=2.5, VTI=20 and LVOT d=2.0, VTI=20,
                // this gives (98.125 − 62.8) / 98.125 = 0.36, so RF = 36%.
                var RF = ((RVOTVTI * 0.785 * RVOTDiameter* RVOTDiameter) - (LVOTVTI * 0.785 * LVOTDiameter * LVOTDiameter)) / (RVOTVTI * 0.785 * RVOTDiameter *RVOTDiameter);
                RF = RF * 100;
                // Rounds to two decimals with midpoints away from zero, so 36.125 becomes 36.13.
                RF=Math.Round(RF,2, MidpointRounding.AwayFromZero);
                RFString = $"RF = " + RF.ToString()+"%";
                // Below 20 is mild, 20 to 40 inclusive is moderate, and above 40 is severe. A
                // negative RF, from LVOT flow exceeding RVOT flow, also falls into mild.
                if (RF < 20)
                {
                    CalculatorState = "mild-case";
                }
                else if (RF >= 20 && RF <= 40)
                {
                    CalculatorState = "moderate-case";
                }
                else
                {
                    CalculatorState = "severe-case";
                }
            }

        }
        #endregion
        #region Calculate PR Severity
        protected async Task CalculatePRSeverity()
        {
            // Element id passed to the JS "showModal" call when the mild and severe counts
            // conflict.
            var modal = "prConflictModal";
            // Clears any earlier fraction result so it does not sit beside a new grade.
            ResetFormulaValue();
            MildCount = 0;
            SevereCount = 0;
            Square = null;
            CalculatorState = "";
            string JetSize = form.JetSize;
            string DiastolicFlow = form.Diastolicflowreversal;
            string CWJetAppearance = form.CWDopplerJet;
            string Jetwidth = form.Jetwidth;
            string Pht = form.PHT;
            string RVsize = form.RVsize;
            #region Count Mild Criteria
            // Jet size counts only toward mild, and jet width and diastolic flow count only toward
            // severe. CW jet, PHT and RV size add to one side depending on the chosen value, so
            // mild reaches at most 4 and severe at most 5.
            if (JetSize == "Thin, narrow origin")
            {
                MildCount++;
            }
            if (CWJetAppearance == "faint or incomplete")
            {
                MildCount++;
            }
            if (Pht == "Slow deceleration time")
            {
                MildCount++;
            }
            if (RVsize == "Normal")
            {
                MildCount++;
            }
            #endregion
            #region Count Severe Criteria
            if (Jetwidth == ">=70%")
            {
                SevereCount++;
            }
            if (CWJetAppearance == "Dense, early termination")
            {
                SevereCount++;
            }
            if (Pht == "<100ms")
            {
                SevereCount++;
            }
            if (RVsize == "Enlarged RV with normal function")
            {
                SevereCount++;
            }
            if (DiastolicFlow == "Present")
            {
                SevereCount++;
            }
            #endregion
            #region Validation PR Severity
            if (MildCount == 0 && SevereCount == 0)
            {
                AlgoState = "";
                CalculatorState = "";
                EnableFractionButton = false;
            }
            else if (MildCount == SevereCount && SevereCount>=3)
            {
                // Reached when the counts tie at three or more, for example 3 mild and 3 severe;
                // the conflict modal opens and the fraction calculator is offered to settle it.
                AlgoState = "both-mild-severe";
                EnableFractionButton = true;
                await JSRuntime.InvokeVoidAsync("showModal", new object?[] { modal });
            }
            else if (MildCount>=3 && SevereCount<3)
            {
                // For example, 3 mild with 2 severe; the fraction button stays disabled.
                AlgoState = "mild-state";
                EnableFractionButton = false;
            }
            // The same chain goes on, so no answers leave the chart blank with the fraction button
            // disabled.
            else if(SevereCount>=3 && MildCount<3)
            {
                EnableFractionButton = false;
                AlgoState = "severe-state";
            }
            else if(SevereCount <= 2 && MildCount <=2)
            {
                // Both counts are at most 2 and not both zero, for example 2 mild and 1 severe, so
                // the fraction calculator is enabled.
                AlgoState = "normal-state";
                EnableFractionButton = true;
            }
            #endregion
        }
        /// <summary>
        /// Clears only the fraction results; the answers, measurements and AlgoState are untouched.
        /// </summary>
        protected void ResetFormulaValue()
        {
            RVolString = "";
            RFString = "";
            CalculatorState = "";
            Square = null;
        }
        #endregion
        /// <summary>
        /// Clears both forms, the flags and all results, but leaves the persisted measurements, so
        /// they reseed the fraction form on the next initialization.
        /// </summary>
        public async Task ResetAllValues()
        {
            LvotdInput = LvotVtiInput = RvotdInput = RvotVtiInput = false;
            AlgoState = "";
            CalculatorState = "";
            Square = null;
            form = new PRSeverityForm();
            fractionForm=new RegurgitantFractionForm();
            EnableFractionButton = false;
            ResetFormulaValue();
            StateHasChanged();
        }
    }
}
