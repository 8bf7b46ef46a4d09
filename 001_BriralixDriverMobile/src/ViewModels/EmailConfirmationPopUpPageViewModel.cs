/*
 * Holds the address shown on the guest's thank-you pop-up and closes the pop-up. The address
 * arrives only through OnNavigatedTo. The close command sends back a parameter whose key, not its
 * empty value, is what the previous page looks for.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Thanks a guest for the e-mail address RequestEmailPopUpPage took ("MailId"); closing goes
    /// back with "EmailConfirmationPopUpPage", which the request popup hands on to the load search.
    /// </summary>
    public class EmailConfirmationPopUpPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private string _mailId;

        public ICommand CloseCommand { get; }

        public string MailId
        {
            get { return _mailId; }
            set { SetProperty(ref _mailId, value); }
        }

        public EmailConfirmationPopUpPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            // The value is always empty, so the page going back can only test whether the
            // "EmailConfirmationPopUpPage" key is present.
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "EmailConfirmationPopUpPage", string.Empty } }));
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // With no "MailId" key, MailId keeps its earlier value, which is null on a fresh
            // pop-up.
            if (parameters.ContainsKey("MailId"))
            {
                MailId = parameters.GetValue<string>("MailId");
            }
        }
    }
}
