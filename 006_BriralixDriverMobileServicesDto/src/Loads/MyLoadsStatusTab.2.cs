namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// Tab order follows the numbers; keep them stable wherever an index picks the tab.
    /// </summary>
    public enum MyLoadsStatusTab
    {
        Upcoming = 0,
        Active = 1,
        Completed = 2
    }
}
