using Xamarin.Forms.GoogleMaps;

namespace Briralix.DriverMobile.Services
{
    /// <summary>What a holding-map pin marks; HoldingPage opens the info window of warehouses only.</summary>
    public enum LocationType
    {
        Warehouse
    }

    /// <summary>A pin of the holding map with the kind of place it marks.</summary>
    public class HoldingLocation : Pin
    {
        public new LocationType Type { get; set; }
    }
}
