/*
 * Sponsor record stored in SQLite with Id as primary key; Service saves, lists and clears these
 * rows.
 */
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace SharedPages.Data
{
    public class SponsorsModel
    {
        [Required]
        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public string Detail { get; set; }
        public string ImageByte { get; set; }
    }
}
