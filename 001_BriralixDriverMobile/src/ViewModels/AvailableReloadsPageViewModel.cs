/*
 * Loads and shows the reloads for one assigned load. OnNavigatedTo stores the query dictionary and
 * display number, refreshes the title, then calls GetReloads. GetReloads asks GetAvailableLoads
 * with the carrier code, rebuilds DisplayedSearchResults, sets the empty-state flag and sends
 * "itemRefreshed". Without "LOAD_SEARCH_QUERY_PARAMETERS", nothing is loaded and the list stays as
 * it was.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The reloads of an assigned load (from My Loads): the load board's loads for the query the
    /// card built near its delivery ("LOAD_SEARCH_QUERY_PARAMETERS"), shown as load cards that
    /// open their details; "itemRefreshed" tells the page a list has come.
    /// </summary>
    public class AvailableReloadsPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private readonly IDeviceService _deviceService;
        private readonly IPageDialogService _pageDialogService;
        private Dictionary<string, object> _queryParameters;
        private string _displayNumber;
        private bool _isNoLoadsVisible;

        public ObservableCollection<LoadSearchResultPresentationModel> DisplayedSearchResults { get; } = new ObservableCollection<LoadSearchResultPresentationModel>();
        public Location UserLocation { get; set; } = new Location();
        /// <summary>
        /// With no display number, Trim drops the trailing space, so the title is just the
        /// translated word.
        /// </summary>
        public string PageTitle => $"{Translate("reloads4672")} {_displayNumber}".Trim();
        public ICommand GoBackCommand { get; }

        /// <summary>The reloads come as one list, so there is no page before or after it.</summary>
        public bool NextVisible => false;
        public bool PreviousVisible => false;
        public bool IsNext { get; set; }
        public bool IsPrevious { get; set; }

        public bool IsNoLoadsVisible
        {
            get { return _isNoLoadsVisible; }
            set { SetProperty(ref _isNoLoadsVisible, value); }
        }

        public AvailableReloadsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IDeviceService deviceService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            _deviceService = deviceService;
            _pageDialogService = pageDialogService;
            GoBackCommand = new Command(OnGoBackCommand);
        }

        public async Task GetReloads()
        {
            var found = await _brokerageService.GetAvailableLoads(_queryParameters, AppConfiguration.CarrierCode);
            // Clearing first means a repeat call replaces the list rather than appending to it.
            DisplayedSearchResults.Clear();
            // A null response or null items list counts as no loads, which shows the empty state.
            foreach (var load in found?.items ?? new List<LoadSearchResult>())
            {
                // Each card is tagged with this page's name, so its actions know which page they
                // came from.
                DisplayedSearchResults.Add(new LoadSearchResultPresentationModel(_deviceService, _pageDialogService, load, _navigationService, "AvailableReloadsPage",
                    DependencyService.Get<ICredentialsService>(), _brokerageService, null, true));
            }
            // Set after the loop, so the empty-state flag reflects the finished list.
            IsNoLoadsVisible = DisplayedSearchResults.Count == 0;
            // Sent only after the list and flag are in place, so the page reacts to the complete
            // result.
            MessagingCenter.Send(this, "itemRefreshed");
        }

        public async void OnGoBackCommand()
        {
            await _navigationService.GoBackAsync();
        }

        public void OnDisappearing()
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            CheckGPSTracking();
            if (!parameters.ContainsKey("LOAD_SEARCH_QUERY_PARAMETERS"))
            {
                return;
            }
            _queryParameters = parameters.GetValue<Dictionary<string, object>>("LOAD_SEARCH_QUERY_PARAMETERS");
            _displayNumber = parameters.ContainsKey("DisplayNumber") ? parameters.GetValue<string>("DisplayNumber") : null;
            // PageTitle is computed from _displayNumber, so the binding must be told it changed.
            OnPropertyChanged(nameof(PageTitle));
            await GetReloads();
        }
    }
}
