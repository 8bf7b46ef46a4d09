namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// The position a fuel station search is made around.
    /// </summary>
    public class FuelStationPositions : UserPosition
    {
    }
}
