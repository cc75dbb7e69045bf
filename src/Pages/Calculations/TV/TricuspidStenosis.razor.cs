/*
 * Asks page script functions at initialization whether the page runs on a device, and then for a
 * mode string, and marks the page mobile only when that string is "app" in any letter case.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.TV
{
    public partial class TricuspidStenosis
    {
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; }
        [Inject] private IService DbService { get; set; }
        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }

        public async Task FindResponsiveness()
        {
            // This value only decides whether the second script call runs; the branch below always
            // overwrites it.
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");

            IsDevice = IsMobile
                ? await JSRuntime.InvokeAsync<string>("isHttp")
                : "Desktop";
            // "Desktop" never matches, so non-device pages always end with IsMobile false.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }

    }
}
