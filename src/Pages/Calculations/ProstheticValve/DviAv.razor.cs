/*
 * Computes DVI as the ratio of LVOTVTI to AVVTI entered in a DviAvModel form, and flags each input
 * that falls outside its accepted range. On initialization the component subscribes to
 * ResetFormService.ResetRequested, so an outside reset request clears the flags and replaces the
 * form. It also asks JavaScript whether it is running inside an app. After every render it calls
 * the JavaScript validateNumbers function.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using SharedPages.Models.Prosthetic_Valve;
using System;
using System.Threading.Tasks;
using SharedPages.Shared;
using SharedPages.Models;
using SharedPages.Data.Interface;
using System.Text.Encodings.Web;
using SharedPages.Data;
using Microsoft.AspNetCore.Components.Web;
using static System.Net.Mime.MediaTypeNames;
using IndexedDB.Blazor;
using SharedPages.Interface;
using SQLite;
using Microsoft.AspNetCore.Http;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
    public partial class DviAv : ComponentBase
    {        
        private int? GenderCode;

        [Inject]
          public IJSRuntime jsRuntime { get; set; }
        [Inject]
        public ResetFormService ResetFormService { get; set; }  

        /// <summary>
        /// True when AVVTI is non-null and outside 5 to 500; CalculateDVI and ResetAllValues clear
        /// it.
        /// </summary>
        public bool AorticvalueInput { get; set; }
        public bool LvotVtiInput { get; set; }

        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }
        [Inject]
        private IHelperClass helperClass { get; set; }
        [Inject]
        private IService db { get; set; } = null;
        
        private UserDetails UserDetail { get; set; } = new();
        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
        }
        protected override void OnAfterRender(bool isFirstRender)
        {            
             jsRuntime.InvokeVoidAsync("validateNumbers");
        }
        /// <summary>
        /// IsMobile ends up true only when isDevice reports a device and isHttp then returns "app"
        /// in any letter case; otherwise IsDevice becomes "Desktop" and IsMobile ends up false.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");

            if (IsMobile)
            {
                IsDevice = await jsRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                IsDevice = "Desktop";
            }

            if(IsDevice.ToLower() == "app")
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
            ResetAllValues();
        }
        DviAvModel form = new DviAvModel();

      
        protected async Task  CalculateDVI()
        {
            // A null value counts as valid, so an empty field clears the flag instead of raising
            // it.
            if (form.AVVTI >= 5 && form.AVVTI <= 500 || form.AVVTI == null)
            {
                AorticvalueInput = false;
            }
            else if (form.AVVTI != null)
            {
                AorticvalueInput = true;
            }
            if (form.LVOTVTI >=5 && form.LVOTVTI <=250 || form.LVOTVTI == null)
            {
                LvotVtiInput = false;
            }
            else if (form.LVOTVTI != null)
            {
                LvotVtiInput = true;
            }
            // The ratio is computed whenever both values are positive, even when a range flag is
            // set; for example, LVOTVTI 20 and AVVTI 40 give 0.5.
            if (form.AVVTI > 0 && form.LVOTVTI >0)
            {
                var x = form.LVOTVTI/form.AVVTI;
                // Rounds to two decimals with midpoints away from zero, so 0.125 becomes 0.13.
                form.DVI = Math.Round((double)x!,2,MidpointRounding.AwayFromZero);
            }
            else
            {
                form.DVI = null;
            }
        }

        public async Task ResetAllValues()
        {
            LvotVtiInput = false;
            AorticvalueInput= false;
            // A fresh model discards all entered values and the previous DVI.
            form = new DviAvModel() { };
            StateHasChanged();
        }
    }
}
