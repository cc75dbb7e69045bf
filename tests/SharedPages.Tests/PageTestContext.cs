/*
 * Provides the base context for page tests: a bUnit context with the services the pages resolve,
 * where IndexedDB is backed by a dictionary that stands in for localStorage. Stored data can
 * therefore be inspected and survives between renders within one test. Each construction clears
 * IsFav on the static formula list, which is why parallel test runs are turned off. RunAsPhoneApp
 * switches a test to the SQLite branch and has to run before the first render, since bUnit locks
 * services once rendering starts.
 */
using Bunit;
using IndexedDB.Blazor;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using SharedPages;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Interface;

// The pages share static state (the formula list), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SharedPages.Tests;

/// <summary>
/// Registers what the web host registers, with the browser's localStorage kept in memory.
/// </summary>
public abstract class PageTestContext : BunitContext
{
    /// <summary>
    /// Shared by the IndexedDB factory and the tests, which read its Items directly.
    /// </summary>
    protected readonly MemoryLocalStorage LocalStorage = new();
    /// <summary>
    /// Records requested links and mail recipients instead of opening anything.
    /// </summary>
    protected readonly RecordingHelper Helper = new();

    protected PageTestContext()
    {
        // Loose mode answers JS calls that were not set up with default values instead of failing,
        // and still records them for VerifyInvoke.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<IIndexedDbFactory>(new IndexedDbFactory(LocalStorage));
        Services.AddSingleton<IService>(new Service());
        Services.AddSingleton<IHelperClass>(Helper);
        Services.AddSingleton<MenuTypeState>();
        Services.AddSingleton<ResetFormService>();
        Services.AddSingleton<CounterService>();
        Services.AddSingleton(new ImageService(new HttpClient()));
        // Resets the shared static flags so that a favourite marked in one test does not show in
        // the next.
        foreach (var formula in FormulasMain.FormulaMainList)
        {
            formula.IsFav = false;
        }
    }

    /// <summary>Answers isDevice and isHttp as the phone app does.</summary>
    protected void RunAsPhoneApp(AppDatabase database)
    {
        JSInterop.Setup<bool>("isDevice").SetResult(true);
        JSInterop.Setup<string>("isHttp").SetResult("app");
        // This later IService registration replaces the first one when the service is resolved.
        Services.AddSingleton<IService>(new Service(database));
    }

    /// <summary>The user details the web branch has stored.</summary>
    protected async Task<UserDetails> StoredUserDetails()
    {
        // Opens ElleTecDB version 2 over the same in-memory storage the pages wrote to;
        // FirstOrDefault gives null if nothing was stored.
        using var db = await new IndexedDbFactory(LocalStorage).Create<ElleTecDB>("ElleTecDB", 2);
        return db.UserDetail.FirstOrDefault();
    }
}

/// <summary>localStorage.getItem / setItem over a dictionary.</summary>
public class MemoryLocalStorage : IJSRuntime
{
    public Dictionary<string, string> Items { get; } = new();

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
    {
        // Every call is treated as localStorage access, with the key as the first argument.
        var key = (string)args[0];
        if (identifier == "localStorage.setItem")
        {
            // setItem overwrites any earlier value for the key and returns a default result.
            Items[key] = (string)args[1];
            return ValueTask.FromResult(default(TValue));
        }
        // Any other identifier acts as getItem, and a missing key gives null.
        return ValueTask.FromResult((TValue)(object)Items.GetValueOrDefault(key));
    }

    /// <summary>
    /// The cancellation token is ignored.
    /// </summary>
    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args) => InvokeAsync<TValue>(identifier, args);
}

public class RecordingHelper : IHelperClass
{
    public List<string> Opened { get; } = new();

    public Task OpenUrlInSystemPreferredBrowser(string link) { Opened.Add(link); return Task.CompletedTask; }
    public Task OpenAppLinkInSystemPreferredBrowser() { Opened.Add("store"); return Task.CompletedTask; }
    /// <summary>
    /// Only the recipients are recorded; the subject and body are dropped.
    /// </summary>
    public Task OpenInMailApp(string subject, string body, string[] toEmails) { Opened.Add("mailto:" + string.Join(",", toEmails)); return Task.CompletedTask; }
}
