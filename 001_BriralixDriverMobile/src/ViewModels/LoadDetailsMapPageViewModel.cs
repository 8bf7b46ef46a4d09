/*
 * Puts one load board load on a map. On arrival it reads the load, builds pins either from the
 * load's stops or from its pickup and delivery coordinates, and works out a region around every
 * pin. The region is set before the pins are published.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Xamarin.Forms.Maps;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A load of the load board on the map ("LOAD_SEARCH_RESULTS"): a pin for each stop (the
    /// pickup and the delivery when the load lists no stops), and the region that holds them.
    /// </summary>
    public class LoadDetailsMapPageViewModel : BindableBase, INavigationAware
    {
        private LoadSearchResult _load;
        private List<Pin> _pins = new List<Pin>();

        public string DisplayNumber => _load?.displayNumber;
        public string Lane => _load == null ? null : $"{_load.pickupCity}, {_load.pickupState} - {_load.deliveryCity}, {_load.deliveryState}";

        public List<Pin> Pins
        {
            get { return _pins; }
            private set { SetProperty(ref _pins, value); }
        }

        public MapSpan Region { get; private set; }

        public LoadDetailsMapPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (!parameters.ContainsKey("LOAD_SEARCH_RESULTS"))
            {
                return;
            }
            _load = parameters.GetValue<LoadSearchResult>("LOAD_SEARCH_RESULTS");
            OnPropertyChanged(nameof(DisplayNumber));
            OnPropertyChanged(nameof(Lane));
            var pins = new List<Pin>();
            // Listed stops take precedence; the pickup and delivery coordinates are used only when
            // the load has no stops at all.
            if (_load?.stops != null && _load.stops.Length > 0)
            {
                // Stops without both coordinates are dropped, and the rest are ordered by stop
                // number, with each stop's type as the pin's address.
                pins.AddRange(_load.stops.Where(s => s.latitude != null && s.longitude != null).OrderBy(s => s.number)
                    .Select(s => new Pin { Type = PinType.Place, Label = $"{s.cityName}, {s.stateCode}", Address = s.type, Position = new Position(s.latitude.Value, s.longitude.Value) }));
            }
            else if (_load != null)
            {
                // Each end is pinned only if both of its coordinates are present, so a load may
                // get one pin or none.
                if (_load.pickupLatitude != null && _load.pickupLongitude != null)
                    pins.Add(new Pin { Type = PinType.Place, Label = $"{_load.pickupCity}, {_load.pickupState}", Position = new Position((double)_load.pickupLatitude, (double)_load.pickupLongitude) });
                if (_load.deliveryLatitude != null && _load.deliveryLongitude != null)
                    pins.Add(new Pin { Type = PinType.Place, Label = $"{_load.deliveryCity}, {_load.deliveryState}", Position = new Position((double)_load.deliveryLatitude, (double)_load.deliveryLongitude) });
            }
            if (pins.Count > 0)
            {
                // The region is centred on the middle of the pins' bounding box, with 20% margin.
                // Pins at latitudes 40 and 42 and longitudes -75 and -80 give a centre of (41,
                // -77.5) and spans of 2.4 and 6 degrees. A single pin gets spans of 0.12 because
                // the span is never smaller than 0.1 before the margin.
                var minLat = pins.Min(p => p.Position.Latitude);
                var maxLat = pins.Max(p => p.Position.Latitude);
                var minLon = pins.Min(p => p.Position.Longitude);
                var maxLon = pins.Max(p => p.Position.Longitude);
                Region = new MapSpan(new Position((minLat + maxLat) / 2, (minLon + maxLon) / 2), Math.Max(maxLat - minLat, 0.1) * 1.2, Math.Max(maxLon - minLon, 0.1) * 1.2);
            }
            // With no pins, Region keeps its earlier value. Region is assigned before this setter
            // raises its change notice, so the region is already current when Pins change.
            Pins = pins;
        }
    }
}
