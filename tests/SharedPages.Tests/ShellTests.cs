using System.Reflection;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.Extensions.DependencyInjection;
using SharedPages.Data;
using SharedPages.Pages;
using SharedPages.Pages.Calculations.RV;
using SharedPages.Pages.Search;
using SharedPages.Pages.Settings;
using SharedPages.Shared;

namespace SharedPages.Tests;

public class ShellTests : PageTestContext
{
    private static readonly HashSet<string> Routes = typeof(MenuTypeState).Assembly.GetTypes()
        .SelectMany(t => t.GetCustomAttributes<RouteAttribute>()).Select(r => r.Template).ToHashSet();

    [Fact]
    public void HomeListsEveryEntryUnderItsHeadingWithALinkToItsRoute()
    {
        var home = Render<Home>();

        foreach (var formula in FormulasMain.FormulaMainList)
        {
            Assert.NotNull(home.Find($"a[href='{formula.RedirectUrl}']"));
        }
        // An entry with an empty heading belongs to the heading before it.
        var headings = home.FindAll("h5.home-heading").Select(h => h.TextContent).ToList();
        Assert.Equal("Left Ventricle", headings[0]);
        var lvMass2D = home.Find("a[href='/lv-mass-2d']");
        var firstOtherHeading = home.FindAll("h5.home-heading")[1];
        Assert.True(lvMass2D.CompareDocumentPosition(firstOtherHeading).HasFlag(AngleSharp.Dom.DocumentPositions.Following));
        Assert.Equal("LV Mass", home.Find("h6.home-subheading").TextContent);
    }

    [Fact]
    public void HomeMarksTheStoredFavourites()
    {
        Render<RVEF3D>().Find("img[src='Images/iconfav.svg']").Click();
        FormulasMain.FormulaMainList.First(x => x.Id == 55).IsFav = false;

        var home = Render<Home>();

        home.WaitForAssertion(() => Assert.Single(home.FindAll("img[alt='favourite']")));
    }

    [Fact]
    public void SplashShowsTheAppEvenWhenItsScriptCallFails()
    {
        JSInterop.SetupVoid("saveCurrentCalculatorDetails", _ => true).SetException(new Microsoft.JSInterop.JSException("not loaded"));

        var splash = Render<LoadingScreen>(p => p.AddChildContent("<p id='app'>home</p>"));

        splash.WaitForAssertion(() => Assert.NotNull(splash.Find("#app")));
    }

    [Fact]
    public void SearchFiltersByTextAndSaysWhenNothingMatches()
    {
        var search = Render<Search>();

        search.Find("input.search-text").Input("RVEF");
        Assert.Equal(new[] { "3D RVEF" }, search.FindAll(".search-suggest-text").Select(x => x.TextContent));

        search.Find("input.search-text").Input("no such formula");
        Assert.Equal("No item found for the search", search.Find(".no-result-row").TextContent);
    }

    [Fact]
    public void SearchStarMarksAndUnmarksTheEntry()
    {
        var search = Render<Search>();
        search.Find("input.search-text").Input("rimp");

        var unmarkedSequence = StarSourceSequence(search.Instance);
        search.Find("img.search-suggest-fav").Click();
        search.WaitForAssertion(() => Assert.Equal("Images/iconfavsel.svg", search.Find("img.search-suggest-fav").GetAttribute("src")));
        // The browser patches the page from the diff: a src under another sequence number than the
        // one before is added, then the old one is removed by name, leaving the star without a src.
        Assert.Equal(unmarkedSequence, StarSourceSequence(search.Instance));
        search.Find("img.search-suggest-fav").Click();
        search.WaitForAssertion(() => Assert.Equal(ElleTecConstants.Icons.FavoriteIcon, search.Find("img.search-suggest-fav").GetAttribute("src")));
    }

    private static int StarSourceSequence(ComponentBase component)
    {
        var builder = new RenderTreeBuilder();
        typeof(ComponentBase).GetMethod("BuildRenderTree", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(component, new object[] { builder });
        return builder.GetFrames().Array.First(f => f.FrameType == RenderTreeFrameType.Attribute && f.AttributeName == "src" && ((string)f.AttributeValue).StartsWith("Images/iconfav")).Sequence;
    }

    [Fact]
    public void SettingsLinksToEachRoutedSettingsPage()
    {
        var settings = Render<Settings>();

        var links = settings.FindAll("a").Select(a => a.GetAttribute("href")).ToList();
        Assert.Equal(7, links.Count);
        Assert.All(links, href => Assert.Contains(href, Routes));
    }

    [Fact]
    public void CalculatorBarOpensThePagesReferenceTable()
    {
        var page = Render<RVEF3D>();
        var bar = Render<NavMenu>();

        Assert.Equal("Images/ReferenceTables/RV/TableRV53DRVEF.png", page.Find("#referenceTableModal img").GetAttribute("src"));
        Assert.Contains("VIEW TABLE", bar.Find("[onclick='viewReferenceTable()']").TextContent);
    }

    [Fact]
    public void BottomBarShowsItsLoaderUntilItHasLoaded()
    {
        var isDevice = JSInterop.Setup<bool>("isDevice");
        var bar = Render<NavMenu>();
        Assert.NotNull(bar.Find(".spinner-border"));

        isDevice.SetResult(false);
        bar.WaitForAssertion(() => Assert.Empty(bar.FindAll(".spinner-border")));
    }

    [Fact]
    public async Task ResetClearsOnlyThePageOnScreen()
    {
        var left = Render<RVEF3D>();
        left.FindAll("input")[0].Input("150");
        var onScreen = Render<RVFractionalAreaChange>();
        onScreen.FindAll("input")[0].Input("20");

        await onScreen.InvokeAsync(() => Services.GetRequiredService<ResetFormService>().CallRequestReset());

        Assert.Equal("", onScreen.FindAll("input")[0].GetAttribute("value") ?? "");
        Assert.Equal("150", left.FindAll("input")[0].GetAttribute("value"));
    }
}
