/*
 * Checks that the star on the 3D RVEF page toggles the favourite mark for formula 55 on both
 * storage branches. The browser branch keeps the favourites as JSON under one localStorage key,
 * and the phone branch keeps them as rows in a SQLite file. Each test marks the formula, reads the
 * stored state, then unmarks it and expects the store to be empty again.
 */
using Bunit;
using SharedPages.Data;
using SharedPages.Pages.Calculations.RV;

namespace SharedPages.Tests;

public class FavouriteTests : PageTestContext
{
    [Fact]
    public void WebBranchStarMarksAndUnmarksThePageInLocalStorage()
    {
        var page = Render<RVEF3D>();
        page.Find("img[src='Images/iconfav.svg']").Click();

        page.WaitForElement("img[src='Images/iconfavsel.svg']");
        // The whole favourites list is serialised under this one key, so after one mark it holds
        // the entry with Id 55.
        Assert.Contains("\"Id\":55", LocalStorage.Items["ElleTecDB.Formulas"]);

        // A page opened later (after a reload) reads the mark back from storage.
        FormulasMain.FormulaMainList.First(x => x.Id == 55).IsFav = false;
        // The shared static flag was just cleared, so a selected star on this render can only come
        // from what was read back from storage.
        var reloaded = Render<RVEF3D>();
        reloaded.WaitForElement("img[src='Images/iconfavsel.svg']").Click();

        reloaded.WaitForElement("img[src='Images/iconfav.svg']");
        // Unmarking the only favourite leaves an empty JSON array under the key rather than
        // removing the key.
        Assert.Equal("[]", LocalStorage.Items["ElleTecDB.Formulas"]);
    }

    [Fact]
    public async Task PhoneBranchStarMarksAndUnmarksThePageInSqlite()
    {
        // A fresh temp file per run means no rows from an earlier run can be found.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
        var database = new AppDatabase(path);
        RunAsPhoneApp(database);

        var page = Render<RVEF3D>();
        page.Find("img[src='Images/iconfav.svg']").Click();

        page.WaitForElement("img[src='Images/iconfavsel.svg']");
        // This reads the table directly, so it checks what was written rather than what the page
        // shows.
        var stored = await database._database.Table<Formulas>().ToListAsync();
        Assert.True(stored.Single(x => x.Id == 55).IsFav);

        page.Find("img[src='Images/iconfavsel.svg']").Click();
        page.WaitForElement("img[src='Images/iconfav.svg']");
        // Unmarking deletes the row instead of storing IsFav as false, so the table ends up empty.
        Assert.Empty(await database._database.Table<Formulas>().ToListAsync());
        await database._database.CloseAsync();
    }
}
