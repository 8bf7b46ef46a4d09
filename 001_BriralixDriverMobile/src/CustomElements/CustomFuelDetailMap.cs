/*
 * A Map whose constructor opens it on a region given by a centre and degree extents, and starts an
 * empty list of fuel pins that is kept apart from the map's own pins.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Briralix.DriverMobile.CustomElements
{
    public class CustomFuelDetailMap : Map
    {
        public List<CustomFuelPin> CustomFuelPins { get; set; }

        public CustomFuelDetailMap(
            double centerLat, double centerLong,
            double latitudeDegrees,
            double longitudeDegrees)
            : base(new MapSpan(new Position(
                centerLat,
                centerLong), latitudeDegrees, longitudeDegrees))
        {
            CustomFuelPins = new List<CustomFuelPin>();
        }
    }
}
