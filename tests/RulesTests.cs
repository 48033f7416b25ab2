/*
 * Exercises WordSearchEngine and WordDetailsManager directly, without pages, over a SQLite file
 * filled with four French and English word pairs. xUnit builds a new instance for each test, so
 * the constructor gives every test its own fresh file. The expected rows show the sort order, the
 * FR, EN and FREN filters, the row striping and the favourites toggle.
 */
using System.Collections.Generic;
using System.Linq;
using dicoCouture.Concretes;
using dicoCouture.Interfaces;
using dicoCouture.Models;
using Xunit;

namespace dicoCouture.Tests
{
    /// <summary>
    /// The rules that the search and favourites jobs rest on, through the app's own classes over
    /// a SQLite file.
    /// </summary>
    public class RulesTests
    {
        public RulesTests()
        {
            // App._ddbLocation is static; it must be set before PopulateLocalDb so that it and the
            // classes under test all use this file.
            App._ddbLocation = TestPhone.NewDb();
            new LocalDdbManager().PopulateLocalDb(new List<WordAndDefinitionModel>
            {
                new WordAndDefinitionModel { WordId = 2, WordFr = "bouton", WordEn = "button" },
                new WordAndDefinitionModel { WordId = 4, WordFr = "couture", WordEn = "sewing" },
                new WordAndDefinitionModel { WordId = 5, WordFr = "dé à coudre", WordEn = "thimble" },
                new WordAndDefinitionModel { WordId = 11, WordFr = "patron", WordEn = "pattern" },
            });
        }

        /// <summary>
        /// Flattens each result to "language word colour"; a row with no colour keeps a trailing
        /// space, as in "FR patron ".
        /// </summary>
        static string[] Rows(List<ViewModels.WordViewModel> words) =>
            words.Select(w => w.LangId + " " + w.Word + " " + w.BackgroundColor).ToArray();

        [Fact]
        public void StartingWith_FollowsTheFilter_AndSortsSeveralHitsZToAStriped()
        {
            var engine = new WordSearchEngine();

            // Several hits sort Z to A by word ("pattern" before "patron", since t > r at the
            // fifth letter) and alternate #F2F4F7 and #FFFFFF. A single hit gets no colour.
            Assert.Equal(new[] { "EN pattern #F2F4F7", "FR patron #FFFFFF" }, Rows(engine.LookUpWordsStartingWith("pat", SearchFilters.FREN)));
            Assert.Equal(new[] { "FR patron " }, Rows(engine.LookUpWordsStartingWith("pat", SearchFilters.FR)));
            Assert.Equal(new[] { "EN pattern " }, Rows(engine.LookUpWordsStartingWith("pat", SearchFilters.EN)));
            // A query of a single space finds nothing.
            Assert.Empty(engine.LookUpWordsStartingWith(" ", SearchFilters.FREN));
        }

        [Fact]
        public void Containing_LeavesOutPrefixHits_AndFollowsTheFilter()
        {
            var engine = new WordSearchEngine();

            // "couture" starts with "cou", so it appears only in the starting list. "dé à coudre"
            // holds "cou" later, so it appears only in the containing list.
            Assert.Equal(new[] { "FR couture " }, Rows(engine.LookUpWordsStartingWith("cou", SearchFilters.FREN)));
            Assert.Equal(new[] { "FR dé à coudre " }, Rows(engine.LookUpWordsContaining("cou", SearchFilters.FREN)));
            // "button" sorts before "bouton" (u > o), with the same striping as prefix hits.
            Assert.Equal(new[] { "EN button #F2F4F7", "FR bouton #FFFFFF" }, Rows(engine.LookUpWordsContaining("ton", SearchFilters.FREN)));
            Assert.Equal(new[] { "FR bouton " }, Rows(engine.LookUpWordsContaining("ton", SearchFilters.FR)));
            Assert.Equal(new[] { "EN button " }, Rows(engine.LookUpWordsContaining("ton", SearchFilters.EN)));
        }

        [Fact]
        public void AddOrRemoveFromFavoris_TogglesPerWordAndLanguage()
        {
            IWordDetailsManager manager = new WordDetailsManager();

            // The call returns true when it adds and false when it removes. Entries are kept per
            // word id and language, so FR and EN "bouton" are separate entries.
            Assert.True(manager.AddOrRemoveFromFavoris("bouton", 2, "FR"));
            Assert.True(manager.AddOrRemoveFromFavoris("patron", 11, "FR"));
            Assert.True(manager.AddOrRemoveFromFavoris("bouton", 2, "EN"));
            // The EN entry was added with the text "bouton", so the English check of "button"
            // finds none: the check goes by the text passed for each language.
            Assert.Equal(new[] { true, false }, manager.AreWordsInFavoris("bouton", "button"));
            // FR entries come first, each language listed Z to A by word.
            Assert.Equal(new[] { "FR patron #F2F4F7", "FR bouton #FFFFFF", "EN bouton #F2F4F7" },
                manager.GetWordFavoris().Select(w => w.LangId + " " + w.Word + " " + w.BackgroundColor));

            // A second call for the same word, id and language removes the entry; the others keep
            // their order.
            Assert.False(manager.AddOrRemoveFromFavoris("bouton", 2, "FR"));
            Assert.Equal(new[] { "patron", "bouton" }, manager.GetWordFavoris().Select(w => w.Word));
        }
    }
}
