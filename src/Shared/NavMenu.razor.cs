using System;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using IndexedDB.Blazor;
using SharedPages.Data;
using SharedPages.Data.model;
using SharedPages.Pages.Search;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Routing;
using SharedPages.Data.Interface;

namespace SharedPages.Shared
{
    public class NavMenu : ComponentBase
    {
        private const string ScopeId = "b-oc9j1y206l";
        private const string HomeIcon = "<img src=\"Images/iconhomesel.svg\" alt=\"image\" class=\"tab-icon active \" b-oc9j1y206l>";
        private const string SettingsIcon = "<img src=\"Images/iconsettingssel.svg\" alt=\"image\" class=\"image-home tab-icon active\" b-oc9j1y206l>";
        private const string SearchIcon = "<img src=\"Images/searchsel.svg\" alt=\"image\" class=\"image-home tab-icon active\" b-oc9j1y206l>";
        private const string AlgorithmContent = "<img src=\"Images/iconalgowhite.svg\" height=\"24\" class=\"tab-icon1 \" alt=\"image\" b-oc9j1y206l><span class=\"nav-menu-text\" b-oc9j1y206l>VIEW ALGORITHM</span>";
        private const string TableContent = "<img src=\"Images/icontablewhite.svg\" height=\"24\" class=\"tab-icon1 \" alt=\"image\" b-oc9j1y206l><span class=\"nav-menu-text\" b-oc9j1y206l>VIEW TABLE</span>";
        private const string SearchHeader = "<div class=\"modal-header\" b-oc9j1y206l><div b-oc9j1y206l>SEARCH</div><button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\" b-oc9j1y206l><span aria-hidden=\"true\" b-oc9j1y206l>&times;</span></button></div>";

        private bool isLoading;
        private readonly HttpClient _httpClient;
        public string? RedirectUrl { get; set; }
        public bool IsMobile { get; set; }
        public bool IsOnline { get; set; }
        public string? IsDevice { get; set; }
        public bool IsDecimalSeparatorComma { get; set; }
        [Inject] private SharedPages.Data.CounterService counterService { get; set; } 
        [Inject] ImageService? imageService { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }
        [Inject] private IService DbService { get; set; }
        [Inject] public IIndexedDbFactory DbFactory { get; set; }
        [Inject] private NavigationManager NavManager { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; } = null!;
        protected override async Task OnInitializedAsync()
        {
            try
            {
                isLoading = true;
                // Both handlers are attached here; the component shows no code that detaches them.
                MenuTypeState.StateChanged += StateHasChanged;
                NavManager.LocationChanged += OnLocationChanged;
                await FindResponsiveness();
                 await GetImageByIdAsync();
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in OnInitializedAsync: {ex.Message}");
            }
            finally
            {
                isLoading = false;
            }

        }
        /// <summary>
        /// async void: exceptions thrown here are caught and logged by this handler and are not awaited by
        /// the caller. Each navigation creates a new DotNetObjectReference and registers it again
        /// with "registerOnlineStatusHandler", and also reloads the banner.
        /// </summary>
        private async void OnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            try
            {
                var objRef = DotNetObjectReference.Create(this);
                await JSRuntime.InvokeVoidAsync("registerOnlineStatusHandler", objRef);
               await GetImageByIdAsync();
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in OnLocationChanged: {ex.Message}");
            }
        }
        /// <summary>
        /// Called from JavaScript by name through the object reference registered in
        /// OnLocationChanged.
        /// </summary>
        [JSInvokable("SetOnlineStatus")]
        public void SetOnlineStatus(bool isOnline)
        {
            IsOnline = isOnline;
            StateHasChanged();
        }
        public async Task FindResponsiveness()
        {
            try
            {
                IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
                IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";
                if (IsDevice.ToLower() == "app")
                {
                    IsMobile = true;
                }
                else
                {
                    IsMobile = false;
                }
                StateHasChanged(); 
            }
            catch(Exception ex)
            {
                Console.WriteLine($"Error in FindResponsiveness: {ex.Message}");
            }
        }
        public async Task GetImageByIdAsync()
        {
          
            try
            {
                bool isOnline=await JSRuntime.InvokeAsync<bool>("isDeviceOnline");
                var random = new Random();
                string base64;
                if (IsMobile)
                {

                    if (isOnline)
                    {
                        // The server is queried only while the shared counter is 0 or 1, so at
                        // most two server loads happen through this counter; after that, even when
                        // online, the banner comes from the local store. An empty server list
                        // returns without falling back to the local store and leaves SelectedImage
                        // null.
                        if (counterService.Count == 0 || counterService.Count == 1)
                        {
                            counterService.Increment();
                            images = await imageService.GetHomeMobileImageAsync();
                            SelectedImage = images.FirstOrDefault();
                            if (SelectedImage != null)
                            {
                                // The server returns a location in Image, which is fetched and
                                // replaced by its base64 text before the data URI prefix is added.
                                SelectedImage.Image = base64 = await baseClass.GetImageAsBase64Async(SelectedImage.Image);
                                SelectedImage.CustomId = SelectedImage.Id;
                                // CustomId keeps the server id for click logging; Id is replaced
                                // by a random value from 1 to 999 before the image is shown.
                                SelectedImage.Id = random.Next(1, 1000);
                                SelectedImage.Image = "data:image/png;base64," + SelectedImage.Image;
                                StateHasChanged();
                                return;
                            }
                            return;
                        }
                    }
                    // Offline, or once the server quota is used, a random "BannerAd" entry is
                    // picked from the local store; Random.Next(Count) gives an index from 0 to
                    // Count - 1, and an empty list leaves SelectedImage null so no ad is rendered.
                    images = await DbService.GetImagesAsync();
                    images = images.Where(x => x.EntityType == "BannerAd").ToList();
                    SelectedImage = images.Count > 0 ? images[random.Next(images.Count)] : null;
                    if (SelectedImage != null)
                    {
                        SelectedImage.CustomId = SelectedImage.Id;
                        // Stored images are assumed to already hold raw base64, so only the data
                        // URI prefix is added. The prefix is added to the same object each time it
                        // is picked, so if the store hands back the same instance a second pick
                        // would get a doubled prefix.
                        SelectedImage.Image = "data:image/png;base64," + SelectedImage.Image;
                    }
                    StateHasChanged();
                }
                else
                {
                    if (isOnline)
                    {
                        if (counterService.Count == 0 || counterService.Count == 1)
                        {
                            counterService.Increment();
                            images = await imageService.GetHomeWebImageAsync();
                            SelectedImage = images.FirstOrDefault();
                            if (SelectedImage != null)
                            {
                                SelectedImage.CustomId = SelectedImage.Id;
                                SelectedImage.Id = random.Next(1, 1000);
                                SelectedImage.Image = base64 = await baseClass.GetImageAsBase64Async(SelectedImage.Image);
                                SelectedImage.Image = "data:image/png;base64," + SelectedImage.Image;
                                StateHasChanged();
                                return;
                            }
                            return;
                        }
                    }

                    // The desktop offline path opens the browser database "ElleTec" at version 2
                    // directly instead of using DbService. CustomId is set from Id here, so a click
                    // logs the ad's own id.
                    using (var db = await DbFactory.Create<ElleTecDB>("ElleTec", 2))
                    {
                        if (db != null)
                        {
                            images = db.Images.ToList();
                            images = images.Where(x => x.EntityType == "BannerAd").ToList();
                            SelectedImage = images.Count > 0 ? images[random.Next(images.Count)] : null;
                            if (SelectedImage != null)
                            {
                                SelectedImage.CustomId = SelectedImage.Id;
                                SelectedImage.Image = "data:image/png;base64," + SelectedImage.Image;
                            }
                            StateHasChanged();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error fetching images: " + ex.Message);
            }

        }
       
        /// <summary>
        /// The click is logged first and the link opens only when logging reports success; offline,
        /// nothing happens. The platform tag is "Android" for the app path and "Web" otherwise, and
        /// the last argument to "openExternalUrl" differs between the two paths.
        /// </summary>
        private async Task OpenAdLink(int id, string URL)
        {
            try
            {
                bool isOnline = await JSRuntime.InvokeAsync<bool>("isDeviceOnline");
                if (isOnline)
                {
                    if (IsMobile)
                    {
                        var response = await imageService.PostClickLogAsync("BannerAd", "Android", id);
                        if (response)
                        {
                            await JSRuntime.InvokeVoidAsync("openExternalUrl", URL, false);
                        }
                    }
                    else
                    {
                        var response = await imageService.PostClickLogAsync("BannerAd", "Web", id);
                        if (response)
                        {
                            await JSRuntime.InvokeVoidAsync("openExternalUrl", URL, true);
                        }
                    }
                    StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error opening ad link: " + ex.Message);
            }
        }
        [Inject] private MenuTypeState MenuTypeState { get; set; }

        public string mobileFixedbottom { get; set; } = "fixed-bottom";

        private List<ImageDataModel> images { get; set; } = new();
        public ImageDataModel SelectedImage { get; set; } = new();
        public string CustomStyle { get; set; } = "mobile-bottom-nav-image";

        private ConvertImageToBase64 baseClass = new ConvertImageToBase64();

        public async Task CloseModal()
        {
            try
            {
                await JSRuntime.InvokeVoidAsync("closeModal");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error closing modal: " + ex.Message);
            }
        }
        public async Task ResetFormFields()
        {
            try
            {
                await JSRuntime.InvokeVoidAsync("closeModal");
                ResetFormService.CallRequestReset();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error resetting form fields: " + ex.Message);
            }
        }
        public async Task RedirectToUrl(int urlId)
        {
            try
            {
                // Only 1 maps to the home route; every other value goes to "/settings".
                var url = urlId ==1 ? "/" : "/settings";
                await JSRuntime.InvokeVoidAsync("closeModal");
                NavManager?.NavigateTo(url);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error redirecting to URL: " + ex.Message);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomLoader>(0);
            builder.AddAttribute(1, "IsLoading", isLoading);
            builder.CloseComponent();
            if (MenuTypeState == null)
            {
                return;
            }
            int menuType = MenuTypeState.MenuType;
            // Menu types outside 0 to 3 render only the loader element and no navigation bar.
            if (menuType < 0 || menuType > 3)
            {
                return;
            }
            // SelectedImage starts as a non-null empty model, so before any load, and after a load
            // that fails with an exception, the ad container renders with a null src. It becomes
            // null only when a load finds no image.
            bool showAd = SelectedImage != null;

            builder.OpenElement(3, "nav");
            builder.AddAttribute(4, "class", showAd ? CustomStyle : "mobile-bottom-nav");
            builder.AddAttribute(5, ScopeId);
            builder.OpenElement(6, "div");
            // The bar's outer and inner classes switch together on whether an ad is shown, which
            // leaves room for the banner below the links.
            builder.AddAttribute(7, "class", showAd ? "row navbar fixed-bottom" : "row navbar fixed-bottom-image");
            builder.AddAttribute(8, ScopeId);

            if (menuType == 0)
            {
                // The click handler starts the redirect without awaiting it, so exceptions after
                // its own catch block are not observed.
                AddColumnLink(builder, "col-4", "text-center display-block-home tab-link",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ = RedirectToUrl(1); }), null, true, HomeIcon);
                AddColumnLink(builder, "col-4", "text-center display-block-setting tab-link",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ = RedirectToUrl(2); }), "/settings", false, SettingsIcon);
                AddColumnLink(builder, "col-4", "text-center display-block-search tab-link",
                    "showSearchModal()", null, false, SearchIcon);
            }
            else if (menuType == 1)
            {
                AddHomeLink(builder, "col-2 col-md-4");
                AddColumnLink(builder, "col-6 col-md-4 pr-0", "text-center display-block-setting tab-link cursor-pointer",
                    "viewReferenceTable()", null, false, AlgorithmContent);
                AddResetLink(builder, " reset-icon");
            }
            else if (menuType == 2)
            {
                AddHomeLink(builder, "col-3 col-md-4");
                AddColumnLink(builder, "col-5 col-md-4", "text-center display-block-setting tab-link cursor-pointer",
                    "viewReferenceTable()", null, false, TableContent);
                AddResetLink(builder, "reset-icon");
            }
            else
            {
                AddHomeLink(builder, "col-3 col-md-4");
                // An empty placeholder column keeps the reset link at the same position as in menu
                // types 1 and 2.
                builder.AddMarkupContent(20, "<div class=\"col-5 col-md-4\" b-oc9j1y206l></div>");
                AddResetLink(builder, "reset-icon");
            }
            builder.CloseElement();

            if (menuType == 0)
            {
                AddSearchModal(builder);
            }
            if (showAd)
            {
                AddAdContainer(builder);
            }
            builder.CloseElement();
        }

        private void AddHomeLink(RenderTreeBuilder builder, string columnClass)
        {
            AddColumnLink(builder, columnClass, "text-center display-block-home tab-link",
                EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal), "/", true, HomeIcon);
        }

        private void AddResetLink(RenderTreeBuilder builder, string iconClass)
        {
            var content = "<img src=\"Images/iconreset.svg\" class=\"" + iconClass + "\" b-oc9j1y206l>"
                + "<span class=\"nav-menu-text\" b-oc9j1y206l>RESET</span>";
            AddColumnLink(builder, "col-4 col-md-4", "text-center display-block-search tab-link cursor-pointer",
                EventCallback.Factory.Create<MouseEventArgs>(this, ResetFormFields), null, false, content);
        }

        /// <summary>
        /// Sequence numbers 10 to 19 are reused on every call. The renderer matches elements by
        /// these numbers, so repeated sibling calls all carry identical sequences.
        /// </summary>
        private void AddColumnLink(RenderTreeBuilder builder, string columnClass, string linkClass, object onClick, string? href, bool matchAll, string content)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", columnClass);
            builder.AddAttribute(12, ScopeId);
            builder.OpenComponent<NavLink>(13);
            builder.AddComponentParameter(14, "class", linkClass);
            builder.AddComponentParameter(15, "onclick", onClick);
            // A null href leaves the link without an href; matchAll makes the link active only on
            // an exact URL match.
            if (href != null)
            {
                builder.AddComponentParameter(16, "href", href);
            }
            if (matchAll)
            {
                builder.AddComponentParameter(17, "Match", NavLinkMatch.All);
            }
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(child => child.AddMarkupContent(19, content)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void AddSearchModal(RenderTreeBuilder builder)
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "modal modal-fullscreen modal-menuscreen");
            builder.AddAttribute(32, "id", "searchModal");
            builder.AddAttribute(33, "tabindex", "-1");
            builder.AddAttribute(34, "role", "dialog");
            builder.AddAttribute(35, ScopeId);
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "modal-dialog");
            builder.AddAttribute(38, "role", "document");
            builder.AddAttribute(39, ScopeId);
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "modal-content");
            builder.AddAttribute(42, ScopeId);
            builder.AddMarkupContent(43, SearchHeader);
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "modal-body modal-background");
            builder.AddAttribute(46, ScopeId);
            builder.OpenComponent<SharedPages.Pages.Search.Search>(47);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void AddAdContainer(RenderTreeBuilder builder)
        {
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "ad-container");
            builder.AddAttribute(52, ScopeId);
            builder.OpenElement(53, "img");
            builder.AddAttribute(54, "src", SelectedImage.Image);
            builder.AddAttribute(55, "class", " cursor-pointer");
            // The lambda reads SelectedImage when clicked, not when rendered, so a banner swapped
            // in between logs and opens the new image's id and URL.
            builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAdLink(SelectedImage.CustomId, SelectedImage.Url)));
            builder.AddAttribute(57, "alt", "Sponsor-Image");
            builder.AddAttribute(58, ScopeId);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
