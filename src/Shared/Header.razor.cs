/*
 * Shows whether the current formula is a favourite and lets the user toggle or remove it. On
 * initialization it asks JavaScript what kind of device it runs on. That answer picks the
 * favourites store: DbService when IsMobile is true, otherwise the ElleTecDB store from DbFactory.
 * Stored flags are then copied onto the shared FormulasMain.FormulaMainList before IsFavorite is
 * read from it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using IndexedDB.Blazor;
using SharedPages.Data.Interface;
using SharedPages.Data;
using System.Linq;


namespace SharedPages.Shared
{
    public partial class Header
    {
        [Inject]
        public IJSRuntime JsRuntime { get; set; } = default!;
        public string IsDevice { get; set; }
        public bool IsMobile { get; set; } = false;

        [Parameter]
        public IService DbService { get; set; }

        [Parameter]
        public IIndexedDbFactory DbFactory { get; set; }

        private List<Formulas> FavoriteFormulaList = new();

        [Parameter]
        public int FormulaMainListId { get; set; }

        private bool IsFavorite = false;
        [Parameter]
        public string Title { get; set; } = "";
        [Parameter]
        public string TitleContainerClass { get; set; } = "";

        protected override async Task OnInitializedAsync()
        {

            // This call must come first, because GetFavoriteList branches on IsMobile and IsMobile
            // is only set here.
            await FindResponsiveness();
            await GetFavoriteList();
            SetIsFavorite();


        }

        public async Task FindResponsiveness()
        {

            IsMobile = await JsRuntime.InvokeAsync<bool>("isDevice");

            // isHttp is only asked when isDevice reports true; otherwise the device string is
            // fixed to "Desktop".
            IsDevice = IsMobile ? await JsRuntime.InvokeAsync<string>("isHttp") : "Desktop";

            // Only a string equal to "app", ignoring case, leaves IsMobile true. isDevice true
            // with isHttp returning "http" gives false, and "Desktop" also gives false, so both of
            // those use the IndexedDB store.
            if (IsDevice.ToLower() == "app")
            {
                IsMobile = true;
            }
            else
            {
                IsMobile = false;
            }

        }

        protected async Task GetFavoriteList()
        {
            if (IsMobile)
                FavoriteFormulaList = await DbService.GetFavoriteAsync();
            else
            {
                using (ElleTecDB Db = await DbFactory.Create<ElleTecDB>())
                {
                    // Reads every record in the Formulas store, and the using block disposes the
                    // database handle after the copy.
                    FavoriteFormulaList = Db.Formulas.ToList<Formulas>();
                }              
            }
            UpdateFormulaList();
        }

        protected void UpdateFormulaList()
        {
           
            foreach (var favoriteFormulaListItem in FavoriteFormulaList)
            {
                // Matches each stored favourite to a main-list entry by Id and copies its IsFav
                // flag over, updating the shared list in place.
                var formulaMainListItem1 = FormulasMain.FormulaMainList.FirstOrDefault(x => x.Id == favoriteFormulaListItem.Id);

                formulaMainListItem1.IsFav = favoriteFormulaListItem.IsFav;


            }
        }

        protected void SetIsFavorite()
        {
            var formulaMainListItem = FormulasMain.FormulaMainList.FirstOrDefault(x => x.Id == FormulaMainListId);
            var IsFav = formulaMainListItem.IsFav;

            this.IsFavorite = IsFav;
        }

        protected async Task MarkFavorite()
        {
            var formulaMainListItem = FormulasMain.FormulaMainList.FirstOrDefault(x => x.Id == FormulaMainListId);
            // If FormulaMainListId is not in the main list, nothing is toggled or saved, but
            // SetIsFavorite below still runs.
            if (formulaMainListItem != null)
            {
                // This toggles rather than sets, so two calls restore the original flag; the whole
                // item, with its new flag, is what gets saved.
                formulaMainListItem.IsFav = !formulaMainListItem.IsFav;
                if (IsMobile)
                {
                    await DbService.SaveFavoriteAsync(formulaMainListItem);
                }
                else
                {
                    using (ElleTecDB dbWeb = await DbFactory.Create<ElleTecDB>())
                    {
                        dbWeb.Formulas.Add(formulaMainListItem);
                        await dbWeb.SaveChanges();
                    }
                }
            }
            SetIsFavorite();
        }

        private async Task CloseRandomModal()
        {
            await JsRuntime.InvokeVoidAsync("CloseRandomModal");
        }


        protected async Task RemoveFavorite()
        {
            var formulaMainListItem = FormulasMain.FormulaMainList.FirstOrDefault(x => x.Id == FormulaMainListId);
            if (formulaMainListItem != null)
            {
                formulaMainListItem.IsFav = false;
                if (IsMobile)
                {                    
                   var Done = DbService.DeleteFavoriteAsync(formulaMainListItem).Result;
                }
                else
                {
                    using (ElleTecDB dbWeb = await DbFactory.Create<ElleTecDB>())
                    {
                        dbWeb.Formulas.Remove(formulaMainListItem);
                        await dbWeb.SaveChanges();
                    }
                }
            }
            
            // Reloading favourites after the delete re-applies the stored IsFav flags to the main
            // list before IsFavorite is refreshed.
            await GetFavoriteList();
            SetIsFavorite();
        }
    }
}
