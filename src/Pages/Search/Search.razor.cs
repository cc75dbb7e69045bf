/*
 * Lets the user filter a shared static formula list by name as they type, and mark or unmark
 * formulas as favorites. On initialization it asks JavaScript whether it is running inside the
 * app. That answer decides whether favorites come from the injected service or from an IndexedDB
 * database, and their IsFav flags are copied onto the shared list. Every assignment to SearchText
 * recomputes FilteredData, which BuildRenderTree renders with a favorite icon wired to
 * MarkFavorite or RemoveFavorite. Clicking a result closes a modal through JavaScript before
 * navigating.
 */
using IndexedDB.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Data.Constants;

namespace SharedPages.Pages.Search;

[Route("/search")]
public class Search : ComponentBase
{
    /// <summary>
    /// SearchText'in tuttuğu arama metni.
    /// </summary>
    public string SearchTextValue { get; set; }

    /// <summary>
    /// Hangi cihaz üzerinde çalışıldığını belirtir.
    /// </summary>
    public string IsDevice { get; set; }

    /// <summary>
    /// Cihazın mobil olup olmadığını belirtir.
    /// </summary>
    public bool IsMobile { get; set; }

    /// <summary>
    /// IndexedDB fabrikasının temsilcisidir.
    /// </summary>
    [Inject] private IIndexedDbFactory DbFactory { get; set; }

    /// <summary>
    /// Uygulamanın veritabanı işlemlerini gerçekleştiren servisin örneğidir.
    /// </summary>
    [Inject] private IService db { get; set; }

    /// <summary>
    /// Menü durumu yönetimini temsil eden state örneği.
    /// </summary>
    [Inject] private MenuTypeState MenuTypeState { get; set; }

    /// <summary>
    /// İstemci ile sunucu arasında gezinti işlemleri yapan NavigationManager sınıfıdır.
    /// </summary>
    [Inject] private NavigationManager NavManager { get; set; }

    /// <summary>
    /// JavaScript çalışma zamanı örneğini temsil eden dependency injection.
    /// </summary>
    [Inject] public IJSRuntime jSRuntime { get; set; }

    /// <summary>
    /// Sayfa içi JavaScript çağrıları için kullanılan çalışma zamanı örneği.
    /// </summary>
    [Inject] private IJSRuntime jsRuntime { get; set; }

    /// <summary>
    /// Arama işlemi için kullanılan metin girişi işlemidir.
    /// </summary> 
    public string SearchText
    {
        get
        {
            return SearchTextValue;
        }
        set
        {
            // Each assignment, including the input binder on every keystroke and MessageBlank,
            // stores the text and then refilters immediately, so FilteredData always matches the
            // current text.
            SearchTextValue = value;
            ShowSearchFormulaList();
        }
    }

    /// <summary>
    /// Arama sonuçlarını içeren liste.
    /// </summary>
    private List<Formulas> SearchFormulaFavoriteList { get; set; } = new List<Formulas>();

    /// <summary>
    /// Filtrelenmiş veri
    /// </summary>
    private List<Formulas> FilteredData;

    /// <summary>
    /// Bileşenin ilk başlatılmasını gerçekleştirir.
    /// Favori listesini arar.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Assigned to the backing value rather than SearchText so no filtering runs yet. It
        // happens before the first await, so the first render sees an empty string and skips the
        // result list that reads FilteredData.
        SearchTextValue = string.Empty;

        await FindResponsiveness();

        await SearchFavoriteList();
    }

    #region FindResponsiveness
    /// <summary>
    /// Cihaz çözünürlüğü bilgilerini bulur.
    /// </summary>
    public async Task FindResponsiveness()
    {
        // The first JavaScript call decides whether a second one is needed.
        IsMobile = await jsRuntime.InvokeAsync<bool>("isDevice");

        IsDevice = IsMobile ? await jsRuntime.InvokeAsync<string>("isHttp") : "Desktop";

        // Only a device string of "app", compared case-insensitively, counts as mobile. A desktop
        // gives "desktop" and ends up false, and so does any other string returned by isHttp.
        IsMobile = IsDevice.ToLower() == "app";
    }
    #endregion

    /// <summary>
    /// Metin girişini temizler.
    /// </summary>
    public void MessageBlank()
    {
        // Goes through the property so the setter reruns the filter. An empty string matches every
        // name, but the render hides the list while the text is empty.
        SearchText = string.Empty;
    }

    /// <summary>
    /// Arama formülünün listesini gösterir.
    /// </summary>
    protected void ShowSearchFormulaList()
    {
        // Case-insensitive substring match, because both sides are lowercased. For example, the
        // text "mass" keeps a formula named "Body Mass". Results keep the order of
        // FormulaMainList.
        FilteredData = FormulasMain.FormulaMainList.Where(x => x.Name.ToLower().Contains(SearchText.ToLower())).ToList();
    }

    #region Search - Favourites logic
    /// <summary>
    /// Favori alanlarını arar.
    /// </summary>
    protected async Task SearchFavoriteList()
    {
        if (IsMobile)
        {
            SearchFormulaFavoriteList = await db.GetFavoriteAsync();
        }
        else
        {
            // This local shadows the injected db service inside this block. It is disposed at the
            // end of the block, after ToList has copied the stored rows.
            using var db = await DbFactory.Create<ElleTecDB>();
            SearchFormulaFavoriteList = db.Formulas.ToList();
        }
        // Favorites are only useful for display once their flags are copied onto the shared list
        // that the search filters.
        UpdateFormulaList();
    }

    /// <summary>
    /// Formül listesini günceller.
    /// </summary>
    protected void UpdateFormulaList()
    {
        foreach (var itemid in SearchFormulaFavoriteList)
        {
            // Copies each stored flag onto the shared entry with the same Id. Entries with no
            // stored record keep whatever flag they already had.
            FormulasMain.FormulaMainList.FirstOrDefault(x => x.Id == itemid.Id).IsFav = itemid.IsFav;
        }
    }

    /// <summary>
    /// Belirli bir formülü favori olarak işaretler.
    /// </summary>
    protected async Task MarkFavorite(int id)
    {
        var formulaMainListItem = FormulasMain.FormulaMainList.FirstOrDefault(x => x.Id == id);

        if (formulaMainListItem != null)
        {
            // Toggles rather than sets the flag. The render only calls this while IsFav is false,
            // so in practice it becomes true. An unknown id leaves everything unchanged.
            formulaMainListItem.IsFav = !formulaMainListItem.IsFav;
            if (IsMobile)
            {
                await db.SaveFavoriteAsync(formulaMainListItem);
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>();
                // The whole formula object, with its updated flag, is added to the IndexedDB
                // Formulas store.
                dbWeb.Formulas.Add(formulaMainListItem);
                await dbWeb.SaveChanges();
            }
        }
    }

    /// <summary>
    /// Belirli bir formülü favori listesinden kaldırır.
    /// </summary>
    protected async Task RemoveFavorite(int id)
    {

        var formulaMainListItem = FormulasMain.FormulaMainList.FirstOrDefault(x => x.Id == id);

        if (formulaMainListItem != null)
        {
            // Cleared here because the deleted record will no longer be in storage. The reload
            // below therefore cannot reset this entry's flag.
            formulaMainListItem.IsFav = false;
            if (IsMobile)
            {
                var deleteStatus = db.DeleteFavoriteAsync(formulaMainListItem).Result;
            }
            else
            {
                using var dbWeb = await DbFactory.Create<ElleTecDB>();
                dbWeb.Formulas.Remove(formulaMainListItem);
                await dbWeb.SaveChanges();
            }
        }
        // Reloads favorites from storage and reapplies their flags, so the shared list matches
        // what remains stored.
        await SearchFavoriteList();
    }
    #endregion

    #region NavigateToScreen
    /// <summary>
    /// Belirli bir URL'ye yönlendirme yapar.
    /// </summary>
    private async Task NavigateToScreen(string url)
    {
        // The modal is closed before navigating away from the page.
        await jsRuntime.InvokeVoidAsync("closeModal");

        // Client-side navigation without a forced reload. It adds a new history entry instead of
        // replacing the current one.
        NavManager.NavigateTo(url, false, replace: false);
    }
    #endregion

    #region Rendering
    /// <summary>
    /// Arama sayfasının içeriğini oluşturur.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Runs on every render, setting the menu type as a side effect. Its return value is
        // emitted as content.
        builder.AddContent(0, MenuTypeState.SetMenuType(MenuType.None));

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "search-page-container  mar-bot-80");

        // Arama çubuğu
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "background-specific mb-4");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row searchbar-container");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "input-group mb-1");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "col-9 col-md-11");
        builder.OpenElement(11, "input");
        builder.AddAttribute(12, "class", "form-control search-text");
        builder.AddAttribute(13, "type", "text");
        builder.AddAttribute(14, "placeholder", "SEARCH");
        builder.AddAttribute(15, "aria-label", "Search");
        // Value and oninput together form a two-way binding that fires on each keystroke instead
        // of on change.
        builder.AddAttribute(16, "value", BindConverter.FormatValue(SearchText));
        builder.AddAttribute(17, "oninput", EventCallback.Factory.CreateBinder(this, value => SearchText = value, SearchText));
        // Tells the renderer that the element itself updates the value attribute, so typed text is
        // not overwritten.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(18, "\r\n                    <span class=\"oi oi-magnifying-glass search-ic \"></span>");
        builder.CloseElement();

        builder.AddMarkupContent(19, "\r\n                ");

        builder.OpenElement(20, "button");
        builder.AddAttribute(21, "class", "btn btn-light search-cancel");
        // Clearing through MessageBlank goes through the SearchText setter, so FilteredData is
        // recomputed as well.
        builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MessageBlank));
        builder.AddContent(23, "Cancel");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(24, "\r\n    ");

        // Arama sonuçları
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "search-list-search-page");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "search-list-div");
        builder.OpenElement(29, "ul");
        builder.AddAttribute(30, "class", "search-list-border col-12 px-0");

        // With empty text nothing is listed. With non-empty text and no matches, a single message
        // row is shown instead.
        if (SearchText != "")
        {
            if (FilteredData.Count > 0)
            {
                foreach (var data in FilteredData)
                {
                    // These sequence numbers repeat on each loop pass, which Blazor permits for
                    // repeated siblings.
                    builder.OpenElement(31, "li");
                    builder.AddAttribute(32, "class", "search-list-type");
                    // The region gives RenderFormulaItem its own sequence space starting at 0, so
                    // its numbers cannot clash with the outer ones.
                    builder.OpenRegion(33);
                    RenderFormulaItem(builder, data);
                    builder.CloseRegion();
                    builder.CloseElement();
                }
            }
            else
            {
                builder.AddMarkupContent(34, "<li class=\"no-result-row\">No item found for the search</li>");
            }
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Tek bir formül satırını oluşturur; yönlendirme adresi "#" değilse simge ve ad tıklanabilir olur.
    /// </summary>
    private void RenderFormulaItem(RenderTreeBuilder builder, Formulas data)
    {
        // A redirect of "#" marks a formula with no target. Its icon and name then get no click
        // handler and stay inert.
        var canNavigate = data.RedirectUrl != "#";

        builder.OpenElement(0, "a");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-2 col-sm-1 col-md-1 search-image px-0");
        if (canNavigate)
        {
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateToScreen(data.RedirectUrl)));
        }
        builder.OpenElement(6, "img");
        builder.AddAttribute(7, "class", " search-suggest-icon");
        builder.AddAttribute(8, "src", data.Icon);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(9, "\r\n                                ");

        builder.OpenElement(10, "span");
        builder.AddAttribute(11, "class", "col-8 col-sm-10 col-md-10 my-3 search-suggest-text");
        if (canNavigate)
        {
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateToScreen(data.RedirectUrl)));
        }
        // The name is emitted as raw markup rather than encoded text, so any HTML in it is
        // rendered.
        builder.AddContent(13, new MarkupString(data.Name));
        builder.CloseElement();

        builder.OpenElement(14, "span");
        builder.AddAttribute(15, "class", "col-2 col-md-1");
        builder.OpenElement(16, "img");
        // The favorite icon picks both its image and its handler from the flag. A selected icon
        // removes the favorite, and any other icon marks it.
        if (data.IsFav)
        {
            builder.AddAttribute(17, "src", "Images/iconfavsel.svg");
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveFavorite(data.Id)));
        }
        else
        {
            // Reuses sequence numbers 17 and 18 from the other branch, which is valid because only
            // one branch runs per render.
            builder.AddAttribute(17, "src", data.FavIcon);
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MarkFavorite(data.Id)));
        }
        builder.AddAttribute(21, "class", "search-suggest-fav");
        builder.AddAttribute(22, "alt", "image");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion
}
