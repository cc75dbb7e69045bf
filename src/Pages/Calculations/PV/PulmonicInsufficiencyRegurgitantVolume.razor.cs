/*
 * Computes pulmonic regurgitant volume and regurgitant fraction from the RVOT and LVOT diameters
 * and VTIs entered on a routed Blazor page whose markup is built in code. On start it asks
 * JavaScript whether it runs inside the app or a browser, then reads the user detail record from
 * the matching store and writes it back. An input event on each measurement field calls
 * CalculateRegurgitantFraction. That method sets four out-of-range warning flags and, once all
 * four values are positive, fills the model's result fields, which the render methods then
 * display. A reset event from the shared ResetFormService swaps in a fresh model.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;
using SharedPages.Models;
using SharedPages.Models.Pulmonic_Valve;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.PV
{
    [Route("/pulmonic-rvol-rf-doppler")]

    public class PulmonicInsufficiencyRegurgitantVolume: ComponentBase
    {

        #region Injection
        [Inject]
        private IndexedDB.Blazor.IIndexedDbFactory? DbFactory { get; set; }
        [Inject]
        private IService db { get; set; }
        [Inject]
        private IHelperClass helperClass { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }

        [Inject]
        public IJSRuntime jsRuntime { get; set; }
        
        [Inject]
        public ResetFormService ResetFormService { get; set; }

        #endregion

        #region Parameters

        public string? IsDevice { get; set; }
        public bool IsMobile { get; set; }
  
        /// <summary>
        /// Each flag is true only when its field holds a value outside its accepted range, which
        /// shows that row's warning text; an empty field keeps the flag false.
        /// </summary>
        public bool RvotDInput { get; set; } = false;
        public bool RvotVTIInput { get; set; } = false;
        public bool LvotDInput { get; set; } = false;
        public bool LvotVTIInput { get; set; } = false;

        /// <summary>
        /// Holds both the four inputs and the computed RVOL, fraction and severity label; it is
        /// replaced, not cleared, on reset, so the EditForm receives a new model instance.
        /// </summary>
        private PulmonicinsufficiencyregurgitantvolumeModel form = new PulmonicinsufficiencyregurgitantvolumeModel();

        private UserDetails? UserDetail { get; set; } = new();



        #endregion



        /// <summary>
        /// FindResponsiveness must run first because both user-detail methods branch on the
        /// IsMobile value it sets.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
           
            ResetFormService.ResetRequested += ResetForm;

            await FindResponsiveness();
            await GetUserDetails();
            await UpdateUserDetail();

        }

        /// <summary>
        /// Runs after every render, not only the first, so the number-validation script is invoked
        /// again each time the markup changes.
        /// </summary>
        protected override void OnAfterRender(bool isFirstRender)
        {
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }

        /// <summary>
        /// The final IsMobile is true only when the device check reports mobile and the second
        /// script returns "app" in any letter case; a desktop result becomes "Desktop" and so ends
        /// as false.
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");

            if (IsMobile)
                IsDevice = await jsRuntime.InvokeAsync<string>("isHttp");
            else 
                IsDevice = "Desktop";
            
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

            // In the app the injected service supplies the record; in a browser the first record
            // of the IndexedDB store is read instead.
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();

            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                // Leaves UserDetail null when the store is empty; the update then leaves the browser
                // store as it is.
                UserDetail = dbWeb.UserDetail.FirstOrDefault();
            }
        }

        /// <summary>
        /// Writes back the record just read by GetUserDetails, so the two must run in that order.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                if (UserDetail == null)
                {
                    return;
                }
                // Clearing before adding keeps the browser store at a single user detail record.
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);

                // Remove the existing user detail if it exists
                dbWeb.UserDetail.Clear();

                // Add the new user detail
                dbWeb.UserDetail.Add(UserDetail);

                // Save the changes
                await dbWeb.SaveChanges();
            }
        }

        #region Reset Logic

        
        /// <summary>
        /// Subscribed in OnInitializedAsync to ResetFormService.ResetRequested, so any reset
        /// request raised through that service clears this page.
        /// </summary>
        private void ResetForm()
        {   
            StateHasChanged();
            ResetAllValues();
        }

        #endregion

        /// <summary>
        /// Range checks only drive the warnings; an out-of-range value still goes into the
        /// calculation as long as it is positive.
        /// </summary>
        protected async Task CalculateRegurgitantFraction()
        {
           


            // Because && binds tighter than ||, this reads as "within 1 to 5, or empty"; the same
            // pattern gives LVOT VTI 5 to 250, RVOT diameter 1 to 5 and RVOT VTI 5 to 150.
            if (form.LVOTdiameter >= 1 && form.LVOTdiameter <= 5 || form.LVOTdiameter is null)
            {
                LvotDInput = false;
            }
            else if (form.LVOTdiameter is not null)
            {
                LvotDInput = true;
            }

            if (form.LVOTVTI >= 5 && form.LVOTVTI <= 250 || form.LVOTVTI is null)
            {
                LvotVTIInput = false;
            }
            else if (form.LVOTVTI is not null)
            {
                LvotVTIInput = true;
            }

            if (form.RVOTdiameter >= 1 && form.RVOTdiameter <= 5 || form.RVOTdiameter is null)
            {
                RvotDInput = false;
            }
            else if (form.RVOTdiameter is not null)
            {
                RvotDInput = true;
            }

            if (form.RVOTVTI >= 5 && form.RVOTVTI <= 150 || form.RVOTVTI is null)
            {
                RvotVTIInput = false;
            }
            else if (form.RVOTVTI is not null)
            {
                RvotVTIInput = true;
            }


            // A lifted comparison with null is false, so any empty field sends control to the else
            // branch and clears the results.
            if (form.LVOTdiameter > 0 && form.LVOTVTI > 0 && form.RVOTdiameter > 0 && form.RVOTVTI > 0)
            {
                // Each side is 0.785 × diameter² × VTI. For example, RVOT 2 cm with VTI 20 gives
                // 15.7 × 4 = 62.8, and LVOT 2 cm with VTI 12 gives 9.42 × 4 = 37.68.
                var rfrvot = form.RVOTVTI * 0.785;
                var rfrvottemp = form.RVOTdiameter * form.RVOTdiameter;
                var rvot = rfrvot * rfrvottemp;


                var lvotrf = form.LVOTVTI * 0.785;
                var lvottemp = form.LVOTdiameter * form.LVOTdiameter;
                var lvot = lvotrf * lvottemp;

                // With the example values, RVOL is 62.8 − 37.68 = 25.12. When the LVOT product is
                // the larger one, RVOL becomes negative.
                form.RVOL = rvot - lvot;
                form.RVOL = Math.Round(form.RVOL.Value, 2, MidpointRounding.AwayFromZero);


                // Uses the unrounded difference, not the rounded RVOL. The example gives 100 ×
                // 25.12 / 62.8 = 40, and the guard above keeps rvot positive, so the division
                // cannot be by zero.
                form.RegurgitationFraction = (100 * (rvot - lvot)) / rvot;

                form.RegurgitationFraction = Math.Round(form.RegurgitationFraction.Value, 0, MidpointRounding.AwayFromZero);

                // The bands are under 20, then 20 to 40 inclusive, then above 40, so the example's
                // 40 is labelled Moderate PR. A negative fraction falls into the first band.
                if(form.RegurgitationFraction < 20)
                {
                    form.RegurgitationFractionRange = "Mild PR";
                }
                else if (form.RegurgitationFraction >= 20 && form.RegurgitationFraction <= 40)
                {
                    form.RegurgitationFractionRange = "Moderate PR";
                }
                else
                {
                    form.RegurgitationFractionRange = "Severe PR";
                }

            }
            else
            {
                // An empty string for the label and null numbers make the result rows render
                // blank.
                form.RegurgitationFraction = null;
                form.RVOL = null;
                form.RegurgitationFractionRange = "";
            }


        }


        public async Task ResetAllValues()
        {
            // A fresh model blanks all inputs and results; the emptied fields show no warning.
            RvotDInput = RvotVTIInput = LvotDInput = LvotVTIInput = false;
            form = new PulmonicinsufficiencyregurgitantvolumeModel();
            StateHasChanged();


        }

        #region Layout

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Calls SetMenuType on the shared menu state during every render and adds whatever it
            // returns as content.
            builder.AddContent(0, MenuTypeState.SetMenuType(1));

            builder.OpenComponent<Header>(1);
            builder.AddComponentParameter(2, "DbService", db);
            builder.AddComponentParameter(3, "DbFactory", DbFactory);
            builder.AddComponentParameter(4, "Title", "Pulmonic regurgitation regurgitant volume and regurgitant fraction by Doppler");
            builder.AddComponentParameter(5, "FormulaMainListId", 39);
            builder.CloseComponent();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "page-content-container");
            builder.OpenComponent<EditForm>(8);
            builder.AddComponentParameter(9, "Model", form);
            builder.AddComponentParameter(10, "id", "AVA-Ratio-Vit");
            // The lambda ignores the EditContext it receives and returns BuildFormContent as the
            // fragment, so the form body is rebuilt from the current model on each render.
            builder.AddComponentParameter(11, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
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
            builder.AddAttribute(10, "class", "col-md-12 col-sm-12  mar-bot-80");
            builder.AddMarkupContent(11, "<span class=\"m-0 pl-0 row col-12 stroke-volume-modal font-weight-bold\">This calculator is not recommended if > mild aortic regurgitation and that if >mild AR can substitute mitral annulus for LVOT.</span>");

            // Each row reads the current model value and writes back through its setter lambda;
            // the warning flag passed in is the one set for that field by the last calculation.
            AddMeasurementRow(builder, 12, "RVOT diameter*", form.RVOTdiameter, value => form.RVOTdiameter = value, RvotDInput);
            AddMeasurementRow(builder, 13, "RVOT VTI*", form.RVOTVTI, value => form.RVOTVTI = value, RvotVTIInput);
            AddMeasurementRow(builder, 14, "LVOT diameter*", form.LVOTdiameter, value => form.LVOTdiameter = value, LvotDInput);
            AddMeasurementRow(builder, 15, "LVOT VTI*", form.LVOTVTI, value => form.LVOTVTI = value, LvotVTIInput);

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-12");
            builder.OpenComponent<ResultRow>(18);
            builder.AddComponentParameter(19, "Heading", "RF(%)");
            // A null fraction becomes an empty string here, so the row stays visible but shows no
            // number.
            builder.AddComponentParameter(20, "Result", Convert.ToString(form.RegurgitationFraction));
            builder.AddComponentParameter(21, "ResultRange", form.RegurgitationFractionRange);
            builder.AddComponentParameter(22, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "row result-row mt-4 mb-3  ");
            builder.AddMarkupContent(25, "<div class=\"col-6 col-md-6 result-heading\">RVol (mL)</div>");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "col-6 col-md-6 result-range html-reset");
            // Adds the nullable RVOL directly, which renders nothing while it is null.
            builder.AddContent(28, form.RVOL);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(29, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\n                                GUIDELINE REFERENCE:\r\n                            </div>\r\n                            <div>\r\n                                Zoghbi WA, Adams D, Bonow RO et al. Recommendations for Noninvasive Evaluation of Native Valvular Regurgitation: A Report from the American Society of Echocardiography Developed in Collaboration with the Society for Cardiovascular Magnetic Resonance. J Am Soc Echocardiogr 2017;30:303-371.\r\n                                <a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf</u></a></div></div>");

            builder.OpenComponent<ReferenceTableModal>(30);
            builder.AddComponentParameter(31, "ReferenceImageSource", "Images/ReferenceTables/PV/Pulmonic2calculatoralgo.png");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The label, current value, setter and warning flag are the only parts that differ between
        /// the four rows.
        /// </summary>
        private void AddMeasurementRow(RenderTreeBuilder builder, int sequence, string label, double? value, Action<double?> setValue, bool isOutOfRange)
        {
            // The region gives each row its own sequence space, so the 0 to 16 numbers below can
            // repeat across calls without clashing with the outer builder's numbers.
            builder.OpenRegion(sequence);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row input-row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(4, $"<div class=\"label-text label-white-space\">\r\n                                    {label}\r\n                                </div>");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "input-container");
            builder.OpenComponent<CustomInput>(7);
            builder.AddComponentParameter(8, "AdditionalClasses", "");
            builder.AddComponentParameter(9, "Placeholder", "");
            // The input event triggers the full recalculation, while ValueChanged below stores the
            // value in the model through setValue.
            builder.AddComponentParameter(10, "OnValueInput", EventCallback.Factory.Create(this, CalculateRegurgitantFraction));
            builder.AddComponentParameter(11, "Value", value);
            builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(13, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">cm</span>\r\n                                <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(14, "div");
            // The warning div is always emitted and only its class changes, toggling between
            // "wronginput" and "hidden" according to the flag.
            builder.AddAttribute(15, "class", (isOutOfRange ? "wronginput" : "hidden ") + " m-0");
            builder.AddContent(16, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            builder.CloseElement();

            builder.CloseRegion();
        }

        #endregion

    }
}
