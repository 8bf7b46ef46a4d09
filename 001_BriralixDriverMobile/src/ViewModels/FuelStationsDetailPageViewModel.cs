/*
 * Shows one fuel station: its name, address, prices, savings, time since the last update and
 * location, all filled from navigation parameters in OnNavigatingTo, with actions to call, share,
 * get directions or enrol in the fuel card program. The constructor runs SetAndUpdateUI, which
 * reads the VAS permission and the enrolment status and creates the commands, so those reflect the
 * state at creation time. OnNavigatingTo does nothing when returning with "BACK_BUTTON", so the
 * loaded station is kept; otherwise it overwrites the station fields. Coordinates parsed there are
 * sent over MessagingCenter as "MAP_SPAN_LOCATION" in OnNavigatedTo, and LocationGeo feeds the
 * share and directions links.
 */
using Prism.Navigation;
using Briralix.DriverMobile.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common;
using Prism.Services;

namespace Briralix.DriverMobile.ViewModels
{
    public class FuelStationsDetailPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private ICredentialsService _credentialsService;
        private ICheckApplicationInstallationStatus _checkApplicationInstallationStatus;
        private IDeviceService _deviceService;
        private IBrokerageService _brokerageService;
        public string Location { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string LocationGeo { get; set; }
        /// <summary>
        /// Declared nullable, but OnNavigatingTo always assigns these, using 0 when the parameter
        /// is missing.
        /// </summary>
        public decimal? PumpPrice { get; set; }
        public decimal? CustomerPrice { get; set; }
        public decimal? Savings { get; set; }
        public string CityState { get; set; }
        public string LastUpdated { get; set; }
        public string OverviewText { get { return Translate("MoveDetails_Overview_Text"); } }
        public string FuelCardMemberPricing { get { return Translate("Fuel_Card_Pricing_Text").ToUpper(); } }
        public string MyPriceText { get { return Translate("My_Price_Text").ToUpper(); } }
        /// <summary>
        /// Not localized, unlike the labels around it.
        /// </summary>
        public string SavingsOfText { get { return "Savings"; } }
        public string PumpPriceText { get { return Translate("Pump_Price_Text").ToUpper(); } }

        public ICommand GoBackCommand { get; set; }
        public ICommand DirectionsCommand { get; set; }
        public ICommand CallCommand { get; set; }
        public ICommand ShareCommand { get; set; }
        public ICommand FuelCardProgramEnrolCommand { get; set; }
        public string DialNumber { get; set; }
        public bool IsTAFuelPump
        {
            get; private set;
        }
        /// <summary>
        /// Latitude and Longitude stay 0 until a "FUEL_LOCATION_GEO" value with at least two parts
        /// is parsed.
        /// </summary>
        public decimal Latitude
        {
            get; private set;
        }
        public decimal Longitude
        {
            get; private set;
        }
        public bool IsValueAddServiceUser { get; set; }
        public bool IsFuelCardProgramEnrolled { get; set; }
        public bool IsFuelCardEndorsementVisible { get; set; }
        /// <summary>
        /// Refilled on each directions request and cleared after a map is opened.
        /// </summary>
        public List<string> installedMapApps = new List<string>();
        public bool IsCallNowVisible { get; set; }
        /// <summary>
        /// These names are both the apps checked for installation and the action-sheet choices
        /// matched by name in OpenMapApp.
        /// </summary>
        public List<string> mapAppsList = new List<string> { 
                "Google Maps",
                "Maps",
                "Waze"
        };
        public FuelStationsDetailPageViewModel(INavigationService navigationService,
            ICredentialsService credentialsService, ICheckApplicationInstallationStatus checkApplicationInstallationStatus,
            IDeviceService deviceService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _credentialsService = credentialsService;
            _checkApplicationInstallationStatus = checkApplicationInstallationStatus;
            _deviceService = deviceService;
            dialogService = pageDialogService;
            _brokerageService = brokerageService;
            SetAndUpdateUI();
        }
        public void SetAndUpdateUI()
        {
            // Case-insensitive check for "VAS" in the permissions; VAS users skip the GPS tracking
            // check in OnNavigatingTo.
            IsValueAddServiceUser = _credentialsService.Permissions.Contains("VAS", StringComparison.OrdinalIgnoreCase);
            CheckBackButtonVisibility();
            GoBackCommand = new Command(OnGoBackCommand);
            DirectionsCommand = new Command(OnDirectionsCommand);
            CallCommand = new Command(onCallCommand);
            ShareCommand = new Command(onShareCommand);
            FuelCardProgramEnrolCommand = new Command(onFuelCardProgramEnrolCommand);
            // Read once from AppConfiguration here and not refreshed on later navigations.
            IsFuelCardProgramEnrolled = AppConfiguration.IsFuelProgramEnrolled;
            OnPropertyChanged("IsFuelCardProgramEnrolled");
        }
        private async void onFuelCardProgramEnrolCommand()
        { 
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Fuel Station Detail Page", "Fuel Card Enrol", "Click", null);
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("URL", "https://connect.example/fuel-card-program/");
            await _navigationService.NavigateAsync("FuelCardProgram", navigationParameters);
        }
        private async void onShareCommand()
        {
            // Name and address go on separate lines, and the share also carries a map link built
            // from LocationGeo.
            var message = Name + System.Environment.NewLine + Location;
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = "Share To",
                Text = message,
                Uri = GetMapShareUri(LocationGeo)
            });
        }
        /// <summary>
        /// iOS gets an Apple Maps address link and other platforms a Google Maps search link;
        /// latLong is appended unchanged, so "40.1,-75.2" ends the query as "40.1,-75.2".
        /// </summary>
        private string GetMapShareUri(string latLong)
        {
            String shareURL;
            if (Device.RuntimePlatform == Device.iOS)
            {
                shareURL =  "http://maps.apple.com/?address=" + latLong;
            }
            else
            {
                shareURL = "https://www.google.com/maps/search/?api=1&query=" + latLong;  
            }
            return shareURL;
        }
        private async void onCallCommand()
        {
            // Nothing happens when no phone number was passed.
            if (!string.IsNullOrEmpty(DialNumber))
            {
                bool IsCallPhone = await dialogService.DisplayAlertAsync("", "Call " + DialNumber, "Call", "Cancel");
                if (IsCallPhone)
                {
                    PlacePhoneCall(DialNumber);
                }
            }
        }
        /// <summary>
        /// Only installed apps from mapAppsList are offered. The sheet is shown even when
        /// LocationGeo is null; in that case the choice is ignored and the list is not cleared.
        /// </summary>
        private async void OnDirectionsCommand()
        {
            MapUtilities mapUtilities = new MapUtilities(_checkApplicationInstallationStatus);
            installedMapApps = mapUtilities.GetListOfMapAppsInstalledInDevice(mapAppsList);
            var actionSheet = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(Translate("Map_Service_Text"), Translate("btnCancel"), null, installedMapApps.ToArray());
            if (LocationGeo != null)
            {
                OpenMapApp(LocationGeo, actionSheet);
                installedMapApps.Clear();
            }
        }

        /// <summary>
        /// The choice is matched by display name. "Cancel" and any other value, including the
        /// translated cancel label or a dismissed sheet, open nothing.
        /// </summary>
        public void OpenMapApp(string services, string actionSheet)
        {
            string loc = services;
            switch (actionSheet)
            {
                case "Cancel":
                    {
                        break;
                    }
                case "Google Maps":
                    {
                        _deviceService.OpenUri(new Uri("https://maps.google.com/maps?q=" + loc));
                        break;
                    }
                case "Maps":
                    {
                        _deviceService.OpenUri(new Uri("http://maps.apple.com/?address=" + loc));
                        break;
                    }
                case "Waze":
                    {
                        _deviceService.OpenUri(new Uri("https://waze.com/ul?q=" + loc + "&navigate=yes"));
                        break;
                    }
            }
        }
        public async void OnGoBackCommand()
        {
            await _navigationService.GoBackAsync();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // The message is sent only when both coordinates are nonzero, so a position with
            // either value exactly 0 sends nothing.
            if (Latitude != 0 && Longitude != 0)
                MessagingCenter.Send(this, "MAP_SPAN_LOCATION", new UserPosition { Latitude = (double)Latitude, Longitude = (double)Longitude });
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // When returning from the program web page, the current station data is kept and
            // nothing is reloaded.
            if (parameters.ContainsKey("BACK_BUTTON"))
                return;
            if (!IsValueAddServiceUser)
            {
                CheckGPSTracking();
            }
            // Missing string parameters become empty strings.
            Location = parameters.ContainsKey("FuelLocation") ? parameters.GetValue<string>("FuelLocation") : string.Empty;
            OnPropertyChanged("Location");
            Name = parameters.ContainsKey("FuelName") ? parameters.GetValue<string>("FuelName") : string.Empty;
            OnPropertyChanged("Name");
            City = parameters.ContainsKey("FuelCity") ? parameters.GetValue<string>("FuelCity") : string.Empty;
            OnPropertyChanged("City");
            State = parameters.ContainsKey("FuelState") ? parameters.GetValue<string>("FuelState") : string.Empty;
            OnPropertyChanged("State");
            // City "Austin" and State "TX" give "Austin TX"; a missing city gives " TX" with a
            // leading space.
            if (City != null)
            {
                CityState = City + " " + State;
            }
            else
            {
                CityState = State;
            }
            
            OnPropertyChanged("CityState");
            // Missing price keys give 0 rather than null; a present value must convert to decimal.
            PumpPrice = parameters.ContainsKey("FuelPumpPrice") ? parameters.GetValue<decimal>("FuelPumpPrice") : 0;
            OnPropertyChanged("PumpPrice");
            CustomerPrice = parameters.ContainsKey("FuelCustomerPrice") ? parameters.GetValue<decimal>("FuelCustomerPrice") : 0;
            OnPropertyChanged("CustomerPrice");
            Savings = parameters.ContainsKey("FuelSavings") ? parameters.GetValue<decimal>("FuelSavings") : 0;
            OnPropertyChanged("Savings");
            // DateTime.MinValue marks a missing date, and in that case LastUpdated keeps its
            // previous text.
            var date = parameters.ContainsKey("FuelDate") ? parameters.GetValue<DateTime>("FuelDate") : DateTime.MinValue;
            if (date != DateTime.MinValue)
            {
                CalculateLastUpdatedInterval(date);
            }
            if (parameters.TryGetValue("FUEL_LOCATION_GEO", out string geoLocation))
            {
                // Expects "lat,long"; any parts after the second are ignored. Convert.ToDecimal
                // parses with the invariant culture's number format and throws on text it cannot
                // parse.
                var geo = geoLocation?.Split(',');
                if (geo != null && 
                    geo.Length > 1)
                {
                    // The raw "lat,long" text is kept for the share and directions links.
                    LocationGeo = geoLocation;
                    Latitude = Convert.ToDecimal(geo[0], CultureInfo.InvariantCulture);
                    Longitude = Convert.ToDecimal(geo[1], CultureInfo.InvariantCulture);
                }
            }
            // DialNumber and the call button's visibility change only when "phoneNumber" is
            // passed; otherwise the previous values remain.
            if (parameters.TryGetValue("phoneNumber", out string phoneNumber))
            {
                DialNumber = phoneNumber;
                IsCallNowVisible = !string.IsNullOrEmpty(DialNumber);
                OnPropertyChanged("IsCallNowVisible");
            }
            // Reset on every load, so SetNavigationBar below always picks the generic fuel logo.
            IsTAFuelPump = false;
            SetNavigationBar();
            // Endorsement visibility is updated only when this flag is passed.
            if (parameters.TryGetValue("Fuel Endorsement", out bool isEndorsementFuelStation))
            {
                IsFuelCardEndorsementVisible = isEndorsementFuelStation;
                OnPropertyChanged("IsFuelCardEndorsementVisible");
            }
        }

        /// <summary>
        /// The title comes from Name, so this runs after Name is set; of these properties, only
        /// BackButtonVisible raises a change notification here.
        /// </summary>
        private void SetNavigationBar()
        {
            NavigationTitle = Name;
            Navigation_Title_FontAttributes = FontAttributes.Bold;
            Navigation_TitlteBar_FontSize = "14";
            NavigationLogo = IsTAFuelPump ? "ta_fuel_logo.png" : "resource://Briralix.DriverMobile.Resources.fuel_logo.svg";
            IsNavigationLogoVisible = true;
            IsNavigationBar_BottomLine_Visible = false;
            BackButtonVisible = true;
            OnPropertyChanged("BackButtonVisible");
            Navigation_Bar_Background_Color = "#FFFFFF";
            Left_BarButton_ImageSource = "resource://Briralix.DriverMobile.Resources.back_navigation_arrow.svg";
        }

        /// <summary>
        /// Navigates only while the static flag is set and clears the flag after navigation
        /// completes.
        /// </summary>
        public async void OpenRequestLoadsPage()
        {
            if (SettingsPageViewModel.OpenRequestLoads)
            {
                await _navigationService.NavigateAsync("RequestLoadsLandingPage");
                SettingsPageViewModel.OpenRequestLoads = false;
            }
        }
        /// <summary>
        /// Empty nested type with only a parameterless constructor; it carries no data.
        /// </summary>
        public class FuelPinMessage
        {
            public FuelPinMessage()
            {
            }
        }
        /// <summary>
        /// Reports only the largest nonzero unit of the time elapsed since lastUpdated, measured
        /// against local time. For example, 1 day 3 hours gives "1 day", and 2 hours 5 minutes
        /// gives "2 hours". Under a minute matches no branch, so LastUpdated keeps its old text,
        /// though the change is still raised. A future date gives negative counts such as "-2
        /// hours", because any count other than 1 is pluralized.
        /// </summary>
        public void CalculateLastUpdatedInterval( DateTime lastUpdated)
        {
            DateTime timeNow = DateTime.Now;
            var interval = timeNow.Subtract(lastUpdated);
            if(interval.Days!=0)
            {
                string _daysTxt = " day" + ((interval.Days != 1) ? "s" : "");
                LastUpdated = interval.Days.ToString() + _daysTxt;
            }else if(interval.Hours!=0)
            {
                string _hoursTxt = " hour" + ((interval.Hours != 1) ? "s" : "");
                LastUpdated = interval.Hours.ToString() + _hoursTxt;
            }else if(interval.Minutes!=0)
            {
                string _minTxt = " min" + ((interval.Minutes != 1) ? "s" : "");
                LastUpdated = interval.Minutes.ToString() + _minTxt;
            }
            OnPropertyChanged("LastUpdated");
        }
    }
}
