using Microsoft.JSInterop;

namespace SharedPages;

// This class provides an example of how JavaScript functionality can be wrapped
// in a .NET class for easy consumption. The associated JavaScript module is
// loaded on demand when first needed.
//
// This class can be registered as scoped DI service and then injected into Blazor
// components for use.

public class ExampleJsInterop : IAsyncDisposable
{
    /// <summary>
    /// Lazy makes sure the JS module is imported at most once, on first use, and every call shares
    /// that import.
    /// </summary>
    private readonly Lazy<Task<IJSObjectReference>> moduleTask;

    public ExampleJsInterop(IJSRuntime jsRuntime)
    {
        // The path points at the library's static web assets, so the script must ship under
        // wwwroot of SharedPages.
        moduleTask = new(() => jsRuntime.InvokeAsync<IJSObjectReference>(
            "import", "./_content/SharedPages/exampleJsInterop.js").AsTask());
    }

    public async ValueTask<string> Prompt(string message)
    {
        var module = await moduleTask.Value;
        return await module.InvokeAsync<string>("showPrompt", message);
    }

    public async ValueTask<bool> IsDevice()
    {
        var module = await moduleTask.Value;
        return await module.InvokeAsync<bool>("isDevice");
    }

    public async ValueTask DisposeAsync()
    {
        // Skips disposal when no method was ever called, so the module is never imported just to
        // be disposed.
        if (moduleTask.IsValueCreated)
        {
            var module = await moduleTask.Value;
            await module.DisposeAsync();
        }
    }
}
