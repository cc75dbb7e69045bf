/*
 * Renders a calculator page that estimates tricuspid regurgitant orifice area (EROA) and
 * regurgitant volume (RVol) by the PISA method from four numeric inputs. Every input change runs
 * CalculatePisaMethod, which sets per-field out-of-range flags, computes both results with their
 * severity labels when all inputs are positive, and re-renders. The page is built in code through
 * BuildRenderTree and small helpers that wrap each repeated row in its own render region. During
 * initialisation it detects app versus browser use, then loads and saves the user record through
 * either the injected service or the browser IndexedDB store.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using IndexedDB.Blazor;
using SharedPages.Interface;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Models.TV;
using SharedPages.Shared;

namespace SharedPages.Pages.Calculations.TV
{
	[Route("/tricuspid-eroa-rvol-pisa")]

	public class TREroaPisaMethod : ComponentBase
	{
		/// <summary>
		/// Shown under any input whose out-of-range flag is set; the same text serves all four
		/// fields.
		/// </summary>
		private const string RangeWarningText = "Recommend verifying the accuracy of measurements entered, as they are significantly outside of the normal range.";

		/// <summary>
		/// Guideline citation block added as raw markup beneath the results.
		/// </summary>
		private const string CitationMarkup =
			"<div class=\"col-12 p-0 citations-top-border mb-4 mt-3 mb-5\">" +
			"<div class=\"mb-2 font-weight-bold mt-3 \">GUIDELINE REFERENCE:</div>" +
			"<div>Zoghbi WA, Adams D, Bonow RO et al. Recommendations for Noninvasive Evaluation of Native Valvular Regurgitation: A Report from the American Society of Echocardiography Developed in Collaboration with the Society for Cardiovascular Magnetic Resonance. J Am Soc Echocardiogr 2017;30:303-371. " +
			"<a href=\"https://www.guidelines.example/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf\" target=\"_blank\"><u>https://www.guidelines.example/wp-content/uploads/2017/04/2017VavularRegurgitationGuideline.pdf</u></a></div>" +
			"</div>";

		/// <summary>
		/// Used to open the browser store on the web path, and also passed to Header along with db.
		/// </summary>
		[Inject]
		private IIndexedDbFactory DbFactory { get; set; }
		[Inject]
		private IService db { get; set; }
		[Inject]
		private IHelperClass helperClass { get; set; }

		[Inject]
		public IJSRuntime jsRuntime { get; set; }
		[Inject]
		public ResetFormService ResetFormService { get; set; }
		[Inject]
		private MenuTypeState MenuTypeState { get; set; }


		/// <summary>
		/// Model bound to the EditForm and read by the result rows; ResetAllValues replaces it with
		/// a fresh instance.
		/// </summary>
		TREroaPisaMethodModel form = new TREroaPisaMethodModel();

		//User data
		private UserDetails UserDetail { get; set; } = new UserDetails();


		//bool
		public bool FlowConvergenceInput { get; set; }
		/// <summary>
		/// Each of these flags is true only when its field holds a value outside its plausible
		/// range, and drives the visibility of the matching warning.
		/// </summary>
		public bool AliasingInput { get; set; }
		public bool TRVmaxInput { get; set; }
		public bool TRVTIInput { get; set; }

		/// <summary>
		/// Holds the string reported by the isHttp script call, or "Desktop" when the device check
		/// is false.
		/// </summary>
		public string IsDevice { get; set; }
		public bool IsMobile { get; set; }

		/// <summary>
		/// FindResponsiveness must finish first, because GetUserDetails and UpdateUserDetail both
		/// branch on the IsMobile value it sets.
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			// A reset request raised elsewhere clears this form through ResetForm.
			ResetFormService.ResetRequested += ResetForm;

			await FindResponsiveness();
			await GetUserDetails();
			await UpdateUserDetail();

		}
		protected override void OnAfterRender(bool isFirstRender)
		{
			// Runs after every render, not only the first, so inputs added by a later render are
			// also covered by the script.
			jsRuntime.InvokeVoidAsync("validateNumbers");
		}
		public async Task FindResponsiveness()
		{
			// IsMobile ends true only when the device check passes and isHttp returns "app" in any
			// letter case; every other combination ends false.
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
		protected async Task GetUserDetails()
		{
			if (IsMobile)
			{
				UserDetail = await db.GetUserDetailsAsync();
			}
			else
			{
				// Opens version 2 of the named browser database and takes its first stored user
				// record.
				using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
				// On a first visit the store is empty, so UserDetail becomes null and UpdateUserDetail
				// then leaves the store untouched.
				UserDetail = dbWeb.UserDetail.FirstOrDefault();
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
				if (UserDetail == null)
				{
					return;
				}
				// Clearing before adding keeps the store at the single record just loaded.
				using var dbWeb = await DbFactory.Create<ElleTecDB>("ElleTecDB", 2);
				dbWeb.UserDetail.Clear();
				dbWeb.UserDetail.Add(UserDetail);
				await dbWeb.SaveChanges();
			}
		}
		private void ResetForm()
		{
			StateHasChanged();
			ResetAllValues();
		}


		protected async Task CalculatePisaMethod()
		{
			AliasingInput = false;
			FlowConvergenceInput = false;
			TRVmaxInput = false;
			TRVTIInput = false;
			// A null input fails both comparisons and the null test, so an empty field never shows
			// a warning; only a non-null value outside 10–50 does.
			if (form.AliasingVelocity >= 10 && form.AliasingVelocity <= 50)
			{
				AliasingInput = false;

			}
			else if (form.AliasingVelocity != null)
			{
				AliasingInput = true;
			}
			if (form.FlowConvergenceRadius >= 0.1 && form.FlowConvergenceRadius <= 5)
			{
				FlowConvergenceInput = false;

			}
			else if (form.FlowConvergenceRadius != null)
			{
				FlowConvergenceInput = true;
			}
			if (form.MRVMax >= 50 && form.MRVMax <= 500)
			{
				TRVmaxInput = false;

			}
			else if (form.MRVMax != null)
			{
				TRVmaxInput = true;
			}
			if (form.MRVTI >= 10 && form.MRVTI <= 500)
			{
				TRVTIInput = false;

			}
			else if (form.MRVTI != null)
			{
				TRVTIInput = true;
			}

			// Results need all four inputs above zero; a missing or non-positive value clears them
			// instead.
			if (form.AliasingVelocity > 0 && form.FlowConvergenceRadius > 0 && form.MRVMax > 0 && form.MRVTI > 0)
			{
				var radiusSquared = form.FlowConvergenceRadius * form.FlowConvergenceRadius;
				// Hemispheric flow 2πr²·Va: with radius in cm and velocity in cm/s this is cm³/s,
				// and dividing by Vmax in cm/s gives EROA in cm².
				var area = 2 * Math.PI * radiusSquared * form.AliasingVelocity;

				var eroa = area / form.MRVMax;

				// RVol is computed from the already rounded EROA. Example: r 0.6, Va 30, Vmax 300,
				// VTI 120 gives 2π·0.36·30 ≈ 67.86, /300 ≈ 0.226, rounded 0.23; then 0.23·120 =
				// 27.6, rounded 28 mL.
				eroa = Math.Round((double)eroa, 2, MidpointRounding.AwayFromZero);
				var RegurgitantVolume = eroa * form.MRVTI;
				RegurgitantVolume = Math.Round((double)RegurgitantVolume, 0, MidpointRounding.AwayFromZero);
				form.EROA = eroa;
				form.RVOL = RegurgitantVolume;


				// Because RVol is a whole number, the bands below 30, 30–44 and 45 up leave no
				// gap; in the example 28 mL reads Mild while 0.23 cm² reads Moderate, so the two
				// labels can differ.
				if (RegurgitantVolume < 30)
				{
					form.EROARvolRange = "Mild TR";
				}
				else if (RegurgitantVolume >= 30 && RegurgitantVolume <= 44)
				{
					form.EROARvolRange = "Moderate TR";
				}
				else if (RegurgitantVolume >= 45)
				{
					form.EROARvolRange = "Severe TR";
				}
				// EROA is rounded to two decimals, so these bands have no gap; exactly 0.4 matches
				// the Moderate branch first.
				if (eroa < 0.2)
				{
					form.EroaRange = "Mild TR";
				}
				else if (eroa >= 0.2 && eroa <= 0.4)
				{
					form.EroaRange = "Moderate TR";
				}
				else if (eroa >= 0.4)
				{
					form.EroaRange = "Severe TR";
				}

			}
			else
			{
				// Empty labels and null values make the result rows show blank text.
				form.EROA = null;
				form.RVOL = null;
				form.EROARvolRange = form.EroaRange = "";
			}

			StateHasChanged();
		}

		#region Reset and Copy
		/// <summary>
		/// Clears the warning flags and swaps in a new model, so all inputs and results render
		/// empty.
		/// </summary>
		public async Task ResetAllValues()
		{
			AliasingInput = false;
			FlowConvergenceInput = false;
			TRVmaxInput = false;
			TRVTIInput = false;
			form = new TREroaPisaMethodModel();
			StateHasChanged();
		}

		#endregion

		#region Layout
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// The value returned by SetMenuType(1) is added as content before the page header.
			builder.AddContent(0, MenuTypeState.SetMenuType(1));
			builder.OpenComponent<Header>(1);
			builder.AddComponentParameter(2, "DbService", db);
			builder.AddComponentParameter(3, "DbFactory", DbFactory);
			builder.AddComponentParameter(4, "Title", "TR EROA and RVol by PISA method");
			builder.AddComponentParameter(5, "FormulaMainListId", 35);
			builder.CloseComponent();

			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "page-content-container");
			builder.OpenComponent<EditForm>(8);
			builder.AddComponentParameter(9, "Model", form);
			builder.AddComponentParameter(10, "id", "AR-Pisa-Method");
			// The lambda ignores the EditContext it receives and supplies BuildFormContent as the
			// form body.
			builder.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
			builder.CloseComponent();
			builder.CloseElement();
		}

		private void BuildFormContent(RenderTreeBuilder builder)
		{
			// These validate the form against any data annotations on the model and list the
			// messages in the summary.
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
			builder.AddAttribute(10, "class", "col-md-12 col-sm-12  mar-bot-80");
			builder.AddMarkupContent(11, "<div class=\"mt-4\">This method is not recommended in multiple jets, and less accurate in eccentric jets. Typically lower RV pressures (than LV) lead to greater contour flattening and underestimation of EROA and RVol.</div>");

			//Flow convergence radius
			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "row input-row");
			builder.AddMarkupContent(14, "<div class=\"col-6 col-md-3 col-lg-2 mt-2 lv-font-color font-weight-bold long-text-input-container\"><div class>Flow convergence radius*</div></div>");
			builder.OpenElement(15, "div");
			builder.AddAttribute(16, "class", "col-3 col-md-7 col-lg-9 mt-2 p-0 lv-font-color font-weight-bold long-text-input-container");
			builder.OpenElement(17, "div");
			builder.AddAttribute(18, "class", "input-container text-div-size text-div-side-margin");
			// This row is built inline rather than through AddLabeledInputRow, because its label
			// and input sit in separate column blocks.
			AddValueInput(builder, 19, form.FlowConvergenceRadius, value => form.FlowConvergenceRadius = value);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(20, UnitMarkup("col-3 col-md-2 col-lg-1 pl-0 mt-3 lv-font-color info-icon-container", "cm"));
			builder.CloseElement();
			// The warning div is always rendered; only its class changes, which keeps sequence
			// numbers stable between renders.
			AddRangeWarning(builder, 21, FlowConvergenceInput);

			//Aliasing velocity
			AddLabeledInputRow(builder, 22, "Aliasing velocity*", "input-container mr-2",
				"col-3 col-md-2 col-lg-1 p-0 unit-icon-fix mt-2 lv-font-color info-icon-container", "cm/s",
				form.AliasingVelocity, value => form.AliasingVelocity = value);
			AddRangeWarning(builder, 23, AliasingInput);

			//TR Vmax
			AddLabeledInputRow(builder, 24, "TR Vmax*", "input-container mr-2",
				"col-3 col-md-2 col-lg-1 p-0 unit-icon-fix mt-2 lv-font-color info-icon-container", "cm/s",
				form.MRVMax, value => form.MRVMax = value);
			AddRangeWarning(builder, 25, TRVmaxInput);

			//TR VTI
			AddLabeledInputRow(builder, 26, "TR VTI*", "input-container",
				"col-3 col-md-2 col-lg-1 pl-0 mt-2 lv-font-color info-icon-container", "cm",
				form.MRVTI, value => form.MRVTI = value);
			AddRangeWarning(builder, 27, TRVTIInput);

			//Results
			AddResultRow(builder, 28, "col-12", "EROA (cm<sup>2</sup>)", form.EROA, form.EroaRange);
			AddResultRow(builder, 29, "col-12 ", "RVol (mL)", form.RVOL, form.EROARvolRange);

			builder.AddMarkupContent(30, CitationMarkup);
			builder.OpenComponent<ReferenceTableModal>(31);
			builder.AddComponentParameter(32, "ReferenceImageSource", "Images/ReferenceTables/TV/Tricuspidcalculatoralgo.png");
			builder.CloseComponent();

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		private void AddLabeledInputRow(RenderTreeBuilder builder, int sequence, string label, string inputContainerClass, string unitClass, string unit, double? value, Action<double?> setValue)
		{
			// A region gives this helper its own sequence numbering, so the inner numbers can
			// restart at zero on every call without clashing with the caller's.
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "row input-row");
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "col-9 col-md-10 col-lg-11 mt-2 lv-font-color font-weight-bold text-input-container");
			builder.AddMarkupContent(4, $"<div class=\"label-text label-white-space\">{label}</div>");
			builder.OpenElement(5, "div");
			builder.AddAttribute(6, "class", inputContainerClass);
			AddValueInput(builder, 7, value, setValue);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(8, UnitMarkup(unitClass, unit));
			builder.CloseElement();
			builder.CloseRegion();
		}

		private void AddValueInput(RenderTreeBuilder builder, int sequence, double? value, Action<double?> setValue)
		{
			builder.OpenRegion(sequence);
			builder.OpenComponent<CustomInput>(0);
			builder.AddComponentParameter(1, "AdditionalClasses", "");
			builder.AddComponentParameter(2, "Placeholder", "");
			// Every keystroke in any field reruns the full calculation, while ValueChanged writes
			// the new value back through the supplied setter.
			builder.AddComponentParameter(3, "OnValueInput", EventCallback.Factory.Create(this, new Func<Task>(CalculatePisaMethod)));
			builder.AddComponentParameter(4, "Value", value);
			builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<double?>(this, setValue));
			builder.CloseComponent();
			builder.CloseRegion();
		}

		private static void AddRangeWarning(RenderTreeBuilder builder, int sequence, bool isOutOfRange)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			// Switching between these two classes toggles visibility without adding or removing
			// the element.
			builder.AddAttribute(1, "class", isOutOfRange ? "wronginput" : "hidden ");
			builder.AddContent(2, RangeWarningText);
			builder.CloseElement();
			builder.CloseRegion();
		}

		private static void AddResultRow(RenderTreeBuilder builder, int sequence, string containerClass, string heading, double? result, string resultRange)
		{
			builder.OpenRegion(sequence);
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", containerClass);
			builder.OpenComponent<ResultRow>(2);
			builder.AddComponentParameter(3, "Heading", heading);
			// A null result converts to an empty string, so the row stays visible but shows no
			// number.
			builder.AddComponentParameter(4, "Result", Convert.ToString(result));
			builder.AddComponentParameter(5, "ResultRange", resultRange);
			builder.AddComponentParameter(6, "IsResultRowHidden", false);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseRegion();
		}

		private static string UnitMarkup(string unitClass, string unit)
		{
			// Unit text and class are inserted as raw markup; every caller passes fixed strings.
			// The info icon is rendered with the hidden class.
			return $"<div class=\"{unitClass}\"><span class=\"align-unit\">{unit}</span> <img class=\"tap-img hidden\" src=\"Images/iconinfo.svg\" alt=\"image\"></div>";
		}
		#endregion
	}
}
