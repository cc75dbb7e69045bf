/*
 * The /rv-dimensions page runs a two-step JavaScript check on initialization. It first asks
 * whether it is on a device, then asks for a label, and keeps IsMobile true only when that label
 * reads as the app.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop; 
using SharedPages.Data.Interface;
using IndexedDB.Blazor;
using SharedPages.Interface;

namespace SharedPages.Pages.Calculations.RV
{
    [Route("/rv-dimensions")]
    public partial class Dimensions
    {
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        [Inject]
        private IService db { get; set; }
        [Inject]
        private IHelperClass helperClass { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; } 
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        public async Task FindResponsiveness()
        {
            //This is the method that identifies whether the page is running inside the app.
            
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // When isDevice returns false, the second call is skipped and the label is fixed to
            // Desktop, so the check below can only set IsMobile to false.
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // The label is lowercased before comparing, so App or APP also match; any other label
            // from a mobile client overwrites the earlier true with false.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile= false;
            }
        }
    }
}
