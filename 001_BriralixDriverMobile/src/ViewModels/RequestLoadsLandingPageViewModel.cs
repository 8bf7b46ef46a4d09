using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The request-loads page: each entry opens the page it names.
    /// </summary>
    public class RequestLoadsLandingPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public RequestLoadsLandingPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            NavigationTitle = Translate("LoadAvailabilityRequestDetails_Request_Loads_Text");
            BackButtonVisible = true;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            OpenPageCommand = new Command<string>(async pageName => await _navigationService.NavigateAsync(pageName));
        }

        public ICommand GoBackCommand { get; }

        /// <summary>
        /// The parameter is the name of the page to open.
        /// </summary>
        public ICommand OpenPageCommand { get; }
    }
}
