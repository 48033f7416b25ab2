using SQLite;

namespace dicoCouture.Models
{
    /// <summary>
    /// A favourite word, in one language ("FR" or "EN").
    /// </summary>
    public class WordFavoris
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Word { get; set; }
        public int WordId { get; set; }
        public string LangId { get; set; }
    }
}
