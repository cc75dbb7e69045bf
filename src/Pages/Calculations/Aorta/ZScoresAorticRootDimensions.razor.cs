/*
 * Computes an aortic-root z-score and the lower and upper limits of a normal aortic-root diameter
 * from body surface area (BSA), age, sex and the measured diameter, and keeps those inputs in a
 * single stored user-details record. On initialisation the component detects whether it runs as an
 * app, loads the saved details from the matching store into the form, and runs the diagnosis once
 * so that prefilled values show results at once. Each input change goes through
 * CalculateDiagnosis, which writes the current form values back to the store, sets the
 * out-of-range warning flags and recomputes or clears the results. BSA is either typed directly or
 * derived from height and weight in a modal. A reset event from ResetFormService wipes both the
 * form and the stored record.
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
using System.Text.Json;

namespace SharedPages.Pages.Calculations.Aorta;

/// <summary>
/// The page is reached at this route, and its markup is built by hand in BuildRenderTree rather
/// than from a Razor template.
/// </summary>
[Route("/aorta-z-scores")]
public class ZScoresAorticRootDimensions : ComponentBase
{
    /// <summary>
    /// Holds every input and computed result. ResetAllValues replaces it with a new instance, so
    /// markup and methods must read it through this field each time and never keep a reference to
    /// it.
    /// </summary>
    private AorticRootDimensionsZScoresForm form = new AorticRootDimensionsZScoresForm();
    /// <summary>
    /// Set to false only when the current BSA is positive. It is recalculated in ValidateBsaModal,
    /// CalculateBsa and CalculateDiagnosis, and set back to true on reset.
    /// </summary>
    public bool IsHidden { get; set; } = true;
    /// <summary>
    /// In-memory copy of the single stored user-details record. Every writer first replaces null
    /// with a new instance, because the store can return no record at all.
    /// </summary>
    private UserDetails UserDetail { get; set; } = new UserDetails();

    [Inject]
    public IJSRuntime JsRuntime { get; set; }

    [Inject]
    public ResetFormService ResetFormService { get; set; }

    /// <summary>
    /// 1 selects the first coefficient branch in CalculateDiagnosis and 2 the second; null means no
    /// sex has been chosen yet, and no results are computed while it is null.
    /// </summary>
    private int? GenderCode;
    [Inject]
    private MenuTypeState MenuTypeState { get; set; }
    [Inject]
    private IService DbService { get; set; }
    [Inject]
    private IndexedDB.Blazor.IIndexedDbFactory DbFactory { get; set; }
    [Inject]
    private IHelperClass _helperClass { get; set; }
    /// <summary>
    /// CSS class appended to the BSA row. It holds "highlight-text" when a positive BSA was loaded
    /// from storage and is cleared on reset.
    /// </summary>
    public string BSAHighlightClass { get; set; }
    public string AGEHighlightClass { get; set; }
    /// <summary>
    /// Set to "Gender-highlight" only when the stored gender is exactly "Male" or "Female".
    /// </summary>
    public string GenderHightlightClass { get; set; }
    /// <summary>
    /// Lower limit shown to the user, rounded to one decimal place. The classification itself
    /// compares against the unrounded value.
    /// </summary>
    public double? LowNormal { get; set; }
    /// <summary>
    /// Upper limit shown to the user, rounded to two decimal places.
    /// </summary>
    public double? HightNormal { get; set; }
    /// <summary>
    /// Empty when the final IsMobile is true and "_blank" otherwise. It is set once, after
    /// FindResponsiveness has run.
    /// </summary>
    public string checkDevice { get; set; }
    public string IsDevice { get; set; }
    public bool IsMobile { get; set; }
    /// <summary>
    /// Turns on the modal's SAVE button and its styling only when both height and weight are
    /// positive.
    /// </summary>
    public bool IsValidBtn { get; set; }
    /// <summary>
    /// Each of these three flags reveals the "verify measurements" warning under its input when a
    /// non-null value lies outside its plausible range.
    /// </summary>
    public bool BSAInput { get; set; }
    public bool AgeInput { get; set; }
    public bool VasalvaInput { get; set; }

    /// <summary>
    /// The order matters here. FindResponsiveness must run before GetUserDetails, because IsMobile
    /// decides which store is read. CalculateDiagnosis then turns the loaded values into results
    /// and writes them back.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Subscribe to the ResetRequested event
        ResetFormService.ResetRequested += ResetForm;

        // Sets IsMobile and IsDevice through JavaScript interop.
        await FindResponsiveness();
        await GetUserDetails();
        await CalculateDiagnosis();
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
    /// Runs after every render, not only the first, so newly rendered inputs also get the script's
    /// number handling. The call is not awaited.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        JsRuntime.InvokeVoidAsync("validateNumbers");
    }

    /// <summary>
    /// Get User Details
    /// </summary>
    protected async Task GetUserDetails()
    {
        // Reads through the injected service in the app, and from the browser IndexedDB store
        // otherwise. The browser store keeps at most one record, so FirstOrDefault returns null
        // when nothing has been saved yet.
        if (IsMobile)
        {
            UserDetail = await DbService.GetUserDetailsAsync();
        }
        else
        {
            using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
            UserDetail = dbWeb.UserDetail.FirstOrDefault();
        }

        // Each stored value is copied into the form only when it is positive, so zeros written by
        // a reset leave the inputs empty.
        if (UserDetail != null)
        {
            // Any stored value other than "Male", including null, sets form.Gender to true.
            form.Gender = UserDetail.Gender == "Male" ? false : true;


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


            // The loaded height and weight end up only in the BSA modal. The main BSA field is
            // filled from the stored BSA.
            if (UserDetail.Height > 0)
            {
                form.BsaForm.Height = UserDetail.Height; ;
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
            if (UserDetail.Age > 0)
            {
                form.Age = UserDetail.Age;
                AGEHighlightClass = "highlight-text";
            }
        }
    }
    /// <summary>
    /// Persists the whole in-memory record. In the browser store the table is cleared before the
    /// record is added, which keeps exactly one row, so whatever is saved last replaces everything
    /// stored before it.
    /// </summary>
    protected async Task UpdateUserDetail()
    {
        if (IsMobile)
        {
            await DbService.UpdateUserDetailsAsync(UserDetail);
        }
        else
        {
            // Opens the database without the name and version arguments that GetUserDetails
            // passes.
            using var dbWeb = await DbFactory.Create<ElleTecDB>();
            dbWeb.UserDetail.Clear();
            dbWeb.UserDetail.Add(UserDetail);
            await dbWeb.SaveChanges();
        }
    }

    /// <summary>
    /// IsMobile starts as the result of the JavaScript "isDevice" check. It ends true only when the
    /// device reports "isHttp" as "app" in any letter case. A desktop always gets "Desktop", and a
    /// device reporting any other value is also treated as not mobile.
    /// </summary>
    public async Task FindResponsiveness()
    {
        IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");
        if (IsMobile)
        {
            IsDevice = await JsRuntime.InvokeAsync<string>("isHttp");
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
    /// Subscribed to ResetFormService.ResetRequested in OnInitializedAsync. ResetAllValues is
    /// started without being awaited and calls StateHasChanged again once its store write has
    /// finished.
    /// </summary>
    private void ResetForm()
    {
        StateHasChanged(); // Re-render the component
        ResetAllValues();
    }
    /// <summary>
    /// Runs when the calculator icon opens the BSA modal and on each height or weight input. A
    /// height or weight that is missing or not positive is recorded as 0 in UserDetail. This method
    /// changes the record only in memory and does not persist it.
    /// </summary>
    private void ValidateBsaModal()
    {
        IsHidden = form.BsaValue > 0 ? false : true;
        var HeightVal = 0.0;
        var WeightVal = 0.0;
        if (form.BsaForm != null)
        {
            if (form.BsaForm.Height > 0)
            {
                HeightVal = form.BsaForm.Height.Value;
            }

            if (form.BsaForm.Weight > 0)
            {
                WeightVal = form.BsaForm.Weight.Value;
            }

            // SAVE is enabled only when both values are positive. If either one is missing,
            // CalculateBsa would produce a null BSA.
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
        
        // The record is recreated here because a null result from the store would otherwise make
        // the assignments below throw.
        if(UserDetail==null)
        {
            UserDetail = new UserDetails();
        }
        if(UserDetail!=null)
        {
        UserDetail.Height = HeightVal;
        UserDetail.Weight = WeightVal;
        }
    }
    /// <summary>
    /// Handles a BSA typed directly into the main field. It discards any height and weight, both in
    /// the record and in the modal, so that the typed value is not recalculated later by
    /// CalculateBsa or overwritten by CalculateDiagnosis.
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
            UserDetail.BSA = form.BsaValue ?? 0;
        }
        // Clearing the modal values matters because CalculateDiagnosis copies form.BsaForm into
        // the record, and stale values would be written back to the store.
        form.BsaForm.Height = null;
        form.BsaForm.Weight = null;
        // The record is persisted here, and CalculateDiagnosis persists it again with the current
        // form values.
        await UpdateUserDetail();
        await CalculateDiagnosis();
    }
    /// <summary>
    /// Called from the radio buttons without being awaited, so the click handler returns before the
    /// record has been saved. The StateHasChanged call at the start makes the new selection render
    /// immediately.
    /// </summary>
    private async void GenderChanged(int gender)
    {
        // Code 1 sets form.Gender to true here, while GetUserDetails sets false for a stored
        // "Male". Z-score selection depends only on GenderCode.
        form.Gender = gender == 1 ? true : false;
        GenderCode = gender;
        StateHasChanged();
        if (UserDetail != null)
        {
            UserDetail.Gender = gender == 1 ? "Male" : "Female";
        }
        else
        {
            // Creates a record when none has been loaded, with a fixed Id of 1 and only the gender
            // set.
            UserDetail = new UserDetails
            {
                Id = 1,
                Gender = gender == 1 ? "Male" : "Female"
            };
        }
        await UpdateUserDetail();
        await CalculateDiagnosis();
    }
    /// <summary>
    /// Handles the modal's SAVE button.
    /// </summary>
    private async Task CalculateBsa()
    {

        // A new BSA is derived whenever no positive BSA is stored or whenever height or weight has
        // been entered. Only a stored positive BSA with an empty modal keeps the stored value.
        if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
        {
            // The result is the square root of height times weight divided by 3600, rounded to two
            // decimal places. For example, 170 cm and 70 kg give 11900 / 3600 = 3.3056, whose
            // square root 1.8181 rounds to 1.82. If only one of the two values is given, the BSA
            // becomes null.
            form.BsaValue = form.BsaForm.Height != null && form.BsaForm.Weight != null
                ? Math.Round(Math.Sqrt(form.BsaForm.Height.Value * form.BsaForm.Weight.Value / 3600), 2)
                : null;
        }
        else
        {
            form.BsaValue = UserDetail.BSA;
        }

        IsHidden = form.BsaValue > 0 ? false : true;
        // The plausible BSA range is 0.5 to 5 inclusive. A null BSA leaves the warning flag as it
        // was, while CalculateDiagnosis below clears it when the BSA is null.
        if (form.BsaValue >= 0.5 && form.BsaValue <= 5)
        {
            BSAInput = false;
        }
        else
        {
            if (form.BsaValue != null)
            {
                BSAInput = true;
            }
        }
        if (UserDetail == null)
        {
            UserDetail = new UserDetails();
        }
        if (UserDetail != null)
        {
            // Missing height or weight is stored as 0, which GetUserDetails treats as "not set".
            UserDetail.Height = form.BsaForm.Height ?? 0;
            UserDetail.Weight = form.BsaForm.Weight ?? 0;
            UserDetail.BSA = form.BsaValue ?? 0;
        }
        await UpdateUserDetail();
        await CalculateDiagnosis();
    }
    /// <summary>
    /// Clears both the modal inputs and the BSA itself, saves zeros, and then reruns
    /// ValidateBsaModal so that SAVE is disabled again.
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

        ValidateBsaModal();
        // With a null BSA, CalculateDiagnosis takes the path that clears all results and limits.
        await CalculateDiagnosis();
    }
    /// <summary>
    /// This is the central recalculation, called after every input change. It first persists the
    /// current form values, mapping null to 0, then sets the range-warning flags. It computes
    /// results only when sex, BSA, age and a positive diameter are all present, and otherwise
    /// clears every result. It ends by re-rendering.
    /// </summary>
    private async Task CalculateDiagnosis()
    {
        double HeightVal = 0;
        double WeightVal = 0;
        double BSAVal = 0;
        double AGEVal = 0;
        if (UserDetail == null)
        {
            UserDetail = new UserDetails();
        }
        if (UserDetail != null)
        {
            if (form.BsaForm.Height != null)
            {
                HeightVal = form.BsaForm.Height.Value;
            }
            if (form.BsaForm.Weight != null)
            {
                WeightVal = form.BsaForm.Weight.Value;
            }
            if (form.BsaValue != null)
            {
                BSAVal = form.BsaValue.Value;
            }
            if (form.Age != null)
            {
                AGEVal = form.Age.Value;
            }

            // These assignments overwrite whatever the record held with the current form values,
            // including height and weight set earlier by ValidateBsaModal.
            UserDetail.Height = HeightVal;
            UserDetail.Weight = WeightVal;
            UserDetail.BSA = BSAVal;
            UserDetail.Age = AGEVal;

            await UpdateUserDetail();
        }
        IsHidden = form.BsaValue > 0 ? false : true;
        // The BSA warning is cleared when the value is null or lies between 0.5 and 5. It is set
        // only for a non-null value outside that range.
        if ((form.BsaValue >= 0.5 && form.BsaValue <= 5) || form.BsaValue == null)
        {
            BSAInput = false;
        }
        else
        {
            if (form.BsaValue != null)
            {
                BSAInput = true;
            }
        }
        // Ages from 15 to 120 count as plausible. Younger ages only raise the warning and are
        // still used in the calculation below.
        if ((form.Age >= 15 && form.Age <= 120) || form.Age == null)
        {
            AgeInput = false;
        }
        else
        {
            if (form.Age != null)
            {
                AgeInput = true;
            }
        }

        // Diameters from 1 to 10 count as plausible, in the unit labelled cm in the markup.
        if ((form.AorticRootDiameterSinusesValsalva >= 1 && form.AorticRootDiameterSinusesValsalva <= 10) || form.AorticRootDiameterSinusesValsalva == null)
        {
            VasalvaInput = false;
        }
        else
        {
            if (form.AorticRootDiameterSinusesValsalva != null)
            {
                VasalvaInput = true;
            }
        }

        // All four inputs are required. GenderCode can only be 1 or 2 here when it was set by a
        // radio button or by a stored gender.
        if (GenderCode != null && form.BsaValue != null && form.AorticRootDiameterSinusesValsalva > 0 && form.Age != null)
        {
            // Val is false only for an age of zero or below. That case clears the results in the
            // branches below.
            var Val = form.Age > 0 ? true : false;
            var RootVal = form.AorticRootDiameterSinusesValsalva > 0 ? true : false;
            double highNormal = 0;
            double lowNormal = 0;
            double ZScoresValue = 0;
            double ZScoresCalcValue = 0;
            double AortaRootValue = 0;
            if (RootVal)
            {
                // The diameter is rounded to two decimal places and stored as the value that is
                // displayed and classified.
                AortaRootValue = Math.Round(form.AorticRootDiameterSinusesValsalva.Value, 2);
                form.AorticRootDiameterSinusesValsalvaValue = AortaRootValue;
            }

            // Stale ranges and limits are cleared before the selected sex branch fills them in
            // again.
            form.ZScoresRange = form.AorticRootDiameterSinusesValsalvaRange = "";
            LowNormal = HightNormal = null;
            switch (GenderCode)
            {
                // Expected diameter = 2.423 + 0.009·age + 0.461·BSA − 0.267. The normal band is
                // this value ± 0.51156, which equals 1.96 × 0.261, so the band matches a z-score
                // within ±1.96. For example, age 40 and BSA 2.0 give 2.423 + 0.36 + 0.922 − 0.267
                // = 3.438, an upper limit of 3.94956 displayed as 3.95, and a lower limit of
                // 2.92644 displayed as 2.9.
                case 1:
                    if (Val)
                    {
                        highNormal = 2.423 + (form.Age.Value * 0.009) + (form.BsaValue.Value * 0.461) - 0.267 + 0.51156;
                        HightNormal = Math.Round(highNormal, 2, MidpointRounding.AwayFromZero);
                        lowNormal = 2.423 + (form.Age.Value * 0.009) + (form.BsaValue.Value * 0.461) - 0.267 - 0.51156;
                        LowNormal = Math.Round(lowNormal, 1, MidpointRounding.AwayFromZero);
                        // The rounded diameter is compared with the unrounded limits, so the
                        // displayed limits can differ slightly from the boundary actually used.
                        if (form.AorticRootDiameterSinusesValsalvaValue < lowNormal)
                        {
                            form.AorticRootDiameterSinusesValsalvaRange = "Below Normal Range";
                        }
                        if (form.AorticRootDiameterSinusesValsalvaValue <= highNormal && form.AorticRootDiameterSinusesValsalvaValue >= lowNormal)
                        {
                            form.AorticRootDiameterSinusesValsalvaRange = "Within Normal Range";
                        }
                        if (form.AorticRootDiameterSinusesValsalvaValue > highNormal)
                        {
                            form.AorticRootDiameterSinusesValsalvaRange = "Above Normal Range";
                        }
                    }
                    else
                    {
                        form.ZScoresRange = form.AorticRootDiameterSinusesValsalvaRange = "";
                        form.ZScoresValue = null;
                        form.AorticRootDiameterSinusesValsalvaValue = null;
                    }

                    if (RootVal && Val)
                    {
                        ZScoresValue = form.AorticRootDiameterSinusesValsalvaValue.Value;
                        ZScoresCalcValue = 2.423 + (form.Age.Value * 0.009) + (form.BsaValue.Value * 0.461) - 0.267;
                        // The z-score is (diameter − expected) / 0.261, rounded to two decimals
                        // with midpoints away from zero. For example, 3.6 with the expected value
                        // 3.438 gives 0.162 / 0.261 = 0.6207, which becomes 0.62 and falls within
                        // the normal range.
                        var ValcalcZscores = Math.Round((ZScoresValue - ZScoresCalcValue) / 0.261, 2, MidpointRounding.AwayFromZero);
                        form.ZScoresValue = ValcalcZscores;
                        // Values of exactly −1.96 and 1.96 count as within the normal range. The
                        // three tests do not overlap, so only one label is set.
                        if (form.ZScoresValue < -1.96)
                        {
                            form.ZScoresRange = "Below Normal Range";
                        }
                        if (form.ZScoresValue >= -1.96 && form.ZScoresValue <= 1.96)
                        {
                            form.ZScoresRange = "Within Normal Range";
                        }
                        if (form.ZScoresValue > 1.96)
                        {
                            form.ZScoresRange = "Above Normal Range";
                        }
                    }
                    else
                    {
                        form.ZScoresRange = form.AorticRootDiameterSinusesValsalvaRange = "";
                        form.ZScoresValue = null;
                        form.AorticRootDiameterSinusesValsalvaValue = null;
                    }
                    break;
                // This branch is identical to code 1 except that the subtracted constant is 0.534
                // instead of 0.267. With age 40 and BSA 2.0 the expected value is 3.171, so a 3.6
                // diameter gives (3.6 − 3.171) / 0.261 = 1.6437, which becomes 1.64.
                case 2:

                    if (Val)
                    {
                        highNormal = 2.423 + (form.Age.Value * 0.009) + (form.BsaValue.Value * 0.461) - 0.534 + 0.51156;
                        HightNormal = Math.Round(highNormal, 2, MidpointRounding.AwayFromZero);
                        lowNormal = 2.423 + (form.Age.Value * 0.009) + (form.BsaValue.Value * 0.461) - 0.534 - 0.51156;
                        LowNormal = Math.Round(lowNormal, 1, MidpointRounding.AwayFromZero);
                        if (form.AorticRootDiameterSinusesValsalvaValue < lowNormal)
                        {
                            form.AorticRootDiameterSinusesValsalvaRange = "Below Normal Range";
                        }
                        if (form.AorticRootDiameterSinusesValsalvaValue <= highNormal && form.AorticRootDiameterSinusesValsalvaValue >= lowNormal)
                        {
                            form.AorticRootDiameterSinusesValsalvaRange = "Within Normal Range";
                        }
                        if (form.AorticRootDiameterSinusesValsalvaValue > highNormal)
                        {
                            form.AorticRootDiameterSinusesValsalvaRange = "Above Normal Range";
                        }
                    }
                    else
                    {
                        // This else branch leaves the z-score value as it was, but the z-score
                        // block that follows clears it whenever Val is false.
                        form.AorticRootDiameterSinusesValsalvaRange = "";
                        form.AorticRootDiameterSinusesValsalvaValue = null;
                    }

                    if (RootVal && Val)
                    {
                        ZScoresValue = form.AorticRootDiameterSinusesValsalvaValue.Value;
                        ZScoresCalcValue = 2.423 + (form.Age.Value * 0.009) + (form.BsaValue.Value * 0.461) - 0.534;
                        var ValcalcZscores = Math.Round((ZScoresValue - ZScoresCalcValue) / 0.261, 2, MidpointRounding.AwayFromZero);
                        form.ZScoresValue = ValcalcZscores;
                        if (form.ZScoresValue < -1.96)
                        {
                            form.ZScoresRange = "Below Normal Range";
                        }
                        if (form.ZScoresValue >= -1.96 && form.ZScoresValue <= 1.96)
                        {
                            form.ZScoresRange = "Within Normal Range";
                        }
                        if (form.ZScoresValue > 1.96)
                        {
                            form.ZScoresRange = "Above Normal Range";
                        }
                    }
                    else
                    {
                        form.ZScoresRange = form.AorticRootDiameterSinusesValsalvaRange = "";
                        form.ZScoresValue = null;
                        form.AorticRootDiameterSinusesValsalvaValue = null;
                    }
                    break;
                default:
                    break;
            }

        }
        else
        {
            form.ZScoresRange = form.AorticRootDiameterSinusesValsalvaRange = "";
            LowNormal = HightNormal = null;
            form.ZScoresValue = null;
            form.AorticRootDiameterSinusesValsalvaValue = null;
        }
        StateHasChanged();

    }

    /// <summary>
    /// Clears every input, flag, highlight and limit, then writes a record of zeros and a null
    /// gender to storage. After that, a reload through GetUserDetails prefills nothing.
    /// </summary>
    public async Task ResetAllValues()
    {
        AgeInput = false;
        BSAInput = false;
        VasalvaInput = false;
        IsHidden = true;
        IsValidBtn = false;
        // A fresh BsaForm is created explicitly because the modal's inputs and several methods
        // dereference form.BsaForm without checking it.
        form = new AorticRootDimensionsZScoresForm { BsaForm = new BsaForm(), BsaValue = null };

        BSAHighlightClass = "";
        AGEHighlightClass = "";
        GenderHightlightClass = "";
        GenderCode = null;
        HightNormal = null;
        LowNormal = null;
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
            UserDetail.Age = 0;
            await UpdateUserDetail();
        }
        StateHasChanged();
    }

    /// <summary>
    /// The sequence numbers passed to the builder identify each frame for Blazor's diffing. They
    /// must stay constant for a given frame, so changing or reusing them in edits can break
    /// incremental rendering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // SetMenuType(3) is called on every render, and its return value is added as content.
        __builder.AddContent(0, MenuTypeState.SetMenuType(3));
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", " mar-bot-80");

        __builder.OpenComponent<Header>(4);
        __builder.AddAttribute(5, "DbService", DbService);
        __builder.AddAttribute(6, "DbFactory", DbFactory);
        __builder.AddAttribute(7, "Title", "Z-scores for aortic root dimensions in persons ≥15 years of age");
        __builder.AddAttribute(8, "FormulaMainListId", 13);
        __builder.CloseComponent();

        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "page-content-container");

        __builder.OpenComponent<EditForm>(12);
        __builder.AddAttribute(13, "Model", form);
        __builder.AddAttribute(14, "id", "z-scores-aortic");
        // The form content is a RenderFragment that Blazor runs each time the EditForm renders. It
        // therefore reads the current form field and flags every time it runs.
        __builder.AddAttribute(15, "ChildContent", (RenderFragment<EditContext>)(context => __builder2 =>
        {
            __builder2.OpenComponent<DataAnnotationsValidator>(16);
            __builder2.CloseComponent();
            __builder2.OpenComponent<ValidationSummary>(18);
            __builder2.CloseComponent();
            __builder2.OpenComponent<DataAnnotationsValidator>(20);
            __builder2.CloseComponent();

            __builder2.OpenElement(22, "div");
            __builder2.AddAttribute(23, "class", "container mb-5");
            __builder2.OpenElement(24, "div");
            __builder2.AddAttribute(25, "class", "row");
            __builder2.OpenElement(26, "div");
            __builder2.AddAttribute(27, "class", "col-12");
            __builder2.OpenElement(28, "div");
            __builder2.AddAttribute(29, "class", "col-md-12 col-sm-12 mt-3 mb-3 ");

            // BSA
            __builder2.OpenElement(30, "div");
            // BSAHighlightClass is appended here, so a prefilled BSA shows with the highlight
            // styling.
            __builder2.AddAttribute(31, "class", "row input-row " + BSAHighlightClass);
            __builder2.OpenElement(32, "div");
            __builder2.AddAttribute(33, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            __builder2.AddMarkupContent(34, "<div class=\"label-text\"> BSA*</div>\r\n");
            __builder2.OpenElement(35, "div");
            __builder2.AddAttribute(36, "class", "input-container");
            __builder2.OpenComponent<CustomInput>(37);
            __builder2.AddAttribute(38, "AdditionalClasses", "");
            __builder2.AddAttribute(39, "Placeholder", "");
            // Typing a BSA goes through StoreBSAValue, which discards any modal height and weight
            // before recalculating. The ValueChanged lambda updates form.BsaValue.
            __builder2.AddAttribute(40, "OnValueInput", EventCallback.Factory.Create(this, StoreBSAValue));
            __builder2.AddAttribute(41, "Value", form.BsaValue);
            __builder2.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaValue = value));
            __builder2.CloseComponent();
            __builder2.OpenElement(44, "i");
            __builder2.AddAttribute(45, "class", "input-calc-icon");
            __builder2.AddAttribute(46, "data-toggle", "modal");
            __builder2.AddAttribute(47, "data-target", "#calculateBsaModal");
            // The modal is opened by the data-toggle and data-target attributes. The click handler
            // only prepares the state of the SAVE button.
            __builder2.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            __builder2.AddMarkupContent(49, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(51, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 pl-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            __builder2.CloseElement();

            __builder2.OpenElement(53, "div");
            // The warning text is shown only when BSAInput is true. Otherwise the "hidden" class
            // hides it.
            __builder2.AddAttribute(54, "class", BSAInput ? "wronginput" : "hidden ");
            __builder2.AddContent(55, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            __builder2.CloseElement();

            // Gender
            __builder2.OpenElement(57, "div");
            __builder2.AddAttribute(58, "class", "row input-row " + GenderHightlightClass);
            __builder2.AddMarkupContent(59, "<div class=\"col-3 col-md-2 col-lg-1 pr-0 mt-2 font-weight-bold\">\r\nGender*\r\n</div>\r\n");
            __builder2.OpenElement(60, "div");
            __builder2.AddAttribute(61, "class", "form-check form-check-inline ");
            __builder2.OpenElement(62, "label");
            __builder2.AddAttribute(63, "class", "custom-radio-btn");
            __builder2.AddMarkupContent(64, "<span class=\"label radio-label\">Male</span>\r\n");
            __builder2.OpenElement(65, "input");
            __builder2.AddAttribute(66, "type", "radio");
            __builder2.AddAttribute(67, "id", "rbMale");
            __builder2.AddAttribute(68, "name", "inlineRadioOptions");
            __builder2.AddAttribute(69, "class", "form-check-input ");
            __builder2.AddAttribute(70, "checked", GenderCode == 1);
            // GenderCode is set before GenderChanged runs, and the radio's checked state is bound
            // to GenderCode.
            __builder2.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = 1;
                GenderChanged(1);
            }));
            __builder2.CloseElement();
            __builder2.AddMarkupContent(72, "\r\n<span class=\"checkmark\"></span>");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.OpenElement(74, "div");
            __builder2.AddAttribute(75, "class", "form-check form-check-inline");
            __builder2.OpenElement(76, "label");
            __builder2.AddAttribute(77, "class", "custom-radio-btn");
            __builder2.AddMarkupContent(78, "<span class=\"label radio-label custom-check\">Female</span>\r\n");
            __builder2.OpenElement(79, "input");
            __builder2.AddAttribute(80, "type", "radio");
            __builder2.AddAttribute(81, "id", "rbFemale");
            __builder2.AddAttribute(82, "name", "inlineRadioOptions");
            __builder2.AddAttribute(83, "class", "form-check-input ");
            __builder2.AddAttribute(84, "checked", GenderCode == 2);
            __builder2.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                GenderCode = 2;
                GenderChanged(2);
            }));
            __builder2.CloseElement();
            __builder2.AddMarkupContent(86, "\r\n<span class=\"checkmark\"></span>");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();

            // Age
            __builder2.OpenElement(88, "div");
            __builder2.AddAttribute(89, "class", "row input-row " + AGEHighlightClass);
            __builder2.OpenElement(90, "div");
            __builder2.AddAttribute(91, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            __builder2.AddMarkupContent(92, "<div class=\"label-text \"> Age*</div>\r\n");
            __builder2.OpenElement(93, "div");
            __builder2.AddAttribute(94, "class", "input-container");
            __builder2.OpenComponent<CustomInput>(95);
            __builder2.AddAttribute(96, "AdditionalClasses", "");
            __builder2.AddAttribute(97, "Placeholder", "");
            // Age and diameter inputs recalculate directly through CalculateDiagnosis, which also
            // persists the change.
            __builder2.AddAttribute(98, "OnValueInput", EventCallback.Factory.Create(this, CalculateDiagnosis));
            __builder2.AddAttribute(99, "Value", form.Age);
            __builder2.AddAttribute(100, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.Age = value));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(102, "<div class=\"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color label-text pl-3\">\r\nyrs\r\n</div>");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(104, "<div class=\"col-12 my-text user-age\">NOTE: Age should be 15yrs or higher</div>\r\n");
            __builder2.OpenElement(105, "div");
            __builder2.AddAttribute(106, "class", (AgeInput ? "wronginput" : "hidden ") + " mt-1");
            __builder2.AddContent(107, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            __builder2.CloseElement();

            // Aortic root diameter
            __builder2.OpenElement(109, "div");
            __builder2.AddAttribute(110, "class", "row input-row");
            __builder2.AddMarkupContent(111, "<div class=\"col-12 mb-2 lv-font-color font-weight-bold\">\r\nAortic root diameter at sinuses of Valsalva*\r\n</div>\r\n");
            __builder2.OpenElement(112, "div");
            __builder2.AddAttribute(113, "class", "col-9 col-md-10 col-lg-11 pl-0");
            __builder2.OpenComponent<CustomInput>(114);
            __builder2.AddAttribute(115, "AdditionalClasses", "");
            __builder2.AddAttribute(116, "Placeholder", "");
            __builder2.AddAttribute(117, "OnValueInput", EventCallback.Factory.Create(this, CalculateDiagnosis));
            __builder2.AddAttribute(118, "Value", form.AorticRootDiameterSinusesValsalva);
            __builder2.AddAttribute(119, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.AorticRootDiameterSinusesValsalva = value));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(121, "<div class=\"col-3 col-md-2 col-lg-1 pl-0  info-icon-container lv-font-color\"><span class=\"align-unit\">cm</span>\r\n\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            __builder2.CloseElement();
            __builder2.OpenElement(123, "div");
            __builder2.AddAttribute(124, "class", VasalvaInput ? "wronginput" : "hidden ");
            __builder2.AddContent(125, "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.");
            __builder2.CloseElement();

            // BSA modal
            __builder2.OpenElement(127, "div");
            __builder2.AddAttribute(128, "class", "modal fade modal-custom");
            __builder2.AddAttribute(129, "id", "calculateBsaModal");
            __builder2.AddAttribute(130, "tabindex", "-1");
            __builder2.AddAttribute(131, "role", "dialog");
            __builder2.AddAttribute(132, "aria-labelledby", "exampleModalLabel");
            __builder2.AddAttribute(133, "aria-hidden", "true");
            __builder2.OpenElement(134, "div");
            __builder2.AddAttribute(135, "class", "modal-dialog modal-dialog-centered");
            __builder2.AddAttribute(136, "role", "document");
            __builder2.OpenElement(137, "div");
            __builder2.AddAttribute(138, "class", "modal-content");
            __builder2.AddMarkupContent(139, "<div class=\"modal-header\"><h5 class=\"modal-title font-weight-bold\" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>\r\n");
            __builder2.OpenElement(140, "div");
            __builder2.AddAttribute(141, "class", "modal-body");

            __builder2.OpenElement(142, "div");
            __builder2.AddAttribute(143, "class", "row input-row");
            __builder2.AddMarkupContent(144, "<div class=\"col-2 mt-2 font-weight-bold\">\r\nHeight*\r\n</div>\r\n");
            __builder2.OpenElement(145, "div");
            __builder2.AddAttribute(146, "class", "col-8");
            __builder2.OpenComponent<CustomInput>(147);
            __builder2.AddAttribute(148, "AdditionalClasses", "");
            __builder2.AddAttribute(149, "Placeholder", "");
            // Height and weight inputs only revalidate the modal. BSA is recomputed only when SAVE
            // is pressed.
            __builder2.AddAttribute(150, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            __builder2.AddAttribute(151, "Value", form.BsaForm.Height);
            __builder2.AddAttribute(152, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Height = value));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(154, "<div class=\"col-2 mt-2\">\r\ncm\r\n</div>");
            __builder2.CloseElement();

            __builder2.OpenElement(156, "div");
            __builder2.AddAttribute(157, "class", "row input-row");
            __builder2.AddMarkupContent(158, "<div class=\"col-2 mt-2 font-weight-bold\">\r\nWeight*\r\n</div>\r\n");
            __builder2.OpenElement(159, "div");
            __builder2.AddAttribute(160, "class", "col-8");
            __builder2.OpenComponent<CustomInput>(161);
            __builder2.AddAttribute(162, "AdditionalClasses", "");
            __builder2.AddAttribute(163, "Placeholder", "");
            __builder2.AddAttribute(164, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            __builder2.AddAttribute(165, "Value", form.BsaForm.Weight);
            __builder2.AddAttribute(166, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Weight = value));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(168, "<div class=\"col-2 mt-2\">\r\nkg\r\n</div>");
            __builder2.CloseElement();
            __builder2.CloseElement();

            __builder2.OpenElement(170, "div");
            // The footer and SAVE button switch between enabled and disabled styles through
            // IsValidBtn. SAVE also gets a real disabled attribute, so a disabled button cannot be
            // clicked.
            __builder2.AddAttribute(171, "class", "modal-footer footer-btn " + (IsValidBtn ? " modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            __builder2.OpenElement(172, "div");
            __builder2.AddAttribute(173, "class", "modal-reset");
            __builder2.AddAttribute(174, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            __builder2.AddMarkupContent(175, "<span class=\"oi oi-loop-circular menu-icon\"></span>RESET");
            __builder2.CloseElement();
            __builder2.OpenElement(177, "button");
            __builder2.AddAttribute(178, "class", "modal-save  " + (IsValidBtn ? " modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            __builder2.AddAttribute(179, "data-dismiss", "modal");
            __builder2.AddAttribute(180, "type", "submit");
            __builder2.AddAttribute(181, "disabled", !IsValidBtn);
            // SAVE both closes the modal, through data-dismiss, and runs CalculateBsa.
            __builder2.AddAttribute(182, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            __builder2.AddContent(183, "SAVE");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();

            // Results
            __builder2.OpenElement(185, "div");
            __builder2.AddAttribute(186, "class", "col-12");
            __builder2.OpenComponent<ResultRow>(187);
            __builder2.AddAttribute(188, "Heading", "Aortic root diameter at sinuses of Valsalva");
            // Convert.ToString turns a null value into an empty string, so a row with cleared
            // results shows no value.
            __builder2.AddAttribute(189, "Result", Convert.ToString(form.AorticRootDiameterSinusesValsalvaValue));
            __builder2.AddAttribute(190, "ResultRange", form.AorticRootDiameterSinusesValsalvaRange);
            __builder2.AddAttribute(191, "IsResultRowHidden", false);
            __builder2.CloseComponent();
            __builder2.CloseElement();

            __builder2.OpenElement(193, "div");
            __builder2.AddAttribute(194, "class", "col-12");
            __builder2.OpenComponent<ResultRow>(195);
            __builder2.AddAttribute(196, "Heading", "Z-Score");
            __builder2.AddAttribute(197, "Result", Convert.ToString(form.ZScoresValue));
            __builder2.AddAttribute(198, "ResultRange", form.ZScoresRange);
            __builder2.AddAttribute(199, "IsResultRowHidden", false);
            __builder2.CloseComponent();
            __builder2.CloseElement();

            __builder2.OpenElement(201, "div");
            __builder2.AddAttribute(202, "class", "row result-row mt-4 mb-3 ml-0 mr-0");
            __builder2.AddMarkupContent(203, "<div class=\"col-12 col-md-6 result-heading\">Lower limit of normal</div>\r\n");
            __builder2.OpenElement(204, "div");
            __builder2.AddAttribute(205, "class", "col-6 col-md-6 result-value html-reset border-right-0 text-center mx-auto");
            // The limits are nullable, and when they are null nothing is rendered in the cell.
            __builder2.AddContent(206, LowNormal);
            __builder2.CloseElement();
            __builder2.CloseElement();

            __builder2.OpenElement(208, "div");
            __builder2.AddAttribute(209, "class", "row result-row mt-4 mb-3 ml-0 mr-0");
            __builder2.AddMarkupContent(210, "<div class=\"col-12 col-md-6 result-heading\">Upper limit of normal</div>\r\n");
            __builder2.OpenElement(211, "div");
            __builder2.AddAttribute(212, "class", "col-6 col-md-6 result-value html-reset border-right-0 text-center mx-auto");
            __builder2.AddContent(213, HightNormal);
            __builder2.CloseElement();
            __builder2.CloseElement();

            // This block is fixed markup: the guideline reference behind the displayed
            // calculation, with a link that opens in a new tab.
            __builder2.AddMarkupContent(215, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nGoldstein SA, Evangelista A, Abbara S et al. Multimodality imaging of diseases of the thoracic aorta in adults: from the American Society of Echocardiography and the European Association of Cardiovascular Imaging: endorsed by the Society of Cardiovascular Computed Tomography and Society for Cardiovascular Magnetic Resonance. J Am Soc Echocardiogr 2015;28:119-82.\r\n<a href=\"https://www.elletec.org/wp-content/uploads/2015/01/2015_Thoracic-Aorta.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2015/01/2015_Thoracic-Aorta.pdf</u></a></div></div>");

            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
