namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// A latitude and longitude pair, as the pages pass the user's position around.
    /// </summary>
    public class UserPosition
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
