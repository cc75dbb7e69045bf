/*
 * Renders a static page describing a low-dose dobutamine protocol and its stopping and
 * positive-result criteria, beneath the shared Header component. Initialization asks JavaScript
 * whether the host is a device and, if so, what host string it reports, then sets IsMobile and
 * checkDevice from that string. Rendering passes MenuType.None to MenuTypeState, adds the Header
 * and appends the constant HTML in PageMarkup. Unlike its sibling pages, it adds these at the top
 * level with no wrapping div.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Shared;
using SharedPages.Data.Constants;

namespace SharedPages.Pages.Calculations.Arotic_Valve
{

    [Route("/aortic-dobutamine-protocol")]
    public class Dobutamine : ComponentBase
    {
        /// <summary>
        /// Raw HTML inserted without encoding, so it must remain well-formed. The arrow and line
        /// images are loaded by relative paths, so they resolve against the app's base address.
        /// </summary>
        private const string PageMarkup =
            "<div class=\"page-content-container\"><div class=\"container mar-bot-80 input-row\"><div class=\"row\"><div class=\"col-12\"><div class=\"row text-center\"><div class=\"col-12 p-0\"><div class=\"center-container\">\r\n" +
            "                            Starting dobutamine dose of 2.5 to 5 mcg/kg/min\r\n" +
            "                        </div></div></div>\r\n" +
            "                <div class=\"row mt-2\"><div class=\"col-12 line-img\"><img class src=\"Images/IconVerticalLine.svg\"></div>\r\n" +
            "                    <div class=\"col-10 col-md-11 box font-weight-bold\">\r\n" +
            "                        Increase dose 2.5 to 5 mcg/kg/min every 3-5 minutes\r\n" +
            "                    </div>\r\n" +
            "                    <div class=\"col-12 line-img\"><img class src=\"Images/IconArrowDown.svg\"></div></div>\r\n" +
            "                <div class=\"row mt-2 text-center\"><div class=\"col-12 p-0\"><div class=\"center-container\">\r\n" +
            "                            Maximum dobutamine dose of 20 mcg/kg/min\r\n" +
            "                        </div></div></div>\r\n" +
            "                <div class=\"row mt-4\"><div class=\"col-10 col-md-11 docutamin-underline\"></div></div>\r\n" +
            "                <div class=\"row mt-4\"><div class=\"col-10 col-md-11 heading  font-weight-bold\">\r\n" +
            "                        Infusion stopped when:\r\n" +
            "                    </div>\r\n" +
            "                    <ol><li class=\"mt-2\">Maximum dobutamine dose reached (20 mcg/kg/min)</li>\r\n" +
            "                        <li class=\"mt-2\">Positive result obtained</li>\r\n" +
            "                        <li class=\"mt-2\">Heart rate rises 10-20 bpm over baseline or exceeds 100 bpm</li>\r\n" +
            "                        <li class=\"mt-2\">Symptoms, blood pressure fall, or significant arrhythmias</li></ol></div>\r\n" +
            "                <div class=\"row mt-3\"><div class=\"col-10 col-md-11 heading  font-weight-bold\">\r\n" +
            "                        Positive Result:\r\n" +
            "                    </div>\r\n" +
            "                    <ul><li class=\"mt-2\">An increase in effective AVA to a final valve area &gt;1.0 cm<sup>2</sup> suggests that stenosis is not severe [47].</li>\r\n" +
            "                        <li class=\"mt-2\">Severe stenosis is suggested by an AS jet velocity ≥4.0 m/s or a mean gradient &gt;30-40 mmHg provided that valve area does not exceed 1.0 cm<sup>2</sup> at any flow rate [50,51].</li>\r\n" +
            "                        <li class=\"mt-2\">Absence of contractile reserve (failure to increase SV by &gt;20%) is a predictor of a high surgical mortality and poor long-term outcome although valve replacement may improve LV function and outcome even in this subgroup [52].</li></ul></div></div>\r\n" +
            "            <div class=\"col-11 col-md-12 mx-auto p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n" +
            "                    GUIDELINE REFERENCE:\r\n" +
            "                </div>\r\n" +
            "                <div>\r\n" +
            "                    Baumgartner H, Hung J, Bermejo J et al. Recommendations on the Echocardiographic Assessment of Aortic Valve Stenosis: A Focused Update from the European Association of Cardiovascular Imaging and the American Society of Echocardiography. J Am Soc Echocardiogr 2017;30:372-392.\r\n" +
            "                    <a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf</u></a></div></div></div></div></div>";

        /// <summary>
        /// The framework injects these before initialization. DbService and DbFactory go only to
        /// Header.
        /// </summary>
        [Inject] IService DbService { get; set; }
        [Inject] IHelperClass helperClass { get; set; }
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] IIndexedDbFactory DbFactory { get; set; }
        [Inject] MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// IsDevice is "Desktop" when isDevice returns false, otherwise whatever isHttp returns.
        /// </summary>
        public string? IsDevice { get; set; }
        public bool IsMobile { get; set; } = false;
        /// <summary>
        /// checkDevice becomes "" for the "app" host and "_blank" for every other outcome.
        /// </summary>
        public string? checkDevice { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Only gates the isHttp call; IsMobile is overwritten below from the host string.
            IsMobile =  await jsRuntime.InvokeAsync<bool>("isDevice");
            // The isHttp call is skipped on desktop. The ToLower below expects a non-null string
            // from isHttp.
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // Case-insensitive match. "APP" sets IsMobile true; "Desktop" or any other string sets
            // it false, even when isDevice had returned true.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }

            // An empty target versus "_blank" follows the final IsMobile value.
            if (IsMobile)
            {
                checkDevice = "";

            }
            else
            {
                checkDevice = "_blank";
            }

        }

        /// <summary>
        /// Sequence numbers are literals rising in source order so that diffing can match frames
        /// across renders. The Header here starts at 2 because there is no wrapper element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType(MenuType.None) runs on every render.
            builder.AddContent(0, MenuTypeState.SetMenuType(MenuType.None));
            builder.AddMarkupContent(1, "\r\n\r\n\r\n");
            // Header takes its parameters by name, so these names must match its parameter
            // properties.
            builder.OpenComponent<Header>(2);
            builder.AddComponentParameter(3, "DbService", DbService);
            builder.AddComponentParameter(4, "DbFactory", DbFactory);
            builder.AddComponentParameter(5, "Title", "Low dose dobutamine protocol");
            // The page's own fixed integer, passed unchanged to Header.
            builder.AddComponentParameter(6, "FormulaMainListId", 21);
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n\r\n");
            // The constant markup frame does not change between renders. It sits at the
            // component's root next to the Header rather than inside a container div.
            builder.AddMarkupContent(8, PageMarkup);
        }
    }
}
