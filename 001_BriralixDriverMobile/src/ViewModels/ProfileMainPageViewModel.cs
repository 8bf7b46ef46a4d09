using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The home's profile tab: each entry opens the page it names.
    /// </summary>
    public class ProfileMainPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public ProfileMainPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            OpenPageCommand = new Command<string>(async pageName => await _navigationService.NavigateAsync(pageName));
        }

        /// <summary>
        /// The parameter is the name of the page to open.
        /// </summary>
        public ICommand OpenPageCommand { get; }
    }
}
