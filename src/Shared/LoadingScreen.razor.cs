/*
 * Shows a loading screen with a spinner, a logo and a clickable sponsor image for a fixed delay,
 * then renders the wrapped ChildContent instead. On initialization it first picks a sponsor image
 * and turns it into a data URI. When the browser reports being online, it takes the first image
 * from the image service; when offline, it picks a random locally stored image tagged SplashPage.
 * It then calls a JavaScript function, waits 4.8 seconds and sets isLoaded, the only flag
 * BuildRenderTree checks. Clicking the sponsor image logs the click through the image service and,
 * if that succeeds, opens the image's Url through JavaScript.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Data.model;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SharedPages.Shared
{
    public class LoadingScreen : ComponentBase
    {
        private List<ImageDataModel> images { get; set; } = new List<ImageDataModel>();
        public ImageDataModel SelectedImage { get; set; }
        private ConvertImageToBase64 baseClass = new ConvertImageToBase64();
        public bool IsMobile { get; set; }
        public bool IsOnline { get; set; }
        public string IsDevice { get; set; }
        /// <summary>
        /// While this is false the loading markup is rendered; once initialization finishes or
        /// fails, only ChildContent is rendered.
        /// </summary>
        private bool isLoaded = false;
        private string sponsorUrl;

        [Inject]
        public ImageService imageService { get; set; }
        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        [Inject]
        private IService SQliteDb { get; set; }

        [Inject]
        private IIndexedDbFactory IndexedDb { get; set; }
        [Inject]
        private IService DbService { get; set; }

        [Inject]
        public IIndexedDbFactory DbFactory { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }
        /// <summary>
        /// The image is fetched before the delay, so the StateHasChanged inside GetImageByIdAsync
        /// can show it during the 4800 ms wait. Fetch errors are caught inside that method, so the
        /// delay still runs when fetching fails.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Fetch images
                await GetImageByIdAsync();

                // Save current calculator details
                await JSRuntime.InvokeVoidAsync("saveCurrentCalculatorDetails", "Events", "collapseEvent", "", "", true);

                // Simulate loading time
                await Task.Delay(4800);

                // Set loading flag to true and update UI
                isLoaded = true;
                StateHasChanged();
            }
            catch (Exception ex)
            {
                // Errors are written to the console, and the content is then shown anyway.
                Console.WriteLine("Error during initialization: " + ex.Message);
                // No StateHasChanged call is made here; the framework renders again once
                // OnInitializedAsync returns, which then shows ChildContent.
                isLoaded = true;
            }
        }

        public async Task GetImageByIdAsync()
        {
            try
            {

                // The JavaScript online check picks the source: the image service when online, the
                // local database when offline.
                if (await JSRuntime.InvokeAsync<bool>("isDeviceOnline"))
                {
                    images = await imageService.GetSplashMobileImageAsync();
                    if (images.Count > 0)
                    {
                        SelectedImage = images[0];
                        SelectedImage.CustomId = SelectedImage.Id;
                        // Online, Image is replaced by the result of GetImageAsBase64Async before
                        // the data URI prefix is added; the offline branch only adds the prefix.
                        SelectedImage.Image = await baseClass.GetImageAsBase64Async(SelectedImage.Image);
                        SelectedImage.Image = "data:image/png;base64," + SelectedImage.Image;
                        StateHasChanged();
                    }
                }
                else
                {
                    images = await DbService.GetImagesAsync();
                    // Only entries whose EntityType is exactly SplashPage are kept. If none
                    // remain, SelectedImage stays null and no sponsor image is drawn.
                    images = images.Where(x => x.EntityType == "SplashPage").ToList();

                    if (images.Count > 0)
                    {
                        Random random = new Random();
                        // Random.Next(Count) returns 0 to Count-1, so with 3 images the index is
                        // 0, 1 or 2.
                        SelectedImage = images[random.Next(images.Count)];
                        SelectedImage.CustomId = SelectedImage.Id;
                        SelectedImage.Image = "data:image/png;base64," + SelectedImage.Image;
                        StateHasChanged();

                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error fetching images: " + ex.Message);
            }
        }
        /// <summary>
        /// Does nothing when offline. The click is logged with platform Android when isDevice is
        /// true, otherwise Web, and the URL is opened only if PostClickLogAsync returns true.
        /// </summary>
        private async Task OpenAdLink(int id, string URL)
        {
            // Check if the user is on a mobile or desktop device
            try
            {
                IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
                IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
                IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
                // IsMobile ends up true only when isHttp returned app in any letter case; desktop
                // always yields false. A null from isHttp throws here and is handled by the catch
                // below.
                IsMobile = IsDevice.ToLower() == "app";
                if (await JSRuntime.InvokeAsync<bool>("isDeviceOnline"))
                {
                    // The platform choice comes from a fresh isDevice call, not from IsMobile set
                    // above.
                    if (await JSRuntime.InvokeAsync<bool>("isDevice"))
                    {
                        if (await imageService.PostClickLogAsync("SplashPage", "Android", id)) await JSRuntime.InvokeVoidAsync("openExternalUrl", URL, false);
                    }
                    else
                    {
                        if (await imageService.PostClickLogAsync("SplashPage", "Web", id)) await JSRuntime.InvokeVoidAsync("openExternalUrl", URL, true);
                    }
                    StateHasChanged();

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error opening ad link: " + ex.Message);
            }


        }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match elements between renders;
        /// the optional img has its own numbers 11 to 15, so showing it does not shift the others.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {

            if (isLoaded)
            {
                // Render the actual content once loaded
                __builder.AddContent(0, ChildContent);
            }
            else
            {
                // Render the loading spinner while loading
                __builder.OpenElement(1, "div");  // Opening div element with sequence 1
                __builder.AddAttribute(2, "class", "background-white mt-5");  // Attribute with sequence 2
                __builder.OpenElement(3, "div");  // Opening div element with sequence 3
                __builder.AddAttribute(4, "class", "loading-screen-container");  // Attribute with sequence 4

                // Add loading spinner with default Blazor-style
                __builder.AddMarkupContent(5, "<div class=\"spinner-border  text-secondary mt-3 mb-2\" role=\"status\">" +
                    "<span class=\"sr-only\">Loading...</span></div> " +
                    "\r\n             ");  // Markup content with sequence 5

                __builder.AddMarkupContent(6, "<h4 class=\"font-weight-bold\">APP IS LOADING...</h4>\r\n            ");  // Markup content with sequence 6
                __builder.AddMarkupContent(7, "<div class=\"logo-container\"><img class=\"logo-container-img\" src=\"Images/New-EchoGuide-logo.png\"></div>\r\n            ");  // Markup content with sequence 7
                __builder.OpenElement(8, "div");  // Opening div element with sequence 8
                __builder.AddAttribute(9, "class", "logo-container-sponsor mt-3");  // Attribute with sequence 9
                __builder.AddAttribute(10, "style", $"max-width: 300px;");  // Attribute with sequence 10
                // The sponsor div is always emitted, but stays empty until an image has been
                // selected.
                if (SelectedImage != null)
                {
                    __builder.OpenElement(11, "img");  // Opening img element with sequence 11
                    __builder.AddAttribute(12, "src", SelectedImage.Image);  // Attribute with sequence 12
                    // The lambda reads SelectedImage at click time, so it uses whichever image is
                    // selected then.
                    __builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenAdLink(SelectedImage.CustomId, SelectedImage.Url)));  // Event handler
                    __builder.AddAttribute(14, "alt", "Sponsor-Image");  // Attribute with sequence 14
                    __builder.AddAttribute(15, "class", " cursor-pointer");  // Attribute with sequence 15
                    __builder.CloseElement();  // Closing img element

                }
                __builder.AddMarkupContent(16, "<div class=\"mt-1\" style=\"text-align:center;\">" +
                    "EchoGuide is intended for educational/informational use only.</div>");
                __builder.CloseElement();  // Closing inner div element
                __builder.CloseElement();  // Closing container div element
                __builder.CloseElement();  // Closing outer div element
            }
        }
    }
}
