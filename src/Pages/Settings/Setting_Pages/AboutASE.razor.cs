/*
 * Renders a static settings page with a header that links back to the settings list, a description
 * block, a website link and a social-media link, all written directly into the render tree. Before
 * the first render, OnInitializedAsync calls FindResponsiveness, which uses two JavaScript
 * functions to set IsMobile and IsDevice; the render tree shown does not read either value.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using SharedPages.Interface;
using System.Net.Http.Json;
using System.Text.Json;


namespace SharedPages.Pages.Settings.Setting_Pages
{
    [Route("/about-ase")]
    public partial class AboutASE : ComponentBase
    {
        /// <summary>
        /// Passed to AddMarkupContent, so this is inserted as raw, unencoded HTML and must stay
        /// well-formed.
        /// </summary>
        private const string HeaderMarkup =
            "<div class=\"page-title-container \"><div class=\"page-top-banner\"></div>\r\n    <div class=\"page-header-container\"><div class=\"page-header\"><div class=\"page-heading\"><a href=\"/settings\" class=\"icon-color\"><span class=\"oi oi-chevron-left\"></span></a>About ASE</div></div></div></div>\r\n\r\n";

        private const string DescriptionMarkup =
            "\r\n        The Example Society of Cardiac Imaging (ASE) is the Society for Cardiovascular Ultrasound Professionals™. Founded in 1975, ASE is the largest global organization representing cardiovascular ultrasound imaging. ASE is the leader and advocate for physicians, sonographers, scientists, veterinarians, students, and all those with an interest in echocardiography, setting practice standards and guidelines for the field. The Society is committed to advancing cardiovascular ultrasound to improve lives. ASE membership is open to anyone interested in cardiovascular ultrasound.<br><br> For more information about ASE, visit:\r\n        ";

        /// <summary>
        /// Ends mid-sentence with "follow us", which the anchor built after it completes, so the
        /// two must stay in this order.
        /// </summary>
        private const string WebsiteMarkup =
            "<a href=\"https://www.society.example/\" target=\"_blank\"><u>society.example</u></a> and follow us \r\n        ";

        private const string SocialMediaUrl = "https://twitter.com/ExampleSociety";

        /// <summary>
        /// Visible text of the social-media link, added as encoded text rather than markup.
        /// </summary>
        public string ASEString = "@ExampleSociety";
        public bool IsMobile { get; set; }
        public string IsDevice { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; }
        [Inject] private IHelperClass helperClass { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }
        /// <summary>
        /// To Find Responsiveness of the website
        /// </summary> 
        public async Task FindResponsiveness()
        {
            // isHttp is only asked when isDevice reports true; otherwise IsDevice falls back to
            // "Desktop", so it is set before the check below.
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            if (IsMobile)
            {
                IsDevice = await JSRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                IsDevice = "Desktop";
            }
            // IsMobile ends true only for "app" in any casing: "App" gives true, while "Desktop"
            // or "web" give false, replacing the earlier isDevice answer.
            if (IsDevice.ToLower() == "app") { IsMobile = true; }
            else { IsMobile = false; }
        }
        /// <summary>
        /// Renders the page header, the society description and its links
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position for Blazor's diffing and must stay
            // unique and ascending when markup is added.
            builder.AddMarkupContent(0, HeaderMarkup);

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "container setting-page-alignment");

            builder.OpenElement(3, "div");
            // The name-only overload renders a class attribute with no value.
            builder.AddAttribute(4, "class");
            builder.AddMarkupContent(5, DescriptionMarkup);
            builder.AddMarkupContent(6, WebsiteMarkup);

            builder.OpenElement(7, "a");
            builder.AddAttribute(8, "href", SocialMediaUrl);
            builder.AddAttribute(9, "target", "_blank");
            builder.OpenElement(10, "u");
            builder.AddContent(11, ASEString);
            // Each CloseElement ends the most recently opened element: u, then a, then the inner
            // div, then the outer container.
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
