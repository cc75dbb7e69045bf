using System.Globalization;
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.JSInterop;
using SharedPages;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<Web.App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// The ad service's addresses; without a setting the library keeps its own.
ImageService.ProdURL = builder.Configuration["AdminApi:BaseUrl"] ?? ImageService.ProdURL;
ConvertImageToBase64.ImageHost = builder.Configuration["AdminApi:ImageHost"] ?? ConvertImageToBase64.ImageHost;

builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddScoped<ImageService>();
// AppDatabase is not registered, so Service() is taken: the web branch keeps its data in IndexedDB.
builder.Services.AddScoped<IService, Service>();
builder.Services.AddScoped<IIndexedDbFactory, IndexedDbFactory>();
builder.Services.AddScoped<IHelperClass>(sp => new Web.HelperClass(sp.GetRequiredService<IJSRuntime>(), builder.Configuration["AppStoreUrl"]));
builder.Services.AddSingleton<MenuTypeState>();
builder.Services.AddSingleton<ResetFormService>();
builder.Services.AddSingleton<CounterService>();

var host = builder.Build();

// The decimal marker setting: the culture name kept by blazorCulture decides how numbers are read and shown.
var js = host.Services.GetRequiredService<IJSRuntime>();
var cultureName = await js.InvokeAsync<string>("blazorCulture.get");
if (!string.IsNullOrEmpty(cultureName))
{
    var culture = new CultureInfo(cultureName);
    CultureInfo.DefaultThreadCurrentCulture = culture;
    CultureInfo.DefaultThreadCurrentUICulture = culture;
}

// Once its server calls are used up, the bottom bar picks its banner from the browser store "ElleTec":
// fill the store with the ad service's banners (their images as base64) while the app starts.
_ = StoreBanners();

await host.RunAsync();

async Task StoreBanners()
{
    var banners = await host.Services.GetRequiredService<ImageService>().GetHomeWebImagesAsync();
    foreach (var banner in banners)
    {
        banner.CustomId = banner.Id;
        banner.Image = await new ConvertImageToBase64().GetImageAsBase64Async(banner.Image);
    }
    using var db = await host.Services.GetRequiredService<IIndexedDbFactory>().Create<ElleTecDB>("ElleTec", 2);
    db.Images.Clear();
    foreach (var banner in banners.Where(x => x.Image != null))
    {
        db.Images.Add(banner);
    }
    await db.SaveChanges();
}
