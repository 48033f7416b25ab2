/*
 * Checks the first launch against the server: the served words are stored in SQLite and can be
 * searched, and a launch with no server closes only when the database holds no words.
 */
using dicoCouture.Concretes;
using dicoCouture.Interfaces;
using dicoCouture.Models;
using dicoCouture.Resources;
using SQLite;
using Xunit;

namespace dicoCouture.Tests
{
    /// <summary>
    /// The first launch, through the stand-in phone's start.
    /// </summary>
    public class LaunchTests
    {
        [Fact]
        public void Launch_StoresTheServedWords_AndASearchFindsThem()
        {
            var dbPath = TestPhone.NewDb();
            var phone = TestPhone.Start(dbPath);

            Assert.False(phone.Closed);
            using (var db = new SQLiteConnection(dbPath))
            {
                // The 12 rows in each table come from what the server serves, and the row with key
                // 5 is thimble.
                Assert.Equal(12, db.Table<WordModel>().Count());
                Assert.Equal(12, db.Table<WordAndDefinitionModel>().Count());
                Assert.Equal("thimble", db.Get<WordAndDefinitionModel>(5).WordEn);
            }
            // Under FREN, "pat" matches both "patron" and "pattern".
            Assert.Equal(2, new WordSearchEngine().LookUpWordsStartingWith("pat", SearchFilters.FREN).Count);
        }

        [Fact]
        public void Launch_WithNoServer_AlertsAndClosesOnlyWhenNoWordsAreStored()
        {
            var dbPath = TestPhone.NewDb();
            TestPhone.Start(dbPath);

            // The first launch filled this file, so an offline launch still has words, stays open
            // and shows no error.
            var phone = TestPhone.Start(dbPath, serverUp: false);
            Assert.False(phone.Closed);
            Assert.DoesNotContain(AppResources.ErrorGetWords, TestPhone.Output.ToString());

            // With no path a new empty file is used, so the offline launch has nothing to show,
            // alerts ErrorGetWords and closes.
            phone = TestPhone.Start(serverUp: false);
            Assert.True(phone.Closed);
            Assert.Contains("[alert] " + AppResources.ErrorTitle + ": " + AppResources.ErrorGetWords, TestPhone.Output.ToString());
        }
    }
}
