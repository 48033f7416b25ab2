/*
 * Drives a dictionary search page. On first appearance it downloads the word data and fills the
 * local database; if that fails it falls back to local data or closes the app, then may ask for a
 * rating. After that, each text change in the search box reruns a lookup with the active language
 * filter. Results fill two bound collections: words starting with the query and words containing
 * it. Filter taps and word taps reuse the last lowercased query or open a definition page.
 */
using dicoCouture.Concretes;
using dicoCouture.Interfaces;
using dicoCouture.Models;
using dicoCouture.Resources;
using dicoCouture.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace dicoCouture
{
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// Static, so the download and the rating prompt run once per process even if the page is
        /// created again.
        /// </summary>
        static bool _firstLaunch = true;

        readonly ILocalDdbManager _localDbManager;
        readonly IDataServerAPI _dataServerAPI;
        readonly IWordSearchEngine _wordSE;
        readonly IAppRating _appRating;
        readonly IFirebaseDdbUpdate _firebaseUpdate;
        
        /// <summary>
        /// Bound to its layout once in the constructor, so results must be changed in place with
        /// Clear and Add; assigning a new collection would detach the view.
        /// </summary>
        public ObservableCollection<WordViewModel> _resultsStarting;
        ObservableCollection<WordViewModel> _resultsContaining { get; set; }
        /// <summary>
        /// Static and rebuilt on each filter change, then bound again to List_Filters.
        /// </summary>
        static ObservableCollection<SearchFilterViewModel> _searchFilters { get; set; }
        /// <summary>
        /// Holds the last lowercased query so a filter change can rerun the same search.
        /// </summary>
        string _currentQuery;
        SearchFilters _UserSearchFilter { get; set; }

        readonly INativeFeatures _nativeFeatures;
        readonly IFirebaseAnalyticsService _firebaseService;

        /// <summary>
        /// Static flag gating TextChanged handling; it defaults to false, so typing is ignored
        /// until OnAppearing has finished once.
        /// </summary>
        static bool _serpUpdateEnable;

        public SearchPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            
            // Resize mode makes the Android window shrink when the soft keyboard opens, so the
            // result lists stay reachable instead of being covered.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            _firebaseService = DependencyService.Get<IFirebaseAnalyticsService>();

            _wordSE = new WordSearchEngine();
            _appRating = new AppRating();
            _firebaseUpdate = new FirebaseDdbUpdate();
            _nativeFeatures = DependencyService.Get<INativeFeatures>();
            _localDbManager = DependencyService.Get<ILocalDdbManager>();
            _dataServerAPI = new DataServerAPI();

            _resultsStarting = new ObservableCollection<WordViewModel>();
            _resultsContaining = new ObservableCollection<WordViewModel>();

            // Must be set before UpdateSearchFilterList, which reads it to pick each filter's
            // highlight color.
            _UserSearchFilter = SearchFilters.FREN;
            UpdateSearchFilterList();

            BindableLayout.SetItemsSource(List_Word_Starting, _resultsStarting);
            BindableLayout.SetItemsSource(List_Word_Containing, _resultsContaining);
        }

        protected override async void OnAppearing()
        {
            // Download data from the server and populate the local DB with it.
            if (_firstLaunch)
            {
                // An empty download or zero deserialized items throw on purpose, so every failure
                // reaches the same fallback below.
                try
                {
                    var jsonD = _dataServerAPI.ConnectAndDownloadDataFromServer(_firebaseService);

                    if (!string.IsNullOrEmpty(jsonD))
                    {
                        var deserlizedData = _dataServerAPI.DeserializeJsonObject(jsonD, _firebaseService);

                        if (deserlizedData.Count() > 0)
                        {
                            _localDbManager.PopulateLocalDb(deserlizedData);
                        }
                        else
                            throw new Exception();
                    }
                    else
                        throw new Exception();
                }
                catch (Exception)
                {
                    try
                    {
                        _firebaseService?.LogEvent("Error_GettingWords");

                        // A failed download is tolerated only while the local database already
                        // holds enough words; otherwise the inner throw reaches the alert that
                        // closes the app.
                        if (!_localDbManager.HasEnoughLocalData())
                            throw new Exception();
                    }
                    catch (Exception)
                    {
                        await DisplayAlert(AppResources.ErrorTitle, AppResources.ErrorGetWords, AppResources.OkWord);
                        _nativeFeatures.closeApplication();
                    }
                }

                // Runs after the data step, and _firstLaunch is cleared only once the rating
                // dialogs have finished.
                await AskForRating();
                _firstLaunch = false;
            }
            _serpUpdateEnable = true;
        }

        async Task AskForRating()
        {
            // Prompts only when the user has not rated and the usage count is zero or below;
            // otherwise the details are passed back to UpdateUsageDetails unchanged by this
            // method.
            var usage = _appRating.GetUsageDetails();

            if (!usage.HasAlreadyRated)
            {
                if (usage.UsageCount <= 0)
                {
                    var response = await DisplayActionSheet(AppResources.MPQuestionReview, AppResources.CloseWord, null, AppResources.YesWord, AppResources.NoWord);

                    // A dismissed sheet (null or empty) is handled like the Close button: the
                    // usage period is reset so the prompt can return later.
                    if (string.IsNullOrEmpty(response) || response != null && response == AppResources.CloseWord)
                    {
                        _appRating.ResetDaysOfUsage();

                        _firebaseService?.LogEvent("RattingPopUp_Ignore");
                    }
                    else if (response == AppResources.YesWord)
                    {
                        // A second confirmation decides the outcome: accepting marks the app as
                        // rated and opens the store; declining only resets the usage period.
                        if (await DisplayAlert(AppResources.MPPositiveTitle, AppResources.MPPositiveMessage, AppResources.MPPositiveOptOne, AppResources.MPPositiveOptTwo))
                        {
                            usage.HasAlreadyRated = true;
                            _appRating.UpdateUsageDetails(usage);

                            try
                            {
                                // Tries the store's market URI first; if no handler opens it and
                                // the call throws, the same listing is opened as a web page.
                                await Xamarin.Essentials.Browser.OpenAsync("market://details?id=" + Constants.AppId, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                            }
                            catch
                            {
                                await Xamarin.Essentials.Browser.OpenAsync("https://play.google.com/store/apps/details?id=" + Constants.AppId, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                            }

                            _firebaseService?.LogEvent("RattingPopUp_Yes");
                        }
                        else
                        {
                            _appRating.ResetDaysOfUsage();
                        }
                    }
                    else if (response == AppResources.NoWord)
                    {
                        // Answering No also marks the app as rated, so the prompt does not return;
                        // any feedback typed in the follow-up prompt is sent only when non-empty.
                        usage.HasAlreadyRated = true;
                        _appRating.UpdateUsageDetails(usage);

                        var resp = await DisplayPromptAsync(AppResources.ThankYouWord, AppResources.MPNegativeMessage,
                        AppResources.Send, AppResources.CloseWord, null, -1, null, "");

                        if (!string.IsNullOrEmpty(resp))
                        {
                            await _firebaseUpdate.SendRating(resp);
                        }
                        _firebaseService?.LogEvent("RattingPopUp_No");
                    }
                }
                else
                    _appRating.UpdateUsageDetails(usage);
            }
        }

        void UpdateSearchFilterList()
        {
            // Builds three entries; the one matching _UserSearchFilter gets the highlight color
            // and the other two the grey color. For example, with FR selected only the first entry
            // is highlighted.
            _searchFilters = new ObservableCollection<SearchFilterViewModel>
            {
                new SearchFilterViewModel { Index = 1, SearchFilter = SearchFilters.FR, Name = SearchFilters.FR.ToString(), TextColor = _UserSearchFilter == SearchFilters.FR ? "#31CEBA" : "#B2B2B2"},
                new SearchFilterViewModel { Index = 2, SearchFilter = SearchFilters.EN, Name = SearchFilters.EN.ToString(), TextColor = _UserSearchFilter == SearchFilters.EN ? "#31CEBA" : "#B2B2B2" },
                new SearchFilterViewModel { Index = 3, SearchFilter = SearchFilters.FREN, Name = SearchFilters.FREN.ToString(), TextColor = _UserSearchFilter == SearchFilters.FREN ? "#31CEBA" : "#B2B2B2" }
            };

            BindableLayout.SetItemsSource(List_Filters, _searchFilters);
        }
       
        async void UserEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Throttles lookups: the flag is cleared during the search and for 15 ms after it. Any
            // text change in that window is dropped and not run later.
            if (_serpUpdateEnable)
            {
                _serpUpdateEnable = false;
                var entry = (Xamarin.Forms.Entry)sender;
                var _searchQuery = entry.Text;

                _currentQuery = _searchQuery.ToLower();
                UpdateSERP(_currentQuery);

                await Task.Delay(15);
                _serpUpdateEnable = true;
            }
        }

        void UpdateSERP(string query)
        {
            try
            {
                // Both collections are emptied first, so a short query or an exception leaves no
                // stale results on screen.
                _resultsStarting.Clear();
                _resultsContaining.Clear();

                Serp_List1_Label.IsVisible = false;
                Serp_List2_Label.IsVisible = false;

                // Searches only from three characters on: "ab" goes to ClearSERP, while "abc" runs
                // both lookups with the current filter.
                if (!string.IsNullOrWhiteSpace(query) && query.Length > 2)
                {
                    Label_Default.IsVisible = false;

                    var rootWordsList = _wordSE.LookUpWordsStartingWith(query, _UserSearchFilter);
                    var derivedWordsList = _wordSE.LookUpWordsContaining(query, _UserSearchFilter);

                    if (!rootWordsList.Any())
                    {
                        Serp_List1_Label.IsVisible = false;
                    }
                    else
                    {
                        Serp_List1_Label.Text = AppResources.LabelListStarting + "\"" + query + "\":";
                        Serp_List1_Label.IsVisible = true;

                        foreach (var item in rootWordsList)
                        {
                            _resultsStarting.Add(item);
                        }
                    }

                    if (!derivedWordsList.Any())
                    {
                        Serp_List2_Label.IsVisible = false;
                    }
                    else
                    {
                        Serp_List2_Label.Text = AppResources.LabelListContaining + "\"" + query + "\":";
                        Serp_List2_Label.IsVisible = true;

                        foreach (var item in derivedWordsList)
                        {
                            _resultsContaining.Add(item);
                        }
                    }
                    // The no-results container shows only when both lookups returned nothing.
                    Container_No_Results.IsVisible = _resultsStarting.Any() || _resultsContaining.Any() ? false : true;
                }
                else
                {
                    ClearSERP();
                }
            }
            catch (Exception)
            {
            }
        }

        async void Button_GoTo_SuggestForm(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("//home/suggestionRoute");
        }

        void Button_Clear_SearchBox(object sender, EventArgs e)
        {
            // Setting Text raises TextChanged; when the throttle allows it, UpdateSERP then
            // empties the result collections, because ClearSERP below only toggles visibility.
            this.searchBox.Text = string.Empty;
            Serp_List1_Label.IsVisible = false;
            Serp_List2_Label.IsVisible = false;
            this.ClearSERP();
        }

        void ClearSERP()
        {
            Container_No_Results.IsVisible = false;
            Label_Default.IsVisible = true;
        }

        async void Button_Filter(object sender, EventArgs e)
        {
            var Serp_filter = (Label)sender;
            var intBuffer = Serp_filter.ClassId;

            // The label's ClassId carries the numeric filter value, which is cast straight to
            // SearchFilters. Rebuilding the list moves the highlight, and the last query is
            // searched again. A null _currentQuery is handled by UpdateSERP's whitespace check.
            if (!string.IsNullOrEmpty(intBuffer) && int.TryParse(intBuffer, out int filterId))
            {
                _UserSearchFilter = (SearchFilters)filterId;
                UpdateSearchFilterList();
                UpdateSERP(_currentQuery);
            }
            else
            {
                await DisplayAlert("Error", "Filter Not Found", "Ok");
            }
        }

        void Button_Menu(object sender, EventArgs e)
        {
            Shell.Current.FlyoutIsPresented = true;
        }

        // Navigation to the Definition Page
        async void Button_Navigate_DetailsPage(object sender, EventArgs e)
        {
            // The tapped container's ClassId carries the word id handed to DefinitionPage. The
            // search box is unfocused first so it does not keep focus once the new page is pushed.
            var container = (FlexLayout)sender;
            var intBuffer = container.ClassId;

            if (!string.IsNullOrEmpty(intBuffer) && int.TryParse(intBuffer, out int wordId))
            {
                if (searchBox.IsFocused)
                {
                    searchBox.Unfocus();
                }

                await Navigation.PushAsync(new DefinitionPage(wordId));
            }
            else
            {
                await DisplayAlert("Error", "Word not found", "Ok");
            }
        }
    }
}
