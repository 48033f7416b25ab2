using SQLite;

namespace dicoCouture.Models
{
    /// <summary>
    /// Full word entry, as downloaded from the server.
    /// </summary>
    public class WordAndDefinitionModel
    {
        [PrimaryKey]
        public int WordId { get; set; }
        public string WordFr { get; set; }
        public string WordEn { get; set; }
        public string WordTypeFr { get; set; }
        public string WordTypeEn { get; set; }
        public string WordDefinitionFr { get; set; }
        public string WordDefinitionEn { get; set; }
    }
}
