using System.Linq;
using dicoCouture.Models;
using dicoCouture.Resources;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static dicoCouture.Tests.TestPhone;

namespace dicoCouture.Tests
{
    /// <summary>
    /// The definition page, favourites and copy jobs.
    /// </summary>
    public class DefinitionTests
    {
        const string FavorisIcon = "\U000F04D2";
        /// <summary>
        /// Same hex values as TextColorFrFavoris and TextColorEnFavoris in
        /// WordPairDetailsViewModel, so a teal button marks a favourite word and a grey one does
        /// not.
        /// </summary>
        static readonly Color Teal = Color.FromHex("#31CEBA");
        static readonly Color Grey = Color.FromHex("#B2B2B2");

        /// <summary>
        /// Opens the definition of the first row that the search lists for the prefix, so "pat"
        /// opens "patron"; passing a phone reuses a running app instead of starting a fresh one.
        /// </summary>
        static Phone.Phone OpenDefinition(string query, Phone.Phone phone = null)
        {
            phone = phone ?? Start();
            Type(phone, Find<Entry>("searchBox"), query);
            Tap(phone, (View)Find<StackLayout>("List_Word_Starting").Children[0]);
            return phone;
        }

        /// <summary>
        /// Empty and null texts are dropped, so the array holds only what is shown: word, language
        /// tag, type and definition, French first and then English.
        /// </summary>
        static string[] Texts() => Descendants<Label>(CurrentPage).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        /// <summary>
        /// Each word of a pair has its own favourite button, told apart by a ClassId equal to the
        /// word.
        /// </summary>
        static Button Favoris(string word) => Descendants<Button>(CurrentPage).First(b => b.Text == FavorisIcon && b.ClassId == word);

        [Fact]
        public void TappedRow_ShowsBothWords_AndBackReturnsToTheSearch()
        {
            var phone = OpenDefinition("pat");

            Assert.IsType<DefinitionPage>(CurrentPage);
            Assert.Equal(new[] { "patron", "FR.", "nom masculin", "Modèle en papier d'après lequel on coupe les pièces d'un vêtement.",
                "pattern", "EN.", "noun", "A paper template from which the pieces of a garment are cut." }, Texts());
            Assert.Equal(Grey, Favoris("patron").TextColor);

            // The first click opens the Shell flyout, and the next click goes back to the
            // SearchPage.
            Click(phone, Button("\U000F035C"));
            Assert.True(Shell.Current.FlyoutIsPresented);
            Click(phone, Button("\U000F004D"));
            Assert.IsType<SearchPage>(CurrentPage);
        }

        [Fact]
        public void WordWithoutDefinition_ShowsItsTwoWords_AndUnknownIdAlertsAndPops()
        {
            var phone = Start();
            // Only the search table gets this row and no full entry, so page 99 shows just the two
            // words and their language tags.
            using (var db = new SQLiteConnection(App._ddbLocation))
            {
                db.Insert(new WordModel { WordId = 99, WordFr = "biais", WordEn = "bias" });
            }

            // Pushed directly instead of through the search; Settle lets the push and the page's
            // loading finish before the labels are read.
            Shell.Current.Navigation.PushAsync(new DefinitionPage(99));
            Settle(phone);
            Assert.Equal(new[] { "biais", "FR.", "bias", "EN." }, Texts());
            Click(phone, Button("\U000F004D"));

            // Id 404 is in neither table, so the page raises the "Invalid Word" alert and pops
            // back to the search page.
            Shell.Current.Navigation.PushAsync(new DefinitionPage(404));
            Settle(phone);
            Assert.Contains("[alert] Error: Invalid Word", Output.ToString());
            Assert.IsType<SearchPage>(CurrentPage);
        }

        [Fact]
        public void Favourites_ToggledOnTheDefinitionPage_AreListedAndToggledOnTheFavouritesPage()
        {
            var phone = Start();
            // A fresh start has no favourites, so the page shows its "no word" label.
            Open(phone, "favorisRoute");
            Assert.True(Find<Label>("Label_NoWord").IsVisible);
            Open(phone, "searchRoute");
            OpenDefinition("bou", phone);

            Click(phone, Favoris("bouton"));
            Assert.Equal(Teal, Favoris("bouton").TextColor);
            // Two clicks on "button" mark it and then unmark it, so only "bouton" ends up listed,
            // as the row "FR bouton".
            Click(phone, Favoris("button"));
            Click(phone, Favoris("button"));
            Assert.Equal(Grey, Favoris("button").TextColor);

            Open(phone, "favorisRoute");
            Assert.False(Find<Label>("Label_NoWord").IsVisible);
            Assert.Equal(new[] { "FR bouton" }, Rows("List_Favoris"));
            // Toggling on the favourites page greys the icon and then turns it teal again, so the
            // row is still there to tap.
            Click(phone, Button(FavorisIcon));
            Assert.Equal(Grey, Button(FavorisIcon).TextColor);
            Click(phone, Button(FavorisIcon));
            Assert.Equal(Teal, Button(FavorisIcon).TextColor);

            // Only the row's FlexLayout that holds a gesture recognizer opens the definition,
            // where "bouton" is still teal.
            Tap(phone, Descendants<FlexLayout>(Find<StackLayout>("List_Favoris")).First(f => f.GestureRecognizers.Any()));
            Assert.Equal("bouton", Texts()[0]);
            Assert.Equal(Teal, Favoris("bouton").TextColor);
        }

        [Fact]
        public void Copy_PutsTheWordOnTheClipboard_AndMarksItsButton()
        {
            var phone = OpenDefinition("fil");
            var copyFr = Find<Button>("button_copy_fr");
            var copyEn = Find<Button>("button_copy_en");

            // A copy puts its word on the clipboard, turns only its own button teal and shows the
            // copy alert; copying the other word moves the teal mark to that button.
            Click(phone, copyEn);
            Assert.Equal("thread", Clipboard.GetTextAsync().Result);
            Assert.Equal(new[] { Grey, Teal }, new[] { copyFr.TextColor, copyEn.TextColor });
            Assert.Contains("[alert] " + AppResources.PopUpCopyTitle, Output.ToString());

            Click(phone, copyFr);
            Assert.Equal("fil", Clipboard.GetTextAsync().Result);
            Assert.Equal(new[] { Teal, Grey }, new[] { copyFr.TextColor, copyEn.TextColor });
        }
    }
}
