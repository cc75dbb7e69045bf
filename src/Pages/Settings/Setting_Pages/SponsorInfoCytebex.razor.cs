/*
 * Renders a fixed sponsor information page at its route by building the render tree by hand. On
 * initialization it asks the browser, through JavaScript interop, whether it is on a device and,
 * if so, for a further string; IsMobile ends up true only when that string is "app", ignoring
 * case. The render uses IsMobile to show one of two copies of a contact address: a clickable
 * paragraph that hands the address to the injected helper, or a plain mailto link. RedirectUrl
 * opens a fixed address in a new browser tab through the JavaScript open function.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Interface;

namespace SharedPages.Pages.Settings.Setting_Pages
{
    [Route("/sponsor-information-cytebex")]
    public class SponsorInfoCytebex : ComponentBase
    {

        /// <summary>
        /// Read during rendering to decide which contact link is shown; it is false until
        /// FindResponsiveness finishes.
        /// </summary>
        public bool IsMobile { get; set; }

        /// <summary>
        /// Holds either the string returned by the "isHttp" call or "Desktop" when the first check
        /// says the browser is not a device.
        /// </summary>
        public string IsDevice { get; set; }

        [Inject]
        public IJSRuntime JSRuntime { get; set; }

        [Inject]
        private IHelperClass helperClass { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }

        /// <summary>
        /// Makes up to two interop calls in sequence; the second runs only when the first returns
        /// true.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");

            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            // Overrides the first result: a device whose second call returns "App" keeps IsMobile
            // true, while one returning any other string is set to false. On desktop, "desktop"
            // never equals "app", so IsMobile stays false.
            if (IsDevice.ToLower() == "app") { IsMobile = true; } else { IsMobile = false; };
        }


        public async void RedirectUrl()
        {
            await JSRuntime.InvokeAsync<object>("open", "https://localhost:7171/sponsor-redirect.html", "_blank");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers must stay fixed and increasing so Blazor's diffing can match frames
            // between renders.
            builder.AddMarkupContent(0, "<div class=\"page-title-container\"><div class=\"page-top-banner\"></div>\r\n    <div class=\"page-header-container\"><div class=\"page-header\"><div class=\"page-heading\"><a href=\"/settings\" class=\"icon-color\"><span class=\"oi oi-chevron-left\"></span></a>Sponsor Information</div></div></div></div>\r\n");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "container setting-page-alignment mar-bot-130");

            builder.AddMarkupContent(3, "<div class=\"row\" style=\"background: #222731; padding: 20px; margin-top: -40px;\"><div class=\"col-7\"><img src=\"/Images/settings-Cytebex-logo.png\" alt=\"Cytebex Logo\" class=\"cytebex-logo\"></div>\r\n        <div class=\"col-5 sponsor-logo-text\"><div style=\"color: #fff; font-size: 20px;\" class=\"text-right\">STRUCTURAL HEART</div></div></div>\r\n    <br>\r\n    ");

            builder.AddMarkupContent(4, "<div class=\"row\"><div class=\"col-md-6 col-sm-12\"><div style=\"font-weight: 400; font-size:16px\">\r\n                Cytebex offers a broad portfolio of structural heart solutions for an array of conditions, with the ultimate goal of helping patients achieve better health and improved quality of life. Learn more about out therapies by visiting <a href=\"https://sponsor-site.example/sponsor-redirect.html\" target=\"_blank\" style=\"text-decoration: underline; color: blue;\">sponsor-heart.example</a> .\r\n            </div>\r\n            \r\n            <div style=\"margin-top: 30px;\" class=\"d-flex\"><a href=\"https://sponsor-site.example/sponsor-redirect.html\" target=\"_blank\" style=\"color: #fff; font-weight: 600; border: none; padding: 12px 30px; background: #019CDE 0% 0% no-repeat padding-box; box-shadow: 0px 3px 3px #0000004D; opacity: 1; font-size: 20px;\">SEE 3D HEART MODEL</a></div></div>\r\n        <div class=\"col-md-6 col-sm-12\" style=\"text-align: right;\"><a href=\"https://sponsor-site.example/sponsor-redirect.html\" target=\"_blank\"><img src=\"/Images/update-cytebex-app-heart.png\" alt=\"Cytebex Heart\" style=\"margin: 30px 10px; width: 423px; max-width: 100%\"></a></div></div>\r\n    ");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", " sponsor-disclaimer-fs");
            builder.AddAttribute(7, "style", "font-weight:400;");

            builder.AddMarkupContent(8, "<p style=\"font-size:13px;\">\r\n            Illustrations are artist’s representations only and should not be considered as engineering drawings or photographs.\r\n        </p>\r\n        <br>\r\n        ");

            builder.OpenElement(9, "p");
            builder.AddAttribute(10, "style", "font-size:13px;");
            builder.AddMarkupContent(11, "  IMPORTANT NOTE TO APP USERS: Cytebex is not responsible for the content, medical algorithms, interactive calculators and functioning of EchoGuide App. EchoGuide is owned, designed, developed and maintained by Example Imaging Society (EIS).  Cytebex accepts no responsibility for the consequences of any inaccurate data/statements and/or malfunctioning of the algorithms/calculators in the EchoGuide. For any questions/comments regarding the functionality of the App or the EIS Guidelines, please contact EIS at\r\n        ");

            builder.OpenElement(12, "p");
            // When not mobile the class becomes " custom-link hidden  ", which hides this
            // clickable copy of the address.
            builder.AddAttribute(13, "class", " custom-link " + (!IsMobile ? "hidden" : "") + "  ");
            // Because the callback is created with this component as receiver, Blazor re-renders
            // the component after the handler runs. The helper gets a label, an empty string and a
            // one-element address array.
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => helperClass.OpenInMailApp("Echo Guide", string.Empty, new[] { "EchoGuide@society.example" })));
            builder.AddMarkupContent(15, "<u>EchoGuide@society.example</u>");
            builder.CloseElement();

            builder.AddMarkupContent(16, "\r\n        ");

            // A mailto anchor that mirrors the paragraph above; its class is "hidden " on mobile.
            // Since Blazor renders once before the awaited interop calls complete, this anchor is
            // the one shown at first.
            builder.OpenElement(17, "a");
            builder.AddAttribute(18, "href", "mailto:EchoGuide@society.example");
            builder.AddAttribute(19, "class", (IsMobile ? "hidden" : "") + " ");
            builder.AddAttribute(20, "target", "_blank");
            builder.AddMarkupContent(21, "<u>EchoGuide@society.example</u>");
            builder.CloseElement();

            // Closes the paragraph opened at sequence 9, so both address alternatives sit inside
            // it.
            builder.CloseElement();

            builder.AddMarkupContent(22, "\r\n        <br>\r\n       \r\n        ");
            builder.AddMarkupContent(23, "<div style=\"font-size:13px;\"><b>Cytebex</b><br>\r\n            100 Example Way, Sample City, USA, Tel: 555-0100<br>\r\n            <a href=\"https://sponsor-site.example/sponsor-redirect.html\" target=\"_blank\"><u>www.sponsor-heart.example</u></a>\r\n            <br>\r\n            ©2022 Cytebex. All rights reserved.  MAT-2209657 v1.0 | Item approved for Global use\r\n        </div>");

            // Closes the disclaimer div opened at sequence 5; the address block above is its last
            // child.
            builder.CloseElement();

            builder.AddMarkupContent(24, "\r\n\r\n    <br>\r\n    <hr>\r\n    <br>\r\n    ");
            builder.AddMarkupContent(25, "<div class=\"font-weight-bold sponsor-disclaimer-fs\" style=\"font-size:13px;\"><b>EchoGuide is intended for educational/informational use only. EchoGuide is not intended for use in the diagnosis of disease or other conditions, or in the cure, mitigation, treatment, or prevention of disease by aiding clinical decision-making.</b></div>");

            // Closes the outer container div opened at sequence 1, which encloses all content
            // after the title banner.
            builder.CloseElement();
        }

    }
}
