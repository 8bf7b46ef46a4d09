using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Essentials;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The direction page's map and the selected stop's contact: call, text or mail it. No page
    /// navigates to it yet, so no stop is selected.
    /// </summary>
    public class DirectionPageViewModel : BindableBase
    {
        /// <summary>A stop's contact, as the page calls, texts or mails it.</summary>
        public class LoadStopContact
        {
            public string ContactPhone { get; set; }
            public string ContactEmail { get; set; }
        }

        /// <summary>The choices the page's phone action sheet acts on.</summary>
        public string[] PhoneNumberActionButtons { get; } = { "Call", "Text" };

        public LoadStopContact SelectedLoadStop { get; set; }

        public DirectionPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public Task OnPhoneClickedAsync(string uri) => Launcher.OpenAsync(new Uri(uri));

        public Task OnSMSClickedAsync(string uri) => Launcher.OpenAsync(new Uri(uri));

        public Task OnEmailClickedAsync(string uri) => Launcher.OpenAsync(new Uri(uri));
    }
}
