using System.Collections.Generic;
using System.Linq;
using dicoCouture.Models;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(dicoCouture.Concretes.LocalDdbManager))]
namespace dicoCouture.Concretes
{
    /// <summary>
    /// Keeps the downloaded words in the local database: the full entries, and the search table
    /// that WordSearchEngine reads.
    /// </summary>
    public class LocalDdbManager : Interfaces.ILocalDdbManager
    {
        public void ClearAllDatabase()
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<WordModel>();
                db.CreateTable<WordAndDefinitionModel>();
                db.CreateTable<WordFavoris>();
                db.CreateTable<UsageDetails>();
                db.DeleteAll<WordModel>();
                db.DeleteAll<WordAndDefinitionModel>();
                db.DeleteAll<WordFavoris>();
                db.DeleteAll<UsageDetails>();
            }
        }

        /// <summary>
        /// Replaces the rows of both word tables with the given entries.
        /// </summary>
        public void PopulateLocalDb(List<WordAndDefinitionModel> words)
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<WordAndDefinitionModel>();
                db.CreateTable<WordModel>();
                db.RunInTransaction(() =>
                {
                    db.DeleteAll<WordAndDefinitionModel>();
                    db.DeleteAll<WordModel>();
                    db.InsertAll(words);
                    db.InsertAll(words.Select(x => new WordModel { WordId = x.WordId, WordFr = x.WordFr, WordEn = x.WordEn }));
                });
            }
        }

        /// <summary>
        /// Nothing in the app saves a filter, so this is the search page's default.
        /// </summary>
        public int GetSearchFilterUserSettings()
        {
            return (int)SearchFilters.FREN;
        }

        public bool HasEnoughLocalData()
        {
            using (SQLiteConnection db = new SQLiteConnection(App._ddbLocation))
            {
                db.CreateTable<WordModel>();
                return db.Table<WordModel>().Count() > 0;
            }
        }
    }
}
