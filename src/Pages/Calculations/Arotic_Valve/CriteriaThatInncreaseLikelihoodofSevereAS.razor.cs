/*
 * Renders a static reference page listing criteria that make severe aortic stenosis more likely
 * when the gradient is low and ejection fraction is preserved, under the shared Header component.
 * On initialization the component calls two JavaScript functions and derives IsMobile and
 * checkDevice from their answers. Each render passes MenuType.None to the injected MenuTypeState
 * and adds the result as content. It then builds a div holding the Header and the fixed HTML block
 * in PageMarkup. The render code reads none of the device values, so the page content is the same
 * on every host.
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
    /// The route template has no parameters, so the page takes no input from the URL; everything it
    /// shows comes from the constant markup and the Header parameters below.
    /// </summary>
    [Route("/aortic-criteria-severe-as")]
    public class CriteriaThatIncreaseLikelihoodofSevereAS : ComponentBase
    {
        /// <summary>
        /// One constant string that AddMarkupContent inserts as raw HTML. It is not encoded, so it
        /// must stay well-formed. Literal less-than signs are written as the &amp;#60; entity so
        /// the browser does not read them as the start of a tag. Rows alternate between even-row
        /// and odd-row classes, and the last row of each table carries a last-row border class, so
        /// adding or removing a row means shifting those classes by hand.
        /// </summary>
        private const string PageMarkup =
            "<div class=\"page-content-container\"><div class=\"container input-row p-0\"><div class=\"col-12 font-weight-bold mb-3\">\r\n" +
            "                Criteria that increase the likelihood of severe AS in patients with AVA &#60;1.0 cm<sup>2</sup> and mean gradient &#60;40 mmHg in the presence of preserved EF\r\n" +
            "            </div>\r\n" +
            "\r\n" +
            "            <table class=\"table\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12  align-middle \">(1) Clinical criteria:</td></tr></thead>\r\n" +
            "                <tbody><tr class=\"table-even-row table-font-color inner-heading\"><td class=\"align-middle text-center \">Physical examination consistent with severe aortic stenosis</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row\"><td class=\"align-middle text-center\">\r\n" +
            "                            Typical symptoms without other explanation\r\n" +
            "                        </td></tr>\r\n" +
            "                    <tr class=\"table-even-row table-font-color table-last-row-border inner-heading\"><td class=\"align-middle text-center col-4\">Elderly patient (>70 years)</td></tr></tbody></table>\r\n" +
            "            <table class=\"table\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12 align-middle \">(2) Qualitative imaging data:</td></tr></thead>\r\n" +
            "                <tbody><tr class=\"table-even-row table-font-color inner-heading\"><td class=\"align-middle text-center \">LVH (additional history of hypertension to be considered)</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row table-last-row-border\"><td class=\"align-middle text-center\">\r\n" +
            "                            Reduced LV longitudinal function without other explanation\r\n" +
            "                        </td></tr></tbody></table>\r\n" +
            "            <table class=\"table mb-0\"><thead><tr class=\"table-header-row table-row mt-3 pt-3 pb-3 table-heading-row\"><td class=\" col-12  align-middle \">(3) Quantitative imaging data:</td></tr></thead>\r\n" +
            "                <tbody><tr class=\"table-even-row table-font-color inner-heading\"><td class=\"align-middle text-center \">Mean gradient 30–40 mmHg*</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row\"><td class=\"align-middle text-center\">\r\n" +
            "                            AVA ≤0.8 cm<sup>2</sup></td></tr>\r\n" +
            "                    <tr class=\"table-even-row table-font-color inner-heading\"><td class=\"align-middle text-center col-4\">Low flow (SVi &#60;35 mL /m<sup>2</sup>) confirmed by other techniques than standard</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row\"><td class=\"align-middle text-center\">\r\n" +
            "                            Doppler technique (LVOT measurement by 3D TEE or MSCT; CMR, invasive data)\r\n" +
            "                        </td></tr></tbody></table>\r\n" +
            "            <table class=\"table mb-0\"><thead><tr class=\"table-row mt-3 pt-3 pb-3 updated-subheading-row\"><td class=\" col-12 text-center align-middle \"><b>Calcium score by MSCT<sup>†</sup></b></td></tr></thead></table>\r\n" +
            "            <table class=\"table \"><tbody><tr class=\"table-even-row table-font-color inner-heading row p-0 m-0\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Severe AS likely:</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            Men: ≥2000\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">Women: ≥1200</td></tr>\r\n" +
            "                    <tr class=\"table-font-color  table-odd-row table-row row p-0 m-0\"><td class=\"align-middle text-center col-4 parmanent-right-table-border\">Severe AS very likely:</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">Men: ≥3000</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">\r\n" +
            "                            Women: ≥1600\r\n" +
            "                        </td></tr>\r\n" +
            "                    <tr class=\"table-even-row table-font-color inner-heading table-last-row-border row p-0 m-0\"><td class=\" align-middle text-center col-4 parmanent-right-table-border\">Severe AS unlikely:</td>\r\n" +
            "                        <td class=\"align-middle text-center col-4 parmanent-right-table-border\">\r\n" +
            "                            Men: &#60;1600\r\n" +
            "                        </td>\r\n" +
            "                        <td class=\"align-middle text-center col-4\">Women: &#60;800</td></tr></tbody></table>\r\n" +
            "            <div class=\" pl-3\"><i>AS</i>, Aortic stenosis; <i>AVA</i>, aortic valve area; <i>CMR</i>, cardiac magnetic resonance imaging; <i>EF</i>, ejection fraction; <i>LVOT</i>, left vetircular outflow tract; <i>MSCT</i>, multislice comptuted tomography; <i>SVi</i>, stroke volume index; <i>TEE</i>, transesophageal echocardiography.<br><br> *Haemodynamics measured when the patient is normotensive.<br><br> †Values are given in arbitrary units using Agatston method for quantification of valve calcification.\r\n" +
            "            </div>\r\n" +
            "            <div class=\"col-11 col-md-12 mx-auto p-0 citations-top-border mt-3 mar-bot-70\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n" +
            "                    GUIDELINE REFERENCE:\r\n" +
            "                </div>\r\n" +
            "                <div>\r\n" +
            "                    Baumgartner H, Hung J, Bermejo J et al. Recommendations on the Echocardiographic Assessment of Aortic Valve Stenosis: A Focused Update from the European Association of Cardiovascular Imaging and the American Society of Echocardiography. J Am Soc Echocardiogr 2017;30:372-392.\r\n" +
            "                    <a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf</u></a></div></div></div></div>";

        /// <summary>
        /// The framework assigns injected properties before OnInitializedAsync runs. DbService and
        /// DbFactory are only forwarded to Header in the render code.
        /// </summary>
        [Inject] IService DbService { get; set; }
        [Inject] IHelperClass _helperClass { get; set; }
        /// <summary>
        /// OnInitializedAsync uses only this service. Both of its calls need the named functions to
        /// exist on the page's JavaScript side, or the awaited call fails.
        /// </summary>
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] IIndexedDbFactory DbFactory { get; set; }
        [Inject] MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// Holds "Desktop" when isDevice reports false, otherwise the string returned by isHttp. It
        /// is null until OnInitializedAsync reaches that assignment.
        /// </summary>
        public string? IsDevice { get; set; }
        public bool IsMobile { get; set; } = false;
        /// <summary>
        /// Ends up "" when the host string is "app" in any letter case, and "_blank" otherwise.
        /// "_blank" is the HTML link target that opens a new browsing context.
        /// </summary>
        public string? checkDevice { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // This first answer only decides whether isHttp is consulted. IsMobile is recomputed
            // from the resulting string just below, so this value never survives on its own.
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            // The conditional skips the second interop round trip on desktop. The check below
            // calls ToLower directly on the result, so isHttp is expected to return a non-null
            // string.
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // ToLower makes the match case-insensitive. Traces: isDevice true and isHttp "App"
            // gives IsMobile true; isDevice true and any other string gives IsMobile false;
            // isDevice false gives "Desktop" and IsMobile false.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }

            // checkDevice follows the final IsMobile rather than the first JavaScript answer. A
            // mobile browser whose host string is not "app" therefore gets "_blank" like a desktop
            // one.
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
        /// Builds the UI directly through RenderTreeBuilder. Each sequence number is a fixed
        /// literal that rises in source order, which Blazor's diffing uses to match frames between
        /// renders. New calls need their own literal, not numbers computed at runtime.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType(MenuType.None) is called on every render, not just once, and its return value is
            // rendered as content.
            builder.AddContent(0, MenuTypeState.SetMenuType(MenuType.None));
            // Whitespace-only markup. It only adds text nodes between the menu content and the
            // wrapper div.
            builder.AddMarkupContent(1, "\r\n\r\n\r\n");
            // The wrapper div carries the bottom margin class and is closed by the final
            // CloseElement. Every OpenElement and OpenComponent must be closed in reverse order of
            // opening.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", " mar-bot-130");
            // Blazor sets Header's parameters by name, so each name passed here must match a
            // parameter property on Header, or setting parameters fails.
            builder.OpenComponent<Header>(4);
            builder.AddComponentParameter(5, "DbService", DbService);
            builder.AddComponentParameter(6, "DbFactory", DbFactory);
            builder.AddComponentParameter(7, "Title", "Criteria that increase the likelihood of severe AS with low gradient in the presence of preserved EF");
            // A fixed integer that this page hands to Header; each page in this folder passes its
            // own literal.
            builder.AddComponentParameter(8, "FormulaMainListId", 22);
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\r\n\r\n    ");
            // PageMarkup is a constant, so this markup frame is identical on every render and
            // never causes a DOM update by itself.
            builder.AddMarkupContent(10, PageMarkup);
            // Closes the wrapper div, after the Header component and the markup block have both
            // been added inside it.
            builder.CloseElement();
        }

    }
}
