using System;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// The red pin MapViewPage puts on the selected station.
    /// </summary>
    public class MovePinCustom : Pin
    {
        public Color Background { get; set; }

        public Position Location
        {
            get => Position;
            set => Position = value;
        }

        public double HeightRequest { get; set; }

        // Raised by a renderer when the pin is tapped.
#pragma warning disable CS0067
        public event EventHandler PinClicked;
#pragma warning restore CS0067
    }
}
