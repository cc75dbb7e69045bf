/*
 * Page component whose initialization calls JavaScript to classify the client, storing the outcome
 * in IsMobile and IsDevice.
 */
using System.Threading.Tasks;
using SharedPages.Data.Interface;
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SharedPages.Interface;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
  [Route("/prosthetic-mv-dysfunction")]
  public partial class ProstheticMitralValveDysfunction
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
      // The "isDevice" answer acts only as a gate: when it is false, "isHttp" is never invoked and
      // IsDevice becomes "Desktop".
      IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
      IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : IsDevice = "Desktop";
      // The final IsMobile depends only on IsDevice matching "app" case-insensitively; "Desktop"
      // or any other "isHttp" result leaves it false.
      if (IsDevice.ToLower() == "app") { IsMobile = true; }
      else { IsMobile = false; }
    }

    [Inject]
    private IHelperClass helperClass { get; set; }

    [Inject] private MenuTypeState MenuTypeState { get; set; }
  }
}
