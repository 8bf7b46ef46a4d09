namespace Briralix.DriverMobile.Common.Events
{
    /// <summary>
    /// The sender of the page life-cycle messages sent through MessagingCenter (the move details
    /// page's dispatcher fetch).
    /// </summary>
    public class HandleLifeCycleEventFilter
    {
    }
}
