/*
 * Drives SearchPage as a user does: typing into searchBox, tapping the filter labels and clicking
 * its buttons, then reading each result list through TestPhone.Rows as language and word.
 */
using dicoCouture.Resources;
using Xamarin.Forms;
using Xunit;
using static dicoCouture.Tests.TestPhone;

namespace dicoCouture.Tests
{
    /// <summary>
    /// The search job on SearchPage.
    /// </summary>
    public class SearchTests
    {
        [Fact]
        public void Typing_FillsBothLists_AndAFilterRerunsTheQuery()
        {
            var phone = Start();
            var searchBox = Find<Entry>("searchBox");

            // Type enters one character at a time and settles after each, so every prefix of the
            // query runs.
            Type(phone, searchBox, "pat");
            Assert.Equal(new[] { "EN pattern", "FR patron" }, Rows("List_Word_Starting"));
            Assert.Equal(AppResources.LabelListStarting + "\"pat\":", Find<Label>("Serp_List1_Label").Text);
            Assert.False(Find<Label>("Label_Default").IsVisible);

            // Typing replaces the whole text, so the box goes from "pat" to "t", "to" and then
            // "ton".
            Type(phone, searchBox, "ton");
            // No word starts with "ton", but two contain it, so only the second list and its
            // heading show.
            Assert.Empty(Rows("List_Word_Starting"));
            Assert.Equal(new[] { "EN button", "FR bouton" }, Rows("List_Word_Containing"));
            Assert.True(Find<Label>("Serp_List2_Label").IsVisible);

            // Tapping FR reruns the current query with that filter; the chosen label turns #31CEBA
            // and the others #B2B2B2.
            Tap(phone, Label("FR"));
            Assert.Equal(new[] { "FR bouton" }, Rows("List_Word_Containing"));
            Assert.Equal(Color.FromHex("#31CEBA"), Label("FR").TextColor);
            Assert.Equal(Color.FromHex("#B2B2B2"), Label("FREN").TextColor);

            // The button is found by its exact text, and this one opens the flyout.
            Click(phone, Button("\U000F035C"));
            Assert.True(Shell.Current.FlyoutIsPresented);
        }

        [Fact]
        public void ShortQueryOrClear_ShowsTheDefault_AndNoHitLeadsToTheSuggestionPage()
        {
            var phone = Start();
            var searchBox = Find<Entry>("searchBox");

            // A query that matches nothing shows the no-results container in place of the default
            // label.
            Type(phone, searchBox, "xyz");
            Assert.True(Find<StackLayout>("Container_No_Results").IsVisible);
            Assert.False(Find<Label>("Label_Default").IsVisible);

            // This button empties the box and brings the default label back.
            Click(phone, Button("\U000F015A"));
            Assert.Equal(string.Empty, searchBox.Text);
            Assert.True(Find<Label>("Label_Default").IsVisible);
            Assert.False(Find<StackLayout>("Container_No_Results").IsVisible);

            // Neither "p" nor "pa" runs a search, so the lists stay empty and the default label
            // stays shown.
            Type(phone, searchBox, "pa");
            Assert.Empty(Rows("List_Word_Starting"));
            Assert.True(Find<Label>("Label_Default").IsVisible);

            Type(phone, searchBox, "xyz");
            // The suggestion button on the no-results container opens SuggestionPage.
            Click(phone, Button(AppResources.ButtonWordSuggestion));
            Assert.IsType<SuggestionPage>(CurrentPage);
        }
    }
}
