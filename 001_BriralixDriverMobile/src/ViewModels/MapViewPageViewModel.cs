/*
 * Loads the data for the fuel-station map. Each arrival first awaits the carrier's fuel savings,
 * which decide whether the fuel card row shows, and then the station list. The station load takes
 * the device's last known position, drops stations without coordinates, orders the rest by
 * distance and sends the nearest one through MessagingCenter for the page to focus on. The route,
 * directions, call and share methods all work from SelectedStation. Until a station is selected,
 * the route has no points and the other three do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The fuel stations map: the stations near the device's position, the nearest one selected
    /// and sent to the page ("MOVE_TO_SELECTED_LOCATION"), the route to it, and the carrier's
    /// fuel savings, whose enrolment decides whether the fuel card row shows.
    /// </summary>
    public class MapViewPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Kept as a backing field so its setter can raise IsArrowVisible as well, which is derived
        /// from it.
        /// </summary>
        private bool _isFuelCardSectionVisible;

        public List<FuelStation> FuelStations { get; private set; } = new List<FuelStation>();
        public FuelStation SelectedStation { get; private set; }
        public GlobalFuelSaving FuelSaving { get; private set; }

        public string FuelCardText => Translate("briraLixFuelCard3615");
        public bool IsArrowVisible => IsFuelCardSectionVisible;
        public DelegateCommand FuelCardProgramCommand { get; }

        public bool IsFuelCardSectionVisible
        {
            get => _isFuelCardSectionVisible;
            set
            {
                _isFuelCardSectionVisible = value;
                RaisePropertyChanged(nameof(IsFuelCardSectionVisible));
                RaisePropertyChanged(nameof(IsArrowVisible));
            }
        }

        public MapViewPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            FuelCardProgramCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("FuelCardProgram"));
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            await LoadFuelSavingAsync();
            await LoadFuelStationsInMapAcitity();
        }

        /// <summary>The carrier's fuel savings; a carrier not enrolled gets the fuel card row.</summary>
        public async Task LoadFuelSavingAsync()
        {
            FuelSaving = await _brokerageService.GetGlobalFuelSaving(AppConfiguration.CarrierCode, AppConfiguration.DriverUsername);
            // A null result hides the row, just as an enrolled carrier does; only a returned,
            // not-enrolled saving shows it.
            IsFuelCardSectionVisible = FuelSaving != null && !FuelSaving.IsEnrolled;
            RaisePropertyChanged(nameof(FuelSaving));
        }

        /// <summary>The stations near the device's position, nearest first; the nearest is selected and sent to the page.</summary>
        public async Task LoadFuelStationsInMapAcitity()
        {
            // A null position returns early, leaving the stations, the selection and the map as
            // they were, with no message sent.
            var location = await Geolocation.GetLastKnownLocationAsync();
            if (location == null)
                return;

            var found = await _brokerageService.GetFuelStationList(new FuelStationPositions { Latitude = location.Latitude, Longitude = location.Longitude });
            // Stations missing either coordinate are removed before the casts to double. A missing
            // pump price becomes 0, and the card price falls back to the pump price and then to 0,
            // so pumpPrice 3.9 with no customerPrice gives 3.9 for both. The list is ordered by
            // Miles from the device's position.
            FuelStations = found.Where(s => s.latitude != null && s.longitude != null)
                .Select(s => new FuelStation
                {
                    Name = s.name,
                    Phone = s.phone,
                    Latitude = (double)s.latitude,
                    Longitude = (double)s.longitude,
                    StandardPrice = s.pumpPrice ?? 0,
                    CardPrice = s.customerPrice ?? s.pumpPrice ?? 0,
                })
                .OrderBy(s => SearchPlacesPageViewModel.Miles(location.Latitude, location.Longitude, s.Latitude, s.Longitude))
                .ToList();
            // An empty list leaves SelectedStation null, and the message below is still sent with
            // that null station.
            SelectedStation = FuelStations.FirstOrDefault();

            // The flags tell the page neither to add the stations nor to focus on the location
            // with this message; it only carries the selected station.
            MessagingCenter.Send(this, "MOVE_TO_SELECTED_LOCATION", new SelectedLocationMessage { FuelStation = SelectedStation, AddFuelStations = false, FocusOnLocation = false });
        }

        /// <summary>The route's points from the device's position to the selected station: each leg's start, its steps' ends and its end.</summary>
        public async Task<List<Position>> LoadRoutes()
        {
            var positions = new List<Position>();
            var location = await Geolocation.GetLastKnownLocationAsync();
            if (location == null || SelectedStation == null)
                return positions;

            // Invariant culture keeps the decimal point in the coordinates sent to the route
            // service, so 41.5 stays "41.5" on a device whose locale would write "41,5".
            string Text(double value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var routes = await _brokerageService.GetGoogleRoute(Text(location.Latitude), Text(location.Longitude), Text(SelectedStation.Latitude), Text(SelectedStation.Longitude));
            // Routes with no legs are skipped. Each leg adds its start, the end of each step and
            // its own end, so a leg with 3 steps contributes 5 points, in order.
            foreach (var leg in routes.Where(r => r.Legs != null).SelectMany(r => r.Legs))
            {
                positions.Add(new Position(leg.StartLocation.Lat, leg.StartLocation.Lng));
                // A leg with null Steps adds only its start and end points.
                foreach (var step in leg.Steps ?? Enumerable.Empty<Services.Dto.Step>())
                    positions.Add(new Position(step.EndLocation.Lat, step.EndLocation.Lng));
                positions.Add(new Position(leg.EndLocation.Lat, leg.EndLocation.Lng));
            }
            return positions;
        }

        public async Task GetDirections()
        {
            // Opens the maps link with the selected station's coordinates as the destination; with
            // no station selected nothing is opened.
            if (SelectedStation != null)
                await Launcher.OpenAsync(new Uri($"http://maps.google.com/?daddr={SelectedStation.Latitude},{SelectedStation.Longitude}"));
        }

        public async Task CallLocation()
        {
            // Without a selected station, or with one that has no phone number, nothing is
            // dialled.
            if (!string.IsNullOrEmpty(SelectedStation?.Phone))
                await Launcher.OpenAsync(new Uri("tel:" + SelectedStation.Phone));
        }

        public async Task ShareDetails()
        {
            // Shares the station's name as the title, with a map link built from its coordinates.
            if (SelectedStation != null)
                await Share.RequestAsync(new ShareTextRequest { Title = SelectedStation.Name, Uri = $"http://www.google.com/maps/?q={SelectedStation.Latitude},{SelectedStation.Longitude}" });
        }
    }
}
