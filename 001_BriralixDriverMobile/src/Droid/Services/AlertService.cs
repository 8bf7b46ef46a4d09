/*
 * Registered with DependencyService, it shows each message as an alert titled Error, Success or
 * Warning, with one OK button, over the application's main page.
 */
using System.Threading.Tasks;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(AlertService))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Shows the app's short messages as an alert over the current page.
    /// </summary>
    public class AlertService : IAlertService
    {
        public Task ShowErrorAsync(string message) => Show("Error", message);

        public Task ShowSuccessAsync(string message) => Show("Success", message);

        public Task ShowWarningAsync(string message) => Show("Warning", message);

        /// <summary>
        /// With no application or main page, the chain gives null and ?? returns a completed task,
        /// so awaiting callers never get null.
        /// </summary>
        private static Task Show(string title, string message) =>
            Application.Current?.MainPage?.DisplayAlert(title, message, "OK") ?? Task.CompletedTask;
    }
}
