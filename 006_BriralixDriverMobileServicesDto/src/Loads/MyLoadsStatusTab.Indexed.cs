namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// Tab order follows the numbers; keep them stable wherever an index picks the tab.
    /// </summary>
    public enum MyLoadsStatusTab
    {
        Upcoming = 0,
        Active = 1,
        Completed = 2,
        Reload = 3,
        // Handed back by the start-move page when no list is meant in particular.
        MyLoadsStatus = 4
    }
}
