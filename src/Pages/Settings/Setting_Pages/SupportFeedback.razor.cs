using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Interface;

namespace SharedPages.Pages.Settings.Setting_Pages;

/// <summary>
/// Mobil uygulama ve web için tasarlanmış bir ASP.NET Core Razor bileşenidir.
/// Kullanıcılara destek ve geri bildirim sayfasını sunar.
/// </summary>
[Route("/support")]
public class SupportFeedback : ComponentBase
{
    /// <summary>
    /// Cihazın mobil olup olmadığını belirtir.
    /// </summary>
    public bool IsMobile { get; set; }

    /// <summary>
    /// Hangi cihaz üzerinde çalışıldığını belirtir.
    /// </summary>
    public string IsDevice { get; set; }

    /// <summary>
    /// JavaScript çalışma zamanı örneğini temsil eden dependency injection.
    /// </summary>
    [Inject] public IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Helper sınıfı örneğini temsil eden dependency injection.
    /// </summary>
    [Inject] private IHelperClass helperClass { get; set; }

    /// <summary>
    /// Bileşenin ilk başlatılmasını gerçekleştirir.
    /// Cihaz çözünürlüğü bilgilerini bulur.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        //find responsiveness
        await FindResponsiveness();
    }

    /// <summary>
    /// Cihaz çözünürlüğü bilgilerini bulur.
    /// </summary>
    public async Task FindResponsiveness()
    {
        // The first JS call only decides whether the second one is needed; desktop skips it and is
        // recorded as "Desktop".
        IsMobile = await JSRuntime.InvokeAsync<bool>("isDevice");

        IsDevice = IsMobile ? await JSRuntime.InvokeAsync<string>("isHttp") : "Desktop";

        // IsMobile ends up true only when the device string is "app" in any letter case, so a
        // mobile browser is treated like desktop here. The mail-app link below depends on this
        // value.
        IsMobile = IsDevice.ToLower() == "app";
    }

    public void Mainto()
    {
    }

    /// <summary>
    /// Destek ve geri bildirim sayfasının içeriğini oluşturur.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so the diff algorithm can match each frame across
        // renders. New frames need new numbers, not reused ones.
        builder.AddMarkupContent(0, "<div class=\"page-title-container\"><div class=\"page-top-banner\"></div>\r\n    <div class=\"page-header-container\"><div class=\"page-header\"><div class=\"page-heading\"><a href=\"/settings\" class=\"icon-color\"><span class=\"oi oi-chevron-left\"></span></a>Support & Feedback</div></div></div></div>\r\n");

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "container setting-page-alignment mar-bot-130");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class");
        builder.AddMarkupContent(5, "<b> For support and feedback, please contact </b> ");

        // Mobilde e-posta uygulamasını açan bağlantı
        builder.OpenElement(6, "p");
        // This paragraph and the mailto anchor below use opposite conditions on IsMobile, so
        // exactly one support link is visible at a time.
        builder.AddAttribute(7, "class", $" custom-link {(IsMobile ? "" : "hidden")}  ");
        // In the app the address goes through the helper's mail-app call with a fixed subject and
        // an empty body instead of a link.
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => helperClass.OpenInMailApp("Support Feedback", string.Empty, new[] { "help@support.example" })));
        builder.AddMarkupContent(9, "<u>help@support.example</u>");
        builder.CloseElement();

        builder.AddMarkupContent(10, "\r\n        ");

        // Masaüstünde mailto bağlantısı
        builder.OpenElement(11, "a");
        builder.AddAttribute(12, "href", "mailto:help@support.example");
        // Hidden in the app, where the paragraph above handles the click instead.
        builder.AddAttribute(13, "class", $"{(IsMobile ? "hidden" : "")} ");
        builder.AddAttribute(14, "target", "_blank");
        builder.AddMarkupContent(15, "<u>help@support.example</u>");
        builder.CloseElement();

        builder.AddMarkupContent(16, "<br><br>\r\n        ");
        builder.AddMarkupContent(17, "<div class=\"font-weight-bold\">\r\n            Note:<br>\r\n            This application uses the decimal point for indicating non-integer values (ex: 1.50). When entering your values, please use a point/period, not a comma.\r\n        </div>");

        builder.CloseElement();
        builder.CloseElement();
    }
}
