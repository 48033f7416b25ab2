using SQLite;

namespace dicoCouture.Models
{
    /// <summary>
    /// Search table: the two words of each pair, without types or definitions.
    /// </summary>
    public class WordModel
    {
        [PrimaryKey]
        public int WordId { get; set; }
        public string WordFr { get; set; }
        public string WordEn { get; set; }
    }
}
