/*
 * Row type for the Formulas table that AppDatabase creates and for the favourites Header reads and
 * writes; Id is the primary key and the key used to match FormulasMain entries.
 */
using System.ComponentModel.DataAnnotations;

namespace SharedPages
{
    public class Formulas
    {
        [Required]
        [SQLite.PrimaryKey]
        public int Id { get; set; } // Corresponds to the Id column
        public string? Icon { get; set; }
        public string? Name { get; set; }
        public string? RedirectUrl { get; set; }
        public string? HeadingName { get; set; }
        public string? SubHeadingName { get; set; }
        public bool IsFav { get; set; }
        public string? FavIcon { get; set; }
    }
}
