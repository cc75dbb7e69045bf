/*
 * Page component for the /prosthetic-pvd route whose code-behind only works out how it is hosted:
 * on initialization it asks JavaScript whether it runs on a device and which host kind, and keeps
 * IsMobile true only for the "app" host.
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
    [Route("/prosthetic-pvd")]
    public partial class ProstheticPVD
    {

        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        [Inject] private IService DbService { get; set; }
        [Inject] private IndexedDB.Blazor.IIndexedDbFactory DbFactory { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // isHttp is called only when isDevice returned true; otherwise IsDevice is fixed to
            // "Desktop", which then makes IsMobile false.
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            if (IsDevice.ToLower() == "app")
                IsMobile = true;
            else
                IsMobile = false;
        }
        [Inject] MenuTypeState MenuTypeState { get; set; }
    }
}
