using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// A map that keeps the load markers it shows in CustomPins, beside the Map's own Pins.
    /// </summary>
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }

        /// <summary>
        /// Opens centred on (centerLat, centerLong), spanning the given degrees, with no
        /// markers yet.
        /// </summary>
        public CustomMap(double centerLat, double centerLong, double latitudeDegrees, double longitudeDegrees)
            : base(new MapSpan(new Position(centerLat, centerLong), latitudeDegrees, longitudeDegrees))
        {
            CustomPins = new List<CustomPin>();
        }
    }
}
