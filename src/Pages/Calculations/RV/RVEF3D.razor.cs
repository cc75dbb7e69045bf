/*
 * Backs a Blazor page at /rv-3d-rvef that computes RVEF as a percentage from the RvDistolic and
 * RvSystolic values of a bound form model. On init it subscribes to the shared reset service and
 * asks JavaScript about the device, which sets IsMobile. Every render re-invokes a JavaScript
 * number-validation hook. LvMassCalculate flags out-of-range inputs, then computes and classifies
 * the result, while ResetAllValues swaps in a fresh form.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models;
using SharedPages.Pages.Calculations.LA;
using SharedPages.Pages.Calculations.RV;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.RV
{
    [Route("/rv-3d-rvef")]
    public partial class RVEF3D : ComponentBase
    {
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }

        /// <summary>
        /// Replaced wholesale by ResetAllValues, so anything bound to it sees a new, empty object
        /// after a reset.
        /// </summary>
        SharedPages.Models.RV._3DRVEFForm form = new SharedPages.Models.RV._3DRVEFForm();
        UserDetails UserDetail { get; set; } = new UserDetails();

        [Inject] IService db { get; set; }
        [Inject] private IHelperClass helperClass { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }


        public string IsDevice { get; set; }
        /// <summary>
        /// Set true only when a non-null value lies outside 10 to 1000; LvMassCalculate clears both
        /// before checking.
        /// </summary>
        public bool DistolicInput { get; set; }
        public bool SystolicInput { get; set; }
        public bool IsMobile { get; set; }


        protected override async Task OnInitializedAsync() // it executes after components params are executed
        {
            // ResetForm runs whenever another component raises ResetRequested.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();

        }

        protected override void OnAfterRender(bool isFirstRender)
        {
            // Runs after every render, not only the first, and is not awaited.
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }

        public async Task FindResponsiveness()
        {
            // IsMobile ends true only if isDevice is true and isHttp then returns "app" in any
            // letter case.
            var IsDeviceTask = await jsRuntime.InvokeAsync<bool>("isDevice");
            IsMobile = IsDeviceTask;
            if (this.IsMobile == true)
            {
                IsDevice = await jsRuntime.InvokeAsync<string>("isHttp");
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


        private void ResetForm()
        {

            StateHasChanged();
            // Not awaited; ResetAllValues calls StateHasChanged itself after replacing the form.
            ResetAllValues();
        }


        protected async Task LvMassCalculate()
        {
            DistolicInput = false;
            SystolicInput = false;
            // A null value counts as valid, so an empty field shows no error.
            if (form.RvDistolic >= 10 && form.RvDistolic <= 1000 || form.RvDistolic == null)
            {
                DistolicInput = false;
            }
            else
            {
                if (form.RvDistolic != null)
                {
                    DistolicInput = true;
                }
            }
            if (form.RvSystolic >= 10 && form.RvSystolic <= 1000 || form.RvSystolic == null)
            {
                SystolicInput = false;
            }
            else
            {
                if (form.RvSystolic != null)
                {
                    SystolicInput = true;
                }
            }
            // The range flags don't block this; any two positive values are computed, e.g. 150 and
            // 90 give (150 - 90) / 150 * 100 = 40, which is "Abnormal".
            if(form.RvSystolic > 0 && form.RvDistolic > 0 )
            {
                form.RVEF = (form.RvDistolic - form.RvSystolic)/form.RvDistolic * 100;

                // Midpoints round away from zero, so 44.5 becomes 45 and falls in "Normal".
                form.RVEF = Math.Round((double)form.RVEF, 0, MidpointRounding.AwayFromZero);

                if (form.RVEF < 45)
                {
                    form.RVEFRange = "Abnormal";
                }
                else if (form.RVEF < 71 && form.RVEF >= 45)
                {
                    form.RVEFRange = "Normal";
                }
                else if (form.RVEF >= 71)
                {
                    form.RVEFRange = "Above Normal Range";
                }

            }
            else
            {
                // Reached when either value is null, zero or negative, clearing any earlier
                // result.
                form.RVEF = null;
                form.RVEFRange = "";
            }

        }

        public async Task ResetAllValues()
        {
            DistolicInput = false;
            SystolicInput = false;
            form = new();

            StateHasChanged();
        }
    }
}
