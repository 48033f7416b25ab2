using Xamarin.Forms.Xaml;
using System;
using dicoCouture.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using dicoCouture.Resources;
using dicoCouture.Concretes;
using dicoCouture.Models;

namespace dicoCouture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Xamarin.Forms.Shell
    {

        private readonly INativeFeatures _nativeFeatures;
        private readonly IFirebaseAnalyticsService _firebaseService;
        private readonly IAppRating _appRating;



        public AppShell()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);            // Désactiver la barre de navigation 

            _firebaseService = DependencyService.Get<IFirebaseAnalyticsService>(); // Services Firebase
            _appRating = new AppRating();
            _nativeFeatures = DependencyService.Get<INativeFeatures>();


            // Enregistrement des routes au sein de l'application
            Routing.RegisterRoute("searchRoute", typeof(SearchPage));
            // These route names must stay identical to the Route values in AppShell.xaml.
            Routing.RegisterRoute("favorisRoute", typeof(FavorisPage));
            Routing.RegisterRoute("suggestionRoute", typeof(SuggestionPage));
            // Only registered here, with no flyout entry, so definitions are reached by navigating
            // to the route.
            Routing.RegisterRoute("definitionRoute", typeof(DefinitionPage));


            // The resource name must match the embedded asset exactly, including the assembly
            // namespace prefix, or the header image stays blank.
            IconMenu.Source = ImageSource.FromResource("dicoCouture.Assets.180.png", typeof(AppShell));

        }

        /// <summary>
        /// Permet via les composant de l'OS mobile de partager l'application avec des amis via différent canal (mail, messenger...)
        /// </summary>
        private async void Button_ShareApp(object sender, EventArgs e)
        {
            // The null-conditional lets the share still proceed when no analytics service is
            // registered, but _nativeFeatures has no such guard and must be registered.
            _firebaseService?.LogEvent("Click_ButtonShareApp");
            string message = _nativeFeatures.GetStoreLink();
            await Share.RequestAsync(new ShareTextRequest { Text = message, Title = AppResources.SharePopUpTitle });
        }

        /// <summary>
        /// Afficher une page de la boutique Play/appStore d'un développeur
        /// </summary>
        private async void Button_MoreApp(object sender, EventArgs e)
        {
            await Browser.OpenAsync(_nativeFeatures.GetDeveloperPageLink(), BrowserLaunchMode.SystemPreferred); // Pour met la page de developpeur des app depuis la menu drawer
        }


        /// <summary>
        /// Permet la localisation du NativeFeatureService pour noter l'app
        /// </summary>
        private async void Button_RateApp(object sender, EventArgs e)
        {
            _firebaseService?.LogEvent("Click_ButtonRateApp");
            // The rated flag is saved before the browser opens, so the app counts as rated even
            // when both links fail to open.
            _appRating.UpdateUsageDetails(new UsageDetails { Id = 1, HasAlreadyRated = true });
            try
            {
                await Browser.OpenAsync(_nativeFeatures.GetAppReviewLink(), BrowserLaunchMode.SystemPreferred);
            }
            catch
            {
                // Reached only if opening the review link throws; the store page is the fallback,
                // and an exception from this second call is not caught.
                await Browser.OpenAsync(_nativeFeatures.GetStoreLink(), BrowserLaunchMode.SystemPreferred);
            }
        }
    }
}
