/*
 * Routed page component that, on initialization, asks browser JavaScript whether it is running on
 * a device and, if so, what kind of host it is in. It then sets IsMobile to true only when that
 * host reports "app", in any letter case.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Shared;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using IndexedDB.Blazor;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
    [Route("/prosthetic-mvr")]
    public partial class ProstheticMitralValveRegurgitation : ComponentBase
    {
        [Inject] IService DbService { get; set; }
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; }
        [Inject] IIndexedDbFactory DbFactory { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        public async Task FindResponsiveness()
        {
            // This result only decides whether to ask isHttp. It is replaced below.
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            if (IsMobile)
            {
                IsDevice = await JSRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                // "Desktop" never matches "app", so non-device browsers always end with IsMobile
                // false.
                IsDevice = "Desktop";
            }
            // isHttp must return a non-null string, since ToLower is called on it.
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
