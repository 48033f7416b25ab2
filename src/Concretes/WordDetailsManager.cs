/*
 * Reads word entries and manages favourite words in the local SQLite file at App._ddbLocation.
 * Details come from the WordAndDefinitionModel table, with types and definitions, or from the
 * WordModel table, with only the French and English words. Favourites live in the WordFavoris
 * table, matched by word text plus language code. AddOrRemoveFromFavoris toggles them,
 * GetWordFavoris lists them with alternating row colours, and AreWordsInFavoris checks a
 * French/English pair in parallel. Each querying method opens its own connection and calls
 * CreateTable first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using dicoCouture.Models;
using SQLite;
using dicoCouture.ViewModels;
using dicoCouture.Concretes;

namespace dicoCouture.Concretes
{
    public class WordDetailsManager : Interfaces.IWordDetailsManager
    {
        /// <summary>
        /// Row background colours: indices 0, 2, 4 of a list get _colorOdd and indices 1, 3, 5 get
        /// _colorEven.
        /// </summary>
        private string _colorOdd  = "#F2F4F7";
        private string _colorEven = "#FFFFFF";

        /// <summary>
        /// Returns null when no WordAndDefinitionModel row has this WordId; if several rows match,
        /// the first one is used.
        /// </summary>
        public WordPairDetailsViewModel GetWordDetails(int wordId)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<WordAndDefinitionModel>();
                var wordDetails = db.Table<WordAndDefinitionModel>().FirstOrDefault(x => x.WordId == wordId);
                if (wordDetails != null)
                {
                    return new WordPairDetailsViewModel()
                    {
                            WordFr = wordDetails.WordFr,
                            WordEn = wordDetails.WordEn,
                            WordTypeFr = wordDetails.WordTypeFr,
                            WordTypeEn = wordDetails.WordTypeEn,
                            WordDefinitionFr = wordDetails.WordDefinitionFr,
                            WordDefinitionEn = wordDetails.WordDefinitionEn,
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Built from WordModel, which carries no types or definitions, so those fields are empty
        /// strings rather than null.
        /// </summary>
        public WordPairDetailsViewModel GetWordDetailsFromFirstDb(int wordId)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<WordModel>();
                var wordDetails = db.Table<WordModel>().FirstOrDefault(x => x.WordId == wordId);
                if (wordDetails != null)
                {
                    return new WordPairDetailsViewModel()
                    {
                            WordFr           = wordDetails.WordFr,
                            WordEn           = wordDetails.WordEn,
                            WordTypeFr       = string.Empty,
                            WordTypeEn       = string.Empty,
                            WordDefinitionFr = string.Empty,
                            WordDefinitionEn = string.Empty,
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// Toggles a favourite. If a row has the same word text and language code, it is deleted
        /// and false is returned; otherwise a new row is inserted and true is returned. The match
        /// ignores wordId, and a failure also returns false, so false alone does not mean the word
        /// was removed.
        /// </summary>
        public bool AddOrRemoveFromFavoris(string word, int wordId, string langId)
        {
            try
            {
                using(SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
                {
                    db.CreateTable<WordFavoris>();
                    var checkIfWordIsInFavoris = db.Table<WordFavoris>().FirstOrDefault(x => x.Word == word && x.LangId == langId);
                    if(checkIfWordIsInFavoris != null)
                    {
                        // Deletes by the found row's Id, so if a word and language pair is stored
                        // twice, each call removes only one row.
                        db.Execute("DELETE FROM WordFavoris WHERE Id = ?", checkIfWordIsInFavoris.Id);
                        return false;
                    }

                    db.Insert(new WordFavoris()
                    {
                        Word = word,
                        WordId = wordId,
                        LangId = langId
                    });

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public List<WordFavorisViewModel> GetWordFavoris()
        {
            var result = new List<WordFavorisViewModel>();
            try
            {
                using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
                {
                    db.CreateTable<WordFavoris>();
                    // Sorted by word text in descending order before colours are assigned, so
                    // favourites "robe" and "aiguille" come out as robe with #F2F4F7, then
                    // aiguille with #FFFFFF.
                    var wordFavoris = db.Table<WordFavoris>().OrderByDescending(x => x.Word).ToList();
                    if(wordFavoris.Any())
                    {
                        int idx = 0;
                        foreach (var item in wordFavoris)
                        {
                            result.Add(new WordFavorisViewModel()
                            {
                                    Id               = item.Id,
                                    WordId           = item.WordId,
                                    Word             = item.Word,
                                    LangId           = item.LangId,
                                    BackgroundColor  = (idx % 2 == 0 ? _colorOdd : _colorEven)
                            });
                            idx++;
                        }
                    } 
                    return result;
                }
            }
            catch
            {
                // On failure the list is returned as built so far, which is empty if the query
                // itself failed.
                return result;
            }
        }

        /// <summary>
        /// Slot 0 answers for wordFr in FR and slot 1 for wordEn in EN. Each parallel action writes
        /// only its own slot and opens its own connection. Parallel.Invoke returns after both
        /// actions finish, and an exception from either is thrown here wrapped in an
        /// AggregateException.
        /// </summary>
        public bool[] AreWordsInFavoris(string wordFr, string wordEn)
        {
            bool[] results = new bool[2];

            Parallel.Invoke(
                () => results[0] = IsWordInFavoris(wordFr, "FR"),
                () => results[1] = IsWordInFavoris(wordEn, "EN")
            );

            return results;
        }

        /// <summary>
        /// Tells whether the word is a favourite in the given language.
        /// </summary>
        private bool IsWordInFavoris(string word, string langId)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<WordFavoris>();
                var checkIfWordIsInFavoris = db.Table<WordFavoris>().FirstOrDefault(x => x.Word == word && x.LangId == langId);
                if (checkIfWordIsInFavoris != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
