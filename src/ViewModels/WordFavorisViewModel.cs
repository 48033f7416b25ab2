namespace dicoCouture.ViewModels
{
    /// <summary>
    /// A row of the favourites page.
    /// </summary>
    public class WordFavorisViewModel
    {
        public int Id { get; set; }
        public int WordId { get; set; }
        public string Word { get; set; }
        public string LangId { get; set; }
        public string BackgroundColor { get; set; }
    }
}
