/*
 * Renders a static reference page at /prosthetic-tr-tvr. It shows a Header, then six prosthetic
 * tricuspid regurgitation criteria, then footnotes and a reference block. Each criterion is laid
 * out as a one-cell title table followed by a body table whose columns read Mild, Moderate and
 * Severe. No value is computed or read from input, and every entry is fixed text inside
 * ContentMarkup. As on the /prosthetic-tvd page, initialization runs two JS interop probes that
 * set IsMobile and IsDevice. Each render asks MenuTypeState for MenuType.None before building a
 * div that wraps Header and the markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using SharedPages.Interface;
using SharedPages.Pages;
using SharedPages.Shared;
using SharedPages.Data.Constants;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
    /// <summary>
    /// Grades prosthetic tricuspid regurgitation as mild, moderate or severe. It uses the same
    /// Header, menu and device-probe pattern as ProstheticTricuspidValveDysfunction.
    /// </summary>
    [Route("/prosthetic-tr-tvr")]
    public class ProstheticTricuspidValveRegurgitation: ComponentBase
    {
        /// <summary>
        /// AddMarkupContent inserts this raw HTML without encoding. Each of the six criteria is two
        /// tables: a header-only table with the criterion name, then a body table whose first row
        /// names Mild, Moderate and Severe and whose second row holds the matching entries in that
        /// column order. Less-than signs are written as &amp;#60; so the browser does not read them
        /// as tags, while a bare &gt; is left as text. The * on the VC width heading and the †
        /// after Normal point to the footnote div that follows the tables.
        /// </summary>
        private const string ContentMarkup = "<div class=\"page-content-container\"><div class=\"container main-container-scroll input-row p-0\"><div class=\"mar-bot-80 row m-0\"><div class=\"font-weight-bold mb-3 pl-3\">\r\n                    Echocardiographic and Doppler parameters used in grading severity of prosthetic tricuspid valve regurgitation\r\n                </div>\r\n\r\n                <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Valve structure</td></tr></thead></table>\r\n\r\n                <table class=\"table\"><tbody><tr class=\"new-table-even-row table-font-color inner-heading row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n                                Moderate\r\n                            </td>\r\n                            <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n                        <tr class=\"table-font-color  table-odd-row table-row row p-0 m-0 table-last-row-border\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Usually normal</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border table-content-center\">Abnormal or valve dehiscence</td>\r\n                            <td class=\"align-middle text-center col-4 table-content-center\">Abnormal or valve dehiscence</td></tr></tbody></table>\r\n                <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Jet area by color Doppler, central jets only (cm<sup>2</sup>)</td></tr></thead></table>\r\n\r\n                <table class=\"table\"><tbody><tr class=\"new-table-even-row table-font-color inner-heading row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n                                Moderate\r\n                            </td>\r\n                            <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n                        <tr class=\"table-font-color  table-odd-row table-row row p-0 m-0 table-last-row-border\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\"> &#60;5</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border table-content-center\">5-10</td>\r\n                            <td class=\"align-middle text-center col-4 table-content-center\">>10</td></tr></tbody></table>\r\n\r\n                <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">VC width (cm)*</td></tr></thead></table>\r\n                <table class=\"table\"><tbody><tr class=\"new-table-even-row table-font-color inner-heading row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n                                Moderate\r\n                            </td>\r\n                            <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n                        <tr class=\"table-font-color  table-odd-row table-row row p-0 m-0 table-last-row-border\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\"> Not defined</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border table-content-center\">Not defined, but &#60;0.7</td>\r\n                            <td class=\"align-middle text-center col-4 table-content-center\">>0.7</td></tr></tbody></table>\r\n\r\n                <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Jet density and contour by CW Doppler</td></tr></thead></table>\r\n                <table class=\"table\"><tbody><tr class=\"new-table-even-row table-font-color inner-heading row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n                                Moderate\r\n                            </td>\r\n                            <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n                        <tr class=\"table-font-color  table-odd-row table-row row p-0 m-0 table-last-row-border\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Incomplete or faint, parabolic</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border table-content-center\">Dense, variable contour</td>\r\n                            <td class=\"align-middle text-center col-4 table-content-center\">Dense with early peaking</td></tr></tbody></table>\r\n\r\n                <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Doppler systolic hepatic flow</td></tr></thead></table>\r\n                <table class=\"table\"><tbody><tr class=\"new-table-even-row table-font-color inner-heading row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n                                Moderate\r\n                            </td>\r\n                            <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n                        <tr class=\"table-font-color  table-odd-row table-row row p-0 m-0 table-last-row-border\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Normal or blunted</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border table-content-center\">Blunted</td>\r\n                            <td class=\"align-middle text-center col-4 table-content-center\">Holosystolic reversal</td></tr></tbody></table>\r\n\r\n                <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 text-center align-middle \">Right atrium, right ventricle, IVC</td></tr></thead></table>\r\n                <table class=\"table\"><tbody><tr class=\"new-table-even-row table-font-color inner-heading row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Mild</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n                                Moderate\r\n                            </td>\r\n                            <td class=\"align-middle text-center col-4\">Severe</td></tr>\r\n                        <tr class=\"table-font-color  table-odd-row table-row row p-0 m-0 table-last-row-border\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Normal†</td>\r\n                            <td class=\"align-middle text-center col-4 parmanent-right-table-border table-content-center\">Dilated</td>\r\n                            <td class=\"align-middle text-center col-4 table-content-center\">Markedly dilated</td></tr></tbody></table>\r\n                <div class=\"pl-3 mb-5\">\r\n                    IVC, Inferior vena cava; VC, vena contracta. Adapted from Zoghbi et al.<sup>16</sup><br> *For a valvular TR jet, extrapolated from native TR; unknown cutoffs for paravalvular TR.<br> †If no other reason for dilatation.\r\n                </div>\r\n               <div class=\"col-11 col-md-12 mx-auto p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n                        GUIDELINE REFERENCE:\r\n                    </div>\r\n                    <div>\r\n                        Zoghbi WA, Chambers JB, Dumesnil JG et al. Recommendations for evaluation of prosthetic valves with echocardiography and doppler ultrasound: a report From the American Society of Echocardiography's Guidelines and Standards Committee and the Task Force on Prosthetic Valves, developed in conjunction with the American College of Cardiology Cardiovascular Imaging Committee, Cardiac Imaging Committee of the American Heart Association, the European Association of Echocardiography, a registered branch of the European Society of Cardiology, the Japanese Society of Echocardiography and the Canadian Society of Echocardiography, endorsed by the American College of Cardiology Foundation, American Heart Association, European Association of Echocardiography, a registered branch of the European Society of Cardiology, the Japanese Society of Echocardiography, and Canadian Society of Echocardiography. J Am Soc Echocardiogr 2009;22:975-1014; quiz 1082-4.\r\n                        <a href=\"https://www.elletec.org/wp-content/uploads/2014/05/2009_Evaluation-of-Prosthetic-Valves.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2014/05/2009_Evaluation-of-Prosthetic-Valves.pdf </u></a></div></div></div></div></div>";

        [Inject]
        IHelperClass helperClass { get; set; }

        /// <summary>
        /// Written as Data.Interface.IService because this file has no using for
        /// SharedPages.Data.Interface, and it is only forwarded to Header.
        /// </summary>
        [Inject]
        private Data.Interface.IService DbService { get; set; }

        /// <summary>
        /// FindResponsiveness sets the final value, which is true only when both the isDevice probe
        /// and an "app" reply from isHttp agree.
        /// </summary>
        public bool IsMobile { get; set; }

        /// <summary>
        /// Holds either the isHttp reply or "Desktop", and stays null until FindResponsiveness
        /// assigns it, which matters to any code that reads it during the first render.
        /// </summary>
        public string IsDevice { get; set; }

        /// <summary>
        /// Filled by injection before OnInitializedAsync runs, so FindResponsiveness can use it
        /// directly.
        /// </summary>
        [Inject]
        public IJSRuntime? JSRuntime { get; set; }

        /// <summary>
        /// Forwarded unchanged to Header as its DbFactory parameter.
        /// </summary>
        [Inject]
        private IndexedDB.Blazor.IIndexedDbFactory DbFactory { get; set; }

        /// <summary>
        /// Shared with other components through injection, and this page only calls it at the start
        /// of each render to request MenuType.None.
        /// </summary>
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }

        /// <summary>
        /// The interop calls inside make this task incomplete at first, so Blazor renders the page
        /// once before they return and again after. The table markup is the same in both renders.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }

        /// <summary>
        /// Works as a two-stage probe. Example: isDevice returns true and isHttp returns "APP", so
        /// IsDevice becomes "APP", ToLower gives "app", and IsMobile is true. If isDevice returns
        /// false, isHttp is never called, IsDevice is "Desktop" and IsMobile ends false.
        /// </summary>
        public async Task FindResponsiveness()
        {
            // The named JavaScript function has to exist on the page, and a missing or failing
            // function raises JSException here, which propagates out of initialization.
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // The intermediate IsMobile value only chooses whether to ask isHttp, and it is
            // recomputed from IsDevice in the branch below.
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            // Compares a lower-cased copy, so the stored IsDevice keeps its original casing while
            // the test ignores it.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }

        /// <summary>
        /// Builds the page directly with RenderTreeBuilder. Each frame's sequence number is a
        /// literal that must stay constant and ascend in code order, because Blazor's diff matches
        /// frames across renders by these numbers. Reusing or reordering them can make it replace
        /// content it would otherwise keep.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType is invoked on every render, not only the first, so the menu state is set
            // to MenuType.None again whenever this page re-renders. Its return value becomes the
            // content at sequence 0.
            builder.AddContent(0, MenuTypeState.SetMenuType(MenuType.None));
            // A whitespace-only markup frame that sits between the menu content and the wrapper
            // div.
            builder.AddMarkupContent(1, "\r\n\r\n");
            // This wrapper div encloses Header and the content markup until the CloseElement at
            // the end.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", " mar-bot-80");

            // Header receives its parameters by name through AddAttribute, so each name here has
            // to equal a parameter on Header. The two injected services are passed through, and
            // Title is a literal string for this page.
            builder.OpenComponent<Header>(4);
            builder.AddAttribute(5, "DbService", DbService);
            builder.AddAttribute(6, "DbFactory", DbFactory);
            builder.AddAttribute(7, "Title", "Prosthetic tricuspid valve regurgitation");
            // 59 is this page's Header id. It must differ from the 56 used by the stenosis page.
            builder.AddAttribute(8, "FormulaMainListId", 59);
            builder.CloseComponent();

            // Whitespace between the Header frame and the tables.
            builder.AddMarkupContent(9, "\r\n\r\n    ");
            // The whole criteria block is one markup frame, so Blazor treats it as a single unit
            // and edits inside ContentMarkup never require renumbering.
            builder.AddMarkupContent(10, ContentMarkup);
            // Closes the div opened at sequence 2, after Header and the markup, which makes both
            // of them its children.
            builder.CloseElement();
        }
    }
}
