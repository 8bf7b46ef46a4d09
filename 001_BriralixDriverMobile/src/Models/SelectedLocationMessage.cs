namespace Briralix.DriverMobile.Models
{
    /// <summary>
    /// The "MOVE_TO_SELECTED_LOCATION" message from MapViewPageViewModel to its page: the station
    /// to show, whether the stations may be loaded, and whether the map focuses on it.
    /// </summary>
    public class SelectedLocationMessage
    {
        public FuelStation FuelStation { get; set; }
        public bool AddFuelStations { get; set; }
        public bool FocusOnLocation { get; set; }
    }
}
