/*
 * Page component for the /prosthetic-pvr route that, like the /prosthetic-pvd page, detects its
 * host at initialization: IsMobile starts as the isDevice answer and ends true only when the
 * isHttp host string is "app".
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using System;
using System.Threading.Tasks;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
    [Route("/prosthetic-pvr")]
    public partial class ProstheticPulmonaryValveRegurgitation
    {
        [Inject] IService DbService { get; set; }
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        [Inject] private IndexedDB.Blazor.IIndexedDbFactory DbFactory { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // The lowercase comparison treats "App" or "APP" as the app host; any other string,
            // such as "Desktop", leaves IsMobile false even on a device.
            if (IsDevice.ToLower() == "app")
                IsMobile = true;
            else
                IsMobile = false;
        }
        [Inject]
        private SharedPages.Interface.IHelperClass helperClass { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
    }
}
