namespace dicoCouture.ViewModels
{
    /// <summary>
    /// Both words of a pair with their types and definitions, as the definition page shows them.
    /// </summary>
    public class WordPairDetailsViewModel
    {
        public string WordFr { get; set; }
        public string WordEn { get; set; }
        public string WordTypeFr { get; set; }
        public string WordTypeEn { get; set; }
        public string WordDefinitionFr { get; set; }
        public string WordDefinitionEn { get; set; }

        public bool WordFrIsFavoris { get; set; }
        public bool WordEnIsFavoris { get; set; }

        // Teal marks a favourite and grey does not, as the page's own toggle colours the icon.
        public string TextColorFrFavoris => WordFrIsFavoris ? "#31CEBA" : "#B2B2B2";
        public string TextColorEnFavoris => WordEnIsFavoris ? "#31CEBA" : "#B2B2B2";
    }
}
