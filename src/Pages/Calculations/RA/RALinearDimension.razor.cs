/*
 * A Blazor page that indexes two RA axis lengths by body surface area (BSA) and labels each result
 * Normal or Enlarged using cutoffs that depend on gender. On load it detects whether it runs
 * inside the app, reads the stored user record (through IService in the app, otherwise from the
 * IndexedDB store "ElleTecDB"), fills the form from it, writes it back and runs
 * calculateRALinearDimension. Every input change ends in calculateRALinearDimension. That method
 * copies the form's height, weight and BSA into UserDetail, saves them, sets the out-of-range
 * warning flags, then divides each axis by BSA and classifies the result. BSA can be typed in
 * directly or derived in a modal from height and weight. The markup is built by hand in
 * BuildRenderTree, and it reads the `form` field on every render.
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
using SharedPages.Shared;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.RA
{
    /// <summary>
    /// Page component reachable at /ra-dimensions; it has no .razor markup of its own, so all UI
    /// comes from BuildRenderTree below.
    /// </summary>
    [Route("/ra-dimensions")]
    public class RALinearDimension : ComponentBase
    {
        /// <summary>
        /// Factory for the browser IndexedDB store, used for reads and writes only when IsMobile is
        /// false.
        /// </summary>
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }
        /// <summary>
        /// Storage service used instead of IndexedDB when IsMobile is true.
        /// </summary>
        [Inject]
        private IService db { get; set; }
        [Inject]
        private IHelperClass helperClass { get; set; }
        [Inject]
        private MenuTypeState MenuTypeState { get; set; }
        /// <summary>
        /// Holds every input and computed output. ResetAllValues replaces the whole object, which
        /// works because the render tree reads the field anew on each render.
        /// </summary>
        RALinearDimensionForm form = new RALinearDimensionForm();
        /// <summary>
        /// The single persisted user record; GetUserDetails can leave it null when storage is
        /// empty, so most methods below create a fresh instance before writing to it.
        /// </summary>
        private UserDetails UserDetail { get; set; } = new UserDetails();
        /// <summary>
        /// 1 for male, 2 for female, null when no usable gender is known; the calculation produces
        /// results only when this has a value.
        /// </summary>
        private int? GenderCode = null;
        /// <summary>
        /// True while the current BSA does not allow results to be shown; recomputed by several
        /// methods from form.BsaValue.
        /// </summary>
        public bool IsHidden { get; set; } = true;
        [Inject] public IJSRuntime jsRuntime { get; set; }
        [Inject] public ResetFormService ResetFormService { get; set; } 
        /// <summary>
        /// Extra CSS class added to the BSA row when a stored BSA was loaded; cleared by
        /// ResetAllValues.
        /// </summary>
        public string BSAHighlightClass { get; set; }
        public string GenderHightlightClass { get; set; }
        /// <summary>
        /// Either "Desktop" or the string returned by the isHttp JS function.
        /// </summary>
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; }
        /// <summary>
        /// Enables the modal's Save button only while both height and weight are positive.
        /// </summary>
        public bool IsValidBtn { get; set; } 
        /// <summary>
        /// Flags that switch the three "outside of the normal range" messages between the
        /// wronginput and hidden classes.
        /// </summary>
        public bool BSAInput { get; set; }
        public bool MinorInput { get; set; }
        public bool MajorInput { get; set; }

        /// <summary>
        /// Platform detection must finish before GetUserDetails and UpdateUserDetail, because both
        /// choose their storage by IsMobile.
        /// </summary>
        protected override async Task OnInitializedAsync()
       {
            // Lets another part of the app clear this page through ResetFormService; ResetForm is
            // the handler.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            // Runs right after loading, so a loaded record is written straight back
            // before the first calculation.
            if (UserDetail != null)
                await UpdateUserDetail();
            // Computes results from the restored BSA, gender and inputs so the first render
            // already shows them.
            await calculateRALinearDimension();
        }
        /// <summary>
        /// Runs after every render, not only the first, so the JS number validation is reattached
        /// to inputs that were re-rendered; the call is not awaited.
        /// </summary>
        protected override void OnAfterRender(bool isFirstRender)
        {
            jsRuntime.InvokeVoidAsync("validateNumbers");
          
        }
        /// <summary>
        /// IsMobile ends true only when isDevice reports a device and isHttp then returns "app" in
        /// any letter case. For example, isDevice true with isHttp "Web" gives IsMobile false;
        /// isDevice false skips isHttp and sets IsDevice to "Desktop".
        /// </summary>
        public async Task FindResponsiveness()
        {
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            IsDevice = IsMobile? await jsRuntime.InvokeAsync<string>("isHttp"):"Desktop";
            if (IsDevice.ToLower()=="app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }
        }

        /// <summary>
        /// Loads the stored record and copies its usable parts into the form; on the web path it
        /// opens version 2 of "ElleTecDB" and takes the first row, which is null when the table is
        /// empty.
        /// </summary>
        protected async Task GetUserDetails()
        {
            if (IsMobile)
                UserDetail = await db.GetUserDetailsAsync();
            else
            {
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    UserDetail = dbWeb.UserDetail.FirstOrDefault();
                }
            }

            if (UserDetail != null)
            {
                // form.Gender is false only for "Male", so "Female" and any other stored string
                // both give true; GenderCode below is what separates them.
                form.Gender = UserDetail.Gender == "Male" ? false : true;
                form.IsGenderSelected = true;

                if (UserDetail.Gender == "Male")
                {
                    GenderCode = 1; // For Male
                    GenderHightlightClass = "Gender-highlight";
                }
                else if (UserDetail.Gender == "Female")
                {
                    GenderCode = 2; // For Female
                    GenderHightlightClass = "Gender-highlight";

                }
                else
                {
                    // An unrecognised gender leaves GenderCode null, so no results appear until a
                    // radio button is clicked.
                    GenderCode = null; // For Other
                } 

                // A stored zero counts as "not set" and leaves the form value untouched.
                if (UserDetail.Height > 0)
                    form.BsaForm.Height = UserDetail.Height;
                if (UserDetail.Weight > 0)
                    form.BsaForm.Weight = UserDetail.Weight;
                if (UserDetail.BSA > 0)
                {
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
            }
        }
        /// <summary>
        /// Saves UserDetail to whichever store GetUserDetails read from. On the web path the table
        /// is cleared before the add, so it holds just this one record after SaveChanges.
        /// </summary>
        protected async Task UpdateUserDetail()
        {
            if (IsMobile)
                await db.UpdateUserDetailsAsync(UserDetail);
            else
            {
                using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
                {
                    dbWeb.UserDetail.Clear();
                    dbWeb.UserDetail.Add(UserDetail);
                    await dbWeb.SaveChanges();

                }

            }
        }

        /// <summary>
        /// Handler for ResetFormService.ResetRequested; ResetAllValues also calls StateHasChanged
        /// itself once its save completes.
        /// </summary>
        private void ResetForm()
        {
            StateHasChanged(); // Trigger UI update if necessary
            ResetAllValues();
        }
        /// <summary>
        /// Runs when the modal's calculator icon is clicked and on each height or weight input. It
        /// updates the Save button state and copies height and weight into UserDetail without
        /// saving them; the save happens later through CalculateBsa or calculateRALinearDimension.
        /// </summary>
        private async Task ValidateBsaModal()
        {
            double height = 0;
            double weight = 0;
            // A null BSA compares as false, so IsHidden becomes true until a positive BSA exists.
            IsHidden=form.BsaValue > 0.0 ?false:true;
            if (form != null && form.BsaForm != null)

            {
                // Missing or non-positive entries stay 0 and are written to UserDetail as 0.
                if (form.BsaForm.Height.HasValue && form.BsaForm.Height.Value > 0)
                {
                    height = form.BsaForm.Height.Value;
                }
                if (form.BsaForm.Weight.HasValue && form.BsaForm.Weight.Value > 0)
                {
                    weight = form.BsaForm.Weight.Value;
                }
                // Both values must be present and positive; for example, height 170 with no weight
                // keeps Save disabled.
                if ((form.BsaForm.Height.HasValue && form.BsaForm.Height.Value > 0) && (form.BsaForm.Weight.HasValue && form.BsaForm.Weight.Value > 0))
                {
                    IsValidBtn = true;
                }
                else
                {
                    IsValidBtn = false;
                }
            }
            else
            {
                IsValidBtn = false;
            }
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            // Update properties individually
            if (UserDetail != null)
            {
                UserDetail.Height = height;
                UserDetail.Weight = weight;
            }
            
          
        }
        /// <summary>
        /// Called when a BSA is typed directly. Height and weight are cleared in both the record
        /// and the modal, so the typed value is not overwritten by CalculateBsa recomputing from an
        /// earlier pair; with both null and a stored BSA above 0, CalculateBsa reuses the stored
        /// value.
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
                // An emptied BSA field is stored as 0.
                UserDetail.BSA = form.BsaValue ?? 0;
            }
          
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            // The record is saved here and again inside calculateRALinearDimension, which rewrites
            // it from the form values.
            await UpdateUserDetail();
            await calculateRALinearDimension();
        }

        /// <summary>
        /// Radio button handler: 1 means male, and any other number is treated as female for
        /// form.Gender and the stored string. The change is saved and the results are recomputed
        /// with the new cutoffs.
        /// </summary>
        private async Task GenderChanged(int gender)
        {
            form.Gender = gender == 1;
            form.IsGenderSelected = true;
            GenderCode = gender;
            // Re-renders before the awaits, so the radio state updates before storage finishes.
            StateHasChanged();
            if (UserDetail != null)
            {
                UserDetail.Gender = (gender == 1) ? "Male" : "Female";
            }
            else
            {
                // With no stored record, a new one is created with Id 1 and the chosen gender.
                UserDetail = new UserDetails { Id = 1, Gender = (gender == 1) ? "Male" : "Female" };
            }
            await UpdateUserDetail();
            await calculateRALinearDimension();
        }
        /// <summary>
        /// Save handler of the BSA modal. It recomputes BSA when there is no stored BSA or when the
        /// modal holds a height or weight; otherwise it keeps the stored BSA. It then saves all
        /// three values and recalculates.
        /// </summary>
        private async Task CalculateBsa()
        {

            if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
            {
                // BSA = sqrt(height cm × weight kg / 3600), rounded to 2 decimals; e.g. 170 cm and
                // 70 kg give sqrt(11900/3600) = sqrt(3.3056) ≈ 1.818, shown as 1.82. If only one
                // of the two is present, BSA becomes null.
                form.BsaValue = (form.BsaForm.Height.HasValue && form.BsaForm.Weight.HasValue) ? Math.Round(Math.Sqrt((form.BsaForm.Height.Value*form.BsaForm.Weight.Value) / 3600), 2) : (double?)null;
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }
            IsHidden = form.BsaValue > 0.0 ? false : true;
            // BSA from 0.5 to 5 m², inclusive, hides the warning; a value outside that range shows
            // it, and a null leaves the flag as it was.
            if(form.BsaValue>=0.5 && form.BsaValue<=5)
            {
                BSAInput = false;
            }
            else if(form.BsaValue!=null)
            {
                BSAInput = true;
            }
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }

            if (UserDetail != null)
            {
                // Missing values are stored as 0, matching the "0 means not set" rule in
                // GetUserDetails.
                UserDetail.Height = form.BsaForm.Height == null ? 0 : form.BsaForm.Height.Value;
                UserDetail.Weight = form.BsaForm.Weight == null ? 0 : form.BsaForm.Weight.Value;
                UserDetail.BSA = form.BsaValue == null ? 0 : form.BsaValue.Value;
            }

            await UpdateUserDetail();
            await calculateRALinearDimension();

        }
        /// <summary>
        /// RESET in the modal: it clears height, weight and BSA in both the form and the stored
        /// record. ValidateBsaModal then runs on the cleared values, which disables Save, and the
        /// recalculation clears the results because BSA is now null.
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
            await calculateRALinearDimension();

        }
        /// <summary>
        /// Central recalculation, reached from load, every input, gender change and the modal. It
        /// always saves the form's height, weight and BSA to storage first, then sets the warning
        /// flags and the visibility flag, then computes the indexed axes and their labels, and
        /// finally re-renders.
        /// </summary>
        private async Task calculateRALinearDimension()
        {
            double height = 0;
            double weight = 0;
            double bsa = 0;
            if (UserDetail == null)
                UserDetail = new UserDetails();
                // Despite the indentation, this block is not governed by the null check above;
                // UserDetail is non-null at this point, so the block runs on every call.
                if (UserDetail != null)
                {
                    if (form.BsaForm.Height != null)
                        height = form.BsaForm.Height.Value;
                    if (form.BsaForm.Weight != null)
                        weight = form.BsaForm.Weight.Value;
                    if (form.BsaValue != null)
                        bsa = form.BsaValue.Value;
                    // Overwrites the stored values on every call, so clearing a form field also
                    // clears it in storage as 0.
                    UserDetail.Height = height;
                    UserDetail.Weight = weight;
                    UserDetail.BSA = bsa;
                    await UpdateUserDetail();
                }
            // This is recomputed further down with a 0.5 threshold, which is the value that
            // sticks.
            IsHidden = form.BsaValue > 0.0 ? false : true;
            // Same 0.5–5 range as CalculateBsa, but here a null BSA also clears the warning.
            if (form.BsaValue == null || (form.BsaValue >= 0.5 && form.BsaValue <= 5))
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }
            // Axis lengths from 1 to 10 cm, inclusive, or an empty field, hide the warning; e.g.
            // 12 cm shows it.
            if (form.RAMinor == null || (form.RAMinor >= 1 && form.RAMinor <= 10))
            {
                MinorInput = false;
            }
            else if (form.RAMinor != null)
            {
                MinorInput = true;
            }
            if (form.RAMajor == null || (form.RAMajor >= 1 && form.RAMajor <= 10))
            {
                MajorInput = false;
            }
            else if (form.RAMajor != null)
            {
                MajorInput = true;
            }
            // Final visibility: a BSA below 0.5, e.g. 0.3, keeps IsHidden true even though the
            // check above set it false.
            if (form.BsaValue >= 0.5 && form.BsaValue != null)
            {
                IsHidden = false;
            }
            else
            {
                IsHidden = true;
            }
            // Results need both a gender and a BSA; without either, the else branch blanks every
            // output.
            if (GenderCode.HasValue && form.BsaValue != null)
            {
                // An empty axis is treated as 0 here, but the null checks below keep it from
                // appearing as a result.
                var RAMinorValue = (form.RAMinor != null) ?(double)form.RAMinor : 0;
                var RAMajorValue = (form.RAMajor != null) ? (double)form.RAMajor : 0;
                // Axis divided by BSA, rounded to one decimal with halves rounded up. Example:
                // minor 4.5 cm over BSA 1.82 gives 2.4725, shown as 2.5. A BSA of exactly 0 yields
                // 0 instead of a division.
                double RAMinorBSA = (bsa > 0 && form.RAMinor != null) ? RAMinorValue / bsa : 0;
                RAMinorBSA = Math.Round(RAMinorBSA, 1, MidpointRounding.AwayFromZero);
                double RAMajorBSA = (bsa > 0 && form.RAMajor != null) ? RAMajorValue / bsa : 0;
                RAMajorBSA = Math.Round(RAMajorBSA, 1, MidpointRounding.AwayFromZero);

                // An empty axis blanks both its raw and indexed outputs, so its result row shows
                // nothing.
                if (form.RAMinor == null)
                {
                    form.RAMinorBSAValue = null;
                    form.RAMinorValue = null;
                }
                else if (form.RAMinor != null)
                {
                    form.RAMinorBSAValue = RAMinorBSA;
                    form.RAMinorValue = RAMinorValue;
                }
                if (form.RAMajor == null)
                {
                    form.RAMajorBSAValue = null;
                    form.RAMajorValue = null;
                }
                else if (form.RAMajor != null)
                {
                    form.RAMajorBSAValue = RAMajorBSA;
                    form.RAMajorValue = RAMajorValue;
                }
                 // Labels are cleared before classification, so an axis left empty ends with an
                 // empty label.
                 form.RAMajorBsaRange = form.RAMinorBSARange = "";


                // Only 1 and 2 have cases; any other code leaves both labels empty while the
                // indexed numbers stay filled.
                switch (GenderCode.Value)
                {
                    // Male cutoffs on the rounded value: minor at most 2.5 and major at most 3.0
                    // are Normal. So 2.54 rounds to 2.5 and is Normal, while 2.55 rounds to 2.6
                    // and is Enlarged.
                    case 1: // For Male
                        if(form.RAMinor!=null)
                        {
                            if (RAMinorBSA <= 2.5)
                            {
                                form.RAMinorBSARange = "Normal";
                            }
                            else if (RAMinorBSA > 2.5)
                            {
                                form.RAMinorBSARange = "Enlarged";
                            }
                        }
                        
                        if (form.RAMajor != null)
                        {
                            if (RAMajorBSA <= 3.0)
                            {
                                form.RAMajorBsaRange = "Normal";
                            }
                            else if (RAMajorBSA > 3.0)
                            {
                                form.RAMajorBsaRange = "Enlarged";

                            }
                        }
                     
                        break;
                    // Female cutoffs: minor uses the same 2.5 limit, but major allows up to 3.1.
                    // For example, major 5.6 cm over BSA 1.82 gives 3.0769, rounded to 3.1, which
                    // is Normal here but Enlarged for a male.
                    case 2: // For Female
                        if (form.RAMinor != null)
                        {
                            if (RAMinorBSA <= 2.5)
                            {
                                form.RAMinorBSARange = "Normal";
                            }
                            else if (RAMinorBSA > 2.5)
                            {
                                form.RAMinorBSARange = "Enlarged";
                            }
                        }
                        if (form.RAMajor != null)
                        {
                            if (RAMajorBSA <= 3.1)
                            {
                                form.RAMajorBsaRange = "Normal";
                            }
                            else if (RAMajorBSA > 3.1)
                            {
                                form.RAMajorBsaRange = "Enlarged";

                            }
                        }


                        break;
                }
            }
            else
            {
                // Also clears RAMinorRange and RAMajorRange, which the result branch above never
                // sets.
                form.RAMajorBSAValue = form.RAMinorBSAValue = form.RAMajorValue=form.RAMinorValue = null;
                form.RAMinorRange = form.RAMajorRange = form.RAMajorBsaRange = form.RAMinorBSARange = "";
            }
            // Needed because this method also runs from lifecycle code and from other handlers,
            // not only from UI events.
            StateHasChanged();
        }

        /// <summary>
        /// Clears the page back to an empty state, including the stored BSA, height, weight and
        /// gender. The new form object replaces the old one, and the render tree picks it up on the
        /// next render because every binding reads through the `form` field.
        /// </summary>
        public async Task ResetAllValues()
        {
            IsHidden = true;
            IsValidBtn = false;
            form = new RALinearDimensionForm(); 
            // Gives form a BsaForm explicitly; the modal bindings and the calculations dereference
            // form.BsaForm without null checks.
            form.BsaForm = new BsaForm();
            form.BsaValue = null;
            GenderCode = null;
            BSAInput=false;
            MajorInput = false;
            MinorInput = false;
            BSAHighlightClass = "";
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
        /// Hand-written render tree. The numeric sequence arguments identify positions for Blazor's
        /// diffing, so they must stay constant per position and increase within the method. New
        /// elements need numbers that are not already used rather than a renumbering on every
        /// change.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Marks the Calculations menu as active on every render; the call's return value is
            // added as text content.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenComponent<Header>(1);
            // The Header component receives both storage objects, so it can reach the same stores
            // this page uses.
            builder.AddComponentParameter(2, "DbService", db);
            builder.AddComponentParameter(3, "DbFactory", DbFactory);
            builder.AddComponentParameter(4, "Title", "RA linear dimensions");
            builder.AddComponentParameter(5, "FormulaMainListId", 8);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n\r\n");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "page-content-container");
            builder.OpenComponent<EditForm>(9);
            builder.AddComponentParameter(10, "Model", form);
            builder.AddComponentParameter(11, "id", "RA-Linear-Dimension");
            // The EditForm wraps the whole page, with `form` as its model so data annotations on
            // the form class are validated.
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment<EditContext>)(context => content =>
            {
                content.OpenComponent<DataAnnotationsValidator>(13);
                content.CloseComponent();
                content.AddMarkupContent(14, "\r\n");
                content.OpenComponent<ValidationSummary>(15);
                content.CloseComponent();
                content.AddMarkupContent(16, "\r\n");
                content.OpenComponent<DataAnnotationsValidator>(17);
                content.CloseComponent();
                content.AddMarkupContent(18, "\r\n");
                content.OpenElement(19, "div");
                content.AddAttribute(20, "class", "container mb-5");
                content.OpenElement(21, "div");
                content.AddAttribute(22, "class", "row");
                content.OpenElement(23, "div");
                content.AddAttribute(24, "class", "col-12");
                content.OpenElement(25, "div");
                content.AddAttribute(26, "class", "col-md-12 col-sm-12 mt-3  mar-bot-80 ");

                // BSA input
                content.OpenElement(27, "div");
                // The row gains the highlight class only after a stored BSA was loaded in
                // GetUserDetails.
                content.AddAttribute(28, "class", "row input-row " + BSAHighlightClass);
                content.OpenElement(29, "div");
                content.AddAttribute(30, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
                content.AddMarkupContent(31, "<div class=\"label-text\"> BSA*</div>\r\n");
                content.OpenElement(32, "div");
                content.AddAttribute(33, "class", "input-container");
                content.OpenComponent<CustomInput>(34);
                content.AddComponentParameter(35, "AdditionalClasses", "");
                content.AddComponentParameter(36, "Placeholder", "");
                // ValueChanged writes the typed number into form.BsaValue, and OnValueInput runs
                // StoreBSAValue, which reads form.BsaValue and saves it.
                content.AddComponentParameter(37, "OnValueInput", EventCallback.Factory.Create(this, StoreBSAValue));
                content.AddComponentParameter(38, "Value", form.BsaValue);
                content.AddComponentParameter(39, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaValue = value));
                content.CloseComponent();
                content.AddMarkupContent(40, "\r\n");
                content.OpenElement(41, "i");
                content.AddAttribute(42, "class", "input-calc-icon");
                content.AddAttribute(43, "data-toggle", "modal");
                // Bootstrap data attributes open the modal whose id is set further down. The click
                // also runs ValidateBsaModal, so Save starts in the right state for the values
                // already entered.
                content.AddAttribute(44, "data-target", "#LvMass2DMethodBsaModal");
                content.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
                content.AddMarkupContent(46, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(47, "\r\n\r\n");
                content.AddMarkupContent(48, "<div class=\"col-3 col-md-2 col-lg-1  mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
                content.CloseElement();
                content.AddMarkupContent(49, "\r\n");
                content.OpenElement(50, "div");
                // Shows the range warning only while BSAInput is set by CalculateBsa or
                // calculateRALinearDimension.
                content.AddAttribute(51, "class", BSAInput ? "wronginput" : "hidden ");
                content.AddContent(52, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
                content.CloseElement();
                content.AddMarkupContent(53, "\r\n\r\n\r\n");

                // Gender selection
                content.OpenElement(54, "div");
                content.AddAttribute(55, "class", "row input-row " + GenderHightlightClass);
                content.AddMarkupContent(56, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">\r\nGender*\r\n</div>\r\n");
                content.OpenElement(57, "div");
                content.AddAttribute(58, "class", "form-check form-check-inline ");
                content.OpenElement(59, "label");
                content.AddAttribute(60, "class", "custom-radio-btn");
                content.AddMarkupContent(61, "<span class=\"label radio-label\">Male</span>\r\n");
                content.OpenElement(62, "input");
                content.AddAttribute(63, "type", "radio");
                content.AddAttribute(64, "id", "rbMale");
                content.AddAttribute(65, "name", "inlineRadioOptions");
                content.AddAttribute(66, "class", "form-check-input ");
                // The checked state is derived from GenderCode on each render, which is how a
                // loaded or reset gender appears in the radio buttons.
                content.AddAttribute(67, "checked", GenderCode == 1);
                // Sets GenderCode at once, then GenderChanged sets it again, saves the record and
                // recalculates.
                content.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    GenderCode = 1;
                    GenderChanged(1);
                }));
                content.CloseElement();
                content.AddMarkupContent(69, "\r\n");
                content.OpenElement(70, "input");
                content.AddAttribute(71, "class", "form-check-input ");
                content.AddAttribute(72, "type", "radio");
                content.AddAttribute(73, "name", "inlineRadioOptions");
                content.AddAttribute(74, "id", "rbMale");
                content.AddAttribute(75, "value", "1");
                content.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    GenderChanged(1);
                }));
                content.CloseElement();
                content.AddMarkupContent(77, "\r\n<span class=\"checkmark\"></span>");
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(78, "\r\n");
                content.OpenElement(79, "div");
                content.AddAttribute(80, "class", "form-check form-check-inline ");
                content.OpenElement(81, "label");
                content.AddAttribute(82, "class", "custom-radio-btn");
                content.AddMarkupContent(83, "<span class=\"label radio-label custom-check\">Female</span>\r\n");
                content.OpenElement(84, "input");
                content.AddAttribute(85, "type", "radio");
                content.AddAttribute(86, "id", "rbFemale");
                content.AddAttribute(87, "name", "inlineRadioOptions");
                content.AddAttribute(88, "class", "form-check-input ");
                content.AddAttribute(89, "checked", GenderCode == 2);
                content.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    GenderCode = 2;
                    GenderChanged(2);
                }));
                content.CloseElement();
                content.AddMarkupContent(91, "\r\n");
                content.OpenElement(92, "input");
                content.AddAttribute(93, "class", "form-check-input ");
                content.AddAttribute(94, "type", "radio");
                content.AddAttribute(95, "name", "inlineRadioOptions");
                content.AddAttribute(96, "id", "rbFemale");
                content.AddAttribute(97, "value", "2");
                content.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    GenderChanged(2);
                }));
                content.CloseElement();
                content.AddMarkupContent(99, "\r\n<span class=\"checkmark\"></span>");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(100, "\r\n\r\n");

                // RA minor axis input
                content.OpenElement(101, "div");
                content.AddAttribute(102, "class", "row input-row");
                content.AddMarkupContent(103, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">\r\nRA minor axis dimension\r\n</div>\r\n");
                content.OpenElement(104, "div");
                content.AddAttribute(105, "class", "col-9 col-md-10 col-lg-11 pl-0");
                content.OpenComponent<CustomInput>(106);
                content.AddComponentParameter(107, "AdditionalClasses", "");
                content.AddComponentParameter(108, "Placeholder", "");
                // Each input in the minor axis field triggers a full recalculation and save.
                content.AddComponentParameter(109, "OnValueInput", EventCallback.Factory.Create(this, calculateRALinearDimension));
                content.AddComponentParameter(110, "Value", form.RAMinor);
                content.AddComponentParameter(111, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.RAMinor = value));
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(112, "\r\n");
                content.AddMarkupContent(113, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color icon-design\"><span class=\"align-unit\">cm</span>\r\n\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
                content.CloseElement();
                content.AddMarkupContent(114, "\r\n");
                content.OpenElement(115, "div");
                // Warning for a minor axis outside 1–10 cm, driven by MinorInput.
                content.AddAttribute(116, "class", MinorInput ? "wronginput" : "hidden ");
                content.AddContent(117, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
                content.CloseElement();
                content.AddMarkupContent(118, "\r\n\r\n");

                // RA major axis input
                content.OpenElement(119, "div");
                content.AddAttribute(120, "class", "row input-row");
                content.AddMarkupContent(121, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">\r\nRA major axis dimension\r\n</div>\r\n");
                content.OpenElement(122, "div");
                content.AddAttribute(123, "class", "col-9 col-md-10 col-lg-11 pl-0");
                content.OpenComponent<CustomInput>(124);
                content.AddComponentParameter(125, "AdditionalClasses", "");
                content.AddComponentParameter(126, "Placeholder", "");
                // Same wiring as the minor axis: each input recalculates.
                content.AddComponentParameter(127, "OnValueInput", EventCallback.Factory.Create(this, calculateRALinearDimension));
                content.AddComponentParameter(128, "Value", form.RAMajor);
                content.AddComponentParameter(129, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.RAMajor = value));
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(130, "\r\n");
                content.AddMarkupContent(131, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color\"><span class=\"align-unit\">cm</span>\r\n\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
                content.CloseElement();
                content.AddMarkupContent(132, "\r\n");
                content.OpenElement(133, "div");
                content.AddAttribute(134, "class", MajorInput ? "wronginput" : "hidden ");
                content.AddContent(135, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
                content.CloseElement();
                content.AddMarkupContent(136, "\r\n\r\n\r\n\r\n");

                // Results
                content.OpenElement(137, "div");
                content.AddAttribute(138, "class", "col-12");
                content.OpenComponent<ResultRow>(139);
                content.AddComponentParameter(140, "Heading", "RA minor axis dimension (cm/m<sup>2</sup>)");
                // Convert.ToString returns an empty string for a null value, so an empty or
                // unusable axis shows a blank result.
                content.AddComponentParameter(141, "Result", Convert.ToString(form.RAMinorBSAValue));
                content.AddComponentParameter(142, "ResultRange", form.RAMinorBSARange);
                // Both result rows are always shown; the values and labels decide what they
                // display.
                content.AddComponentParameter(143, "IsResultRowHidden", false);
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(144, "\r\n\r\n");
                content.OpenElement(145, "div");
                content.AddAttribute(146, "class", "col-12 ");
                content.OpenComponent<ResultRow>(147);
                content.AddComponentParameter(148, "Heading", "RA major axis dimension (cm/m<sup>2</sup>)");
                content.AddComponentParameter(149, "Result", Convert.ToString(form.RAMajorBSAValue));
                content.AddComponentParameter(150, "ResultRange", form.RAMajorBsaRange);
                content.AddComponentParameter(151, "IsResultRowHidden", false);
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(152, "\r\n");
                content.AddMarkupContent(153, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nLang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14.\r\n\r\n<a href=\"https://guidelines.example/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://guidelines.example/uploads/2015/01/ChamberQuantification2015.pdf</u></a></div></div>\r\n");
                content.OpenComponent<ReferenceTableModal>(154);
                // Image shown in the reference table modal.
                content.AddComponentParameter(155, "ReferenceImageSource", "Images/ReferenceTables/RA/RALinearDimensionNew.png");
                content.CloseComponent();
                content.AddMarkupContent(156, "\r\n\r\n\r\n");

                // BSA modal
                content.OpenElement(157, "div");
                content.AddAttribute(158, "class", "modal fade modal-custom");
                // The calculator icon's data-target points to this id, so the two must match.
                content.AddAttribute(159, "id", "LvMass2DMethodBsaModal");
                content.AddAttribute(160, "tabindex", "-1");
                content.AddAttribute(161, "role", "dialog");
                content.AddAttribute(162, "aria-labelledby", "exampleModalLabel");
                content.AddAttribute(163, "aria-hidden", "true");
                content.OpenElement(164, "div");
                content.AddAttribute(165, "class", "modal-dialog modal-dialog-centered");
                content.AddAttribute(166, "role", "document");
                content.OpenElement(167, "div");
                content.AddAttribute(168, "class", "modal-content");
                content.AddMarkupContent(169, "<div class=\"modal-header\"><h5 class=\"modal-title lv-font-color\" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>\r\n");
                content.OpenElement(170, "div");
                content.AddAttribute(171, "class", "modal-body");
                content.OpenElement(172, "div");
                content.AddAttribute(173, "class", "row input-row");
                content.AddMarkupContent(174, "<div class=\"col-2 mt-2 lv-font-color\">\r\nHeight*\r\n</div>\r\n");
                content.OpenElement(175, "div");
                content.AddAttribute(176, "class", "col-8");
                content.OpenComponent<CustomInput>(177);
                content.AddComponentParameter(178, "AdditionalClasses", "");
                content.AddComponentParameter(179, "Placeholder", "");
                // Each height or weight input re-runs ValidateBsaModal, so the Save button enables
                // as soon as both values are positive.
                content.AddComponentParameter(180, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
                content.AddComponentParameter(181, "Value", form.BsaForm.Height);
                content.AddComponentParameter(182, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Height = value));
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(183, "\r\n");
                content.AddMarkupContent(184, "<div class=\"col-2 mt-2 lv-font-color\">\r\ncm\r\n</div>");
                content.CloseElement();
                content.AddMarkupContent(185, "\r\n\r\n");
                content.OpenElement(186, "div");
                content.AddAttribute(187, "class", "row input-row");
                content.AddMarkupContent(188, "<div class=\"col-2 mt-2 lv-font-color\">\r\nWeight*\r\n</div>\r\n");
                content.OpenElement(189, "div");
                content.AddAttribute(190, "class", "col-8");
                content.OpenComponent<CustomInput>(191);
                content.AddComponentParameter(192, "AdditionalClasses", "");
                content.AddComponentParameter(193, "Placeholder", "");
                content.AddComponentParameter(194, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
                content.AddComponentParameter(195, "Value", form.BsaForm.Weight);
                content.AddComponentParameter(196, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Weight = value));
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(197, "\r\n");
                content.AddMarkupContent(198, "<div class=\"col-2 mt-2 lv-font-color\">\r\nkg\r\n</div>");
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(199, "\r\n");
                content.OpenElement(200, "div");
                // The footer styling follows IsValidBtn, mirroring the Save button's disabled
                // state.
                content.AddAttribute(201, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
                content.OpenElement(202, "div");
                content.AddAttribute(203, "class", "modal-reset");
                // Clears the modal inputs, the BSA and their stored values through ResetBsaModal.
                content.AddAttribute(204, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
                content.AddMarkupContent(205, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
                content.CloseElement();
                content.AddMarkupContent(206, "\r\n");
                content.OpenElement(207, "button");
                content.AddAttribute(208, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
                // data-dismiss closes the modal on click. The button is disabled until both height
                // and weight are positive, and CalculateBsa computes and stores the BSA.
                content.AddAttribute(209, "data-dismiss", "modal");
                content.AddAttribute(210, "type", "submit");
                content.AddAttribute(211, "disabled", !IsValidBtn);
                content.AddAttribute(212, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
                content.AddContent(213, "SAVE");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }));
            // Closes the EditForm and then the page container opened before it.
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
