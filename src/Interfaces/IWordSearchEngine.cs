/*
 * Contract for prefix searches and substring searches of words, each limited to the languages
 * chosen by a SearchFilters value.
 */
using System.Collections.Generic;
using dicoCouture.Models;
using dicoCouture.ViewModels;

namespace dicoCouture.Interfaces
{
    public interface IWordSearchEngine
    {
        List<WordViewModel> LookUpWordsStartingWith(string userQuery, SearchFilters searchFilter);

        List<WordViewModel> LookUpWordsContaining(string userQuery, SearchFilters searchFilter);
    }
}
