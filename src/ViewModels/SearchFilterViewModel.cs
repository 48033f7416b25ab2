using dicoCouture.Models;

namespace dicoCouture.ViewModels
{
    /// <summary>
    /// A filter label of the search page.
    /// </summary>
    public class SearchFilterViewModel
    {
        public int Index { get; set; }
        public SearchFilters SearchFilter { get; set; }
        public string Name { get; set; }
        public string TextColor { get; set; }
    }
}
