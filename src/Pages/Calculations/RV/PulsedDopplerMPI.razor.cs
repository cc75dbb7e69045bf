/*
 * Computes a ratio from two numeric form inputs and labels it against a cutoff chosen by a
 * selected code, as a routed Blazor page. RIMPCalculate sets the Pulse and Tissue flags from
 * MPICode, flags inputs outside their accepted ranges, then derives (TCO - EjectionTime) /
 * EjectionTime rounded to two places. A ResetFormService event, subscribed at initialization,
 * clears the page through ResetForm and ResetAllValues. FindResponsiveness asks JavaScript which
 * kind of device is in use to set IsMobile.
 */
using System;
using System.Threading.Tasks;
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models.RV;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.RV
{
    [Route("/rv-rimp")]
    public partial class PulsedDopplerMPI : ComponentBase
    {
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }
        PulsedDopplerMPIForm form = new PulsedDopplerMPIForm();

        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        [Inject] private IService db { get; set; }
        [Inject] private IHelperClass helperClass { get; set; }

        [Inject] private MenuTypeState MenuTypeState { get; set; }
        private UserDetails UserDetail { get; set; } = new UserDetails();


        private int? MPICode;
        public bool Pulse { get; set; }
        public bool Tissue { get; set; }
        public bool EjectionInput { get; set; } = false;
        public bool TricuspidInput { get; set; } = false;
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Subscribing here lets a reset requested elsewhere clear this page's inputs and
            // results.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
        }

        protected override void OnAfterRender(bool isFirstRender)
        {
            // Runs after every render, including the first, so the script function is invoked
            // again each time the markup changes.
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }

        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            // Non-mobile devices get "Desktop", so IsMobile ends true only when "isHttp" returns
            // "app" in any letter case.
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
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
            // ResetAllValues has no await inside, so it finishes synchronously even though its
            // task is not awaited, and it re-renders itself.
            ResetAllValues();
        }
        protected async Task RIMPCalculate()
        {
            if (MPICode == 1)
            {
                Pulse = true;
                Tissue = false;
            }
            else if (MPICode == 2)
            {
                Pulse = false;
                Tissue = true;
            }
            // Null counts as acceptable so an empty field shows no range warning; since && binds
            // before ||, TCO 600 sets TricuspidInput true while 300 clears it.
            if (form.TCO >= 50 && form.TCO <= 500 || form.TCO == null)
            {
                TricuspidInput = false;
            }
            else
            {
                if (form.TCO != null)
                {
                    TricuspidInput = true;
                }
            }
            if (form.EjectionTime >= 10 && form.EjectionTime <= 200 || form.EjectionTime == null)
            {
                EjectionInput = false;
            }
            else
            {
                if (form.EjectionTime != null)
                {
                    EjectionInput = true;
                }
            }
            // A null code or a null or non-positive input makes this false, because comparisons
            // with null are false, so the result is cleared below.
            if ((MPICode > 0) && form.EjectionTime > 0 && form.TCO > 0)
            {
                // Example: TCO 400 and EjectionTime 200 give (400 - 200) / 200 = 1, which stays 1
                // after rounding.
                form.RIMP = (form.TCO - form.EjectionTime) / form.EjectionTime;
                form.RIMP = Math.Round((double)form.RIMP, 2, MidpointRounding.AwayFromZero);
                if (MPICode == 1)
                {
                    Pulse = true;
                    Tissue = false;
                    // Code 1 uses a 0.54 cutoff and code 2 uses 0.43; a value equal to the cutoff
                    // is labelled normal, so 1 here is "systolic dysfunction".
                    if (form.RIMP > 0.54)
                    {
                        form.RIMPRange = "systolic dysfunction";
                    }
                    else if (form.RIMP <= 0.54)
                    {
                        form.RIMPRange = "normal";
                    }
                }
                else if (MPICode == 2)
                {
                    Pulse = false;
                    Tissue = true;
                    if (form.RIMP > 0.43)
                    {
                        form.RIMPRange = "systolic dysfunction";
                    }
                    else if (form.RIMP <= 0.43)
                    {
                        form.RIMPRange = "normal";
                    }
                }
            }
            else
            {
                form.RIMP = null;
                form.RIMPRange = "";
            }
        }
        public async Task ResetAllValues()
        {
            TricuspidInput = false;
            EjectionInput = false;
            // A fresh form instance discards every entered value and the computed result at once.
            form = new PulsedDopplerMPIForm();
            MPICode = null;
            Pulse = false;
            Tissue = false;
            StateHasChanged();
        }
    }
}
