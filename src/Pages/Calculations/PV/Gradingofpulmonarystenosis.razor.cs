/*
 * Code-behind for the "/pulmonic-grading" page that, on initialization, asks JavaScript whether it
 * runs on a device and which host type, then sets IsMobile true only when that host type is "app".
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SharedPages.Pages.Calculations.PV
{
    [Route("/pulmonic-grading")]
    public partial class Gradingofpulmonarystenosis
    {
        [Inject]
        private Data.Interface.IService DbService { get; set; } = default!;
        [Inject]
        private Interface.IHelperClass helperClass { get; set; } = default!;
        [Inject]
        private MenuTypeState MenuTypeState {get;set;}= default!;
        public bool IsMobile { get; set; } = false;
        public string IsDevice { get; set; } = null!;
        [Inject]
        public Microsoft.JSInterop.IJSRuntime JSRuntime { get; set; } = null!;
        [Inject]
        private IndexedDB.Blazor.IIndexedDbFactory DbFactory { get; set; } = default!;
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // The "isHttp" call only happens when "isDevice" returned true; otherwise IsDevice
            // becomes "Desktop".
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // The comparison ignores case, so "App" and "app" both give IsMobile true.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                // A device whose host type isn't "app" counts as not mobile, just like desktop.
                IsMobile = false;
            }
        }
    }
}
