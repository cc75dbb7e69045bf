/*
 * Serves the mitral stenosis severity page and, on initialization, asks JavaScript whether it runs
 * on a device, counting it as mobile only when a second check reports "app".
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;
namespace SharedPages.Pages.Calculations.MitralValve
{
    [Route("/mv-classification-ms-severity")]
    public partial class MitralStenosisSeverity
    {


        [Inject] private IService DbService { get; set; } = default!;

        [Inject] public IJSRuntime JSRuntime { get; set; } = default!;
        [Inject] private IIndexedDbFactory DbFactory { get; set; } = default!;
        public bool IsMobile { get; set; } = false;
        public string? IsDevice { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // "isHttp" is called only when "isDevice" returned true; otherwise the label is fixed
            // to "Desktop".
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // Comparison ignores case, so any other label resets IsMobile to false, overriding the
            // first result.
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
