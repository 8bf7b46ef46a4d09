using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(NotificationsInterface))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Whether the app may show notifications: Android grants it on the phone.
    /// </summary>
    public class NotificationsInterface : INotificationsInterface
    {
        public bool registeredForNotifications() => true;
    }
}
