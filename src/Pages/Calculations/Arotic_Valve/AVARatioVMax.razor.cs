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
using static SharedPages.Data.Interface.IService;
using SharedPages.Enums;

namespace SharedPages.Pages.Calculations.Arotic_Valve
{
    /// <summary>
    /// Represents a Razor component for calculating Aortic Valve Area (AVA), indexed AVA, and velocity ratio by Vmax.
    /// </summary>
    [Route("/aortic-ava-vr-vmax")]
    public class AVARatioVMax : ComponentBase
    {
        /// <summary>
        /// Represents the JavaScript runtime interface.
        /// </summary>
        [Inject]
        public IJSRuntime jsRuntime { get; set; }

        /// <summary>
        /// Represents the code for gender.
        /// </summary>
        private int? GenderCode;

        /// <summary>
        /// Represents a service indexed db for resetting forms.
        /// </summary>
        [Inject]
        public ResetFormService ResetFormService { get; set; }

        //Inject IIndexedDbFactory to interact with IndexedDbFactory.
        [Inject]
        private IIndexedDbFactory DbFactory { get; set; }
        //Service for database operations.
        [Inject]
        private IService db { get; set; }

        //Helper class for common methods.
        [Inject]
        private IHelperClass _helperClass { get; set; }

        [Inject]
        private MenuTypeState MenuTypeState { get; set; }

        /// <summary>
        /// Represents the class for highlighting the BSA value.
        /// </summary>
        public string BSAHighlightClass { get; set; }

        /// <summary>
        /// Represents the class for highlighting the gender.
        /// </summary>
        public string GenderHightlightClass { get; set; }

        /// <summary>
        /// Represents a boolean value indicating whether the BSA modal is hidden or not.
        /// </summary>
        public bool IsHidden { get; set; } = true;

        /// <summary>
        /// Represents a boolean value indicating whether it is a diameter.
        /// </summary>
        public bool IsDiameter { get; set; } = true;

        //Represents an instance of the AVARatioVMaxForm class.
        private AVARatioVMaxForm form = new AVARatioVMaxForm();

        /// <summary>
        /// Gets or sets the user details.
        /// </summary>
        /// <remarks>
        /// The <see cref="UserDetail"/> property represents the details of the user.
        /// </remarks>
        private UserDetails UserDetail { get; set; } = new UserDetails();

        /// <summary>
        /// Gets or sets the device information.
        /// </summary>
        public string IsDevice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device is mobile.
        /// </summary>
        public bool IsMobile { get; set; }

        /// <summary>
        /// Gets or sets the check device.
        /// </summary>
        public string checkDevice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the BSA input is enabled.
        /// </summary>
        public bool BSAInput { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the LVOT diameter input is used.
        /// </summary>
        public bool LvotdInput { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the LVOT Vmax input is used.
        /// </summary>
        public bool LvotVmaxInput { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the aortic VTI input is used.
        /// </summary>
        public bool AorticVtiInput { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the area input is enabled.
        /// </summary>
        public bool IsArea { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the LVOT Area input is used.
        /// </summary>
        public bool LvotAreaInput { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the modal validation condition is valid or not.
        /// </summary>
        public bool IsValidBtn { get; set; } = false;

        //This method is called when the component is initialized.
        //It subscribes to the ResetRequested event, finds the device, gets user details, updates user details, and calculates the AVA values.
        protected override async Task OnInitializedAsync()
        {
            // Subscribe first so a reset request that arrives during the awaited setup steps still
            // reaches this page. The later steps depend on order: FindResponsiveness sets
            // IsMobile, which picks the storage used by GetUserDetails and UpdateUserDetail, and
            // the calculation reads the BSA that GetUserDetails loads.
            ResetFormService.ResetRequested += ResetForm;
            await FindResponsiveness();
            await GetUserDetails();
            UserDetail ??= new UserDetails();
            await UpdateUserDetail();
            await calculateAVARatioVmax();
        }

        // This method is called after the component has been rendered.
        // It invokes the JavaScript function "validateNumbers".
        protected override void OnAfterRender(bool isFirstRender)
        {
            // Invoke JS function after component render
            jsRuntime.InvokeVoidAsync("validateNumbers");
        }

        //This method finds the responsiveness of the device.
        public async Task FindResponsiveness()
        {
            // Invokes a JavaScript function to get the device type
            IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");
            // isHttp is only asked on a mobile device; every other device is treated as "Desktop".
            // IsMobile ends up true only when that answer is "app", case-insensitively, so a
            // mobile browser counts as not mobile.
            IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            // Sets the IsMobile property based on the devic
            if (IsDevice.ToLower() == "app")
                IsMobile = true;
            else
                IsMobile = false;

            // Sets the checkDevice property based on the IsMobile property
            if (IsMobile)
            {
                // checkDevice is an empty target inside the app and "_blank" elsewhere, so
                // elsewhere links open in a new tab.
                checkDevice = "";
            }
            else
            {
                checkDevice = "_blank";
            }
        }

        // This method retrieves the user details from the database.
        protected async Task GetUserDetails()
        {
            // Retrieve user details from the database
            if (IsMobile)
                UserDetail = await db.GetUserDetailsAsync();
            else
            {
                // The database name and version 2 must match every other page that opens this
                // store. Otherwise they see different or upgraded schemas.
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                // Only the first stored record is read. UpdateUserDetail clears the table before
                // adding, so at most one record is expected. If the table is empty, UserDetail
                // becomes null, and later methods replace it with a new instance.
                UserDetail = dbWeb.UserDetail.FirstOrDefault();
            }

            // If user details exist, set the form properties with the retrieved values
            if (UserDetail != null)
            {
                // Only positive stored values are copied into the form. A stored 0 means "not
                // entered" and leaves the field empty instead of showing 0.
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
                    // A stored BSA is shown directly and highlighted, even when height and weight
                    // are empty. This happens when BSA was typed in by hand.
                    form.BsaValue = UserDetail.BSA;
                    BSAHighlightClass = "highlight-text";
                }
            }
        }

        // This method updates the user detail in the database.
        protected async Task UpdateUserDetail()
        {
            // Update the user detail in the database based on the mobile status
            if (IsMobile)
                await db.UpdateUserDetailsAsync(UserDetail);
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
                // Clearing before adding keeps exactly one user record, so the FirstOrDefault read
                // in GetUserDetails always finds the latest values.
                dbWeb.UserDetail.Clear();
                dbWeb.UserDetail.Add(UserDetail);
                await dbWeb.SaveChanges();
            }                 }

        /// <summary>
        /// Resets the form for AV RV Vmax.
        /// </summary>
        private void ResetForm()
        {
            // The reset itself runs afterwards and calls StateHasChanged again when it finishes.
            StateHasChanged();
            ResetAllValues();
        }

        /// <summary>
        /// Validates the modal for calculating the BSA.
        /// </summary>
        private async Task ValidateBsaModal()
        {
            // Hide the BSA value unless it is greater than 0
            IsHidden = !(form.BsaValue > 0);

            // Retrieve height and weight from the form and user details
            double savedHeight = 0, savedWeight = 0;

            // Validate the BSA modal inputs
            if (form != null && form.BsaForm != null)
            {
                // Only positive height and weight are kept; anything else is stored as 0.
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0)
                {
                    savedHeight = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    savedWeight = (double)form.BsaForm.Weight;
                }
                // Save is enabled only when both height and weight are positive. BuildFormContent
                // uses IsValidBtn to style the footer and disable the SAVE button.
                if (form.BsaForm.Height != null && form.BsaForm.Height > 0 && form.BsaForm.Weight != null && form.BsaForm.Weight > 0)
                {
                    IsValidBtn = true;
                }
                else
                    IsValidBtn = false;
            }
            else
                IsValidBtn = false;
            // Every write to UserDetail is guarded this way, because GetUserDetails can leave it
            // null when nothing is stored.
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            // Update user details with latest height and weight
            if (UserDetail != null)
            {
                // This only changes the in-memory record. Nothing is persisted until a later
                // UpdateUserDetail call.
                UserDetail.Height = savedHeight;
                UserDetail.Weight = savedWeight;
            }
        }

        /// <summary>
        /// Calculates the Body Surface Area (BSA) based on the provided or stored height and weight values.
        /// </summary>
        /// <remarks>
        /// If a stored BSA exists and neither height nor weight is entered, the method uses the stored BSA value from the user details.
        /// </remarks>
        private async Task CalculateBsa()
        {
            // Calculate BSA if height and weight have valid values
            if (UserDetail.BSA <= 0 || form.BsaForm.Height != null || form.BsaForm.Weight != null)
            {
                // BSA = sqrt(height cm × weight kg / 3600), rounded to 2 places. For example, 170
                // cm and 70 kg give sqrt(11900 / 3600) = sqrt(3.306) ≈ 1.818, shown as 1.82. If
                // either value is missing, BSA becomes null and the results are cleared.
                form.BsaValue = (form.BsaForm.Height != null && form.BsaForm.Weight != null)
                ? Math.Round(Math.Sqrt((double)(form.BsaForm.Height * form.BsaForm.Weight) / 3600), 2)
                : null;
            }
            else
            {
                form.BsaValue = UserDetail.BSA;
            }
            IsHidden = !(form.BsaValue > 0);
            // Show the warning if the BSA value is outside the specified range
            if (form.BsaValue is >= 0.5 and <= 5)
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
                // Missing values are stored as 0, which GetUserDetails treats as "not entered".
                UserDetail.Height = form.BsaForm.Height != null ? (double)form.BsaForm.Height : 0;
                UserDetail.Weight = form.BsaForm.Weight != null ? (double)form.BsaForm.Weight : 0;
                UserDetail.BSA = form.BsaValue != null ? (double)form.BsaValue : 0;
            }
            // Persist first, so the stored BSA matches what the calculation reads from the form.
            await UpdateUserDetail();
            await calculateAVARatioVmax();
        }

        /// <summary>
        /// Handles the event when the volumetric diameter is calculated.
        /// </summary>
        /// <param name="diameter">The calculated volumetric diameter.</param>
        public void HandleVolumetricDiameterCalculated(double? diameter)
        {
            // A diameter of 0 or less is treated as no input, which clears the results. A null
            // diameter simply passes through.
            form.LVOTDiameter = diameter;
            if (diameter <= 0)
            {
                form.LVOTDiameter = null;
            }
            // This call is not awaited. The handler returns before the save and the recalculation
            // finish, and the recalculation triggers its own render.
            calculateAVARatioVmax();
        }

        /// <summary>
        /// Stores the BSA value and updates the user details.
        /// </summary>
        /// <returns>A task representing the asynchronous operation.</returns>
        public async Task StoreBSAValue()
        {
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            // Update BSA value, using 0 when it is empty
            if (UserDetail != null)
            {
                // A BSA typed directly no longer comes from height and weight. Those are zeroed
                // here and cleared in the form below, so CalculateBsa and the modal do not
                // recompute over the typed value.
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                // An empty BSA is stored as 0.
                UserDetail.BSA = form.BsaValue.GetValueOrDefault();
            }
            form.BsaForm.Height = null;
            form.BsaForm.Weight = null;
            await UpdateUserDetail();
            await calculateAVARatioVmax();
        }

        /// <summary>
        /// Resets the BSA modal by clearing the height, weight, and BSA values, setting the BSAInput flag to false, and validating the modal.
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
                // Zeroing all three stored values means that on the next load GetUserDetails
                // copies nothing back into the form.
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;
                await UpdateUserDetail();
            }
            BSAInput = false;
            // Revalidating after clearing disables SAVE, because height and weight are now empty.
            await ValidateBsaModal();
            await calculateAVARatioVmax();
        }

        /// <summary>
        /// Handles the selection of an LVOT dimension.
        /// </summary>
        private async Task LvotSelected()
        {
            // Both flags are flipped together. Since they start as true and false, this keeps
            // exactly one of diameter or area selected, as long as nothing sets them to the same
            // value.
            IsDiameter = !IsDiameter;
            IsArea = !IsArea;

            // The input that is no longer selected is cleared, along with its warning. Otherwise a
            // stale value could still feed the calculation, which prefers diameter over area.
            if (!IsDiameter)
            {
                form.LVOTDiameter = null;
                LvotdInput = false;
            }
            if (!IsArea)
            {
                form.LVOTArea = null;
                LvotAreaInput = false;
            }
            await calculateAVARatioVmax();
            StateHasChanged();
        }

        // This method calculates the AVA, indexed AVA, and velocity ratio values for the heart valve.
        // It is called when an input value changes.
        // It stores the current height, weight and BSA in the user details and performs the necessary calculations.
        // Finally, it updates the user interface.

        private async Task calculateAVARatioVmax()
        {
            // Runs on every input change. It copies the form's current height, weight and BSA into
            // the stored user record, writing 0 for anything missing, and saves before
            // calculating.
            double savedHeight = 0, savedWeight = 0, bsa = 0;
            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            if (UserDetail != null)
            {
                if (form.BsaForm.Height != null)
                {
                    savedHeight = (double)form.BsaForm.Height;
                }
                if (form.BsaForm.Weight != null)
                {
                    savedWeight = (double)form.BsaForm.Weight;
                }
                if (form.BsaValue != null)
                {
                    bsa = (double)form.BsaValue;
                }

                UserDetail.Height = savedHeight;
                UserDetail.Weight = savedWeight;
                UserDetail.BSA = bsa;
                await UpdateUserDetail();
            }
            IsHidden = !(form.BsaValue > 0);
            // Show the warning if the BSA value is outside the specified range
            if (form.BsaValue is null or (>= 0.5 and <= 5))
            {
                BSAInput = false;
            }
            else if (form.BsaValue != null)
            {
                BSAInput = true;
            }
            // Show the BSA value if it is within the specified range
            IsHidden = form.BsaValue is >= 0.5 and <= 5 ? false : true;

            // Show the warning if the LVOT value is outside the specified range
            if ((form.LVOTDiameter is null or < 1 or > 5) && (form.LVOTDiameter != null))
            {
                LvotdInput = true;
            }
            else
            {
                LvotdInput = false;
            }

            // Show the warning if the LVOT value is outside the specified range
            if ((form.LVOTArea is null or < 1 or > 20) && (form.LVOTArea != null))
            {
                LvotAreaInput = true;
            }
            else
            {
                LvotAreaInput = false;
            }

            // Show the warning if the LVOT Vmax value is outside the specified range
            if ((form.LVOTVMax is null or < 0.5 or > 10) && (form.LVOTVMax != null))
            {
                LvotVmaxInput = true;
            }
            else
            {
                LvotVmaxInput = false;
            }

            // Show the warning if the Aortic Valve Vmax value is outside the specified range
            if ((form.AorticValueVMax is null or < 0.5 or > 10) && (form.AorticValueVMax != null))
            {
                // This flag controls the warning under the Aortic Valve Vmax row.
                AorticVtiInput = true;
            }
            else
            {
                AorticVtiInput = false;
            }

            // Results need an LVOT diameter or area, both velocities, and a BSA. If any is
            // missing, the else branch clears every result and grade.
            if ((form.LVOTDiameter != null || form.LVOTArea != null) && form.LVOTVMax != null && form.AorticValueVMax != null && form.BsaValue != null)
            {
                double avaValue = 0;

                // A BSA of 0 or less leaves avaValue at 0, and the indexed value and velocity
                // ratio also become 0.
                if (bsa > 0 && form.LVOTVMax != null && form.AorticValueVMax != null)
                {
                    // Calculate AVA for diameter input
                    if (form.LVOTDiameter != null)
                    {
                        // AVA = 0.785 × diameter² × (LVOT Vmax / aortic Vmax). Here 0.785 ≈ π/4,
                        // so this is the LVOT area from its diameter times the velocity ratio. For
                        // example, 2.0 cm with 1.0 and 4.0 m/s gives 0.785 × 4 × 0.25 = 0.785 cm².
                        // An aortic Vmax of 0 divides by zero and yields infinity or NaN instead
                        // of throwing.
                        avaValue = 0.785 * ((double)form.LVOTDiameter * (double)form.LVOTDiameter) * ((double)form.LVOTVMax / (double)form.AorticValueVMax);
                    }
                    // Calculate AVA for area input
                    else
                    {
                        // Diameter takes precedence, and area is used only when no diameter is
                        // set. For example, an area of 3.14 cm² with a ratio of 0.25 gives 0.785
                        // cm².
                        if (form.LVOTArea != null)
                        {
                            avaValue = (double)form.LVOTArea * ((double)form.LVOTVMax / (double)form.AorticValueVMax);
                        }
                    }
                }
                avaValue = bsa > 0 ? avaValue : 0;
                // bsa_round holds the AVA, not the BSA, rounded to 1 decimal with midpoints away
                // from zero. For example, 0.785 becomes 0.8.
                double bsa_round = Math.Round(avaValue, 1, MidpointRounding.AwayFromZero);
                // Indexed AVA divides the already rounded AVA by BSA. For example, 0.8 / 1.82 =
                // 0.4396.
                double indexedAvaValue = (bsa > 0 && form.AorticValueVMax != null) ? bsa_round / bsa : 0;
                // The velocity ratio is LVOT Vmax / aortic Vmax, for example 1.0 / 4.0 = 0.25. It
                // is unitless and does not depend on BSA except for the bsa > 0 guard.
                double velocityRatioValue = bsa > 0 && form.AorticValueVMax != null && form.LVOTVMax != null ? (double)form.LVOTVMax / (double)form.AorticValueVMax : 0;

                // velocityRatio_round holds the indexed AVA rounded to 2 places, for example
                // 0.4396 becomes 0.44. velocityRatio_velocity_round holds the velocity ratio.
                double velocityRatio_round = Math.Round(indexedAvaValue, 2, MidpointRounding.AwayFromZero);
                double velocityRatio_velocity_round = Math.Round(velocityRatioValue, 2, MidpointRounding.AwayFromZero);

                form.AVAValue = Convert.ToDouble(bsa_round);
                form.IndexedAVAValue = Convert.ToDouble(velocityRatio_round);
                form.velocityRatioValue = Convert.ToDouble(velocityRatio_velocity_round);

                // Determine AVA range
                if (bsa_round > 1.5)
                {
                    form.AVARange = "Mild";
                }
                if (velocityRatio_round > 0.85)
                {
                    form.IndexedAVARange = "Mild";
                }
                if (velocityRatio_velocity_round > 0.50)
                {
                    form.velocityRatioRange = "Mild";
                }

                if (bsa_round >= 1 && bsa_round <= 1.5)
                {
                    form.AVARange = "Moderate";
                }
                if (velocityRatio_round >= 0.6 && velocityRatio_round <= 0.85)
                {
                    form.IndexedAVARange = "Moderate";
                }
                if (velocityRatio_velocity_round >= 0.25 && velocityRatio_velocity_round <= 0.50)
                {
                    form.velocityRatioRange = "Moderate";
                }

                if (bsa_round < 1)
                {
                    form.AVARange = "Severe";
                }
                if (velocityRatio_round < 0.6)
                {
                    form.IndexedAVARange = "Severe";
                }
                if (velocityRatio_velocity_round < 0.25)
                {
                    form.velocityRatioRange = "Severe";
                }
            }
            // Reset AVA values if inputs are invalid
            else
            {
                // Results are cleared to null and grades to empty strings, so the result rows
                // render blank.
                form.AVAValue = form.velocityRatioValue = form.IndexedAVAValue = null;
                form.velocityRatioRange = form.IndexedAVARange = form.AVARange = "";
            }
            // Update the UI
            StateHasChanged();
        }

        // This method resets all the values in the form and updates the user interface accordingly.
        
        // Reset the form
        // Reset the form by setting all IsInput variables to false.
        // Create a new instance of the AVARatioVMaxForm class.
        // Set the BsaForm property of the form to a new instance of the BsaForm class.
        // Set the BsaValue property of the form to null.
        // Set GenderCode to null.
        // Reset the BSA_Highlight_Class variable to an empty string.
        // Reset the GenderHighlightClass variable to an empty string.
        // Set the Gender code to null and update user details.
        // If the user detail is null, set UserDetail to a new UserDetails instance.
        // If the UserDetail is not null, set the BSA, Height, Weight, and Gender properties to 0 or null if reset is pressed.
        // Update the user detail.
        // Update the user interface.

        public async Task ResetAllValues()
        {
            // Clearing every warning flag hides all the range warnings at once.
            LvotdInput = false;
            LvotVmaxInput = false;
            BSAInput = false;
            AorticVtiInput = false;
            LvotAreaInput = false;
            // Reset other variables
            IsHidden = true;
            IsValidBtn = false;
            // The diameter and area flags are set back to opposite values, which the toggle in
            // LvotSelected relies on.
            IsDiameter = true; // LVOT diameter selected
            IsArea = false;
            // A new form drops every entered value, including diameter, area, velocities and
            // results. The old form is not reused.
            form = new AVARatioVMaxForm();
            form.BsaForm = new BsaForm();
            form.BsaValue = null;

            // Reset code for gender
            GenderCode = null;
            BSAHighlightClass = "";
            GenderHightlightClass = "";

            if (UserDetail == null)
            {
                UserDetail = new UserDetails();
            }
            // Update the user detail.
            if (UserDetail != null)
            {
                // Zeroing the stored values and clearing Gender stops GetUserDetails from
                // restoring them on the next load.
                UserDetail.BSA = 0;
                UserDetail.Height = 0;
                UserDetail.Weight = 0;  // Set the Gender to null if reset is pressed
                UserDetail.Gender = null;
                await UpdateUserDetail();
            }
            StateHasChanged();
        }

        // Builds the page: header, the input form with its results, and the BSA modal.
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Render tree sequence numbers must stay fixed constants for each call site, because
            // Blazor diffs renders by these numbers. Do not compute or reorder them.
            builder.AddContent(0, MenuTypeState.SetMenuType((int)MenusEnum.Calculations));
            builder.OpenComponent<Header>(1);
            builder.AddComponentParameter(2, "DbService", db);
            builder.AddComponentParameter(3, "DbFactory", DbFactory);
            builder.AddComponentParameter(4, "Title", "AVA, indexed AVA, and velocity ratio by Vmax");
            builder.AddComponentParameter(5, "FormulaMainListId", 17);
            builder.CloseComponent();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "page-content-container");
            builder.OpenComponent<EditForm>(9);
            builder.AddComponentParameter(10, "Model", form);
            builder.AddComponentParameter(11, "id", "AVA-Ratio-Vit");
            // The form content ignores the EditContext and is built by BuildFormContent on every
            // render.
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Builds the content of the edit form.
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            const string warningText = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

            builder.OpenComponent<DataAnnotationsValidator>(13);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(15);
            builder.CloseComponent();
            builder.OpenComponent<DataAnnotationsValidator>(17);
            builder.CloseComponent();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "container mb-5");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-12");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-md-12 col-sm-12 mt-3  mar-bot-80 ");

            // BSA row
            builder.OpenElement(27, "div");
            // BSAHighlightClass is set only when a stored BSA was loaded, and it is cleared by a
            // full reset.
            builder.AddAttribute(28, "class", "row input-row " + BSAHighlightClass);
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(31, "<div class=\"label-text\"> BSA*</div>\r\n");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "input-container");
            builder.OpenComponent<CustomInput>(34);
            builder.AddComponentParameter(35, "AdditionalClasses", "");
            builder.AddComponentParameter(36, "Placeholder", "");
            // Typing a BSA here runs StoreBSAValue after ValueChanged has updated form.BsaValue.
            // That zeroes height and weight and treats the typed value as the stored BSA.
            builder.AddComponentParameter(37, "OnValueInput", EventCallback.Factory.Create(this, StoreBSAValue));
            builder.AddComponentParameter(38, "Value", form.BsaValue);
            builder.AddComponentParameter(39, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaValue = value));
            builder.CloseComponent();
            builder.OpenElement(41, "i");
            builder.AddAttribute(42, "class", "input-calc-icon");
            builder.AddAttribute(43, "data-toggle", "modal");
            // This id must match the modal's id attribute further down, or the icon will not open
            // it.
            builder.AddAttribute(44, "data-target", "#LvMass2DMethodBsaModal");
            // Opening the modal revalidates height and weight, so the SAVE state is correct before
            // the user edits anything.
            builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateBsaModal));
            builder.AddMarkupContent(46, "<img class=\"tap-img\" src=\"Images/iconcalculatorblue.svg\" alt=\"image\">");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(48, "<div class=\"col-3 col-md-2 col-lg-1 mt-2 p-0 lv-font-color info-icon-container\"><span class=\"align-unit\">m<sup>2</sup></span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(50, "div");
            // The trailing space in "hidden " is part of the class string the stylesheet sees. The
            // same pattern is used by every warning row.
            builder.AddAttribute(51, "class", BSAInput ? "wronginput" : "hidden ");
            builder.AddContent(52, warningText);
            builder.CloseElement();

            // LVOT diameter or area
            builder.OpenComponent<DiameterComponent>(54);
            builder.AddComponentParameter(55, "Label", "LVOT Input*");
            builder.AddComponentParameter(56, "ColumnSize", "5");
            builder.AddComponentParameter(57, "DiameterRange", "1-5");
            builder.AddComponentParameter(58, "DiameterParam", form.LVOTDiameter);
            builder.AddComponentParameter(59, "AreaParam", form.LVOTArea);
            builder.AddComponentParameter(60, "OnDiameterChanged", EventCallback.Factory.Create<double?>(this, HandleVolumetricDiameterCalculated));
            builder.CloseComponent();

            // LVOT Vmax row
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "row input-row");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(66, "<div class=\"label-text label-white-space\">\r\nLVOT Vmax*\r\n</div>\r\n");
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "input-container");
            builder.OpenComponent<CustomInput>(69);
            builder.AddComponentParameter(70, "AdditionalClasses", "");
            builder.AddComponentParameter(71, "Placeholder", "");
            // Each velocity input recalculates everything after ValueChanged has stored the new
            // value.
            builder.AddComponentParameter(72, "OnValueInput", EventCallback.Factory.Create(this, calculateAVARatioVmax));
            builder.AddComponentParameter(73, "Value", form.LVOTVMax);
            builder.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.LVOTVMax = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(76, "<div class=\"col-3 col-md-2 col-lg-1 p-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">m/s</span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", LvotVmaxInput ? "wronginput" : "hidden ");
            builder.AddContent(80, warningText);
            builder.CloseElement();

            // Aortic valve Vmax row
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "row input-row");
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
            builder.AddMarkupContent(86, "<div class=\"label-text label-white-space\">\r\nAortic Valve Vmax*\r\n</div>\r\n");
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "input-container");
            builder.OpenComponent<CustomInput>(89);
            builder.AddComponentParameter(90, "AdditionalClasses", "");
            builder.AddComponentParameter(91, "Placeholder", "");
            builder.AddComponentParameter(92, "OnValueInput", EventCallback.Factory.Create(this, calculateAVARatioVmax));
            builder.AddComponentParameter(93, "Value", form.AorticValueVMax);
            builder.AddComponentParameter(94, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.AorticValueVMax = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(96, "<div class=\"col-3 col-md-2 col-lg-1 p-0 mt-2 lv-font-color info-icon-container\"><span class=\"align-unit\">m/s</span>\r\n<img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>");
            builder.CloseElement();

            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", AorticVtiInput ? "wronginput" : "hidden ");
            builder.AddContent(100, warningText);
            builder.CloseElement();

            // Results
            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "col-12");
            builder.OpenComponent<ResultRow>(104);
            builder.AddComponentParameter(105, "Heading", "AVA (cm<sup>2</sup>)");
            // Convert.ToString of a null result gives an empty string, so a cleared result shows
            // as blank.
            builder.AddComponentParameter(106, "Result", Convert.ToString(form.AVAValue));
            builder.AddComponentParameter(107, "ResultRange", form.AVARange);
            builder.AddComponentParameter(108, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "col-12 ");
            builder.OpenComponent<ResultRow>(112);
            builder.AddComponentParameter(113, "Heading", "Indexed AVA (cm<sup>2</sup>/m<sup>2</sup>)");
            builder.AddComponentParameter(114, "Result", Convert.ToString(form.IndexedAVAValue));
            builder.AddComponentParameter(115, "ResultRange", form.IndexedAVARange);
            builder.AddComponentParameter(116, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(118, "div");
            builder.AddAttribute(119, "class", "col-12 ");
            builder.OpenComponent<ResultRow>(120);
            builder.AddComponentParameter(121, "Heading", "Velocity Ratio");
            builder.AddComponentParameter(122, "Result", Convert.ToString(form.velocityRatioValue));
            builder.AddComponentParameter(123, "ResultRange", form.velocityRatioRange);
            builder.AddComponentParameter(124, "IsResultRowHidden", false);
            builder.CloseComponent();
            builder.CloseElement();

            // Guideline reference
            builder.AddMarkupContent(126, "<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\"><div class=\"mb-2 font-weight-bold mt-3 \">\r\nGUIDELINE REFERENCE:\r\n</div>\r\n<div>\r\nBaumgartner H, Hung J, Bermejo J et al. Recommendations on the Echocardiographic Assessment of Aortic Valve Stenosis: A Focused Update from the European Association of Cardiovascular Imaging and the American Society of Echocardiography. J Am Soc Echocardiogr 2017;30:372-392.\r\n<a href=\"https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf\" target=\"_blank\"><u>https://www.elletec.org/wp-content/uploads/2017/04/2017ValveStenosisGuideline.pdf</u></a></div></div>\r\n");

            builder.OpenComponent<ReferenceTableModal>(127);
            builder.AddComponentParameter(128, "ReferenceImageSource", "Images/ReferenceTables/AV/TableAorticValve-1bAVA.png");
            builder.CloseComponent();

            // BSA modal
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "modal fade modal-custom");
            builder.AddAttribute(132, "id", "LvMass2DMethodBsaModal");
            builder.AddAttribute(133, "tabindex", "-1");
            builder.AddAttribute(134, "role", "dialog");
            builder.AddAttribute(135, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(136, "aria-hidden", "true");
            builder.OpenElement(137, "div");
            builder.AddAttribute(138, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(139, "role", "document");
            builder.OpenElement(140, "div");
            builder.AddAttribute(141, "class", "modal-content");
            builder.AddMarkupContent(142, "<div class=\"modal-header\"><h5 class=\"modal-title lv-font-color \" id=\"exampleModalLabel\">BSA</h5>\r\n<button type=\"button\" class=\"close\" data-dismiss=\"modal\" aria-label=\"Close\"><span aria-hidden=\"true\">&times;</span></button></div>\r\n");
            builder.OpenElement(143, "div");
            builder.AddAttribute(144, "class", "modal-body");

            // Height row
            builder.OpenElement(145, "div");
            builder.AddAttribute(146, "class", "row input-row");
            builder.AddMarkupContent(147, "<div class=\"col-2 mt-2 lv-font-color label-bold\">\r\nHeight*\r\n</div>\r\n");
            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "col-8");
            builder.OpenComponent<CustomInput>(150);
            builder.AddComponentParameter(151, "AdditionalClasses", "");
            builder.AddComponentParameter(152, "Placeholder", "");
            // Every keystroke in height or weight revalidates the modal, so SAVE turns on only
            // once both values are positive.
            builder.AddComponentParameter(153, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(154, "Value", form.BsaForm.Height);
            builder.AddComponentParameter(155, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Height = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(157, "<div class=\"col-2 mt-2 lv-font-color\">\r\ncm\r\n</div>");
            builder.CloseElement();

            // Weight row
            builder.OpenElement(159, "div");
            builder.AddAttribute(160, "class", "row input-row");
            builder.AddMarkupContent(161, "<div class=\"col-2 mt-2 lv-font-color label-bold\">\r\nWeight*\r\n</div>\r\n");
            builder.OpenElement(162, "div");
            builder.AddAttribute(163, "class", "col-8");
            builder.OpenComponent<CustomInput>(164);
            builder.AddComponentParameter(165, "AdditionalClasses", "");
            builder.AddComponentParameter(166, "Placeholder", "");
            builder.AddComponentParameter(167, "OnValueInput", EventCallback.Factory.Create(this, ValidateBsaModal));
            builder.AddComponentParameter(168, "Value", form.BsaForm.Weight);
            builder.AddComponentParameter(169, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => form.BsaForm.Weight = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(171, "<div class=\"col-2 mt-2 lv-font-color\">\r\nkg\r\n</div>");
            builder.CloseElement();
            builder.CloseElement();

            // Modal footer
            builder.OpenElement(173, "div");
            builder.AddAttribute(174, "class", "modal-footer footer-btn " + (IsValidBtn ? "modal-footer-btn" : "disabled-modal-footer-btn") + " ");
            builder.OpenElement(175, "div");
            builder.AddAttribute(176, "class", "modal-reset");
            builder.AddAttribute(177, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetBsaModal));
            builder.AddMarkupContent(178, "<img src=\"Images/iconreset.svg\" class=\"mr-2 reset-icon\">RESET");
            builder.CloseElement();
            builder.OpenElement(180, "button");
            builder.AddAttribute(181, "class", "modal-save  " + (IsValidBtn ? "modal-footer-btn-save" : "disabled-modal-footer-btn-save"));
            builder.AddAttribute(182, "data-dismiss", "modal");
            builder.AddAttribute(183, "type", "submit");
            // Save is disabled unless both height and weight are positive. When it is enabled,
            // data-dismiss closes the modal and CalculateBsa computes, stores and applies the BSA.
            builder.AddAttribute(184, "disabled", !IsValidBtn);
            builder.AddAttribute(185, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateBsa));
            builder.AddContent(186, "SAVE");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
