/*
 * Lets a user enter a body surface area, a gender and an RA volume, and shows the volume indexed
 * to BSA (RAVI) with a Normal or Enlarged label. At start it checks whether it runs inside an app,
 * which picks whether user details go through the injected service or a browser IndexedDB store,
 * and it preloads gender, height, weight and BSA. Input callbacks and modal buttons update the
 * shared form and UserDetail objects, save UserDetail, then call CalculateRAVolumeBiplane to
 * refresh the index, label and range warnings. A reset event or JavaScript call clears all values
 * and stored details.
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
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.RA;

/// <summary>
/// Served at this route; the class builds its own render tree in code rather than from Razor
/// markup.
/// </summary>
[Route("/ra-volume-biplane")]
public class RAVolumeByBiplane : ComponentBase
{
    /// <summary>
    /// Opens the browser IndexedDB database that stores user details when the page is not running
    /// in the app; it is also handed to the Header component.
    /// </summary>
    [Inject] private IIndexedDbFactory DbFactory { get; set; }
    /// <summary>
    /// Reads and writes user details on the app path, and is passed to Header as DbService.
    /// </summary>
    [Inject] private IService db { get; set; }
    [Inject] private IHelperClass helperClass { get; set; }
    /// <summary>
    /// Told on every render which menu section is active.
    /// </summary>
    [Inject] private MenuTypeState MenuTypeState { get; set; }
    [Inject] public IJSRuntime jsRuntime { get; set; }
    /// <summary>
    /// Raises ResetRequested, which this page answers by clearing everything; the handler is
    /// attached in OnInitializedAsync.
    /// </summary>
    [Inject] public ResetFormService ResetFormService { get; set; }
    /// <summary>
    /// Holds the BSA, height, weight and RA volume inputs plus the RAVI result and its label; it is
    /// the EditForm model and is replaced wholesale by ResetAllValues.
    /// </summary>
    private RAVolumeByBiplaneForm form = new RAVolumeByBiplaneForm();
    /// <summary>
    /// In-memory copy of the persisted user record. Most actions write height, weight, BSA or
    /// gender here and then save it, so each of them recreates it when it is null before calling
    /// UpdateUserDetail.
    /// </summary>
    private UserDetails UserDetail { get; set; } = new UserDetails();
    /// <summary>
    /// Platform string from FindResponsiveness: "Desktop" when no device is reported, otherwise
    /// whatever isHttp returns.
    /// </summary>
    public string IsDevice { get; set; }
    /// <summary>
    /// True only when running inside the app; selects the storage path in GetUserDetails and
    /// UpdateUserDetail.
    /// </summary>
    public bool IsMobile { get; set; }
    /// <summary>
    /// 1 for male, 2 for female, null when unknown; the RAVI thresholds depend on it, so no result
    /// is shown while it is null.
    /// </summary>
    private int? GenderCode = null;
    /// <summary>
    /// Appended to the BSA row's class list when a stored BSA is loaded.
    /// </summary>
    public string BSAHighlightClass { get; set; } = "";
    public string GenderHightlightClass { get; set; } = "";
    /// <summary>
    /// Order matters: FindResponsiveness sets IsMobile, which GetUserDetails needs to choose a
    /// store, and the calculation then runs on the loaded values so any preloaded inputs produce a
    /// result at once.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        ResetFormService.ResetRequested += ResetForm;
        await FindResponsiveness();
        await GetUserDetails();
        await CalculateRAVolumeBiplane();
    }

    protected override void OnAfterRender(bool isFirstRender)
    {
        // Re-run after every render so the script can attach its number checks to inputs created
        // by that render; the returned task is not awaited.
        jsRuntime.InvokeVoidAsync("validateNumbers");
    }
    /// <summary>
    /// Treats the page as mobile only when isDevice reports a device and isHttp then returns "app"
    /// in any letter case; every other combination, including a plain desktop browser, ends with
    /// IsMobile false.
    /// </summary>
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
    /// Loads the stored user record and seeds the form from it; zero or negative height, weight and
    /// BSA count as not set and leave the matching form fields empty.
    /// </summary>
    protected async Task GetUserDetails()
    {
        if (IsMobile)
        {
            UserDetail = await db.GetUserDetailsAsync();
        }
        else
        {
            // The web path opens version 2 of the database and takes the first UserDetail entry,
            // or null when the store is empty, in which case nothing below runs.
            using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))
            {
                UserDetail = dbWeb.UserDetail.FirstOrDefault();
            }
        }

        if (UserDetail != null)
        {
            form.Gender = UserDetail.Gender == "Male" ? false : true;
            form.IsGenderSelected = true;
            // Only the exact strings "Male" and "Female" select a gender and highlight the row;
            // any other value leaves GenderCode null.
            if (UserDetail.Gender == "Male")
            {
                GenderCode = 1;
                GenderHightlightClass = "Gender-highlight";
            }
            else if (UserDetail.Gender == "Female")
            {
                GenderCode = 2;
                GenderHightlightClass = "Gender-highlight";
            }
            else
            {
                GenderCode = null;
            }

            if (UserDetail.Height > 0)
            {
                form.BsaForm.Height = UserDetail.Height;
            }

            if (UserDetail.Weight > 0)
            {
                form.BsaForm.Weight = UserDetail.Weight;


            }

            // A stored BSA is shown as it is and highlighted; it is not recomputed from the stored
            // height and weight here.
            if (UserDetail.BSA > 0)
            {
                form.BsaValue = UserDetail.BSA;
                BSAHighlightClass = "highlight-text";
            }
        }
    }
    /// <summary>
    /// Persists UserDetail to the same store GetUserDetails reads from, chosen by IsMobile.
    /// </summary>
    protected async Task UpdateUserDetail()
    {
        if (IsMobile)
        {
            await db.UpdateUserDetailsAsync(UserDetail);
        }
        else
        {
            using (var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2))

            {
                // Clearing before adding keeps at most one record in the web store, which matches
                // the FirstOrDefault read on load.
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }
        }
    }
    /// <summary>
    /// Handler for ResetFormService.ResetRequested; ResetAllValues is started without being
    /// awaited, so its save may finish after this returns.
    /// </summary>
    private void ResetForm()
    {
        StateHasChanged();
        ResetAllValues();
    }
    public bool IsValidBtn { get; set; }
    /// <summary>
    /// Runs on each height or weight change in the BSA modal and when the calculator icon opens it;
    /// it sets IsValidBtn, which enables the SAVE button, and copies the values into UserDetail
    /// without saving them.
    /// </summary>
    private async Task ValidateBsaModal()
    {
        // These stay 0 when a field is empty or not positive, so UserDetail gets 0 rather than a
        // negative height or weight from here.
        double height = 0;
        double weight = 0;
        if (form != null && form.BsaForm != null)
        {
            if (form.BsaForm.Height > 0 && form.BsaForm.Height.HasValue)
            {
                height = form.BsaForm.Height.Value;
            }
            if (form.BsaForm.Weight > 0 && form.BsaForm.Weight.HasValue)
            {
                weight = form.BsaForm.Weight.Value;
            }

            // Validate that both Height and Weight are greater than 0
            if (form.BsaForm.Height > 0 && form.BsaForm.Weight > 0)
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
        if (UserDetail != null)

        {
            UserDetail.Height = height;
            UserDetail.Weight = weight;
        }
    }
    /// <summary>
    /// Click handler for the gender radios: updates the form and GenderCode, re-renders at once so
    /// the choice shows, then saves the gender and recomputes the result; being async void, its
    /// callers do not wait for the save.
    /// </summary>
    private async void GenderChanged(int gender)
    {
        form.Gender = gender == 1;
        form.IsGenderSelected = true;
        GenderCode = gender;
        StateHasChanged();

        if (UserDetail != null)

        {
            UserDetail.Gender = gender == 1 ? "Male" : "Female";
        }
        else
        {
            // When no record exists yet, a new one is created with Id 1 that carries only the
            // gender.
            UserDetail = new UserDetails() { Id = 1, Gender = gender == 1 ? "Male" : "Female" };
        }
        await UpdateUserDetail();
        await CalculateRAVolumeBiplane();
    }
    /// <summary>
    /// SAVE handler of the BSA modal. BSA is the square root of height in cm times weight in kg
    /// divided by 3600, rounded to two places; for example 170 cm and 70 kg give the square root of
    /// 11900/3600 = 3.306, about 1.82 m².
    /// </summary>
    private async Task CalculateBsa()
    {
        // The stored BSA is reused only when it is positive and both modal fields are empty;
        // otherwise BSA is computed, and it becomes null if either height or weight is missing.
        if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
        {
            form.BsaValue = form.BsaForm.Height == null || form.BsaForm.Weight == null ? null : Math.Round(Math.Sqrt((form.BsaForm.Height.Value * form.BsaForm.Weight.Value) / 3600), 2);
        }
        else
        {
            form.BsaValue = UserDetail.BSA;
        }

        // Values from 0.5 to 5 m² hide the warning and other values show it; a null BSA leaves the
        // warning as it was.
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
            // Missing values are stored as 0, which GetUserDetails later reads as not set.
            UserDetail.Height = form.BsaForm.Height == null ? 0 : form.BsaForm.Height.Value;
            UserDetail.Weight = form.BsaForm.Weight == null ? 0 : form.BsaForm.Weight.Value;
            UserDetail.BSA = form.BsaValue == null ? 0 : form.BsaValue.Value;
        }

        await UpdateUserDetail();
        await CalculateRAVolumeBiplane();

    }

    /// <summary>
    /// Runs when BSA is typed directly: the height and weight that could have produced a BSA are
    /// cleared in both the form and the record so an old pair is not restored later, and an empty
    /// BSA is saved as 0.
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
        await CalculateRAVolumeBiplane();
    }

    /// <summary>
    /// Modal RESET: clears height, weight and BSA in the form and in the stored record, then
    /// revalidates, which turns IsValidBtn off, and recomputes so the result disappears.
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
        await CalculateRAVolumeBiplane();
    }

    /// <summary>
    /// Central recalculation, called after every input change. It sets the BSA warning, writes the
    /// current height, weight and BSA to the stored record on every call, checks the RA volume
    /// range, then computes RAVI as volume divided by BSA, rounded to a whole number with halves
    /// going up, so 32.5 becomes 33.
    /// </summary>
    private async Task CalculateRAVolumeBiplane()
    {
        double height = 0;
        double weight = 0;
        double bsa = 0;

        // An empty BSA counts as in range, so the warning only appears for an entered value
        // outside 0.5 to 5 m².
        if ((form.BsaValue >= 0.5 && form.BsaValue <= 5) || !form.BsaValue.HasValue)
        {
            BSAInput = false;
        }
        else
        {
            BSAInput = true;
        }

        if (UserDetail == null)
        {
            UserDetail = new UserDetails();
        }

        if (UserDetail != null)
        {
            if (form.BsaForm.Height.HasValue)
            {
                height = form.BsaForm.Height.Value;
            }
            if (form.BsaForm.Weight.HasValue)
            {
                weight = form.BsaForm.Weight.Value;
            }
            if (form.BsaValue.HasValue)
            {
                bsa = form.BsaValue.Value;
            }

            // Empty fields are saved as 0 and overwrite any earlier stored values.
            UserDetail.Height = height;
            UserDetail.Weight = weight;
            UserDetail.BSA = bsa;
            await UpdateUserDetail();

        }

        // The RA volume warning shows only for an entered value outside 1 to 500 mL; an empty
        // field hides it.
        if ((form.RABiplane >= 1 && form.RABiplane <= 500) || !form.RABiplane.HasValue)
        {
            BiplaneInput = false;
        }
        else
        {
            BiplaneInput = true;
        }

        // A result needs a gender and a positive volume and BSA, which also keeps the division
        // below from dividing by zero.
        if (GenderCode.HasValue && form.RABiplane > 0 && form.BsaValue > 0)
        {
            double raVi = form.RABiplane == null ? 0 : form.RABiplane.Value / bsa;
            // Rounding happens before the threshold test, so for a male 39.4 becomes 39 and is
            // Normal, while 39.5 becomes 40 and is Enlarged.
            raVi = Math.Round(raVi, 0, MidpointRounding.AwayFromZero);
            form.RAVI = raVi;
            // Worked case: 60 mL with a BSA of 1.82 gives 32.97, rounded to 33, which is Normal
            // for both genders because the female limit is 33 inclusive and the male limit is 39.
            switch (GenderCode.Value)
            {
                case 1: // Male
                    if (raVi <= 39)
                    {
                        form.RAVIRange = "Normal";
                    }
                    else if (raVi > 39)
                    {
                        form.RAVIRange = "Enlarged";
                    }
                    break;
                case 2: // Female
                    if (raVi <= 33)
                    {
                        form.RAVIRange = "Normal";
                    }
                    else if (raVi > 33)
                    {
                        form.RAVIRange = "Enlarged";
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Without enough input, any earlier result and label are cleared so an old value is
            // not left on screen.
            form.RAVI = null;
            form.RAVIRange = "";
        }

        // Re-renders so the warnings and the result reflect the new values.
        StateHasChanged();
    }

    /// <summary>
    /// Shows the BSA out-of-range warning when true.
    /// </summary>
    public bool BSAInput { get; set; }
    /// <summary>
    /// Shows the RA volume out-of-range warning when true.
    /// </summary>
    public bool BiplaneInput { get; set; }
    /// <summary>
    /// Exposed to JavaScript under this name and also run by ResetForm; swaps in an empty form,
    /// clears gender and highlights, and saves a record with no gender, height, weight or BSA.
    /// </summary>
    [JSInvokable("ResetAllValues")]
    public async Task ResetAllValues()
    {
        IsValidBtn = false;
        form = new RAVolumeByBiplaneForm();
        // Assigned explicitly so form.BsaForm is set after the swap, since the render and
        // calculation code read its fields without null checks.
        form.BsaForm = new BsaForm();
        form.BsaValue = null;
        GenderCode = null;
        BSAHighlightClass = "";
        BiplaneInput = false;
        BSAInput = false;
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
    /// Sequence numbers here and in BuildFormContent are fixed literals, which Blazor's diffing
    /// uses to match elements between renders; change them only together with the structure they
    /// label.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // SetMenuType runs on every render with the Calculations menu value, and whatever it
        // returns is added as content.
        builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "top-container");

        builder.OpenComponent<Header>(3);
        builder.AddComponentParameter(4, "DbService", db);
        builder.AddComponentParameter(5, "DbFactory", DbFactory);
        builder.AddComponentParameter(6, "Title", "RA volume by Single-plane method of disks");
        builder.AddComponentParameter(7, "FormulaMainListId", 9);
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "page-content-container");
        builder.OpenComponent<EditForm>(10);
        builder.AddComponentParameter(11, "Model", form);
        builder.AddComponentParameter(12, "id", "RA-volume-biplane");
        // The EditContext argument is ignored; the form body is rebuilt from component state on
        // each render.
        builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildFormContent(formBuilder)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Builds the BSA row, gender choice, RA volume input, result row, reference section and BSA
    /// modal; each input writes into form through ValueChanged and then triggers its handler
    /// through OnValueInput.
    /// </summary>
    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // One message shared by both warning blocks; each block swaps its class between
        // "wronginput" and "hidden" instead of being added or removed.
        const string outOfRangeMessage = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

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
        builder.AddAttribute(10, "class", "col-md-12 col-sm-12 mt-3  mar-bot-80");

        // BSA row
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "row input-row " + BSAHighlightClass);
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
        builder.AddMarkupContent(15, "<div class=\"label-text\">  BSA*</div>");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "input-container");
        builder.OpenComponent<CustomInput>(18);
        builder.AddComponentParameter(19, "AdditionalClasses", "");
        builder.AddComponentParameter(20, "Placeholder", "");
        // Typing a BSA directly goes through StoreBSAValue, which drops any height and weight.
        builder.AddComponentParameter(21, "OnValueInput", EventCallback.Factory.Create(this, StoreBSAValue));
        builder.AddComponentParameter(22, "Value", form.BsaValue);
        builder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaValue = value));
        builder.CloseComponent();
        builder.OpenElement(24, "i");
        builder.AddAttribute(25, "class", "input-calc-icon");
        builder.AddAttribute(26, "data-toggle", "modal");
        builder.AddAttribute(27, "data-target", "#LvMass2DMethodBsaModal");
        // The icon opens the modal through the data-toggle and data-target attributes, whose
        // target must match the modal id below, and refreshes the SAVE button state from the
        // current height and weight.
        builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
        builder.AddMarkupContent(29, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(30, "<div class=\"col-3 col-md-2 col-lg-1  mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
        builder.CloseElement();

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", BSAInput ? "wronginput" : "hidden ");
        builder.AddContent(33, outOfRangeMessage);
        builder.CloseElement();

        // Gender row
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "row input-row " + GenderHightlightClass);
        builder.AddMarkupContent(36, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">\r\nGender*\r\n</div>");

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "form-check form-check-inline ");
        builder.OpenElement(39, "label");
        builder.AddAttribute(40, "class", "custom-radio-btn");
        builder.AddMarkupContent(41, "<span class=\"label radio-label\">Male</span>");
        builder.OpenElement(42, "input");
        builder.AddAttribute(43, "type", "radio");
        builder.AddAttribute(44, "id", "rbMale");
        builder.AddAttribute(45, "name", "inlineRadioOptions");
        builder.AddAttribute(46, "class", "form-check-input ");
        // The first input of each pair shows the selection from GenderCode, the second carries a
        // value attribute, and both send clicks to GenderChanged.
        builder.AddAttribute(47, "checked", GenderCode.GetValueOrDefault() == 1);
        builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
            GenderCode = 1;
            GenderChanged(1);
        }));
        builder.CloseElement();
        builder.OpenElement(49, "input");
        builder.AddAttribute(50, "class", "form-check-input ");
        builder.AddAttribute(51, "type", "radio");
        builder.AddAttribute(52, "name", "inlineRadioOptions");
        builder.AddAttribute(53, "id", "rbMale");
        builder.AddAttribute(54, "value", "1");
        builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GenderChanged(1)));
        builder.CloseElement();
        builder.AddMarkupContent(56, "<span class=\"checkmark\"></span>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "form-check form-check-inline ");
        builder.OpenElement(59, "label");
        builder.AddAttribute(60, "class", "custom-radio-btn");
        builder.AddMarkupContent(61, "<span class=\"label radio-label custom-check\">Female</span>");
        builder.OpenElement(62, "input");
        builder.AddAttribute(63, "type", "radio");
        builder.AddAttribute(64, "id", "rbFemale");
        builder.AddAttribute(65, "name", "inlineRadioOptions");
        builder.AddAttribute(66, "class", "form-check-input ");
        builder.AddAttribute(67, "checked", GenderCode.GetValueOrDefault() == 2);
        builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
            GenderCode = 2;
            GenderChanged(2);
        }));
        builder.CloseElement();
        builder.OpenElement(69, "input");
        builder.AddAttribute(70, "class", "form-check-input ");
        builder.AddAttribute(71, "type", "radio");
        builder.AddAttribute(72, "name", "inlineRadioOptions");
        builder.AddAttribute(73, "id", "rbFemale");
        builder.AddAttribute(74, "value", "2");
        builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GenderChanged(2)));
        builder.CloseElement();
        builder.AddMarkupContent(76, "<span class=\"checkmark\"></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // RA volume row
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "row input-row");
        builder.AddMarkupContent(79, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">\r\nRA volume by Single-plane method of disks*\r\n</div>");
        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "col-9 col-md-10 col-lg-11 pl-0");
        builder.OpenComponent<CustomInput>(82);
        builder.AddComponentParameter(83, "AdditionalClasses", "");
        builder.AddComponentParameter(84, "Placeholder", "");
        // Each change to the RA volume recomputes the result at once.
        builder.AddComponentParameter(85, "OnValueInput", EventCallback.Factory.Create(this, CalculateRAVolumeBiplane));
        builder.AddComponentParameter(86, "Value", form.RABiplane);
        builder.AddComponentParameter(87, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.RABiplane = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(88, "<div class=\" col-3 col-md-2 col-lg-1 pl-0 info-icon-container lv-font-color icon-design\"><span class=\"align-unit\">mL</span>\r\n<img class=\"tap-img hidden\"></div>\r\n<div class=\"col-1 mt-1\"></div>");
        builder.CloseElement();

        builder.OpenElement(89, "div");
        builder.AddAttribute(90, "class", BiplaneInput ? "wronginput" : "hidden ");
        builder.AddContent(91, outOfRangeMessage);
        builder.CloseElement();

        // Result
        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "col-12 ");
        builder.OpenComponent<ResultRow>(94);
        builder.AddComponentParameter(95, "Heading", "RAVI (mL/m<sup>2</sup>)");
        // A null RAVI converts to an empty string, so the row shows no number.
        builder.AddComponentParameter(96, "Result", Convert.ToString(form.RAVI));
        builder.AddComponentParameter(97, "ResultRange", form.RAVIRange);
        builder.AddComponentParameter(98, "IsResultRowHidden", false);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(99, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nLang RM, Badano LP, Mor-Avi V et al. Recommendations for cardiac chamber quantification by echocardiography in adults: an update from the American Society of Echocardiography and the European Association of Cardiovascular Imaging. J Am Soc Echocardiogr 2015;28:1-39 e14.\r\n<a href=\"https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf\" target=\"_blank\"><u>https://elletec.org/wp-content/uploads/2015/01/ChamberQuantification2015.pdf</u></a></div></div>");

        builder.OpenComponent<ReferenceTableModal>(100);
        builder.AddComponentParameter(101, "ReferenceImageSource", "/Images/ReferenceTables/RA/RA_volume_biplane_new.png");
        builder.CloseComponent();

        // BSA modal
        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "modal fade modal-custom");
        // This id is the target named by the BSA row's calculator icon.
        builder.AddAttribute(104, "id", "LvMass2DMethodBsaModal");
        builder.AddAttribute(105, "tabindex", "-1");
        builder.AddAttribute(106, "role", "dialog");
        builder.AddAttribute(107, "aria-labelledby", "exampleModalLabel");
        builder.AddAttribute(108, "aria-hidden", "true");
        builder.OpenElement(109, "div");
        builder.AddAttribute(110, "class", "modal-dialog modal-dialog-centered");
        builder.AddAttribute(111, "role", "document");
        builder.OpenElement(112, "div");
        builder.AddAttribute(113, "class", "modal-content");
        builder.AddMarkupContent(114, "<div class=\"modal-header\"><h5 class=\"modal-title lv-font-color\" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>");

        builder.OpenElement(115, "div");
        builder.AddAttribute(116, "class", "modal-body");

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "row input-row");
        builder.AddMarkupContent(119, "<div class=\"col-2 mt-2 lv-font-color\">\r\nHeight*\r\n</div>");
        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "col-8");
        builder.OpenComponent<CustomInput>(122);
        builder.AddComponentParameter(123, "AdditionalClasses", "");
        builder.AddComponentParameter(124, "Placeholder", "");
        // Height and weight changes only revalidate; nothing is calculated until SAVE.
        builder.AddComponentParameter(125, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
        builder.AddComponentParameter(126, "Value", form.BsaForm.Height);
        builder.AddComponentParameter(127, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Height = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(128, "<div class=\"col-2 mt-2 lv-font-color\">\r\ncm\r\n</div>");
        builder.CloseElement();

        builder.OpenElement(129, "div");
        builder.AddAttribute(130, "class", "row input-row");
        builder.AddMarkupContent(131, "<div class=\"col-2 mt-2 lv-font-color\">\r\nWeight*\r\n</div>");
        builder.OpenElement(132, "div");
        builder.AddAttribute(133, "class", "col-8");
        builder.OpenComponent<CustomInput>(134);
        builder.AddComponentParameter(135, "AdditionalClasses", "");
        builder.AddComponentParameter(136, "Placeholder", "");
        builder.AddComponentParameter(137, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
        builder.AddComponentParameter(138, "Value", form.BsaForm.Weight);
        builder.AddComponentParameter(139, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Weight = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(140, "<div class=\"col-2 mt-2 lv-font-color\">\r\nkg\r\n</div>");
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(141, "div");
        // The footer classes and the disabled attribute follow IsValidBtn, so SAVE is usable only
        // when height and weight are both positive.
        builder.AddAttribute(142, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
        builder.OpenElement(143, "div");
        builder.AddAttribute(144, "class", "modal-reset");
        builder.AddAttribute(145, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
        builder.AddMarkupContent(146, "<img>RESET");
        builder.CloseElement();
        builder.OpenElement(147, "button");
        builder.AddAttribute(148, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
        // data-dismiss closes the modal on click while CalculateBsa computes and saves the BSA.
        builder.AddAttribute(149, "data-dismiss", "modal");
        builder.AddAttribute(150, "type", "submit");
        builder.AddAttribute(151, "disabled", !IsValidBtn);
        builder.AddAttribute(152, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
        builder.AddContent(153, "SAVE");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // These four closes match the container, row, column and inner column opened at the start
        // of the form body.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
