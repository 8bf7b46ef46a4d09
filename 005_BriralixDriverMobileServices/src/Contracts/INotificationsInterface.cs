/*
 * Declares a check of whether the app is registered for notifications.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface INotificationsInterface
    {
        bool registeredForNotifications();
    }
}
