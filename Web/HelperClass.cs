/*
 * Opens links and mail drafts through browser JavaScript. Links go to openExternalUrl with the
 * flag true, and the app link is the storeUrl given at construction; mail becomes a mailto address
 * opened in the same tab via window.open.
 */
using Microsoft.JSInterop;
using SharedPages.Interface;

namespace Web
{
    /// <summary>
    /// The browser's IHelperClass: links open in a new tab, mail in the system's mail app.
    /// </summary>
    public class HelperClass : IHelperClass
    {
        private readonly IJSRuntime jsRuntime;
        private readonly string storeUrl;

        public HelperClass(IJSRuntime jsRuntime, string storeUrl)
        {
            this.jsRuntime = jsRuntime;
            this.storeUrl = storeUrl;
        }

        public async Task OpenUrlInSystemPreferredBrowser(string link)
        {
            await jsRuntime.InvokeVoidAsync("openExternalUrl", link, true);
        }

        public Task OpenAppLinkInSystemPreferredBrowser() => OpenUrlInSystemPreferredBrowser(storeUrl);

        public async Task OpenInMailApp(string subject, string body, string[] toEmails)
        {
            // A null subject or body becomes empty and both are percent-escaped ("Hi you" gives
            // "Hi%20you"), while the addresses are only joined with commas.
            var mailto = $"mailto:{string.Join(",", toEmails)}?subject={Uri.EscapeDataString(subject ?? "")}&body={Uri.EscapeDataString(body ?? "")}";
            await jsRuntime.InvokeVoidAsync("open", mailto, "_self");
        }
    }
}
