/*
 * Backs a Blazor page that estimates mitral valve area by the PISA method from four entered values
 * and grades the result. On start it subscribes to reset requests, detects the device type through
 * JavaScript, and then loads and writes back the user details. It reads from a service when
 * running in the app and from an IndexedDB store otherwise. CalculatePisaMethod sets one
 * out-of-range flag per input and, once all four values are positive, writes the area and its
 * category into the shared form object. ResetAllValues clears the flags and replaces that object.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models.Mitral_Valve;
using IndexedDB.Blazor;
using SharedPages.Data;
using static System.Net.WebRequestMethods;
using System.Linq;

namespace SharedPages.Pages.Calculations.MitralValve
{
    [Route("/mv-ms-pisa")]
    public partial class MitralStenosisPisaCalculator : ComponentBase
    {
        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        [Inject] private IService db { get; set; }
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] private IHelperClass helperClass { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }

        /// <summary>
        /// Holds both the inputs and the computed results; a reset swaps in a new instance rather
        /// than clearing fields.
        /// </summary>
        MSPisaCalculator form = new MSPisaCalculator();

        /// <summary>
        /// Each of these four flags is true only when its value is present and outside its accepted
        /// range.
        /// </summary>
        public bool FlowConvergenceInput { get; set; }
        public bool AliasingInput { get; set; }
        public bool MrVmaxInput { get; set; }
        public bool LeafletInput { get; set; }


        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        private UserDetails UserDetail { get; set; } = new UserDetails();

        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            await UpdateUserDetail();
        }

        protected override void OnAfterRender(bool isFirstRender)
        {
            // This runs after every render, not only the first, because isFirstRender is never
            // checked.
            jsRuntime.InvokeVoidAsync("validateNumbers"); //need when navigate from another page to this page once loaded. This will validate all the input fields again
        }

        /// <summary>
        /// Must finish before the user-detail calls, which branch on IsMobile.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // IsMobile ends true only when isDevice reported a device and isHttp then returned
            // "app" in any letter case; a browser on a phone ends false.
            IsMobile = IsDevice.ToLower() == "app" ? true : false;
        }

        protected async Task GetUserDetails()
        {
            if(IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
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
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                // Clearing the table before adding keeps it at exactly one user record.
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }

        private void ResetForm()
        {
            // This re-renders before the values are reset; ResetAllValues then calls
            // StateHasChanged again.
            StateHasChanged();
            ResetAllValues();
        }

        protected async Task CalculatePisaMethod()
        {
            double atPI = 2 * Math.PI;

            // A null value counts as valid, so an empty field never raises its flag.
            if (form.FlowConvergenceRadius >= 0.1 && form.FlowConvergenceRadius <= 5 || form.FlowConvergenceRadius == null)
            {
                FlowConvergenceInput = false;
            }
            else if (form.FlowConvergenceRadius != null)
            {
                FlowConvergenceInput = true;
            }

            if (form.MitralLeafletAngle >= 0 && form.MitralLeafletAngle <= 180 || form.MitralLeafletAngle == null)
            {
                LeafletInput = false;
            }
            else if(form.MitralLeafletAngle != null)
            {
                LeafletInput = true;
            }

            if (form.AliasingVelocity >= 10 && form.AliasingVelocity <= 50 || form.AliasingVelocity == null)
            {
                AliasingInput = false;
            }
            else if (form.AliasingVelocity != null)
            {
                AliasingInput = true;
            }

            if (form.MVVmax >=10 && form.MVVmax <= 500 || form.MVVmax == null)
            {
                MrVmaxInput = false;
            }
            else if(form.MVVmax != null)
            {
                MrVmaxInput = true;
            }

            // The range flags do not gate this step; any four positive values are computed, and a
            // null fails the lifted comparison.
            if (form.FlowConvergenceRadius > 0 && form.MitralLeafletAngle > 0 && form.AliasingVelocity > 0 && form.MVVmax > 0)
            {
                // The hemisphere surface is 2πr², and it is scaled by the ratio of aliasing
                // velocity to peak velocity and by the angle over 180. For example, r = 1, angle
                // 90, aliasing 30 and Vmax 150 give 6.283 × 0.2 × 0.5 = 0.628.
                double convergenceArea = atPI * (form.FlowConvergenceRadius.Value * form.FlowConvergenceRadius.Value);

                double VelocityPisaRatio = form.AliasingVelocity.Value / form.MVVmax.Value;

                double angleFormula = form.MitralLeafletAngle.Value / 180;

                double finalMVaValue = convergenceArea * VelocityPisaRatio * angleFormula;

                // Rounding to one decimal, with halves rounded away from zero, comes before
                // grading, so the gaps between the bands are never reached; 0.628 becomes 0.6,
                // which is graded Severe.
                finalMVaValue = Math.Round(finalMVaValue, 1,MidpointRounding.AwayFromZero);
                form.MitralValveArea = finalMVaValue;

                if (finalMVaValue > 4.0)
                {
                    form.MitralValveAreaRange = "Normal";
                }
                else if (finalMVaValue >= 2.51 && finalMVaValue <= 4.0)
                {
                    form.MitralValveAreaRange = "Progressive (Mild)";
                }
                else if (finalMVaValue >= 1.6 && finalMVaValue <= 2.5)
                {
                    form.MitralValveAreaRange = "Progressive (Moderate)";
                }
                else if (finalMVaValue <= 1.5)
                {
                    form.MitralValveAreaRange = "Severe";
                }
            }
            else
            {
                // If any input is missing or not positive, the previous result is cleared.
                form.MitralValveArea = null;
                form.MitralValveAreaRange = "";
            }

            StateHasChanged();
        }

        public async Task ResetAllValues()
        {
            AliasingInput = false;
            FlowConvergenceInput = false;
            MrVmaxInput = false;
            LeafletInput = false;
            form = new MSPisaCalculator();
            StateHasChanged();
        }
    }
}
