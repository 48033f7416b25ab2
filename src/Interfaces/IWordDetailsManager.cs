/*
 * Contract for word detail lookups, from either table, and for favourites. AddOrRemoveFromFavoris
 * toggles a word, and AreWordsInFavoris answers for a French/English pair.
 */
using System.Collections.Generic;
using dicoCouture.Models;
using dicoCouture.ViewModels;

namespace dicoCouture.Interfaces
{
    public interface IWordDetailsManager
    {
        WordPairDetailsViewModel GetWordDetails(int wordId);

        WordPairDetailsViewModel GetWordDetailsFromFirstDb(int wordId);

        bool AddOrRemoveFromFavoris(string word, int wordId, string langId);

        List<WordFavorisViewModel> GetWordFavoris();

        bool[] AreWordsInFavoris(string wordFr, string wordEn);
    }
}
