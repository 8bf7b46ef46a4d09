// Stand-in for Xamarin.Forms.GoogleMaps' Pin: a marker the app puts into Map.Pins, with the
// app's own Tag, an optional icon and its info window's anchor and state.
namespace Xamarin.Forms.GoogleMaps
{
    public enum PinType
    {
        Generic,
        Place
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public Position Position { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public object Tag { get; set; }

        public bool IsVisible { get; set; } = true;

        /// <summary>Null draws the default marker.</summary>
        public BitmapDescriptor Icon { get; set; }

        /// <summary>Where the info window sits on the marker, from 0,0 (top left) to 1,1.</summary>
        public Point InfoWindowAnchor { get; set; }

        /// <summary>Whether the marker's info window is open.</summary>
        public bool IsInfoWindowShown { get; set; }
    }
}
