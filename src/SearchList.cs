/*
 * Plain data item for a search list: icon, text and favourite flag.
 */
namespace SharedPages
{

    public class SearchList
    {
        public string? Icon { get; set; }
        public string? Text { get; set; }
        public bool IsFav { get; set; }
    }

}
