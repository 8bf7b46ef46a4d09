namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// Tab order follows the numbers; keep them stable wherever an index picks the tab.
    /// </summary>
    public enum MyLoadsCategoryTab
    {
        MyLoads = 0,
        MyFleets = 1,
        Active = 2,
        LoadTaskList = 3,
        // The move details page's own tab names.
        AssignedDriverMoves = 4,
        TruckLoads = 5,
        Started = 6,
        Booked = 7
    }
}
