/*
 * Renders a static page of tables that grade aortic stenosis severity by peak velocity, mean
 * gradient, valve area, indexed valve area and velocity ratio, under the shared Header component.
 * When initialized, the component makes one or two JavaScript interop calls. It sets IsMobile to
 * true only when the host string is "app" in any letter case, and sets checkDevice to an empty
 * link target in that case or "_blank" otherwise. Each render passes MenuType.None to
 * MenuTypeState, adds its result as content, then builds a bottom-margin div containing the Header
 * and the PageMarkup block. None of the device values feed into rendering.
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
    /// <summary>
    /// A parameterless route, so the page content never depends on the URL.
    /// </summary>
    [Route("/aortic-grading-as-severity")]
    public class RecommendationsGradingSeverity : ComponentBase
    {
        /// <summary>
        /// Constant HTML inserted raw, so it must stay well-formed, and less-than signs appear as
        /// the &amp;#60; entity. Each measure is drawn as two tables: a heading table with mb-0 and
        /// a body table with a label row and a range row. Grid column classes add up to 12 per row,
        /// four col-3 cells for peak velocity and three col-4 cells for the others. Adding a column
        /// means changing every cell's class in that table, and the last cell of a row drops the
        /// right-border class.
        /// </summary>
        private const string PageMarkup =
            "<div class=\"page-content-container\"><div class=\"container main-container-scroll input-row p-0\"><table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Peak velocity (m/s)</td></tr></thead></table>\r\n" +
            "            <table class=\"table\"><tbody><tr class=\"table-even-row table-font-color row p-0 m-0\"><td class=\" align-middle text-center col-3 parmanent-right-table-border\">Aortic sclerosis</td>\r\n" +
            "                        <td class=\"align-middle text-center col-3 parmanent-right-table-border\">Mild</td>\r\n" +
            "                        <td class=\"align-middle text-center col-3 parmanent-right-table-border\">\r\n" +
            "                            Moderate\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-3\">Severe</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row table-last-row-border row p-0 m-0\"><td class=\" align-middle text-center col-3 parmanent-right-table-border\">≤2.5 m/s</td>\r\n" +
            "                        <td class=\"align-middle text-center col-3 parmanent-right-table-border\">2.6-2.9</td>\r\n" +
            "                        <td class=\"align-middle text-center col-3 parmanent-right-table-border\">3.0-4.0</td>\r\n" +
            "                        <td class=\"align-middle text-center col-3\">\r\n" +
            "                            ≥4.0\r\n" +
            "                        </td></tr></tbody></table>\r\n" +
            "            <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Mean gradient (mmHg)</td></tr></thead></table>\r\n" +
            "            <table class=\"table\"><tbody><tr class=\"table-even-row table-font-color row p-0 m-0\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            Moderate\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 \">Severe</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row table-last-row-border row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">&#60;20</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            20–40\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 \">≥40</td></tr></tbody></table>\r\n" +
            "            <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">AVA (cm<sup>2</sup>)</td></tr></thead></table>\r\n" +
            "            <table class=\"table\"><tbody><tr class=\"table-even-row table-font-color row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            Moderate\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row table-last-row-border row p-0 m-0\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">>1.5</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">1.0-1.5</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">&#60;1.0</td></tr></tbody></table>\r\n" +
            "            <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Indexed AVA (cm<sup>2</sup>/m<sup>2</sup>)</td></tr></thead></table>\r\n" +
            "            <table class=\"table\"><tbody><tr class=\"table-even-row table-font-color row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            Moderate\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row table-last-row-border row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">>0.85</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            0.60–0.85\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">&#60;0.6</td></tr></tbody></table>\r\n" +
            "            <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3  table-heading-row\"><td class=\" col-12 text-center align-middle \">Velocity Ratio</td></tr></thead></table>\r\n" +
            "            <table class=\"table mb-5\"><tbody><tr class=\"table-even-row table-font-color row p-0 m-0\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            Moderate\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row row table-last-row-border p-0 m-0\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">>0.50</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            0.25–0.50\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">&#60;0.25</td></tr></tbody></table>\r\n" +
            "            <div class=\"col-11 col-md-12 mx-auto p-0 citations-top-border mb-4 mt-3\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n" +
            "                    GUIDELINE REFERENCE:\r\n" +
            "                </div>\r\n" +
            "                <div>\r\n" +
            "                Baumgartner H, Hung J, Bermejo J et al. Recommendations on the Echocardiographic Assessment of Aortic Valve Stenosis: A Focused Update from the European Association of Cardiovascular Imaging and the American Society of Echocardiography. J Am Soc Echocardiogr 2017;30:372-392.\r\n" +
            "                    <a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf</u></a></div></div>\r\n" +
            "            <div class=\"mb-5\"></div></div></div>";

        /// <summary>
        /// Injected before OnInitializedAsync runs. DbService and DbFactory are forwarded to Header
        /// and not otherwise used by the render code.
        /// </summary>
        [Inject] IService DbService { get; set; }
        [Inject] IHelperClass helperClass { get; set; }
        /// <summary>
        /// The interop runtime for OnInitializedAsync. The functions isDevice and isHttp must be
        /// defined on the JavaScript side for the awaited calls to complete.
        /// </summary>
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] IIndexedDbFactory DbFactory { get; set; }
        /// <summary>
        /// The render code calls SetMenuType on this shared state every time it builds the tree,
        /// not only on first render.
        /// </summary>
        [Inject] MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// Null until initialization assigns it. After that it holds either "Desktop" or the isHttp
        /// result.
        /// </summary>
        public string? IsDevice { get; set; }
        public bool IsMobile { get; set; } = false;
        /// <summary>
        /// Set to "" for the app host and "_blank" for all other hosts. "_blank" is the HTML target
        /// that opens a new browsing context.
        /// </summary>
        public string? checkDevice { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Decides only whether isHttp is asked. The value is replaced a few lines later by the
            // comparison on IsDevice.
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            // On desktop the second interop call is skipped and the literal "Desktop" is used. On
            // a device, the ToLower below requires isHttp to return a non-null string.
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // Traces: isDevice true with isHttp "app" or "App" gives IsMobile true and checkDevice
            // ""; isDevice true with any other string gives IsMobile false and "_blank"; isDevice
            // false gives "Desktop", IsMobile false and "_blank".
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }

            // Uses the recomputed IsMobile, so checkDevice agrees with the host string rather than
            // with the first isDevice answer.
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
        /// Builds the UI by hand with RenderTreeBuilder. Sequence numbers are fixed literals in
        /// rising source order so Blazor's diffing can match frames between renders. Any inserted
        /// call needs its own new literal.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Called on every render, and whatever SetMenuType returns is added as content at
            // sequence 0.
            builder.AddContent(0, MenuTypeState.SetMenuType(MenuType.None));
            // Whitespace-only markup. It only adds text nodes before the wrapper div.
            builder.AddMarkupContent(1, "\r\n\r\n\r\n");
            // The wrapper div holds both the Header and the page markup, and its class supplies
            // the bottom margin. It must be closed by the CloseElement at the end, after the
            // Header component is closed.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", " mar-bot-80");
            // Blazor assigns Header's parameters by name, so each name must match one of its
            // parameter properties.
            builder.OpenComponent<Header>(4);
            builder.AddComponentParameter(5, "DbService", DbService);
            builder.AddComponentParameter(6, "DbFactory", DbFactory);
            // The title is a constant passed on every render. Header receives the same value each
            // time.
            builder.AddComponentParameter(7, "Title", "Recommendations for grading of AS severity");
            // This page's fixed integer for Header; each sibling page passes its own literal.
            builder.AddComponentParameter(8, "FormulaMainListId", 20);
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\r\n\r\n    ");
            // The markup frame is the same constant string on every render, so it never changes
            // the DOM after the first render.
            builder.AddMarkupContent(10, PageMarkup);
            // Closes the wrapper div opened at sequence 2. Removing it would leave the element
            // stack unbalanced.
            builder.CloseElement();
        }

    }
}
