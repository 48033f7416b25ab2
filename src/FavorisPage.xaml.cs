using dicoCouture.Concretes;
using dicoCouture.Interfaces;
using dicoCouture.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace dicoCouture
{
    public partial class FavorisPage : ContentPage
    {
        private readonly IWordDetailsManager _wordDetailsManager;
        /// <summary>
        /// Set in OnAppearing and read by Button_Switch_Favoris to find the tapped item by Id, so
        /// it is null until the page first appears.
        /// </summary>
        private List<WordFavorisViewModel> _listFavoris;

        public FavorisPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            _wordDetailsManager = new WordDetailsManager();
        }

        protected override void OnAppearing()
        {
            // Reloaded each time the page appears, so entries toggled off here stay listed until
            // the page appears again.
            var favoris = _wordDetailsManager.GetWordFavoris();
            // The empty-state label shows only when the list has no items.
            Label_NoWord.IsVisible = !favoris.Any();
            _listFavoris = favoris;
            BindableLayout.SetItemsSource(List_Favoris, favoris);
        }

        private async void Button_Navigate_To_Definition(object sender, EventArgs e)
        {
            // ClassId carries the word id as text; an empty or non-numeric value makes the tap do
            // nothing.
            var switchFavoris = (FlexLayout)sender;
            var value = switchFavoris.ClassId;
            if (!string.IsNullOrEmpty(value))
            {
                if (int.TryParse(value, out int parsedValue))
                {
                    await Navigation.PushAsync(new DefinitionPage(parsedValue));
                }
            }
        }

        private void Button_Switch_Favoris(object sender, EventArgs e)
        {
            var switchFavoris = (Button)sender;
            var wordId = switchFavoris.ClassId;
            if (!string.IsNullOrEmpty(wordId))
            {
                if (int.TryParse(wordId, out int parsedWordId))
                {
                    // First throws if no item in the bound list has this Id.
                    var itemToRemove = _listFavoris.First(x => x.Id == parsedWordId);
                    // The returned bool picks the button color: the first hex when true, the
                    // second when false.
                    var result = _wordDetailsManager.AddOrRemoveFromFavoris(itemToRemove.Word, itemToRemove.WordId ,itemToRemove.LangId);
                    switchFavoris.TextColor = result ? Color.FromHex("#31CEBA") : Color.FromHex("#B2B2B2");
                }
            }
        }

        private void Button_Menu(object sender, EventArgs e)
        {
            // Opens the Shell flyout menu.
            Shell.Current.FlyoutIsPresented = true;
        }
    }
}
