/*
 * Renders a page that takes four measurements of mitral regurgitation and computes the effective
 * regurgitant orifice area (EROA) and regurgitant volume (RVol) by the PISA formula, grading each
 * against fixed bands. On start it asks JavaScript what kind of host it runs in. That answer
 * decides whether user details are read and written back through the injected service or through a
 * browser IndexedDB store, so FindResponsiveness must finish before the two user-detail calls.
 * Each input event writes its value into the shared form object and triggers CalculatePisaMethod,
 * which sets the range-warning flags and the results that the hand-built render tree shows. A
 * reset event from ResetFormService swaps in a fresh form and clears the flags.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;
using SharedPages.Enums;


namespace SharedPages.Pages.Calculations.MitralValve
{
    /// <summary>
    /// The page's whole output is built by hand in BuildRenderTree below, not from markup.
    /// </summary>
    [Route("/mv-eroa-rvol-pisa")]
    public class MRERORVolPISAMethod : ComponentBase
    {
        /// <summary>
        /// One message is shared by all four input warnings; AddRangeWarning always renders it and
        /// only toggles its CSS class.
        /// </summary>
        private const string RangeWarning = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

        /// <summary>
        /// Used only on the browser path of GetUserDetails and UpdateUserDetail, and also passed on
        /// to the Header component.
        /// </summary>
        [Inject] private IIndexedDbFactory DbFactory { get; set; } = default!;
        /// <summary>
        /// Used on the app path (IsMobile true) to read and write user details, and passed to
        /// Header as DbService.
        /// </summary>
        [Inject] private IService db { get; set; }
        [Inject] private SharedPages.Interface.IHelperClass helperClass { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        [Inject]
        public IJSRuntime jsRuntime { get; set; }
        [Inject]
        public ResetFormService ResetFormService { get; set; }
        /// <summary>
        /// Holds the string returned by the isHttp script call on mobile hosts, or "Desktop"
        /// otherwise; FindResponsiveness derives the final IsMobile from it.
        /// </summary>
        public string? IsDevice { get; set; }
        /// <summary>
        /// Holds both the four inputs and the computed results with their grade labels;
        /// ResetAllValues replaces the whole object, which also hands EditForm a new Model.
        /// </summary>
        private SharedPages.Models.Mitral_Valve.MREroRvolPisaMethodForm form = new SharedPages.Models.Mitral_Valve.MREroRvolPisaMethodForm();
        private UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// The four flags below drive the range warnings; each ends true only when its input has a
        /// value outside its accepted range.
        /// </summary>
        public bool FlowConvergenceInput { get; set; } = false;
        public bool AliasingInput { get; set; } = false;
        public bool MrVmaxInput { get; set; } = false;
        public bool MrVtiInput { get; set; } = false;
        public bool IsMobile { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Subscribe to the ResetRequested event
            ResetFormService.ResetRequested += ResetForm;
            // Order matters: GetUserDetails reads the IsMobile set here, and UpdateUserDetail
            // writes back the record GetUserDetails has just loaded.
            await FindResponsiveness();

            await GetUserDetails();
            await UpdateUserDetail();

        }
        protected override void OnAfterRender(bool isFirstRender)
        {
            // Runs after every render, not only the first, and the returned task is not awaited.
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            if (IsMobile)
            {
                IsDevice = await jsRuntime.InvokeAsync<string>("isHttp");
            }
            else
            {
                IsDevice = "Desktop";
            }
            // This is the final decision on IsMobile. A mobile device whose isHttp answer is, say,
            // "App" ends true. Any other answer ends false, and so does the desktop case, because
            // "Desktop" never matches.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }
        protected async Task GetUserDetails()
        {


            // The two stores are exclusive: the app path reads through the injected service, and
            // the browser path reads the first record of the local IndexedDB store.
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                // Opens the browser database by name at schema version 2; UpdateUserDetail opens
                // it with the same name and version.
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    // FirstOrDefault may give null when the store is empty; UserDetail is then
                    // null and the following update leaves the browser store as it is.
                    UserDetail = dbWeb.UserDetail.FirstOrDefault()!;
                }
            }


        }
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                // Skips the write when the browser store had no record, so an empty store stays
                // empty instead of receiving a null entry.
                if (UserDetail == null)
                {
                    return;
                }
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    // Clearing before adding leaves the store holding exactly this one record,
                    // which is why GetUserDetails can simply take the first.
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();
                }
            }
        }
        private void ResetForm()
        {
            // Handler for ResetFormService.ResetRequested. ResetAllValues is not awaited, but it
            // contains no await, so its whole body, including its own re-render request after
            // replacing the form, runs before this returns.
            StateHasChanged();
            ResetAllValues();
        }
        protected async Task CalculatePisaMethod()
        {
            // All warnings are cleared first, so a value that moved back into range, or was
            // deleted, drops its warning.
            AliasingInput = false;
            FlowConvergenceInput = false;
            MrVmaxInput = false;
            MrVtiInput = false;

            // A null value fails the lifted comparison and falls into the else branch, where the
            // null check keeps an empty field unflagged; only a present out-of-range value, e.g.
            // 60 cm/s, sets the flag. Accepted ranges: aliasing 10–50, radius 0.1–5, Vmax
            // 100–1000, VTI 10–500.
            if (form.AliasingVelocity >= 10 && form.AliasingVelocity <= 50)
            {
                AliasingInput = false;
            }
            else
            {
                if(form.AliasingVelocity !=null)
                AliasingInput = true;
            }

            if (form.FlowConvergenceRadius >= 0.1 && form.FlowConvergenceRadius <= 5)
            {
                FlowConvergenceInput = false;
            }
            else{if (form.FlowConvergenceRadius != null)
                FlowConvergenceInput = true;
            }
            if (form.MRVMax >= 100 && form.MRVMax <= 1000)
            {
                MrVmaxInput = false;
            }
            else
            {
                if (form.MRVMax != null)
                    MrVmaxInput = true;
            }
            if (form.MRVTI >= 10 && form.MRVTI <= 500)
            {
                MrVtiInput = false;
            }
            else{
                if (form.MRVTI != null)
                    MrVtiInput = true;
                }


            // Warnings do not block the calculation, so any four positive values are used even
            // when flagged. A missing, zero or negative input clears both results and labels
            // instead; a zero radius is also flagged as out of range.
            if (form.FlowConvergenceRadius != null && form.FlowConvergenceRadius > 0
                && form.MRVMax != null && form.MRVMax > 0
                && form.MRVTI != null && form.MRVTI > 0 &&
                form.AliasingVelocity != null && form.AliasingVelocity > 0)
            {

                // Flow through a hemispheric shell, 2πr²·Va. Example: r = 0.8 cm and Va = 30 cm/s
                // give 2π·0.64·30 ≈ 120.64.
                double proximalflowAcceleration = 2 * Math.PI * (form.FlowConvergenceRadius.Value * form.FlowConvergenceRadius.Value) * form.AliasingVelocity.Value;

                // Example: dividing 120.64 by Vmax 400 gives ≈ 0.3016, which rounds to 0.30, with
                // halves going away from zero.
                double effectiveregurgitantorificearea = proximalflowAcceleration / form.MRVMax.Value;
                effectiveregurgitantorificearea = Math.Round(effectiveregurgitantorificearea, 2, MidpointRounding.AwayFromZero);
                double RalueffectiveregurgitantorificearearoundMidpointRounding = effectiveregurgitantorificearea;

                // RVol uses the rounded EROA, not the raw quotient, so it matches the displayed
                // area: 0.30 × VTI 120 = 36, then rounded to whole millilitres.
                double regurgitantvolume = RalueffectiveregurgitantorificearearoundMidpointRounding * form.MRVTI.Value;
                regurgitantvolume = Math.Round(regurgitantvolume, 0, MidpointRounding.AwayFromZero);

                form.EROA = effectiveregurgitantorificearea;
                form.RVOL = regurgitantvolume;

                // Because EROA already has two decimals, these bands leave no gap: 0.29 lands in
                // Grade II, 0.30 in Grade III and 0.40 in Grade IV; the example's 0.30 reads Grade
                // III.
                if (effectiveregurgitantorificearea < 0.2)
                {
                    form.EROARange = "Mild MR(Grade I)";
                }
                else if (effectiveregurgitantorificearea >= 0.2 && effectiveregurgitantorificearea <= 0.29)
                {
                    form.EROARange = "Moderate MR(Grade II)";
                }
                else if (effectiveregurgitantorificearea >= 0.3 && effectiveregurgitantorificearea <= 0.39)
                {
                    form.EROARange = "Moderate MR(Grade III)";
                }
                else if (effectiveregurgitantorificearea >= 0.4)
                {
                    form.EROARange = "Severe MR(Grade IV)";
                }

                // RVol is a whole number here, so the bands meet cleanly at 29/30, 44/45 and
                // 59/60; the example's 36 gives Moderate Grade II.
                if (regurgitantvolume < 30)
                {
                    form.RVOLRange = "Mild MR(Grade I)";
                }
                else if (regurgitantvolume >= 30 && regurgitantvolume <= 44)
                {
                    form.RVOLRange = "Moderate MR(Grade II)";
                }
                else if (regurgitantvolume >= 45 && regurgitantvolume <= 59)
                {
                    form.RVOLRange = "Moderate MR(Grade III)";
                }
                else if (regurgitantvolume > 59)
                {
                    form.RVOLRange = "Severe MR(Grade IV)";
                };
            }
            else
            {
                // Null results show as empty text through Convert.ToString in AddResultRow, and
                // the labels are set to empty strings.
                form.EROA = null;
                form.RVOL = null;
                form.EROARange = "";
                form.RVOLRange = "";


            }
        }

        public async Task ResetAllValues()
        {
            // Also runs on each reset event; StateHasChanged here re-renders with empty inputs,
            // empty results and hidden warnings.
            AliasingInput = false;
            FlowConvergenceInput = false;
            MrVmaxInput = false;
            MrVtiInput = false;
            form = new SharedPages.Models.Mitral_Valve.MREroRvolPisaMethodForm();
            StateHasChanged();

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // SetMenuType runs on every render, and whatever it returns is emitted as content.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenComponent<Header>(1);
            builder.AddComponentParameter(2, "DbService", db);
            builder.AddComponentParameter(3, "DbFactory", DbFactory);
            builder.AddComponentParameter(4, "Title", "MR EROA and RVol by PISA method");
            builder.AddComponentParameter(5, "FormulaMainListId", 27);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n\r\n");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "page-content-container");
            builder.OpenComponent<EditForm>(9);
            builder.AddComponentParameter(10, "Model", form);
            builder.AddComponentParameter(11, "id", "AR-Regurgitant-fraction");
            // The EditContext argument is ignored; the body always comes from BuildFormContent and
            // binds directly to the form field.
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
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
            builder.AddAttribute(4, "class", "container mb-5 input-row");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-12");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-12 col-sm-12  mar-bot-80 ");
            builder.AddMarkupContent(11, "<span class=\"m-0 pl-0 row col-12 stroke-volume-modal\"> This method is not recommended in multiple jets, and less accurate in eccentric jets or markedly crescent-shaped orifices.</span>");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row input-row");
            builder.AddMarkupContent(14, "<div class=\"col-6 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\"><div class>Flow convergence radius*</div></div>");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col-3 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "input-container text-div-size text-div-side-margin");
            // Each input writes its value through the setter lambda and also triggers
            // CalculatePisaMethod, so results follow every input event CustomInput reports.
            AddNumberInput(builder, 19, form.FlowConvergenceRadius, value => form.FlowConvergenceRadius = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(20, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-3 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            // The warning sits directly below its row and is shown from FlowConvergenceInput,
            // which CalculatePisaMethod sets.
            AddRangeWarning(builder, 21, FlowConvergenceInput);

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row input-row");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(26, "<div class=\"label-text label-white-space\">Aliasing velocity*</div>");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "input-container mr-2");
            AddNumberInput(builder, 29, form.AliasingVelocity, value => form.AliasingVelocity = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(30, "<div class=\"col-3 col-md-2 col-lg-1 p-0 unit-icon-fix mt-2 lv-font-color info-icon-container\"><span class=\"align-long-unit\">cm/s</span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 31, AliasingInput);

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "row input-row");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(36, "<div class=\"label-text label-white-space\">MR Vmax*</div>");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "input-container mr-2");
            AddNumberInput(builder, 39, form.MRVMax, value => form.MRVMax = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(40, "<div class=\"col-3 col-md-2 col-lg-1 p-0 unit-icon-fix mt-2 lv-font-color info-icon-container\"><span class=\"align-long-unit\">cm/s</span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 41, MrVmaxInput);

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "row input-row");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(46, "<div class=\"label-text label-white-space\">MR VTI*</div>");
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "input-container");
            AddNumberInput(builder, 49, form.MRVTI, value => form.MRVTI = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span><img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();
            AddRangeWarning(builder, 51, MrVtiInput);

            // Results and grades come straight from the form, so they show whatever the last
            // CalculatePisaMethod run or reset left there.
            AddResultRow(builder, 52, "col-12", "EROA (cm<sup>2</sup>)", form.EROA, form.EROARange);
            AddResultRow(builder, 53, "col-12 ", "RVol (mL)", form.RVOL, form.RVOLRange);

            builder.AddMarkupContent(54, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3\"><div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div><div>Zoghbi WA, Adams D, Bonow RO et al. Recommendations for Noninvasive Evaluation of Native Valvular Regurgitation: A Report from the American Society of Echocardiography Developed in Collaboration with the Society for Cardiovascular Magnetic Resonance. J Am Soc Echocardiogr 2017;30:303-371. <a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf</u></a></div></div>");
            builder.OpenComponent<ReferenceTableModal>(55);
            builder.AddComponentParameter(56, "ReferenceImageSource", "Images/ReferenceTables/MV/TableMitralEROARVolPISA.png");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void AddNumberInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> setValue)
        {
            // The region gives the inner frames their own sequence numbers starting at 0, so this
            // helper can be called several times without clashing with the caller's numbers.
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomInput>(0);
            builder.AddComponentParameter(1, "AdditionalClasses", "");
            builder.AddComponentParameter(2, "Placeholder", "");
            // Created with this component as receiver, so the page re-renders once the
            // recalculation has finished.
            builder.AddComponentParameter(3, "OnValueInput", EventCallback.Factory.Create(this, CalculatePisaMethod));
            // The value passed is the one captured when this row was built; the form field changes
            // only through the ValueChanged setter.
            builder.AddComponentParameter(4, "Value", value);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void AddRangeWarning(RenderTreeBuilder builder, int sequence, bool show)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            // The text is always in the markup; only the class switches between the warning style
            // and hidden.
            builder.AddAttribute(1, "class", show ? "wronginput" : "hidden ");
            builder.AddContent(2, RangeWarning);
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static void AddResultRow(RenderTreeBuilder builder, int sequence, string cssClass, string heading, double? result, string range)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            builder.OpenComponent<ResultRow>(2);
            builder.AddComponentParameter(3, "Heading", heading);
            // Convert.ToString turns a null result into an empty string, and an EROA of 0.50 into
            // "0.5" in a culture using a dot, since the double keeps no trailing zero.
            builder.AddComponentParameter(4, "Result", Convert.ToString(result));
            builder.AddComponentParameter(5, "ResultRange", range);
            builder.AddComponentParameter(6, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }


    }
}
