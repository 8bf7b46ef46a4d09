/*
 * Fetches the user's saved searches each time the page is shown and wraps each server item in a
 * SaveSearchModel for the list. Editing and viewing pass the chosen search on as navigation
 * parameters. Viewing returns them to the previous page through GoBackAsync rather than opening a
 * new page. LoadSearchCommand and GoBackCommand are the same command object, and both simply go
 * back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The user's saved load searches from the server. A search's pencil opens
    /// EditSavedSearchPage; "View Loads" goes back to the load search with its query parameters
    /// and name; with none saved, the button goes back to search loads.
    /// </summary>
    public class SavedSearchPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Starts empty rather than null, so the bound list has a value before the server answers.
        /// </summary>
        private List<SaveSearchModel> _saveSearchList = new List<SaveSearchModel>();
        private bool _isSavedSearchList;

        public string Description_Text1 => Translate("Saved_Search_Empty_Title_Text");
        public string Description_Text3 => Translate("Saved_Search_Empty_Description_1");
        public string Description_Text4 => Translate("Saved_Search_Empty_Description_2");
        public string Description_Text5 => Translate("Saved_Search_Empty_Description_3");

        public ICommand LoadSearchCommand { get; }
        public ICommand EditSearchNameCommand { get; }
        public ICommand ViewCommand { get; }
        public ICommand GoBackCommand { get; }

        public List<SaveSearchModel> SaveSearchList
        {
            get { return _saveSearchList; }
            set { SetProperty(ref _saveSearchList, value); }
        }

        /// <summary>False until the server has answered, so the empty view waits for it.</summary>
        public bool IsSavedSearchList
        {
            get { return _isSavedSearchList; }
            set { SetProperty(ref _isSavedSearchList, value); }
        }

        public SavedSearchPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            LoadSearchCommand = new Command(async () => await _navigationService.GoBackAsync());
            EditSearchNameCommand = new Command<SaveSearchModel>(async search => await OnEditSearchName(search));
            ViewCommand = new Command<SaveSearchModel>(async search => await OnView(search));
            // Same instance as LoadSearchCommand, so a plain back behaves the same from either
            // control.
            GoBackCommand = LoadSearchCommand;
            NavigationTitle = Translate("Saved_Searches_Text");
            BackButtonVisible = true;
        }

        public async Task GetSaveSearchList()
        {
            // Sends an empty Search string with the current user's name. AppConfiguration.User is
            // dereferenced directly, so a user must be set.
            var saved = await _brokerageService.FetchSaveSearchList(new ViewSavedSearchQuery { Search = "", Username = AppConfiguration.User.name });
            // A null response or a null items list yields an empty list, so the empty view shows.
            // The flag is set only after the list is assigned.
            SaveSearchList = saved?.items?.Select(s => new SaveSearchModel(s)).ToList() ?? new List<SaveSearchModel>();
            IsSavedSearchList = true;
        }

        private async Task OnEditSearchName(SaveSearchModel search)
        {
            // "currentsearch" compares the search's name with
            // AppConfiguration.ActiveSavedSearchName. Names are compared, not filter IDs.
            await _navigationService.NavigateAsync("EditSavedSearchPage", new NavigationParameters
            {
                { "Savesearchmodel", search },
                { "savesearchname", search.SaveSearchName },
                { "savesearchfilterID", search.FilterId },
                { "currentsearch", search.SaveSearchName == AppConfiguration.ActiveSavedSearchName }
            });
        }

        private async Task OnView(SaveSearchModel search)
        {
            // Goes back rather than forward, so the page below receives the query parameters
            // together with the search's name and filter ID.
            await _navigationService.GoBackAsync(new NavigationParameters
            {
                { "LOAD_SEARCH_QUERY_PARAMETERS", search.LoadSearchQueryParameters },
                { "savesearchname", search.SaveSearchName },
                { "savesearchfilterID", search.FilterId }
            });
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // The GPS check runs first, then the fetch. Arrival includes a return from
            // EditSavedSearchPage, so the list is fetched again then.
            CheckGPSTracking();
            await GetSaveSearchList();
        }
    }
}
