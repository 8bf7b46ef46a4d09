using Xamarin.Forms.Maps;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// One marker of a load map: the map Pin plus what its marker shows, the number of loads
    /// picked up there (several make a group) and their postal code, or the driver's own
    /// position.
    /// </summary>
    public class CustomPin
    {
        public Pin Pin { get; set; }
        public string Id { get; set; }
        public string Url { get; set; }
        public bool IsGrouped { get; set; }
        public int NumberOfLoads { get; set; }
        public string PostalCode { get; set; }
        public bool IsCurrentLocation { get; set; }
    }
}
