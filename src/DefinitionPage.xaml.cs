/*
 * Shows the details of one word pair, chosen by an id passed to the constructor, and lets the user
 * mark each language's word as a favourite or copy it. Each time the page appears, it looks the id
 * up, tries a second lookup if the first returns null, and leaves the page with an alert if both
 * fail. It reads the favourite flags as a two-element array, sets them on the view model, and then
 * binds it. The favourite and copy buttons carry their word in ClassId, which the handlers read.
 */
using dicoCouture.Controls;
using dicoCouture.Concretes;
using dicoCouture.Interfaces;
using dicoCouture.ViewModels;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using dicoCouture.Resources;

namespace dicoCouture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefinitionPage : ContentPage
    {
        // Private Variable
        private readonly int _wordId;

        // All Service
        private readonly IWordDetailsManager _wordDetailsManager;

        // All ViewModel
        private WordPairDetailsViewModel _wordPairDetails;

        /// <summary>
        /// The navigation bar is hidden, so the back and menu buttons below are the page's own
        /// navigation.
        /// </summary>
        public DefinitionPage(int wordId)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _wordId = wordId;
            _wordDetailsManager = new WordDetailsManager();
        }

        /// <summary>
        /// This runs on every appearance, so the details and favourite flags are reloaded whenever
        /// the page is shown again.
        /// </summary>
        protected override async void OnAppearing()
        {
            _wordPairDetails = _wordDetailsManager.GetWordDetails(_wordId);

            // Try to search by Local Id if not found with wordId
            if (_wordPairDetails == null)
            {
                _wordPairDetails = _wordDetailsManager.GetWordDetailsFromFirstDb(_wordId);
            }

            if (_wordPairDetails == null)
            {
                await DisplayAlert("Error", "Invalid Word", "Ok");
                await Navigation.PopAsync();
                // Without this return, the code below would dereference the null view model.
                return;
            }

            // Check if words are in favoris
            bool[] wordFavoris = _wordDetailsManager.AreWordsInFavoris(_wordPairDetails.WordFr,_wordPairDetails.WordEn);
            // The words are passed French first, so index 0 is read as the French flag and index 1
            // as the English one.
            _wordPairDetails.WordFrIsFavoris = wordFavoris[0];
            _wordPairDetails.WordEnIsFavoris = wordFavoris[1];

            // Update View
            BindingContext = _wordPairDetails;
        }

        private async void Button_Switch_Favoris_En(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            bool Result = await Switch_Favoris(button, "EN");
            // The colour follows the returned bool, and the error path also returns false, which
            // greys the button.
            button.TextColor = Result ? Color.FromHex("#31CEBA") : Color.FromHex("#B2B2B2");
        }

        private async void Button_Switch_Favoris_Fr(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            bool Result = await Switch_Favoris(button, "FR");
            button.TextColor = Result ? Color.FromHex("#31CEBA") : Color.FromHex("#B2B2B2");
        }

        /// <summary>
        /// Returns false without calling the manager when ClassId or the language code is empty.
        /// </summary>
        private async Task<bool> Switch_Favoris(Button button, string langId)
        {
            string classId = button.ClassId;

            // Display alert popup
            if (string.IsNullOrEmpty(classId) || string.IsNullOrEmpty(langId))
            {
                await DisplayAlert("Error", "Cannot add this word to favorite right now", "Ok");
                return false;
            }

            return _wordDetailsManager.AddOrRemoveFromFavoris(classId, _wordId, langId);
        }

        private async void Button_Copy_Word(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            string val = button.ClassId;

            // Copy too clipboard
            if (val != null)
            {
                // Only null is rejected, so an empty ClassId would still be copied.
                await Clipboard.SetTextAsync(val);
                // Reset all color to Grey
                button_copy_en.TextColor = Color.FromHex("#B2B2B2");
                // Both buttons are reset first, so only the most recently copied word stays
                // highlighted.
                button_copy_fr.TextColor = Color.FromHex("#B2B2B2");
                // Change color to indicate that word has been copied
                button.TextColor = Color.FromHex("#31CEBA");
                // Display alert popup
                await DisplayAlert(AppResources.PopUpCopyTitle, AppResources.PopUpCopyDescription, "Ok");
            }
            // Display an alert popup
            else
            {
                await DisplayAlert("Error",
                    "Cannot copy this word",
                    "Ok");
            }
        }

        
        private async void Button_NavigationBack(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void Button_Menu(object sender, EventArgs e)
        {
            // This opens the Shell flyout, which needs Shell.Current to be set.
            Shell.Current.FlyoutIsPresented = true;
        }
    }
}
