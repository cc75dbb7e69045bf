/*
 * Computes stroke volume, stroke volume index, cardiac output and cardiac index from LVOT
 * diameter, LVOT VTI, heart rate and body surface area. BSA is typed in directly or worked out
 * from height and weight in a modal dialog. The page shares two pieces of state: the form model,
 * which holds inputs and results, and UserDetail, which is saved either through the injected
 * service on the app or to IndexedDB in a browser. On load, the device check must run first,
 * because it decides which store the load and save use. Every recalculation copies height, weight
 * and BSA back into UserDetail and saves it, and the page's markup is built by hand from small
 * helpers.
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
using SharedPages.Models.Arotic_Valve;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.Arotic_Valve
{
    [Route("/aortic-stroke-vol-vti")]
    public class StrokeVolumeIndexandCardicOutput : ComponentBase
    {
        /// <summary>
        /// Bootstrap grid classes shared by the BSA row and every measurement row, so their labels
        /// line up.
        /// </summary>
        private const string TextInputClass = "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container";
        private const string ResultRowClass = "row result-row mt-4 mb-3 mr-auto ml-auto";
        private const string RangeWarning = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";
        private const string ModalHeaderMarkup = "<div class=\"modal-header\"><h5 class=\"modal-title lv-font-color\" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>";
        private const string CitationMarkup = "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nBaumgartner H, Hung J, Bermejo J et al. Recommendations on the Echocardiographic Assessment of Aortic Valve Stenosis: A Focused Update from the European Association of Cardiovascular Imaging and the American Society of Echocardiography. J Am Soc Echocardiogr 2017;30:372-392\r\n<a href=\"https://docs.example/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf\" target=\"_blank\"><u>https://docs.example/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf</u></a></div></div>";

        [Inject] private IIndexedDbFactory DbFactory { get; set; }
        [Inject] private IService db { get; set; }
        [Inject] private IHelperClass helperClass { get; set; }
        [Inject] private MenuTypeState MenuTypeState { get; set; }
        [Inject] public Microsoft.JSInterop.IJSRuntime jsRuntime { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; }

        /// <summary>
        /// Set to "highlight-text" when a stored BSA is loaded, which marks the BSA row;
        /// ResetAllValues clears it.
        /// </summary>
        public string? BSAHighlightClass { get; set; }
        public string? GenderHightlightClass { get; set; }
        /// <summary>
        /// Hides output when true; CalculateStrokeIndex leaves it false only while BSA lies within
        /// 0.5 to 5.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        /// <summary>
        /// IsDiameter and IsArea start opposite and LvotSelected flips both, so exactly one LVOT
        /// entry mode is active.
        /// </summary>
        public bool IsDiameter { get; set; } = true;
        public string? IsDevice { get; set; }
        public string? checkDevice { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>
        /// The *Input flags show the out-of-range warning under their fields; CalculateStrokeIndex
        /// sets them.
        /// </summary>
        public bool BSAInput { get; set; } = false;
        public bool LvotDInput { get; set; } = false;
        public bool LvotAreaInput { get; set; } = false;
        public bool LvotVtiInput { get; set; } = false;
        public bool HeartInput { get; set; } = false;
        /// <summary>
        /// Enables the modal's Save button only when both height and weight are positive.
        /// </summary>
        public bool IsValidBtn { get; set; } = false;
        public bool IsArea { get; set; } = false;
        private StrokeVolumeIndexModel form = new StrokeVolumeIndexModel();
        private UserDetails UserDetail { get; set; } = new UserDetails();



        protected override async Task OnInitializedAsync()
        {
            // Subscribes before any await, so a reset requested while loading still reaches this
            // page.
            ResetFormService.ResetRequested += ResetForm;
            // Must run before GetUserDetails and UpdateUserDetail, since IsMobile picks the
            // storage path both use.
            await FindResponsiveness();
            await GetUserDetails();
            // Writes the loaded record straight back; on the web path this leaves the store with
            // exactly one record.
            await UpdateUserDetail();
            await CalculateStrokeIndex();

        }

        /// <summary>
        /// Runs after every render so the validateNumbers JS function also reaches inputs added by
        /// later renders; the call is not awaited.
        /// </summary>
        protected override void OnAfterRender(bool isFirstRender)
        {
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }
        /// <summary>
        /// IsMobile ends true only when isDevice is true and isHttp returns "app" in any letter
        /// case; a browser on a phone reports a string other than "app" and counts as desktop.
        /// checkDevice is then empty for the app and "_blank" otherwise.
        /// </summary>
        public async Task FindResponsiveness()
        {
            var isDevice = await jsRuntime.InvokeAsync<bool>("isDevice");
            IsMobile = isDevice;
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";
            if (IsDevice.ToLower() == "app")
                IsMobile = true;
            else
                IsMobile = false;
            checkDevice = IsMobile ? "" : "_blank";
        }
        protected async Task GetUserDetails()
        {
            // Mobile reads through the injected service. Otherwise the page uses the IndexedDB
            // store "ElleTecDB" at version 2, and only its first record is used.
            if (IsMobile)
            {
                UserDetail = await db.GetUserDetailsAsync();
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                UserDetail = dbWeb.UserDetail.FirstOrDefault() ?? new UserDetails();
            }
            // Only positive stored values replace the form's values, so zeros saved by a reset
            // leave the inputs empty.
            if (UserDetail != null)
            {
                if (UserDetail.Height > 0)
                {
                    form.BsaForm.Height = UserDetail.Height;
                }
                if (UserDetail.Weight > 0)
                {
                    form.BsaForm.Weight = UserDetail.Weight;
                }
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
            }
        }

        /// <summary>
        /// The web path clears the store before adding, keeping a single record that matches
        /// GetUserDetails reading only the first.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
            {
                await db.UpdateUserDetailsAsync(UserDetail);
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail!);
                await dbWeb.SaveChanges();
            }
        }


        /// <summary>
        /// StateHasChanged is queued first, then ResetAllValues replaces the form and renders again
        /// at its end.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Called when the calculator icon opens the modal and on every height or weight keystroke.
        /// It only refreshes the Save button state and copies height and weight into UserDetail
        /// without saving; non-positive or empty values are stored as 0.
        /// </summary>
        private async Task ValidateBsaModal()
        {
            IsHidden = form.BsaValue > 0 ? false : true;
            double height = 0, weight = 0;
            if (form != null && form.BsaForm != null)
            {
                if (form.BsaForm.Height.HasValue && form.BsaForm.Height > 0)
                    height = (double)form.BsaForm.Height;
                if (form.BsaForm.Weight.HasValue && form.BsaForm.Weight > 0)
                    weight = (double)form.BsaForm.Weight;
                IsValidBtn = form.BsaForm.Height != null && form.BsaForm.Weight != null && form.BsaForm.Height > 0 && form.BsaForm.Weight > 0 ? true : false;
            }
            else
                IsValidBtn = false;

            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }

            if (UserDetail != null)
            {
                UserDetail.Height = height;
                UserDetail.Weight = weight;

            }

        }

        /// <summary>
        /// Recomputes BSA whenever no BSA is stored or either height or weight is present, and
        /// yields null unless both are. Mosteller formula, e.g. 170 cm and 70 kg: sqrt(170*70/3600)
        /// = sqrt(3.3056) = 1.818, shown as 1.82. Only with no height or weight and a stored
        /// positive BSA is the stored value reused.
        /// </summary>
        private async Task CalculateBsa()
        {
            if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
            {
                form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null ? Math.Round((Math.Sqrt((double)form.BsaForm.Height * (double)form.BsaForm.Weight / 3600)), 2) : (double?)null;

            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }
            IsHidden = form.BsaValue > 0 ? false : true;
            // 0.5 to 5 m² is the plausible band; a null BSA leaves the previous warning state as
            // it was.
            if (form.BsaValue >= 0.5 && form.BsaValue <= 5)
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.Height = form.BsaForm.Height == null ? 0 : (double)form.BsaForm.Height;
                UserDetail.Weight = form.BsaForm.Weight == null ? 0 : (double)form.BsaForm.Weight;
                UserDetail.BSA = form.BsaValue == null ? 0 : (double)form.BsaValue;
            }
            await UpdateUserDetail();
            await CalculateStrokeIndex();
        }


        /// <summary>
        /// Runs when BSA is typed directly: height and weight are cleared in both the form and
        /// UserDetail so a stale height/weight pair no longer stands behind the typed value.
        /// </summary>
        public async Task StoreBSAValue()
        {
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            await UpdateUserDetail();
            await CalculateStrokeIndex();
        }


        /// <summary>
        /// Switching modes clears the value of the mode just turned off and its warning, so a
        /// hidden value cannot feed the result.
        /// </summary>
        private async Task LvotSelected()
        {
            IsDiameter = !IsDiameter;
            IsArea = !IsArea;
            // Clear input and reset border when switching selections
            if (!IsDiameter)
            {
                form.LVOTDiameter = null;
                LvotDInput = false;
            }
            if (!IsArea)
            {
                form.LVOTArea = null;
                LvotAreaInput = false;
            }
            await CalculateStrokeIndex();
            StateHasChanged();
        }
        /// <summary>
        /// Receives the diameter from DiameterComponent; zero or negative values are treated as no
        /// entry.
        /// </summary>
        public void HandleLVOTDiameterCalculated(double? diameter)
        {
            form.LVOTDiameter = diameter;
            if (diameter <= 0)
            {
                form.LVOTDiameter = null;
            }
            CalculateStrokeIndex();
        }

        /// <summary>
        /// Wipes height, weight and BSA in the form and in storage, then re-runs ValidateBsaModal
        /// so Save becomes disabled again.
        /// </summary>
        private async Task ResetBsaModal()
        {
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            form.BsaValue = null;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                await UpdateUserDetail();
            }
            await ValidateBsaModal();
            await CalculateStrokeIndex();
        }
        /// <summary>
        /// Central recalculation, run after every input change. It first mirrors the form's height,
        /// weight and BSA into UserDetail and saves them, with a missing value stored as 0. It then
        /// sets each range-warning flag and finally derives the four results.
        /// </summary>
        private async Task CalculateStrokeIndex()
        {
            double Height = 0.0, Weight = 0.0, BSA = 0.0;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                if (form.BsaForm.Height != null)

                    Height = (double)form.BsaForm.Height!;

                if (form.BsaForm.Weight != null)

                    Weight = (double)form.BsaForm.Weight!;

                if (form.BsaValue != null)

                    BSA = (double)form.BsaValue!;

                UserDetail.Height = Height;
                UserDetail.Weight = Weight;
                UserDetail.BSA = BSA;
                await UpdateUserDetail();
            }

            IsHidden = form.BsaValue > 0 ? false : true;
            if ((form.BsaValue >= 0.5 && form.BsaValue <= 5) || form.BsaValue == null)
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }
            // Overrides the assignment above: output stays hidden for BSA outside 0.5 to 5, not
            // just for a BSA of zero or none.
            IsHidden = form.BsaValue >= 0.5 && form.BsaValue <= 5 ? false : true;

            // Each warning range treats null as valid, so an empty field never shows the warning.
            if ((form.LVOTDiameter >= 1 && form.LVOTDiameter <= 5) || form.LVOTDiameter == null)
            {
                LvotDInput = false;
            }
            else if (form.LVOTDiameter != null)
            {
                LvotDInput = true;
            }

            if ((form.LVOTArea >= 1 && form.LVOTArea <= 20) || form.LVOTArea == null)
            {
                LvotAreaInput = false;
            }
            else if (form.LVOTArea != null)
            {
                LvotAreaInput = true;
            }

            if ((form.LVOTVit >= 5 && form.LVOTVit <= 250) || form.LVOTVit == null)
            {
                LvotVtiInput = false;
            }
            else if (form.LVOTVit != null)
            {
                LvotVtiInput = true;
            }

            if ((form.HeartRate >= 10 && form.HeartRate <= 200) || form.HeartRate == null)
            {
                HeartInput = false;
            }
            else if (form.HeartRate != null)
            {
                HeartInput = true;
            }

            // Needs BSA, VTI and a diameter or area; if any is missing, the else branch clears all
            // four results.
            if ((form.LVOTDiameter != null || form.LVOTArea != null) && form.LVOTVit != null && form.BsaValue != null)
            {
                // Worked example: diameter 2.0 cm gives area 0.785*4 = 3.14 cm²; VTI 20 cm gives
                // stroke volume 62.8 mL; with BSA 1.82, the index is 34.505, shown as 34.5. A
                // heart rate of 70 gives output 62.8*70/1000 = 4.396 L/min, shown as 4.4, and
                // cardiac index 4.396/1.82 = 2.415, shown as 2.4.
                double cardiacIndex = 0.0, strokeIndex = 0.0, strokeVol = 0.0, cardiacOut = 0.0, heartRate = form.HeartRate != null ? (double)form.HeartRate : 0.0;

                // 0.785 approximates pi/4, so this is the circle area pi*d²/4. With an area
                // entered and no diameter, both this and the stroke volume come out as 0.
                double LVOTArea = form.LVOTDiameter != null ? 0.785 * ((double)form.LVOTDiameter * (double)form.LVOTDiameter) : 0.0;

                strokeVol = form.LVOTDiameter != null ? LVOTArea * (double)form.LVOTVit! : 0.0;

                if (strokeVol > 0 && form.BsaValue.Value > 0)

                    strokeIndex = (double)strokeVol / (double)form.BsaValue;


                if (strokeVol > 0 && heartRate > 0)

                    cardiacOut = strokeVol * heartRate / 1000;

                // Cardiac index divides the unrounded output, so it can differ from the displayed
                // output divided by BSA.
                if (cardiacOut > 0 && form.BsaValue.Value > 0)

                    cardiacIndex = cardiacOut / (double)form.BsaValue;

                form.StrokeVolume = Math.Round(strokeVol, 1, MidpointRounding.AwayFromZero);
                form.StrokeVolumeIndex = Math.Round(strokeIndex, 1, MidpointRounding.AwayFromZero);

                cardiacIndex = Math.Round(cardiacIndex, 1, MidpointRounding.AwayFromZero);
                cardiacOut = Math.Round(cardiacOut, 1, MidpointRounding.AwayFromZero);

                // Without a positive heart rate, output and cardiac index are shown as blank
                // rather than 0.
                if (form.HeartRate > 0)
                {
                    form.CardiacOutput = cardiacOut;
                    form.CardicIndex = cardiacIndex;
                }
                else
                {
                    form.CardiacOutput = null;
                    form.CardicIndex = null;
                }
            }
            else
            {
                form.StrokeVolume = form.StrokeVolumeIndex = form.CardiacOutput = form.CardicIndex = null;
            }
            StateHasChanged();
        }
        /// <summary>
        /// Replaces the whole form model, so every input and result clears. It restores diameter
        /// mode and clears every warning and highlight. It zeroes the stored height, weight and
        /// BSA, and clears the stored gender too.
        /// </summary>
        public async Task ResetAllValues()
        {
            form = new StrokeVolumeIndexModel();
            form.BsaValue = null;
            BSAHighlightClass = "";
            IsDiameter = true;
            IsArea = false;
            BSAInput = false;
            HeartInput = false;
            LvotDInput = false;
            LvotVtiInput = false;
            LvotAreaInput = false;
            GenderHightlightClass = "";
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                UserDetail.Gender = null;
                await UpdateUserDetail();
            }

            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are fixed per position so the renderer can match elements between
        /// renders; helpers take a base number and add fixed offsets.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The return value of SetMenuType is rendered as content ahead of the header.
            builder.AddContent(0, MenuTypeState.SetMenuType(3));
            builder.OpenComponent<Header>(1);
            builder.AddComponentParameter(2, "DbService", db);
            builder.AddComponentParameter(3, "DbFactory", DbFactory);
            builder.AddComponentParameter(4, "Title", "Stroke volume, stroke volume index, and cardiac output by VTI");
            builder.AddComponentParameter(5, "FormulaMainListId", 18);
            builder.CloseComponent();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "page-content-container");
            builder.OpenComponent<EditForm>(8);
            builder.AddComponentParameter(9, "Model", form);
            builder.AddComponentParameter(10, "id", "AVA-Ratio-Vit");
            // The lambda ignores the EditContext and always renders the same RenderFormContent
            // method.
            builder.AddComponentParameter(11, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormContent));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderFormContent(RenderTreeBuilder b)
        {
            b.OpenComponent<DataAnnotationsValidator>(0);
            b.CloseComponent();
            b.OpenComponent<ValidationSummary>(1);
            b.CloseComponent();
            b.OpenComponent<DataAnnotationsValidator>(2);
            b.CloseComponent();

            b.OpenElement(3, "div");
            b.AddAttribute(4, "class", "container mb-5");
            b.OpenElement(5, "div");
            b.AddAttribute(6, "class", "row");
            b.OpenElement(7, "div");
            b.AddAttribute(8, "class", "col-12");
            b.OpenElement(9, "div");
            b.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3  mar-bot-80");

            // BSA input with calculator icon opening the height/weight modal
            b.OpenElement(11, "div");
            b.AddAttribute(12, "class", "row input-row " + BSAHighlightClass);
            b.OpenElement(13, "div");
            b.AddAttribute(14, "class", TextInputClass);
            b.AddMarkupContent(15, "<div class=\"label-text\"> BSA*</div>");
            b.OpenElement(16, "div");
            b.AddAttribute(17, "class", "input-container");
            // A typed BSA runs StoreBSAValue, while the calculator icon below opens the modal and
            // runs ValidateBsaModal.
            RenderCustomInput(b, 18, form.BsaValue, value => form.BsaValue = value, StoreBSAValue);
            b.OpenElement(24, "i");
            b.AddAttribute(25, "class", "input-calc-icon");
            b.AddAttribute(26, "data-toggle", "modal");
            b.AddAttribute(27, "data-target", "#LvMass2DMethodBsaModal");
            b.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            b.AddMarkupContent(29, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            b.CloseElement();
            b.CloseElement();
            b.CloseElement();
            b.AddMarkupContent(30, UnitMarkup("m<sup>2</sup>"));
            b.CloseElement();
            RenderRangeWarning(b, 31, BSAInput);

            b.OpenComponent<DiameterComponent>(34);
            b.AddComponentParameter(35, "Label", "LVOT Input*");
            b.AddComponentParameter(36, "ColumnSize", "5");
            b.AddComponentParameter(37, "DiameterRange", "1-5");
            b.AddComponentParameter(38, "DiameterParam", form.LVOTDiameter);
            b.AddComponentParameter(39, "AreaParam", form.LVOTArea);
            b.AddComponentParameter(40, "OnDiameterChanged", EventCallback.Factory.Create<double?>(this, HandleLVOTDiameterCalculated));
            b.CloseComponent();

            // Each helper uses a fixed span of sequence numbers: a measurement row takes 14, a
            // range warning 3, a result row 6 and a custom input 6. That is why the call sites
            // step from 41 to 55 to 58; if a helper's offsets change, these gaps must change with
            // them.
            RenderMeasurementRow(b, 41, "LVOT VTI*", "cm", form.LVOTVit, value => form.LVOTVit = value);
            RenderRangeWarning(b, 55, LvotVtiInput);
            RenderMeasurementRow(b, 58, "Heart rate", "bpm", form.HeartRate, value => form.HeartRate = value);
            RenderRangeWarning(b, 72, HeartInput);

            RenderResultRow(b, 75, ResultRowClass, "Stroke Volume (mL)", form.StrokeVolume);
            RenderResultRow(b, 81, ResultRowClass, "Stroke Volume Index (mL/m<sup>2</sup>)", form.StrokeVolumeIndex);
            RenderResultRow(b, 87, ResultRowClass, "Cardiac Output (L/min)", form.CardiacOutput);
            // The last result row passes its own classes, with no mb-4 margin, unlike the three
            // above.
            RenderResultRow(b, 93, "row result-row  mr-auto ml-auto mb-3 mt-4", "Cardiac Index (L/min/m<sup>2</sup>)", form.CardicIndex);

            b.AddMarkupContent(99, CitationMarkup);

            // BSA modal
            b.OpenElement(100, "div");
            b.AddAttribute(101, "class", "modal fade modal-custom");
            b.AddAttribute(102, "id", "LvMass2DMethodBsaModal");
            b.AddAttribute(103, "tabindex", "-1");
            b.AddAttribute(104, "role", "dialog");
            b.AddAttribute(105, "aria-labelledby", "exampleModalLabel");
            b.AddAttribute(106, "aria-hidden", "true");
            b.OpenElement(107, "div");
            b.AddAttribute(108, "class", "modal-dialog modal-dialog-centered");
            b.AddAttribute(109, "role", "document");
            b.OpenElement(110, "div");
            b.AddAttribute(111, "class", "modal-content");
            b.AddMarkupContent(112, ModalHeaderMarkup);
            b.OpenElement(113, "div");
            b.AddAttribute(114, "class", "modal-body");
            // Each modal row takes 12 sequence numbers, 115 to 126 and 127 to 138, so the footer
            // starts at 139.
            RenderModalRow(b, 115, "Height*", "cm", form.BsaForm.Height, value => form.BsaForm.Height = value);
            RenderModalRow(b, 127, "Weight*", "kg", form.BsaForm.Weight, value => form.BsaForm.Weight = value);
            b.CloseElement();
            b.OpenElement(139, "div");
            // IsValidBtn picks the enabled or disabled styling here and on Save below, where it
            // also sets the disabled attribute.
            b.AddAttribute(140, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            b.OpenElement(141, "div");
            b.AddAttribute(142, "class", "modal-reset");
            b.AddAttribute(143, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            b.AddMarkupContent(144, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            b.CloseElement();
            b.OpenElement(145, "button");
            b.AddAttribute(146, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            b.AddAttribute(147, "data-dismiss", "modal");
            b.AddAttribute(148, "type", "submit");
            b.AddAttribute(149, "disabled", !IsValidBtn);
            // Save runs CalculateBsa, which saves the new BSA and recalculates the results.
            b.AddAttribute(150, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            b.AddContent(151, "SAVE");
            b.CloseElement();
            b.CloseElement();
            b.CloseElement();
            b.CloseElement();
            b.CloseElement();

            b.CloseElement();
            b.CloseElement();
            b.CloseElement();
            b.CloseElement();
        }

        /// <summary>
        /// Uses numbers seq to seq+5. ValueChanged writes the form field through setValue, and
        /// OnValueInput runs the caller's recompute step.
        /// </summary>
        private void RenderCustomInput(RenderTreeBuilder b, int seq, double? value, Action<double?> setValue, Func<Task> onInput)
        {
            b.OpenComponent<CustomInput>(seq);
            b.AddComponentParameter(seq + 1, "AdditionalClasses", "");
            b.AddComponentParameter(seq + 2, "Placeholder", "");
            b.AddComponentParameter(seq + 3, "OnValueInput", EventCallback.Factory.Create(this, onInput));
            b.AddComponentParameter(seq + 4, "Value", value);
            b.AddComponentParameter(seq + 5, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
            b.CloseComponent();
        }

        private void RenderMeasurementRow(RenderTreeBuilder b, int seq, string label, string unit, double? value, Action<double?> setValue)
        {
            b.OpenElement(seq, "div");
            b.AddAttribute(seq + 1, "class", "row input-row");
            b.OpenElement(seq + 2, "div");
            b.AddAttribute(seq + 3, "class", TextInputClass);
            b.AddMarkupContent(seq + 4, $"<div class=\"label-text label-white-space\">{label}</div>");
            b.OpenElement(seq + 5, "div");
            b.AddAttribute(seq + 6, "class", "input-container");
            // Every measurement row recalculates the results on input.
            RenderCustomInput(b, seq + 7, value, setValue, CalculateStrokeIndex);
            b.CloseElement();
            b.CloseElement();
            b.AddMarkupContent(seq + 13, UnitMarkup(unit));
            b.CloseElement();
        }

        private void RenderModalRow(RenderTreeBuilder b, int seq, string label, string unit, double? value, Action<double?> setValue)
        {
            b.OpenElement(seq, "div");
            b.AddAttribute(seq + 1, "class", "row input-row");
            b.AddMarkupContent(seq + 2, $"<div class=\"col-2 mt-2 lv-font-color label-bold\">{label}</div>");
            b.OpenElement(seq + 3, "div");
            b.AddAttribute(seq + 4, "class", "col-8");
            // Modal inputs only run ValidateBsaModal; BSA is not recomputed until Save.
            RenderCustomInput(b, seq + 5, value, setValue, ValidateBsaModal);
            b.CloseElement();
            b.AddMarkupContent(seq + 11, $"<div class=\"col-2 mt-2 lv-font-color\">{unit}</div>");
            b.CloseElement();
        }

        private static void RenderRangeWarning(RenderTreeBuilder b, int seq, bool show)
        {
            b.OpenElement(seq, "div");
            // Both states render the warning text; only the class decides whether it is shown.
            b.AddAttribute(seq + 1, "class", show ? "wronginput" : "hidden ");
            b.AddContent(seq + 2, RangeWarning);
            b.CloseElement();
        }

        private static void RenderResultRow(RenderTreeBuilder b, int seq, string rowClass, string heading, double? value)
        {
            b.OpenElement(seq, "div");
            b.AddAttribute(seq + 1, "class", rowClass);
            b.AddMarkupContent(seq + 2, $"<div class=\"col-6 result-heading\">{heading}</div>");
            b.OpenElement(seq + 3, "div");
            b.AddAttribute(seq + 4, "class", "m-auto html-reset");
            // A null result renders nothing, so the result stays blank.
            b.AddContent(seq + 5, value);
            b.CloseElement();
            b.CloseElement();
        }

        /// <summary>
        /// The info icon is emitted with the hidden class, so only the unit text shows.
        /// </summary>
        private static string UnitMarkup(string unit)
        {
            return $"<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">{unit}</span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>";
        }
    }
}
