/*
 * Renders a static reference page at /prosthetic-tvd. It shows a Header component, then five HTML
 * tables that list Doppler cut-off values side by side for bioprosthetic and mechanical valves,
 * then a footnote and a reference block. During initialization, two JS interop calls set IsMobile
 * and IsDevice. Each render first asks the shared MenuTypeState for MenuType.None. It then opens a
 * div, passes the injected data service and factory to Header with a title and a list id, and
 * appends ContentMarkup unchanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Pages;
using SharedPages.Shared;
using SharedPages.Data.Constants;

namespace SharedPages.Pages.Calculations.ProstheticValve
{
    /// <summary>
    /// The router shows this component for the path /prosthetic-tvd, so another component declaring
    /// the same route would make routing ambiguous.
    /// </summary>
    [Route("/prosthetic-tvd")]
    public class ProstheticTricuspidValveDysfunction: ComponentBase
    {
        /// <summary>
        /// This is inserted as raw, unencoded HTML, so a less-than sign has to be written as
        /// &amp;lt; and the sup and sub tags take effect. Each of the five tables has a title row,
        /// a Bioprosthetic/Mechanical label row and one value row in the same column order. To
        /// change a value, edit the matching cell of that last row.
        /// </summary>
        private const string ContentMarkup = "<div class=\"page-content-container\"><div class=\"container main-container-scroll input-row p-0\"><div class=\"mar-bot-80\"><table class=\"table\"><thead><tr class=\"table-header-row table-row mt-3 table-heading-row row m-0 p-0\"><td class=\" col-12 text-center align-middle \">Peak E velocity, m/sec</td></tr></thead>\r\n                    <tbody><tr class=\"table-even-row table-font-color inner-heading row m-0 p-0\"><td class=\"align-middle col-6 text-center parmanent-right-table-border\">Bioprosthetic</td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                Mechanical\r\n                            </td></tr>\r\n                        <tr class=\"table-font-color table-last-row-border table-odd-row table-row row m-0 p-0\"><td class=\" align-middle col-6 text-center  parmanent-right-table-border\">\r\n                                ≥2.1\r\n                            </td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                ≥1.9\r\n                            </td></tr></tbody></table>\r\n                <table class=\"table\"><thead><tr class=\"table-header-row table-row mt-3 table-heading-row row m-0 p-0\"><td class=\" col-12 text-center align-middle \">Mean gradient, mm Hg</td></tr></thead>\r\n                    <tbody><tr class=\"table-even-row table-font-color inner-heading row m-0 p-0\"><td class=\"align-middle col-6 text-center parmanent-right-table-border\">Bioprosthetic</td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                Mechanical\r\n                            </td></tr>\r\n                        <tr class=\"table-font-color  table-odd-row table-last-row-border table-last-row-bordertable-row row m-0 p-0\"><td class=\" align-middle col-6 text-center  parmanent-right-table-border\">\r\n                                ≥9\r\n                            </td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                ≥6\r\n                            </td></tr></tbody></table>\r\n                <table class=\"table\"><thead><tr class=\"table-header-row table-row mt-3 table-heading-row row m-0 p-0\"><td class=\" col-12 text-center align-middle \">PHT, msec</td></tr></thead>\r\n                    <tbody><tr class=\"table-even-row table-font-color inner-heading row m-0 p-0\"><td class=\"align-middle col-6 text-center parmanent-right-table-border\">Bioprosthetic</td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                Mechanical\r\n                            </td></tr>\r\n                        <tr class=\"table-font-color table-last-row-border table-odd-row table-row row m-0 p-0\"><td class=\" align-middle col-6 text-center  parmanent-right-table-border\">\r\n                                ≥200\r\n                            </td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                ≥130\r\n                            </td></tr></tbody></table>\r\n                <table class=\"table\"><thead><tr class=\"table-header-row table-row mt-3 table-heading-row row m-0 p-0\"><td class=\" col-12 text-center align-middle \">EOA, cm<sup>2</sup></td></tr></thead>\r\n                    <tbody><tr class=\"table-even-row table-font-color inner-heading row m-0 p-0\"><td class=\"align-middle col-6 text-center parmanent-right-table-border\">Bioprosthetic</td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                Mechanical\r\n                            </td></tr>\r\n                        <tr class=\"table-font-color table-last-row-border table-odd-row table-row row m-0 p-0\"><td class=\" align-middle col-6 text-center  parmanent-right-table-border\">\r\n                                &lt;1.5\r\n                            </td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                &lt;2.0\r\n                            </td></tr></tbody></table>\r\n                <table class=\"table\"><thead><tr class=\"table-header-row table-row mt-3 table-heading-row row m-0 p-0\"><td class=\" col-12 text-center align-middle \">DVI (VTI<sub>PrTV</sub>/VTI<sub>LVOT</sub>)<sup>*</sup></td></tr></thead>\r\n                    <tbody><tr class=\"table-even-row table-font-color inner-heading row m-0 p-0\"><td class=\"align-middle col-6 text-center parmanent-right-table-border\">Bioprosthetic</td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                Mechanical\r\n                            </td></tr>\r\n                        <tr class=\"table-font-color table-last-row-border table-odd-row table-row row m-0 p-0\"><td class=\" align-middle col-6 text-center  parmanent-right-table-border\">\r\n                                ≥3.3\r\n                            </td>\r\n                            <td class=\"align-middle col-6 text-center \">\r\n                                ≥2.1\r\n                            </td></tr></tbody></table>\r\n                <div class=\"mb-5 pl-3 mt-3\"><i>VTI</i><sub>PrTV</sub>, VTI through the prosthetic TV.<br>*Assessed in the absence of AR or TR. Upper limits of normal DVI vary by valve size and type.\r\n                </div>\r\n                <div class=\"col-12 p-2 mt-3  citations-top-border mb-4\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n                        GUIDELINE REFERENCE:\r\n                    </div>\r\n                    <div>\r\n                        Zoghbi WA, Jone PN, Chamsi-Pasha MA, Chen T, Collins KA, Desai MY, Grayburn P, Groves DW, Hahn RT, Little SH, Kruse E, Sanborn D, Shah SB, Sugeng L, Swaminathan M, Thaden J, Thavendiranathan P, Tsang W, Weir-McCall JR, Gill E. Guidelines for the Evaluation of Prosthetic Valve Function With Cardiovascular Imaging: A Report From the American Society of Echocardiography Developed in Collaboration With the Society for Cardiovascular Magnetic Resonance and the Society of Cardiovascular Computed Tomography. J Am Soc Echocardiogr. 2024 Jan;37(1):2-63                        \r\n                        <a href=\"https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf</u></a></div></div></div></div></div>";

        /// <summary>
        /// After FindResponsiveness this is true only when the isDevice probe returned true and
        /// IsDevice then equals "app" ignoring case, and false in every other case.
        /// </summary>
        public bool IsMobile { get; set; }

        /// <summary>
        /// Holds the isHttp reply on the mobile branch, otherwise "Desktop", and is null until
        /// FindResponsiveness assigns it.
        /// </summary>
        public string IsDevice { get; set; }

        [Inject]
        public IJSRuntime? JSRuntime { get; set; }

        [Inject]
        private IService DbService { get; set; }

        [Inject]
        private IndexedDB.Blazor.IIndexedDbFactory DbFactory { get; set; }

        /// <summary>
        /// Shared menu state, on which BuildRenderTree calls SetMenuType(MenuType.None) at every
        /// render, not just the first.
        /// </summary>
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }

        /// <summary>
        /// Because the interop call yields, Blazor renders once before FindResponsiveness finishes
        /// and again after it, so the first render sees IsMobile false and IsDevice null.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await FindResponsiveness();
        }

        /// <summary>
        /// Example traces: isDevice false gives IsDevice "Desktop" and IsMobile false, and isHttp
        /// is never called. isDevice true with isHttp "App" gives IsMobile true, and isDevice true
        /// with "web" gives IsMobile false. The method is public and can be rerun to refresh both
        /// values.
        /// </summary>
        public async Task FindResponsiveness()
        {
            // Needs a JavaScript function named isDevice on the page, and if it is missing or
            // throws, InvokeAsync raises JSException and initialization fails.
            IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");
            // IsMobile here only decides whether isHttp is called, and the branch below overwrites
            // it.
            IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            // Lower-casing makes "APP", "App" and "app" equal, while "Desktop" from the false
            // branch always falls to the else.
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
        /// The literal sequence numbers 0 to 10 let Blazor's diff match frames between renders.
        /// They must stay unique and ascending in code order, so new frames get new numbers instead
        /// of shifting the old ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Called for its side effect on each render, before any other frame, and its return
            // value is emitted as content at sequence 0.
            builder.AddContent(0, MenuTypeState.SetMenuType(MenuType.None));
            builder.AddMarkupContent(1, "\r\n\r\n");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", " mar-bot-80");

            // Parameters are set by name, so each AddAttribute name has to match a parameter on
            // Header, and the injected DbService and DbFactory are only passed through here.
            builder.OpenComponent<Header>(4);
            builder.AddAttribute(5, "DbService", DbService);
            builder.AddAttribute(6, "DbFactory", DbFactory);
            builder.AddAttribute(7, "Title", "Doppler parameters suggestive of prosthetic TV stenosis");
            // Passed as an int literal, and the regurgitation page passes 59 in this slot.
            builder.AddAttribute(8, "FormulaMainListId", 56);
            builder.CloseComponent();

            builder.AddMarkupContent(9, "\r\n\r\n    ");
            // All five tables form one markup frame, so editing ContentMarkup needs no change to
            // the sequence numbers.
            builder.AddMarkupContent(10, ContentMarkup);
            // Closes the div from sequence 2, which makes Header and the markup its children.
            builder.CloseElement();
        }
    }
}
