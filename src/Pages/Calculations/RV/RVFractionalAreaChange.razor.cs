/*
 * Computes right-ventricular fractional area change (FAC) from an end-diastolic area (EDA) and an
 * end-systolic area (ESA), and builds its page by hand with a RenderTreeBuilder instead of Razor
 * markup. Each edit to either input stores the value in the form model and calls
 * RVFractionCalculation, which sets the out-of-range warning flags and writes the percentage and
 * its label back into the model. The next render then shows the warnings and the result row from
 * that model. A reset raised through ResetFormService replaces the model and clears the flags.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using SharedPages.Data.Interface;
using SharedPages.Enums;
using SharedPages.Interface;
using System.Net.Http.Json;
using SharedPages.Models.RV;
using SharedPages.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SharedPages.Pages.Calculations.RV
{
    [Route("/rv-fac")]
    public class RVFractionalAreaChange : ComponentBase
    {
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }
        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        [Inject] private IService db { get; set; }
        [Inject] private IHelperClass helperClass { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// Holds both the inputs (EDA, ESA) and the outputs (FCA, FCARange). Reset replaces the
        /// whole instance, so the EditForm is handed a new Model on the next render.
        /// </summary>
        private RVFractionalAreaChangeModal form = new RVFractionalAreaChangeModal();
        private UserDetails UserDetail { get; set; } = new UserDetails();
        public string IsDevice { get; set; }
        /// <summary>
        /// When true, the warning under the EDA input is shown. It is set only for a non-null value
        /// outside 1 to 500. ESAInput works the same way for ESA.
        /// </summary>
        public bool EDAInput { get; set; }
        public bool ESAInput { get; set; }
        public bool IsMobile { get; set; } = false;


        protected override async Task OnInitializedAsync()
        {
            // Raising ResetRequested anywhere now calls ResetForm on this instance.
            ResetFormService.ResetRequested += ResetForm;

            //Responsiveness
            await FindResponsiveness();
        }

        protected override void OnAfterRender(bool isFirstRender)
        {
            // Runs after every render, not only the first, because isFirstRender is ignored. The
            // JS call is not awaited.
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }

        public async Task FindResponsiveness()
        {
            // Only a device that reports true to the isDevice call is asked isHttp. Any other
            // device is labelled "Desktop".
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");

            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            // The comparison ignores case. IsMobile ends true only when isHttp answers "app", so a
            // device whose isHttp answer is anything else is treated as not mobile.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }

        private void ResetForm()
        {
            // ResetAllValues is not awaited, but it contains no await, so it finishes before this
            // method returns and calls StateHasChanged again itself.
            StateHasChanged();
            ResetAllValues();
        }

        protected async Task RVFractionCalculation()
        {
            // && binds tighter than ||, so this reads (1 ≤ EDA ≤ 500) or EDA is null. An empty
            // field clears the warning. A value such as 0.5 or 600 sets it.
            if (form.EDA >= 1 && form.EDA <= 500 || (form.EDA == null))
            {
                EDAInput = false;
            }
            else
            {
                if (form.EDA != null)
                {
                    EDAInput = true;
                }
            }

            if (form.ESA >= 1 && form.ESA <= 500 || (form.ESA == null))
            {
                ESAInput = false;
            }
            else
            {
                if (form.ESA != null)
                {
                    ESAInput = true;
                }
            }

            // A lifted comparison against null is false, so the result needs both areas present
            // and above zero. The warning checks above do not block it, so EDA = 600 still
            // produces a result.
            if (form.ESA > 0 && form.EDA > 0)
            {
                // Example: EDA 20, ESA 12 gives 8 / 20 = 0.4, so FAC is 40 and labelled "normal".
                // With ESA 14 the value is 6 / 20 × 100 = 30, which is below 35 and gives "RV
                // systolic dysfunction". If ESA is larger than EDA the result is negative and also
                // falls in the dysfunction band.
                double? SV = (form.EDA - form.ESA);
                double? FCA = SV / form.EDA;
                form.FCA = FCA * 100;
                // The cast cannot fail because both areas are non-null here. A midpoint rounds up,
                // so 34.5 becomes 35 and is labelled "normal".
                form.FCA = Math.Round((double)form.FCA, 0, MidpointRounding.AwayFromZero);
                if (form.FCA < 35)
                {
                    form.FCARange = "RV systolic dysfunction";
                }
                else
                {
                    form.FCARange = "normal";
                }
            }
            else
            {
                // A missing or non-positive area clears any earlier result, so the result row
                // shows nothing.
                form.FCA = null;
                form.FCARange = "";
            }
        }

        /// <summary>
        /// Marked async but contains no await, so it runs synchronously. Both input fields return
        /// to whatever defaults RVFractionalAreaChangeModal gives.
        /// </summary>
        public async Task ResetAllValues()
        {
            EDAInput = false;
            ESAInput = false;
            form = new RVFractionalAreaChangeModal();
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType is called on every render, and its return value is added as content at
            // this position.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "top-container  mar-bot-80");

            builder.OpenComponent<Header>(3);
            // Header receives the data services, the page title and a fixed formula list id.
            builder.AddComponentParameter(4, "DbService", db);
            builder.AddComponentParameter(5, "DbFactory", DbFactory);
            builder.AddComponentParameter(6, "Title", "RV fractional area change (FAC)");
            builder.AddComponentParameter(7, "FormulaMainListId", 53);
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "page-content-container");
            builder.OpenComponent<EditForm>(10);
            builder.AddComponentParameter(11, "Model", form);
            builder.AddComponentParameter(12, "id", "lv-mass-2d-method");
            // The lambda ignores the EditContext and returns BuildFormContent as the fragment. The
            // form content is therefore rebuilt from the fields on each render.
            builder.AddComponentParameter(13, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Sequence numbers restart at 0 because this method builds a separate fragment with
            // its own numbering.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();
            builder.OpenComponent<DataAnnotationsValidator>(2);
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container mb-5");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

            // EDA input
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row input-row");
            builder.AddMarkupContent(13, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">EDA (end-diastolic area)*</div>");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-9 col-md-10 col-lg-11 pl-0");
            builder.OpenComponent<CustomInput>(16);
            builder.AddComponentParameter(17, "AdditionalClasses", "");
            builder.AddComponentParameter(18, "Placeholder", "");
            // The calculation reads form.EDA, so its result reflects whatever value the
            // ValueChanged callback below has stored by the time OnValueInput fires.
            builder.AddComponentParameter(19, "OnValueInput", EventCallback.Factory.Create(this, new Func<Task>(RVFractionCalculation)));
            builder.AddComponentParameter(20, "Value", form.EDA);
            builder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => { form.EDA = value; }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(22, "<div class=\"col-3 col-md-2 col-lg-1 pl-0  info-icon-container lv-font-color\"><span class=\"align-unit\">cm<sup>2</sup></span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(23, "div");
            // Switches between the visible "wronginput" style and "hidden" based on the flag set
            // by RVFractionCalculation.
            builder.AddAttribute(24, "class", EDAInput ? "wronginput" : "hidden ");
            builder.AddContent(25, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();

            // ESA input
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "row input-row");
            builder.AddMarkupContent(28, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">ESA (end-systolic area)*</div>");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "col-9 col-md-10 col-lg-11 pl-0");
            builder.OpenComponent<CustomInput>(31);
            builder.AddComponentParameter(32, "AdditionalClasses", "");
            builder.AddComponentParameter(33, "Placeholder", "");
            // Same wiring as the EDA input: input triggers the shared calculation, and
            // ValueChanged stores the value into form.ESA.
            builder.AddComponentParameter(34, "OnValueInput", EventCallback.Factory.Create(this, new Func<Task>(RVFractionCalculation)));
            builder.AddComponentParameter(35, "Value", form.ESA);
            builder.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => { form.ESA = value; }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(37, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color icon-design\"><span class=\"align-unit\">cm<sup>2</sup></span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", ESAInput ? "wronginput" : "hidden ");
            builder.AddContent(40, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();

            // Result
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "col-12");
            builder.OpenComponent<ResultRow>(43);
            builder.AddComponentParameter(44, "Heading", "FAC(%)");
            // Convert.ToString of a null FCA yields an empty string, so the row shows no number
            // until both areas are valid.
            builder.AddComponentParameter(45, "Result", Convert.ToString(form.FCA));
            builder.AddComponentParameter(46, "ResultRange", form.FCARange);
            builder.AddComponentParameter(47, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();

            // Reference
            builder.AddMarkupContent(48, "<div class=\"col-12 p-0 citations-top-border mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>"
                + "<div>Lang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14 "
                + "<a href=\"https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf </u></a></div></div>");

            // Shows the FAC reference table image from the app's Images folder in a modal.
            builder.OpenComponent<ReferenceTableModal>(49);
            builder.AddComponentParameter(50, "ReferenceImageSource", "Images/ReferenceTables/RV/TableRVFAC.png");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
