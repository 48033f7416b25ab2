namespace dicoCouture.ViewModels
{
    /// <summary>
    /// A search result row.
    /// </summary>
    public class WordViewModel
    {
        public int WordId { get; set; }
        public string Word { get; set; }
        public string LangId { get; set; }
        public string BackgroundColor { get; set; }
    }
}
