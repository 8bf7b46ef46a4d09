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
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The loads the server recommends to the carrier (the load search asked with
    /// isRecommendedLoads, for "LOAD_SEARCH_QUERY_PARAMETERS" when given), as load cards that
    /// open their details; their pins go to the page's map ("pinMessage"), and "itemRefreshed"
    /// tells the page a list has come.
    /// </summary>
    public class RecommendedLoadsPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>The page sends it with the map's pins ("customPinMessage") once they are drawn.</summary>
        public class PinMessage
        {
        }

        /// <summary>The guest's e-mail prompt timers, which leaving the page stops.</summary>
        public static bool StopTimer { get; set; }
        public static bool StopTimerRE { get; set; }

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private readonly IDeviceService _deviceService;
        private readonly IPageDialogService _pageDialogService;
        private Dictionary<string, object> _queryParameters = new Dictionary<string, object>();
        private bool _isNoLoadsVisible;

        public ObservableCollection<LoadSearchResultPresentationModel> DisplayedRecommendedResults { get; } = new ObservableCollection<LoadSearchResultPresentationModel>();
        public Location UserLocation { get; set; } = new Location();
        public CustomMap customMap { get; set; }
        public string PageTitle => Translate("Recommended_Loads_Text");
        public bool IsGuestMode => AppConfiguration.User?.isGuest ?? true;

        /// <summary>The recommended loads show as one list; there is no cluster view to leave.</summary>
        public bool IsClusterView => false;
        public ICommand GoBackCommand { get; }

        public bool IsNoLoadsVisible
        {
            get { return _isNoLoadsVisible; }
            set { SetProperty(ref _isNoLoadsVisible, value); }
        }

        public RecommendedLoadsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IDeviceService deviceService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            _deviceService = deviceService;
            _pageDialogService = pageDialogService;
            GoBackCommand = new Command(ReturnToMapView);
        }

        /// <summary>Back to the load search the recommendations were opened from.</summary>
        public async void ReturnToMapView()
        {
            await _navigationService.GoBackAsync();
        }

        public async Task GetRecommendedLoads()
        {
            var found = await _brokerageService.GetAvailableLoads(_queryParameters, AppConfiguration.CarrierCode, IsGuestMode, true);
            DisplayedRecommendedResults.Clear();
            foreach (var load in found?.items ?? new List<LoadSearchResult>())
            {
                DisplayedRecommendedResults.Add(new LoadSearchResultPresentationModel(_deviceService, _pageDialogService, load, _navigationService, "RecommendedLoadsPage",
                    DependencyService.Get<ICredentialsService>(), _brokerageService, null, false, true));
            }
            IsNoLoadsVisible = DisplayedRecommendedResults.Count == 0;
            MessagingCenter.Send(this, "pinMessage", DisplayedRecommendedResults.Where(c => c.pickupLatitude != null && c.pickupLongitude != null).ToList());
            MessagingCenter.Send(this, "itemRefreshed");
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (!IsGuestMode)
            {
                CheckGPSTracking();
            }
            if (parameters.GetNavigationMode() != NavigationMode.New)
            {
                return;
            }
            if (parameters.ContainsKey("LOAD_SEARCH_QUERY_PARAMETERS"))
            {
                _queryParameters = parameters.GetValue<Dictionary<string, object>>("LOAD_SEARCH_QUERY_PARAMETERS");
            }
            await GetRecommendedLoads();
        }
    }
}
