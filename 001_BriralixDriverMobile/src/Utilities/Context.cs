using System.Threading.Tasks;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// The platform actions the view models reach through BindableBase.platformActions: here the
    /// "oops" message shown as an alert on the page on top.
    /// </summary>
    public class Context
    {
        public class DisplayStatus
        {
            public string Title { get; set; }
            public string Message { get; set; }
            public string ok { get; set; }
        }

        public Task DisplayOopsMessage(DisplayStatus status)
        {
            var page = Application.Current?.MainPage;
            return page == null ? Task.CompletedTask : page.DisplayAlert(status.Title, status.Message, status.ok);
        }
    }
}
