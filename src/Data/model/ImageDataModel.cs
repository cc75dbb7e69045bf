using SQLite;

namespace SharedPages.Data.model
{
    /// <summary>
    /// One ad image of the admin service: Image is its path on the image host, Url the click target.
    /// </summary>
    public class ImageDataModel
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int CustomId { get; set; }
        public string Image { get; set; }
        public string EntityType { get; set; }
        public string Url { get; set; }
    }

    /// <summary>
    /// Event record of the admin service; kept in its own table.
    /// </summary>
    public class Events
    {
        [PrimaryKey]
        public int Id { get; set; }
    }
}
