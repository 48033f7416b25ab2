/*
 * Drives the suggestion page, the rating prompt shown at launch and the flyout footer buttons
 * through the TestPhone helpers. Each test checks what the phone wrote on its output, such as
 * alert, action sheet, browser, share and analytics lines, and what the server holds under its
 * Suggestions and Ratings nodes. The rating tests reuse one SQLite file across several Start
 * calls, so the usage counter carries from one launch to the next. Output is replaced on each
 * Start, so an assertion reads only the latest launch's lines.
 */
using System;
using System.Linq;
using dicoCouture.Concretes;
using dicoCouture.Models;
using dicoCouture.Resources;
using SQLite;
using Xamarin.Forms;
using Xunit;
using static dicoCouture.Tests.TestPhone;

namespace dicoCouture.Tests
{
    /// <summary>
    /// The suggestion, rating prompt and flyout footer jobs.
    /// </summary>
    public class FeedbackTests
    {
        /// <summary>
        /// Prefix of the line the phone writes when it opens the store page; tests append
        /// Constants.AppId to check that the right app is opened.
        /// </summary>
        const string ReviewLink = "[browser] opens market://details?id=";

        [Fact]
        public void Suggestion_IsPostedToTheServer_AndItsButtonHides()
        {
            var phone = Start();
            Open(phone, "suggestionRoute");
            var text = "biais " + Guid.NewGuid();

            Type(phone, Find<Editor>("User_Suggestion"), text);
            // The counter shows the typed length over 150: "biais " is 6 characters and a Guid 36,
            // so the label reads "42 / 150".
            Assert.Equal(text.Length + " / 150", Find<Label>("UserSuggestionCount").Text);
            Click(phone, Find<Button>("Button_Send_Control"));

            // The server is one static instance shared by every test, so the Guid makes this match
            // unique to this run.
            Assert.Contains(text, Served("Suggestions"));
            Assert.False(Find<Button>("Button_Send_Control").IsVisible);
            Assert.Contains("[alert] " + AppResources.SPSuccess1 + ": ", Output.ToString());
        }

        [Fact]
        public void Suggestion_EmptyOrUnreachable_AlertsAndKeepsItsButton()
        {
            var phone = Start();
            Open(phone, "suggestionRoute");
            var send = Find<Button>("Button_Send_Control");

            // Sending with nothing typed raises the SPError1 alert rather than posting.
            Click(phone, send);
            Assert.Contains("[alert] " + AppResources.SPPopupTitle1 + ": " + AppResources.SPError1, Output.ToString());

            // NoServerUrl takes a free port and releases it, so nothing listens there and the post
            // fails.
            Constants.FirebaseDdb = NoServerUrl();
            Type(phone, Find<Editor>("User_Suggestion"), "ruban");
            Click(phone, send);
            Assert.Contains("[alert] " + AppResources.ErrorTitle + ": " + AppResources.SPError2, Output.ToString());
            // Unlike a successful send, a failed one leaves the send button visible.
            Assert.True(send.IsVisible);
        }

        [Fact]
        public void Rating_AskedOnceTheCountdownEnds_NoPostsTheFeedback()
        {
            var dbPath = NewDb();
            // Each of these launches only counts a day of use; if DayOfUsageBeforeASkingForRating
            // were 3, launches one to three stay silent and the fourth asks.
            for (var launch = 0; launch < Constants.DayOfUsageBeforeASkingForRating; launch++)
            {
                Start(dbPath);
                Assert.DoesNotContain("[action sheet]", Output.ToString());
            }
            var feedback = "more words " + Guid.NewGuid();

            // Input lines answer the prompts in order: NoWord answers the review question, and the
            // next line is the feedback text.
            Start(dbPath, input: AppResources.NoWord + "\n" + feedback + "\n");
            Assert.Contains("[action sheet] " + AppResources.MPQuestionReview, Output.ToString());
            Assert.Contains(feedback, Served("Ratings"));

            // Once feedback has been given, a later launch on the same file does not ask again.
            Start(dbPath);
            Assert.DoesNotContain("[action sheet]", Output.ToString());
        }

        /// <summary>
        /// Writes UsageCount 0 into the row with Id 1, which the app reads as the countdown having
        /// ended, so the next launch asks the review question. CreateTable is needed for a fresh
        /// file, and InsertOrReplace keeps a single row whether or not an earlier launch made one.
        /// It returns the details as AppRating reads them after that launch.
        /// </summary>
        static UsageDetails LaunchWhenCountdownEnded(string dbPath, string input)
        {
            using (var db = new SQLiteConnection(dbPath))
            {
                db.CreateTable<UsageDetails>();
                db.InsertOrReplace(new UsageDetails { Id = 1, UsageCount = 0 });
            }
            Start(dbPath, input: input);
            Assert.Contains("[action sheet] " + AppResources.MPQuestionReview, Output.ToString());
            return new AppRating().GetUsageDetails();
        }

        [Fact]
        public void Rating_YesRatesOrWaits_CloseWaits_EmptyFeedbackSendsNothing()
        {
            var dbPath = NewDb();
            var later = LaunchWhenCountdownEnded(dbPath, AppResources.YesWord + "\n" + AppResources.MPPositiveOptTwo + "\n");
            // The second positive option restarts the countdown at DayOfUsageBeforeASkingForRating
            // and leaves HasAlreadyRated false.
            Assert.Equal((Constants.DayOfUsageBeforeASkingForRating, false), (later.UsageCount, later.HasAlreadyRated));

            // A bare newline closes the sheet with no choice: the countdown restarts the same way
            // and no store page opens.
            var closed = LaunchWhenCountdownEnded(dbPath, "\n");
            Assert.Equal((Constants.DayOfUsageBeforeASkingForRating, false), (closed.UsageCount, closed.HasAlreadyRated));
            Assert.DoesNotContain(ReviewLink, Output.ToString());

            // The node is read before and after, which proves that an empty feedback posts nothing
            // even though HasAlreadyRated is still set.
            var ratings = Served("Ratings");
            Assert.True(LaunchWhenCountdownEnded(dbPath, AppResources.NoWord + "\n\n").HasAlreadyRated);
            Assert.Equal(ratings, Served("Ratings"));

            // The first positive option opens the store page and marks the app as rated.
            Assert.True(LaunchWhenCountdownEnded(NewDb(), AppResources.YesWord + "\n" + AppResources.MPPositiveOptOne + "\n").HasAlreadyRated);
            Assert.Contains(ReviewLink + Constants.AppId, Output.ToString());
        }

        [Fact]
        public void FlyoutFooter_OpensMoreApps_SharesAndRatesTheApp()
        {
            var phone = Start();
            // Footer buttons are keyed by their text; ToDictionary throws if two buttons share a
            // text.
            var footer = ((StackLayout)Shell.Current.FlyoutFooter).Children.Cast<Button>().ToDictionary(b => b.Text);

            Click(phone, footer[AppResources.MenuMoreApp]);
            Assert.Contains("[browser] opens " + Constants.AndroidDeveloperPage, Output.ToString());

            Click(phone, footer[AppResources.Menu6]);
            Assert.Contains("[share] " + AppResources.SharePopUpTitle + ": https://play.google.com/store/apps/details?id=" + Constants.AppId, Output.ToString());
            Assert.Contains("[analytics] Click_ButtonShareApp", Output.ToString());

            Click(phone, footer[AppResources.Menu5]);
            Assert.Contains(ReviewLink + Constants.AppId, Output.ToString());
            Assert.Contains("[analytics] Click_ButtonRateApp", Output.ToString());
            // Rating from the footer also sets HasAlreadyRated in the usage details.
            Assert.True(new AppRating().GetUsageDetails().HasAlreadyRated);
        }
    }
}
