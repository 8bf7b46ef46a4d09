namespace Briralix.DriverMobile.Models
{
    /// <summary>
    /// The station the map page shows in its card: name, position and the two prices the
    /// savings come from.
    /// </summary>
    public class FuelStation
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public decimal CardPrice { get; set; }
        public decimal StandardPrice { get; set; }
    }
}
