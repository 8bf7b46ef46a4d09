namespace Briralix.DriverMobile.Behaviors
{
    /// <summary>
    /// The CustomElements EventToCommandBehavior under the namespace LaunchingPage.xaml names it
    /// by; it adds nothing.
    /// </summary>
    public class EventToCommandBehavior : CustomElements.EventToCommandBehavior
    {
    }
}
