using Xamarin.Forms.GoogleMaps;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// The fuel stations map of MapViewPage.
    /// </summary>
    public class CustomFuelStationsMap : Map
    {
        /// <summary>Shows span at once.</summary>
        public void SetVisibleRegion(MapSpan span)
        {
            MoveToRegion(span, false);
        }
    }

    public static class MapCenterExtensions
    {
        /// <summary>Puts position in the middle of a map of the given size, at zoom.</summary>
        public static void Center(this Map map, Position position, double zoom, float width, float height)
        {
            map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(position, zoom)));
        }
    }
}
