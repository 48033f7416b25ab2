/*
 * Language choices for a search: FREN searches both languages, and FilterLabel attaches a short
 * label to each value.
 */
namespace dicoCouture.Models
{
    public enum SearchFilters
    {
        [FilterLabel("FR")]
        FR = 1,

        [FilterLabel("EN")]
        EN = 2,

        [FilterLabel("FR+EN")]
        FREN = 3,
    }
}
