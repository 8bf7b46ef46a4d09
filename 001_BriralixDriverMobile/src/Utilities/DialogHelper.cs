using System.Threading.Tasks;
using Prism.Services;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Alerts shown from code that holds no page dialog service.
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// Shows an alert with one button on the page on top.
        /// </summary>
        public static Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return Device.InvokeOnMainThreadAsync(() => new PageDialogService().DisplayAlertAsync(title, message, cancelButton));
        }
    }
}
