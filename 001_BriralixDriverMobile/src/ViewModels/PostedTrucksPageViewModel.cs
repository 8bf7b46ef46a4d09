using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The carrier's posted trucks, newest pick-up first: each opens for editing (where it can be
    /// deleted) or shows the loads that match it; with none, the invitation to post one.
    /// </summary>
    public class PostedTrucksPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private ObservableCollection<PostedTruckPresentationModel> _postedTruckList = new ObservableCollection<PostedTruckPresentationModel>();
        private bool _isPostATrcuk;

        public PostedTrucksPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            NavigationTitle = Translate("postedtruck8618");
            BackButtonVisible = true;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            PostATruckCommand = new Command(async () => await _navigationService.NavigateAsync("PostATruckPage"));
            EditPostedTruckCommand = new Command<PostedTruckPresentationModel>(async truck => await _navigationService.NavigateAsync("PostATruckPage", new NavigationParameters { { "PostedTruck", truck } }));
            ViewLoadCommad = new Command<PostedTruckPresentationModel>(async truck => await OpenLoads(truck));
        }

        public ICommand GoBackCommand { get; }
        public ICommand PostATruckCommand { get; }
        public ICommand EditPostedTruckCommand { get; }
        public ICommand ViewLoadCommad { get; }

        public string PostAtruck => Translate("postATpostAT4720").ToUpper();
        public string ViewLoads => Translate("viewLoads3030").ToUpper();
        public string BodyText => Translate("postedtruck8618");
        public string PostedText => Translate("hundredsofl3021");
        public string PostedText1 => Translate("wellsewellse5916");
        public string PostedText2 => string.Empty;

        public ObservableCollection<PostedTruckPresentationModel> PostedTruckList { get => _postedTruckList; set => SetProperty(ref _postedTruckList, value); }

        /// <summary>
        /// True when the carrier has no posted truck, so the invitation shows.
        /// </summary>
        public bool IsPostATrcuk { get => _isPostATrcuk; set => SetProperty(ref _isPostATrcuk, value); }

        /// <summary>
        /// Reads the carrier's posted trucks from the server (the page calls it each time it
        /// appears).
        /// </summary>
        public async Task SetupUI()
        {
            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                await Application.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return;
            }
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            try
            {
                var trucks = await _brokerageService.GetRequestedLoads(AppConfiguration.CarrierCode, AppConfiguration.User?.name);
                var categories = await _brokerageService.GetEquipmentCategories();
                var list = new ObservableCollection<PostedTruckPresentationModel>();
                foreach (var truck in trucks.OrderByDescending(t => t.PickUpStart).ThenByDescending(t => t.TruckId))
                {
                    var model = QueryParametersHepler.BuildPostedTruckPresentationModel(truck);
                    // The card shows the equipment's name; the search keeps its code.
                    model.VehicleType = categories.FirstOrDefault(c => c.Code == truck.EquipmentCategory)?.Description ?? truck.EquipmentCategory;
                    list.Add(model);
                }
                PostedTruckList = list;
                IsPostATrcuk = list.Count == 0;
            }
            finally
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
        }

        /// <summary>
        /// The load board, searching the truck's lane, equipment and dates.
        /// </summary>
        async Task OpenLoads(PostedTruckPresentationModel truck)
        {
            // The search matches the equipment by its code, as the truck was posted.
            var search = QueryParametersHepler.PopulatePostedTruckQueryParameters(QueryParametersHepler.BuildPostedTruckPresentationModel(truck.ReqLoad));
            await _navigationService.NavigateAsync("LoadSearchResultsPage", new NavigationParameters
            {
                { "LOAD_SEARCH_QUERY_PARAMETERS", search },
                { "PostedTrucksPage", true },
            });
        }
    }
}
