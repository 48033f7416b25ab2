using SQLite;

namespace dicoCouture.Models
{
    /// <summary>
    /// Usage record read by AppRating: the days left before the rating prompt, and whether the
    /// app was already rated.
    /// </summary>
    public class UsageDetails
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int UsageCount { get; set; }
        public bool HasAlreadyRated { get; set; }
    }
}
