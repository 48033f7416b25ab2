/*
 * Shows a page where the user types a suggestion, keeps a character counter in step with the typed
 * text, sends non-empty text through the Firebase update object built in the constructor, and
 * reports the outcome in alerts. OnAppearing and User_Suggestion_TextChanged both write the
 * counter label, and Button_Send reads the same entry's text.
 */
namespace dicoCouture
{
    using System;
    using Xamarin.Forms;    
    using Xamarin.Forms.Xaml;

    using dicoCouture.Concretes;
    using dicoCouture.Interfaces;

    using Res = dicoCouture.Resources.AppResources;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuggestionPage : ContentPage
    {
        /// <summary>
        /// Only used here as the counter's denominator, as in "12 / 150".
        /// </summary>
        public const int MaxLengthSuggestion = 150;

        private readonly IFirebaseDdbUpdate _firebaseUpdate;

        public SuggestionPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _firebaseUpdate = new FirebaseDdbUpdate();
        }

        protected override void OnAppearing()
        {
            // Resets the counter on every appearance, whatever text the entry holds.
            UserSuggestionCount.Text = "0 / " + MaxLengthSuggestion;
        }

        private async void Button_Send(object sender, EventArgs e)
        {
            var userSuggestion = User_Suggestion.Text;
            // Null or empty text gets an alert and never reaches the network, but whitespace-only
            // text passes this check.
            if (!string.IsNullOrEmpty(userSuggestion))
            {
                try
                {
                    // The button is disabled while the send awaits the network and hidden after a
                    // success, so one suggestion is never sent twice; a failed send enables it again
                    // for a retry.
                    Button_Send_Control.IsEnabled = false;
                    await _firebaseUpdate.SendSuggestion(userSuggestion);
                    // Only reached when SendSuggestion completes without throwing.
                    Button_Send_Control.IsVisible = false;
                    await DisplayAlert(Res.SPSuccess1, Res.SPSuccessMsg1, Res.OkWord);
                }
                catch
                {
                    Button_Send_Control.IsEnabled = true;
                    await DisplayAlert(Res.ErrorTitle, Res.SPError2, Res.OkWord);
                }

            }
            else
            {
                await DisplayAlert(Res.SPPopupTitle1, Res.SPError1, Res.OkWord);
            }
            
        }

        private void User_Suggestion_TextChanged(object sender, TextChangedEventArgs e)
        {
            var userSuggestion = e.NewTextValue;
            if (!string.IsNullOrEmpty(userSuggestion))
            {
                var inputLength = userSuggestion.Length;
                // For example, 42 typed characters give "42 / 150".
                UserSuggestionCount.Text = inputLength + " / " + MaxLengthSuggestion;
            }
            else
            {
                UserSuggestionCount.Text = "0 / " + MaxLengthSuggestion;
            }
        }
        private void Button_Menu(object sender, EventArgs e)
        {
            // Opens the Shell flyout menu.
            Shell.Current.FlyoutIsPresented = true;
        }
    }
}
