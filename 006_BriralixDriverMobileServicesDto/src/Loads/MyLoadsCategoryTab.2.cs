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
        LoadTaskList = 3
    }
}
