/*
 * Code-behind for a Blazor calculator page that computes an aortic regurgitation EROA and
 * regurgitant volume from four PISA inputs and grades each result. On initialisation it subscribes
 * to the shared reset event, asks JavaScript whether it runs inside the app, and loads the stored
 * user details and writes them back. It uses the local service inside the app and the browser's
 * IndexedDB otherwise. CalculatePisaMethod flags inputs outside their expected ranges and fills
 * the form's results only when all four inputs are positive. ResetAllValues clears those flags and
 * replaces the form.
 */
#pragma warning disable 1591

namespace SharedPages.Pages.Calculations.Arotic_Valve
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using IndexedDB.Blazor;
    using SharedPages.Data.Interface;
    using SharedPages.Models;
    using SharedPages.Interface;

    public partial class AREroaPisaMethod
    {
        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        [Inject] private IService db { get; set; }
        [Inject] public IJSRuntime jsRuntime { get; set; }

        [Inject] private MenuTypeState MenuTypeState { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }
        public string IsDevice { get; set; }
        private SharedPages.Models.Arotic_Valve.AREroaPisaMethodForm form = new SharedPages.Models.Arotic_Valve.AREroaPisaMethodForm();
        [Inject] private SharedPages.Interface.IHelperClass _helperClass { get; set; }
        private UserDetails UserDetail { get; set; } = new UserDetails();
        public string checkDevice { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>
        /// Each of these four flags is true only when its input has a value outside its accepted
        /// range; CalculatePisaMethod clears all four before re-checking.
        /// </summary>
        public bool FlowConvergenceinput { get; set; }=false;
        public bool AliasingInput { get; set; } = false;

        public bool ARVMaxInput { get; set; } = false;
        public bool ArVTIInput { get; set; } = false;
        protected override async Task OnInitializedAsync()
        {
            // Every reset request from the shared service runs ResetForm, which discards the form.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            await UpdateUserDetail();
            // checkDevice ends up empty for the app and "_blank" for every other client.
            if (IsMobile == true)
            {
                checkDevice = "";
            }
            else
            {
                checkDevice = "_blank";
            }
        }

        protected override void OnAfterRender(bool isFirstRender)
        {
            if (jsRuntime != null)
            {
                // Runs after every render and is not awaited, so number validation is re-applied
                // to whatever inputs the latest render produced.
                jsRuntime.InvokeVoidAsync("validateNumbers");
            }
        }

        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            if (IsMobile == true)
            {

                IsDevice = await jsRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                IsDevice = "Desktop";
            }
            // IsMobile stays true only when JavaScript reports a device and "isHttp" returns "app"
            // in any letter case; a device not running as the app is treated like a desktop.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }
        protected async Task GetUserDetails()
        {
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                using var dbWeb = await DbFactory.Create<SharedPages.Data.ElleTecDB>("ElleTecDB", 2);
                // Takes the first stored record, which is null when the store is empty.
                UserDetail = dbWeb.UserDetail.FirstOrDefault();
            }
        }
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                if (UserDetail == null)
                {
                    return;
                }
                using var dbWeb = await DbFactory.Create<SharedPages.Data.ElleTecDB>("ElleTecDB", 2);
                // Clearing before adding keeps the store at a single record, the one just read or
                // updated.
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                var result = await dbWeb.SaveChanges();
            }
        }
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }
        protected async Task CalculatePisaMethod()
        {
            AliasingInput = false;
            ARVMaxInput = false;
            ArVTIInput = false;
            FlowConvergenceinput = false;

            // A null input fails both the range test and the != null test, so an empty field is
            // never flagged. Only a present value outside 0.1–5 sets the flag.
            if (form.FlowConvergenceRadius >= 0.1 && form.FlowConvergenceRadius <= 5) { FlowConvergenceinput = false; } else if (form.FlowConvergenceRadius !=null) { FlowConvergenceinput = true; }
            if (form.AliasingVelocity >= 10 && form.AliasingVelocity <= 50) { AliasingInput = false; } else if (form.AliasingVelocity != null) { AliasingInput = true; }
            if (form.MRVMax >= 100 && form.MRVMax <= 800) { ARVMaxInput = false; } else if (form.MRVMax != null) { ARVMaxInput = true; }
            if (form.MRVTI >= 10 && form.MRVTI <= 500) { ArVTIInput = false; } else if (form.MRVTI != null) { ArVTIInput = true; }
            // Lifted comparisons on nullable values are false for null, so any empty or
            // non-positive input sends control to the else branch.
            if (form.AliasingVelocity > 0 && form.FlowConvergenceRadius > 0 && form.MRVMax > 0 && form.MRVTI > 0)
            {

                //(Flow convergence radius in cm2 * 2 * Pi * Aliasing velocity in cm/s)/
                //AR Vmax in cm/s
                double temp18001 = (2 * Math.PI) * ((double)form.FlowConvergenceRadius * (double)form.FlowConvergenceRadius) * (double)form.AliasingVelocity;
                // Example: radius 0.5, aliasing 40, Vmax 400 gives 2π·0.25·40 ≈ 62.83, divided by
                // 400 is 0.157, which rounds to 0.16.
                double EROA = temp18001 / (double)form.MRVMax; EROA = Math.Round(EROA, 2, MidpointRounding.AwayFromZero);
                // RVOL is computed from the already-rounded EROA, so 0.16 × VTI 100 gives 16.
                double RVOL = EROA * (double)form.MRVTI; RVOL = Math.Round(RVOL, 0, MidpointRounding.AwayFromZero);
                form.EROA = EROA;
                form.RVOL = RVOL;
                // EROA has two decimals after rounding, so no value falls between 0.29 and 0.30.
                // With 0.16 the range is "Moderate AR(Grade II)".
                if (EROA < 0.1)
                    form.EROARange = "Mild AR(Grade I)";
                else if (EROA <= 0.19)
                    form.EROARange = "Moderate AR(Grade II)";
                else if (EROA <= 0.29)
                    form.EROARange = "Moderate AR(Grade III)";
                else if (EROA >= 0.30)
                    form.EROARange = "Severe AR(Grade IV)";
                // RVOL is a whole number after rounding, so these bounds leave no gaps; 16 falls
                // in "Mild AR(Grade I)".
                if (RVOL <= 29)
                {
                    form.RVOLRange = "Mild AR(Grade I)";
                }
                else if (RVOL <= 44)
                {
                    form.RVOLRange = "Moderate AR(Grade II)";
                }
                else if (RVOL <= 59)
                {
                    form.RVOLRange = "Moderate AR(Grade III)";
                }
                else if (RVOL > 59)
                {
                    form.RVOLRange = "Severe AR(Grade IV)";
                }
            }
            else
            {
                // Results are cleared rather than left stale whenever the inputs cannot be
                // computed.
                form.EROA = null; form.RVOL = null; form.EROARange = ""; form.RVOLRange = "";
            }
            StateHasChanged();
        }
        public void ResetAllValues()
        {
            AliasingInput = false;
            ARVMaxInput = false;
            ArVTIInput = false;
            FlowConvergenceinput = false;
            // A fresh form instance empties every input and result at once.
            form = new SharedPages.Models.Arotic_Valve.AREroaPisaMethodForm();
            StateHasChanged();
        }
    }
}
#pragma warning restore 1591
