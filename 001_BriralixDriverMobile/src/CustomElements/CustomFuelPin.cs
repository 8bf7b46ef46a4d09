using Xamarin.Forms.Maps;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// One marker of a fuel station map: the map Pin plus whether the station is a TA / Petro
    /// one, whose marker carries that brand.
    /// </summary>
    public class CustomFuelPin
    {
        public Pin Pin { get; set; }
        public string Id { get; set; }
        public string Url { get; set; }
        public bool IsTAFuelPump { get; set; }
    }
}
