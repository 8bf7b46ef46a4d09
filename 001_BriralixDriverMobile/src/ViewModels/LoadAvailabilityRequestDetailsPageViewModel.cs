/*
 * Collects a lane request, sends it, then counts the board's matching loads for the confirmation
 * page. RequestLoads validates the form, checks the network and builds a RequestLoadsModal from
 * the bound properties. It posts that with RequestLoadAvailability and, only if the reply is true,
 * queries GetAvailableLoads with the same lane, equipment and day. It then navigates with the
 * count, the items and the query. The equipment list is fetched once when the view model is built,
 * and Clear puts the fields back to their starting values. City fields are parsed by
 * SplitCityState and radii by Radius, and both turn blank input into nulls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Request loads for a lane: equipment, origin and destination ("City, ST") with their radius,
    /// the pick-up day and start time, and how often to be told. The request goes to the server,
    /// then the loads of the board that match it are counted for the confirmation page.
    /// </summary>
    public class LoadAvailabilityRequestDetailsPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Starts empty, so the picker has a list before LoadEquipment's server call finishes and
        /// replaces it.
        /// </summary>
        private List<EquipmentCategory> _equipmentList = new List<EquipmentCategory>();
        private EquipmentCategory _selectedEquipment;
        private string _pickupCity, _pickupRadius, _dropCity, _dropRadius, _notificationHours, _errorText;
        /// <summary>
        /// The pick-up day defaults to today and its start time to midnight, the same values Clear
        /// restores.
        /// </summary>
        private DateTime _pickUpDate = DateTime.Today;
        private TimeSpan _pickUpStartTime;
        private bool _isErrorVisible;

        public LoadAvailabilityRequestDetailsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            NavigationTitle = Translate("LoadAvailabilityRequestDetails_Request_Loads_Text");
            BackButtonVisible = true;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            RequestLoadsCommand = new Command(async () => await RequestLoads());
            ClearCommand = new Command(Clear);
            // Started without being awaited, so the constructor returns before the equipment
            // arrives. EquipmentList's setter tells the page when it does.
            LoadEquipment();
        }

        public ICommand GoBackCommand { get; }
        public ICommand RequestLoadsCommand { get; }
        public ICommand ClearCommand { get; }

        public string RequestLoadsText => Translate("LoadAvailabilityRequestDetails_Request_Loads_Text").ToUpper();
        public string ClearText => Translate("clear").ToUpper();
        public string EquipmentLabelText => Translate("Account_Equipment_Text");
        public string NotificationLabelText => Translate("notificationHours");
        public string PickupRadiusPlaceholder => Translate("pickupRadius");
        public string DropRadiusPlaceholder => Translate("deliveryRadius");
        public List<string> NotificationHoursList { get; } = new List<string> { "1", "2", "4", "8", "12", "24" };

        public List<EquipmentCategory> EquipmentList { get => _equipmentList; set => SetProperty(ref _equipmentList, value); }
        public EquipmentCategory SelectedEquipment { get => _selectedEquipment; set => SetProperty(ref _selectedEquipment, value); }
        public string PickupCity { get => _pickupCity; set => SetProperty(ref _pickupCity, value); }
        public string PickupRadius { get => _pickupRadius; set => SetProperty(ref _pickupRadius, value); }
        public string DropCity { get => _dropCity; set => SetProperty(ref _dropCity, value); }
        public string DropRadius { get => _dropRadius; set => SetProperty(ref _dropRadius, value); }
        public DateTime PickUpDate { get => _pickUpDate; set => SetProperty(ref _pickUpDate, value); }
        public TimeSpan PickUpStartTime { get => _pickUpStartTime; set => SetProperty(ref _pickUpStartTime, value); }
        public string NotificationHours { get => _notificationHours; set => SetProperty(ref _notificationHours, value); }
        public string ErrorText { get => _errorText; set => SetProperty(ref _errorText, value); }
        public bool IsErrorVisible { get => _isErrorVisible; set => SetProperty(ref _isErrorVisible, value); }

        async void LoadEquipment()
        {
            // The server's list replaces the empty one; SelectedEquipment is not touched.
            EquipmentList = await _brokerageService.GetEquipmentCategories();
        }

        /// <summary>
        /// Sends the request and opens the confirmation with the number of matching loads. False
        /// when the form is wrong or the server refused the request.
        /// </summary>
        public async Task<bool> RequestLoads()
        {
            // Both fields are parsed before any check. The destination may stay (null, null),
            // which sends a request with no delivery city or state.
            var origin = SplitCityState(PickupCity);
            var destination = SplitCityState(DropCity);
            // Checks run in this order and stop at the first failure, so with no equipment and no
            // origin only the equipment message shows.
            if (SelectedEquipment == null)
            {
                return ShowError(Translate("Select_Equipment_Text"));
            }
            // A state alone, such as "IL", passes; only a blank origin or the translated
            // "Anywhere" fails here.
            if (origin.City == null && origin.State == null)
            {
                return ShowError(Translate("origin"));
            }
            // Hides an earlier error before the network check, so a network failure shows only the
            // alert.
            IsErrorVisible = false;
            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                // No request is sent and no loading page is shown when the network is unreachable.
                await DialogHelper.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return false;
            }

            // For a day with start time 08:30, pickUpStart is 08:30 that day and pickUpEnd is
            // 23:59, one minute before the next midnight; the search below uses both.
            var pickUpStart = PickUpDate.Date.Add(PickUpStartTime);
            var pickUpEnd = PickUpDate.Date.AddDays(1).AddMinutes(-1);
            var request = new RequestLoadsModal
            {
                CountryCode = "EU",
                IsAvailable = true,
                DriverUserName = AppConfiguration.User?.name,
                PickUpCity = origin.City,
                PickUpState = origin.State,
                PickUpRadius = Radius(PickupRadius),
                DeliveryCity = destination.City,
                DeliveryState = destination.State,
                DeliveryRadius = Radius(DropRadius),
                PickUpStart = pickUpStart,
                PickUpEnd = PickUpDate.Date,
                EquipmentCategory = SelectedEquipment.Code,
                BlindPosting = false,
                Notes = string.Empty,
                CarrierId = AppConfiguration.CarrierCode,
                NotificationHours = NotificationHours,
            };
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Request Loads", "Request Loads", "Submit");
            // The finally block hides this on every way out of the try, including when a server
            // call throws.
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            try
            {
                // A false reply ends here without searching or navigating.
                if (!await _brokerageService.RequestLoadAvailability(request))
                {
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    await DialogHelper.DisplayAlertAsync(Translate("error"), "Try again.", Translate("Dismiss_Text"));
                    return false;
                }

                // The board's loads on the lane, with that equipment, picked up that day from the
                // start time on.
                var search = new Dictionary<string, object>
                {
                    { "pickupDateEarly", QueryParametersHepler.DateFilter(pickUpStart.ToString("MM/dd/yy hh:mm tt", CultureInfo.InvariantCulture), pickUpEnd.ToString("MM/dd/yy hh:mm tt", CultureInfo.InvariantCulture)) },
                    { "PICKUP_CITY", origin.City },
                    { "PICKUP_STATE", origin.State },
                    { "DESTINATION_CITY", destination.City },
                    { "DESTINATION_STATE", destination.State },
                    { "EQUIPMENT", new[] { SelectedEquipment.Code } },
                    { "EQUIPMENT_CATEGORIES", SelectedEquipment.Code },
                };
                var found = await _brokerageService.GetAvailableLoads(search, AppConfiguration.CarrierCode);
                // A null result counts as "0" and passes null items. The count is formatted
                // invariantly, so it is plain digits whatever the app's culture.
                await _navigationService.NavigateAsync("LoadAvailabilityConfirmationPage", new NavigationParameters
                {
                    { "LOADS_COUNT", (found?.totalItemCount ?? 0).ToString(CultureInfo.InvariantCulture) },
                    { "LOAD_SEARCH_RESULTS", found?.items },
                    { "LOAD_SEARCH_QUERY_PARAMETERS", search },
                    { "EquipmentList", new List<string> { SelectedEquipment.Description } },
                });
                return true;
            }
            finally
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
        }

        void Clear()
        {
            SelectedEquipment = null;
            // The error text is left as it is but hidden, and the equipment list itself is kept.
            PickupCity = PickupRadius = DropCity = DropRadius = NotificationHours = null;
            PickUpDate = DateTime.Today;
            PickUpStartTime = TimeSpan.Zero;
            IsErrorVisible = false;
        }

        /// <summary>
        /// Clears the request-loads flag the pages read when they appear: this page is the one it
        /// asks for.
        /// </summary>
        public void OpenRequestLoadsPage()
        {
            if (SettingsPageViewModel.OpenRequestLoads) SettingsPageViewModel.OpenRequestLoads = false;
        }

        /// <summary>
        /// Returns false so each failed check can return its result in one statement.
        /// </summary>
        bool ShowError(string text)
        {
            ErrorText = text;
            IsErrorVisible = true;
            return false;
        }

        /// <summary>
        /// "50" gives 50; blank or non-numeric text such as "50 mi" gives null, which is sent as no
        /// radius.
        /// </summary>
        static int? Radius(string text) => int.TryParse(text, out var radius) ? radius : (int?)null;

        /// <summary>
        /// "Chicago, IL" to (Chicago, IL); a text without a comma is a state alone; nothing to
        /// neither.
        /// </summary>
        static (string City, string State) SplitCityState(string text)
        {
            // The comparison uses the current culture's "Anywhere_Text", so that word in another
            // language is split like any other text.
            if (string.IsNullOrWhiteSpace(text) || text.Trim() == Translate("Anywhere_Text"))
            {
                return (null, null);
            }
            var parts = text.Split(',');
            // Only the first two parts count: "Lyon, ARA, FR" gives (Lyon, ARA), and "IL," gives
            // ("IL", "") since the part after the comma is empty.
            return parts.Length > 1 ? (parts[0].Trim(), parts[1].Trim()) : (null, parts[0].Trim());
        }
    }
}
