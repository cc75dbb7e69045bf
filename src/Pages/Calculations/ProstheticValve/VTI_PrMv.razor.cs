/*
 * Renders a Blazor calculator page that divides the mitral valve VTI by the LVOT VTI and grades
 * the ratio. Each input is a CustomInput whose ValueChanged callback writes into the form model
 * and whose OnValueInput callback runs CalculateVTIPrMv. That method updates the ratio, its grade
 * text and two out-of-range flags, which the render tree reads on the next render. On
 * initialization the page subscribes to ResetFormService, and a reset replaces the model and
 * clears the flags. The markup is built by hand with RenderTreeBuilder, and the helpers each open
 * their own sequence region.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models;
using SharedPages.Models.Prosthetic_Valve;
using SharedPages.Shared;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.ProstheticValve;

[Route("/prosthetic-vti")]
public class VtiPrmv : ComponentBase
{
    /// <summary>
    /// Used as both the header title and the result row heading; the sub tags render the labels as
    /// subscripts.
    /// </summary>
    private const string ResultTitle = "VTI<sub>PrMv</sub>/VTI<sub>LVO</sub>";
    private const string OutOfRangeWarning = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

    [Inject] IIndexedDbFactory? DbFactory { get; set; }

    [Inject] IService? db { get; set; }
    [Inject] private IHelperClass? helperClass { get; set; }

    [Inject]
    public IJSRuntime? jsRuntime { get; set; }

    [Inject] MenuTypeState? MenuTypeState { get; set; }

    [Inject] public ResetFormService? ResetFormService { get; set; }





    /// <summary>
    /// Holds the two entered VTIs plus the computed ratio and grade. It is replaced wholesale on
    /// reset, so the EditForm receives a new model instance on the next render.
    /// </summary>
    private VtiPrmvModel form = new VtiPrmvModel();
    /// <summary>
    /// Set by CalculateVTIPrMv when a non-null LVOT VTI lies outside 5–250, and read by
    /// BuildRangeWarning to show or hide the warning under that input.
    /// </summary>
    public bool LvotVtiInput { get; set; } = false;
    public bool MitralValveinput { get; set; } = false;
    private UserDetails UserDetail { get; set; } = new UserDetails();
    int? GenderCode;
    public string IsDevice { get; set; }
    public bool IsMobile { get; set; } = false;
    /// <summary>
    /// Hooks ResetForm to the shared reset event before asking the JS side what kind of client is
    /// running.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        ResetFormService!.ResetRequested += ResetForm;
        await FindResponsiveness();
    }

    public async Task OpenLink(string s)
    {
        await jsRuntime!.InvokeAsync<object>("open", s, "_blank");
    }

    /// <summary>
    /// Calls the page's JS functions isDevice and isHttp. IsMobile ends up true only when isDevice
    /// returns true and isHttp returns "app" in any letter case. A non-device client gets IsDevice
    /// "Desktop" and so IsMobile false.
    /// </summary>
    public async Task FindResponsiveness()
    {
        IsMobile = await jsRuntime!.InvokeAsync<bool>("isDevice");
        IsDevice = IsMobile ? await jsRuntime!.InvokeAsync<string>("isHttp") : "Desktop";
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
    /// Runs when ResetFormService raises ResetRequested. ResetAllValues replaces the model and
    /// calls StateHasChanged itself, so the page re-renders with empty inputs.
    /// </summary>
    private void ResetForm()
    {
        StateHasChanged(); // If needed to refresh the UI after the reset

        ResetAllValues();
    }


    /// <summary>
    /// Recomputes everything from the current form values on each input event. An out-of-range
    /// value still produces a ratio; it only raises the warning flag beside it.
    /// </summary>
    protected async Task CalculateVTIPrMv()
    {
        // && binds tighter than ||, so this reads "in 5–250, or null". A null value makes both
        // comparisons false and leaves the flag cleared, so an empty field shows no warning. For
        // example, 3 or 300 sets the flag.
        if (form.LvotVti >= 5 && form.LvotVti <= 250 || form.LvotVti == null) { LvotVtiInput = false; } else { if (form.LvotVti != null) LvotVtiInput = true; }
        if (form.MVVti >= 5 && form.MVVti <= 250 || form.MVVti == null) { MitralValveinput = false; } else { if (form.MVVti != null) MitralValveinput = true; }
        // The ratio is computed only when both values are present and positive. A null or zero
        // LVOT VTI skips the division entirely.
        if (form.LvotVti > 0 && form.MVVti > 0)
        {

            form.VTIVTI = form.MVVti / form.LvotVti;
            // Rounds to one decimal with halves going up. For example, 27 / 12 = 2.25 becomes 2.3.
            form.VTIVTI = Math.Round(form.VTIVTI.Value, 1, MidpointRounding.AwayFromZero);

            // The grade is taken from the rounded ratio, so a raw 2.16 becomes 2.2 and is graded
            // "Possible Stenosis" rather than "Normal". Worked cases: 25 / 12 = 2.08 → 2.1 Normal;
            // 30 / 12 = 2.5 Possible Stenosis; 31 / 12 = 2.58 → 2.6 Significant.
            if (form.VTIVTI < 2.2)
                form.VtiVtiRange = "Normal";
            else if (form.VTIVTI >= 2.2 && form.VTIVTI <= 2.5)
            {
                form.VtiVtiRange = "Possible Stenosis";
            }
            else if (form.VTIVTI > 2.5)
            {
                form.VtiVtiRange = "Suggests Significant stenosis";
            }
        }
        else
        {
            // Clearing both fields makes the result row show empty text once either input is
            // removed or non-positive.
            form.VtiVtiRange = "";
            form.VTIVTI = null;
        }

    }

    public async Task ResetAllValues()
    {
        LvotVtiInput = false;
        MitralValveinput = false;
        // A fresh model empties both inputs and the result, because the render tree reads its
        // values from this instance.
        form = new VtiPrmvModel();
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The menu type is set during every render, and the call's return value is emitted as
        // content at the top of the page.
        builder.AddContent(0, MenuTypeState!.SetMenuType((int)MenusEnum.Calculations));

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "top-container mar-bot-80");

        builder.OpenComponent<Header>(3);
        // The header receives the database service and factory together with a fixed formula list
        // id of 45.
        builder.AddComponentParameter(4, "DbService", db);
        builder.AddComponentParameter(5, "DbFactory", DbFactory);
        builder.AddComponentParameter(6, "Title", ResultTitle);
        builder.AddComponentParameter(7, "FormulaMainListId", 45);
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "page-content-container");
        builder.OpenComponent<EditForm>(10);
        builder.AddComponentParameter(11, "Model", form);
        builder.AddComponentParameter(12, "id", "lv-form");
        // The EditContext argument is ignored; the lambda hands back BuildFormContent as the child
        // fragment.
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenComponent<ValidationSummary>(1);
        builder.CloseComponent();
        builder.OpenComponent<DataAnnotationsValidator>(2);
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "container");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-12");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

        // LVOT VTI
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "row input-row");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
        builder.AddMarkupContent(15, "<div class=\"label-text label-white-space\">LVOT VTI*</div>");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "input-container ");
        // The lambda writes straight into the current form instance, so after a reset it targets
        // the new model.
        BuildValueInput(builder, 18, form.LvotVti, value => form.LvotVti = value);
        builder.CloseElement();
        builder.CloseElement();
        BuildUnit(builder, 19, "mt-2");
        builder.CloseElement();
        BuildRangeWarning(builder, 20, LvotVtiInput);

        // Mitral valve VTI
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "row input-row");
        // The mitral label is static markup, unlike the LVOT label, which sits inside the same
        // column as its input.
        builder.AddMarkupContent(23, "<div class=\"col-5 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\"><div>Mitral Valve VTI*</div></div>");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "col-4 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "input-container text-div-size text-div-side-margin");
        BuildValueInput(builder, 28, form.MVVti, value => form.MVVti = value);
        builder.CloseElement();
        builder.CloseElement();
        BuildUnit(builder, 29, "mt-3");
        builder.CloseElement();
        BuildRangeWarning(builder, 30, MitralValveinput);

        // Result
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "col-12");
        builder.OpenComponent<ResultRow>(33);
        builder.AddComponentParameter(34, "Heading", ResultTitle);
        // Convert.ToString of a null ratio yields an empty string, so the row shows no number
        // until both inputs are valid.
        builder.AddComponentParameter(35, "Result", Convert.ToString(form.VTIVTI));
        builder.AddComponentParameter(36, "ResultRange", form.VtiVtiRange);
        builder.AddComponentParameter(37, "IsResultRowHidden", false);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(38,
            "<div class=\"col-12 col-md-12 p-0 citations-top-border mb-4 mt-3 mb-5\">" +
            "<div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>" +
            "<div>Zoghbi WA, Jone PN, Chamsi-Pasha MA, Chen T, Collins KA, Desai MY, Grayburn P, Groves DW, Hahn RT, Little SH, Kruse E, Sanborn D, Shah SB, Sugeng L, Swaminathan M, Thaden J, Thavendiranathan P, Tsang W, Weir-McCall JR, Gill E. Guidelines for the Evaluation of Prosthetic Valve Function With Cardiovascular Imaging: A Report From the American Society of Echocardiography Developed in Collaboration With the Society for Cardiovascular Magnetic Resonance and the Society of Cardiovascular Computed Tomography. J Am Soc Echocardiogr. 2024 Jan;37(1):2-63 " +
            "<a href=\"https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2024/01/PIIS0894731723005333.pdf </u></a></div>" +
            "</div>");

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The modal sits outside the container divs closed above and receives only the path of the
        // reference table image.
        builder.OpenComponent<ReferenceTableModal>(39);
        builder.AddComponentParameter(40, "ReferenceImageSource", "Images/ReferenceTables/ProstheticValve/TableProstheticEOAVTI.png");
        builder.CloseComponent();
    }

    /// <summary>
    /// Opening a region at the caller's sequence gives this helper its own numbering from 0. That
    /// lets it be called twice, at 18 and 28, without sequence clashes.
    /// </summary>
    private void BuildValueInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<CustomInput>(0);
        builder.AddComponentParameter(1, "AdditionalClasses", "");
        builder.AddComponentParameter(2, "Placeholder", "");
        // Each keystroke event triggers the full recalculation, which reads both fields from the
        // form.
        builder.AddComponentParameter(3, "OnValueInput", EventCallback.Factory.Create(this, CalculateVTIPrMv));
        builder.AddComponentParameter(4, "Value", value);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void BuildUnit(RenderTreeBuilder builder, int sequence, string marginClass)
    {
        builder.AddMarkupContent(sequence,
            "<div class=\"col-3 col-md-2 col-lg-1 pl-0 " + marginClass + " lv-font-color info-icon-container\">" +
            "<span class=\"align-unit\">cm</span>" +
            "<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
    }

    private static void BuildRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
    {
        // The region keeps the inner sequences 0–2 valid for both calls, at 20 and 30.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        // The warning element is always rendered; only its class switches between the visible
        // "wronginput" style and "hidden ".
        builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
        builder.AddContent(2, OutOfRangeWarning);
        builder.CloseElement();
        builder.CloseRegion();
    }
}
