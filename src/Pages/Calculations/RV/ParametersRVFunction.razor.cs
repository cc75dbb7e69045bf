/*
 * Two JavaScript calls during initialization decide whether the /rv-function page shows its mobile
 * layout. IsMobile ends true only when isDevice returns true and the string from isHttp equals
 * app, ignoring case.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using IndexedDB.Blazor;
using SharedPages.Interface;

namespace SharedPages.Pages.Calculations.RV
{
    [Route("/rv-function")]
    public partial class ParametersRVFunction
    {
        [Inject]
        private IService DbService { get; set; }
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }
        [Inject]
        private IHelperClass helperClass { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        public async Task FindResponsiveness()
        {
            //This is the method that identifies whether the page is running inside the app.
            
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // The isHttp call happens only after isDevice returns true; otherwise IsDevice becomes
            // Desktop and IsMobile is forced to false below.
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // IsMobile is reassigned on both branches, so the isDevice result alone never decides
            // it; for example, true from isDevice with a non-app label ends false.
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
