/*
 * Backs the /aortic-as-severity page, which on start subscribes to the shared reset event and asks
 * JavaScript how the page is being viewed. IsDevice and IsMobile hold the outcome, and the image
 * viewer is set up again after each render.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;

namespace SharedPages.Pages.Calculations.Arotic_Valve
{
    [Route("/aortic-as-severity")]
    public partial class ASSeverity
    {
        [Inject]
        public IJSRuntime JSRuntime { get; set; }

        [Inject]
        private IService DbService { get; set; }

        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }

        [Inject]
        public ResetFormService ResetFormService { get; set; }

        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }

        protected override async Task OnInitializedAsync()
        {
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
        }

        // The page has no inputs: its RESET clears nothing, and no other page's values.
        private void ResetForm()
        {
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Runs after every render, not only the first, and is not awaited, so render continues
            // while the script runs.
            JSRuntime.InvokeVoidAsync("enableImageViewer");
        }

        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");    //Check whether page is viewed as App/Web or in Desktop view

            // isHttp is asked only when isDevice returned true; otherwise the label is "Desktop".
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            // IsMobile is overwritten here: a device whose label is anything but "app" (any letter
            // case) ends with false.
            if (IsDevice.ToLower() == "app")
                IsMobile = true;
            else
                IsMobile = false;
        }
    }
}
