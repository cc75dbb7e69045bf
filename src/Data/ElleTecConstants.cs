/*
 * Holds a static WebUrl and nested Icons paths that FormulasMain copies into its catalog entries.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SharedPages.Data
{
    public class ElleTecConstants
    {
        [Inject]
        public IJSRuntime JSRuntime { get; set; }
        public static string WebUrl { get; set; }
        /// <summary>
        /// FormulasMain reads these fields once, during its static initialization, so reassigning
        /// one later does not change entries already built.
        /// </summary>
        public class Icons
        {
          
            public static string FavoriteIcon = "Images/iconfav.svg";
            public static string CalculatorIcon = "Images/iconcalculatorblue.svg";
            public static string AlgorithmIcon = "Images/iconalgoblue.svg";
            public static string TableIcon = "Images/icontableblue.svg";
            public static string SelectedFavoriteIcon = "Images/iconfavsel.svg";
        }
    }
}
