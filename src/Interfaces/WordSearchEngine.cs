/*
 * Searches the WordModel table of the local SQLite file for French and/or English words that begin
 * with a query, or that contain it without beginning with it. The public methods choose languages
 * from the SearchFilters value and run the per-language private lookups, in parallel for FREN.
 * They then sort the merged list by word text in descending order and assign alternating row
 * colours. The private lookups each open their own connection and rethrow failures; the public
 * methods catch them and return an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using dicoCouture.Interfaces;
using dicoCouture.Models;
using dicoCouture.ViewModels;
using SQLite;

namespace dicoCouture.Interfaces
{
    public class WordSearchEngine : IWordSearchEngine
    {
        /// <summary>
        /// Colours for sorted rows: even indices get _colorOdd and odd indices get _colorEven.
        /// </summary>
        private string _colorOdd  = "#F2F4F7";
        private string _colorEven = "#FFFFFF";

        public List<WordViewModel> LookUpWordsStartingWith(string userQuery, SearchFilters searchFilter)
        {
            var result = new List<WordViewModel>();

            try
            {
                // A null, empty or whitespace-only query skips the database and yields an empty
                // list.
                if (!string.IsNullOrWhiteSpace(userQuery))
                {
                    switch (searchFilter)
                    {
                        case SearchFilters.FREN:
                            {
                                List<WordViewModel> res1 = new List<WordViewModel>();
                                List<WordViewModel> res2 = new List<WordViewModel>();

                                // Each action assigns its own local, so they share no state. Both
                                // finish before the lists are merged, French entries first. A word
                                // can appear twice, once per language, because each side returns
                                // its own WordViewModel. An exception from either side arrives as
                                // an AggregateException and ends in the catch below.
                                Parallel.Invoke(() => res1 = LookUpFrWordsStartingWith(userQuery), () => res2 = LookUpEnWordsStartingWith(userQuery));

                                result.AddRange(res1);
                                result.AddRange(res2);
                                break;
                            }

                        case SearchFilters.FR:
                            result.AddRange(LookUpFrWordsStartingWith(userQuery));
                            break;


                        case SearchFilters.EN:
                            result.AddRange(LookUpEnWordsStartingWith(userQuery));
                            break;
                    }

                    // Sorting and colouring happen only for two or more matches; a single match is
                    // returned as found, with no colour set here.
                    if (result.Count() > 1)
                    {
                        // OrderByDescending is lazy: the loop colours the items in sorted order,
                        // and ToList sorts again into the same order over the same objects, so the
                        // colours carry over. For example, "robe", "patron" and "aiguille" become
                        // robe #F2F4F7, patron #FFFFFF and aiguille #F2F4F7.
                        var orderedResult = result.OrderByDescending(x => x.Word);
                        int idx = 0;
                        foreach (var item in orderedResult)
                        {
                            item.BackgroundColor = idx % 2 == 0 ? _colorOdd : _colorEven;
                            idx++;
                        }

                        return orderedResult.ToList();
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Follows the same flow as LookUpWordsStartingWith, but the private lookups exclude words
        /// that start with the query. For one query and language, the two searches therefore never
        /// return the same word.
        /// </summary>
        public List<WordViewModel> LookUpWordsContaining(string userQuery, SearchFilters searchFilter)
        {
            var result = new List<WordViewModel>();
            try
            {
                if (!string.IsNullOrWhiteSpace(userQuery))
                {
                    switch (searchFilter)
                    {
                        case SearchFilters.FREN:
                            {
                                List<WordViewModel> res1 = new List<WordViewModel>();
                                List<WordViewModel> res2 = new List<WordViewModel>();

                                Parallel.Invoke(() => res1 = LookUpFrWordsContainingWith(userQuery), () => res2 = LookUpEnWordsContainingWith(userQuery));

                                result.AddRange(res1);
                                result.AddRange(res2);
                                break;
                            }

                        case SearchFilters.FR:
                            result.AddRange(LookUpFrWordsContainingWith(userQuery));
                            break;

                        case SearchFilters.EN:
                            result.AddRange(LookUpEnWordsContainingWith(userQuery));
                            break;
                    }

                    if (result.Count() > 1)
                    {
                        var orderedResult = result.OrderByDescending(x => x.Word);
                        int idx = 0;
                        foreach (var item in orderedResult)
                        {
                            item.BackgroundColor = idx % 2 == 0 ? _colorOdd : _colorEven;
                            idx++;
                        }

                        return orderedResult.ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Builds one WordViewModel per matching WordModel, with Word set to the French form and
        /// LangId set to FR; WordId is the same key that GetWordDetails takes.
        /// </summary>
        private List<WordViewModel> LookUpFrWordsStartingWith(string userQuery)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                var result = new List<WordViewModel>();
                try
                {
                    // The table is queried without CreateTable, so WordModel must already exist;
                    // otherwise the query throws and the public caller returns an empty list.
                    List<WordModel> matchingWords = db.Table<WordModel>().Where(x => x.WordFr.StartsWith(userQuery)).ToList();
                    if (matchingWords.Any())
                    {
                        foreach (var item in matchingWords)
                        {
                            result.Add(new WordViewModel
                            {
                                WordId = item.WordId,
                                Word = item.WordFr,
                                LangId = "FR"
                            });
                        }
                    }

                    
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return result;
            }
        }

        private List<WordViewModel> LookUpEnWordsStartingWith(string userQuery)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                var result = new List<WordViewModel>();
                try
                {
                    // English counterpart of the French lookup; its results are tagged EN, so
                    // callers can tell which column matched.
                    List<WordModel> matchingWords = db.Table<WordModel>().Where(x => x.WordEn.StartsWith(userQuery)).ToList();
                    if (matchingWords.Any())
                    {
                        foreach (var item in matchingWords)
                        {
                            result.Add(new WordViewModel
                            {
                                WordId = item.WordId,
                                Word = item.WordEn,
                                LangId = "EN"
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return result;
            }
        }

        private List<WordViewModel> LookUpFrWordsContainingWith(string userQuery)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                var result = new List<WordViewModel>();
                try
                {
                    // The second filter drops prefix matches: for the query "ro", "patron" is kept
                    // while "robe" is left to the starts-with search.
                    List<WordModel> matchingWords = db.Table<WordModel>().Where(x => x.WordFr.Contains(userQuery)).Where(x => !x.WordFr.StartsWith(userQuery)).ToList();
                    if (matchingWords.Any())
                    {
                        foreach (var item in matchingWords)
                        {
                            result.Add(new WordViewModel
                            {
                                WordId = item.WordId,
                                Word = item.WordFr,
                                LangId = "FR"
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return result;
            }
        }

        private List<WordViewModel> LookUpEnWordsContainingWith(string userQuery)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                var result = new List<WordViewModel>();
                try
                {
                    // Applies the same rule to English words, each tagged with LangId EN.
                    List<WordModel> matchingWords = db.Table<WordModel>().Where(x => x.WordEn.Contains(userQuery)).Where(x => !x.WordEn.StartsWith(userQuery)).ToList();
                    if (matchingWords.Any())
                    {
                        foreach (var item in matchingWords)
                        {
                            result.Add(new WordViewModel
                            {
                                WordId   = item.WordId,
                                Word     = item.WordEn,
                                LangId   = "EN"
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return result;
            }
        }
    }
}
