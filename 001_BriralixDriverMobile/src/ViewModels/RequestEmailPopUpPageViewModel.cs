using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Asks a guest who bids or books for an e-mail address. A valid one is remembered on the
    /// device (the mail confirmation row the load cards read, so the next time a guest is sent to
    /// sign up) and confirmed by EmailConfirmationPopUpPage; "sign up" goes back with an empty
    /// "DriveForUsPage", which opens the sign-up page; closing goes back with
    /// "RequestEmailPopUpPage". A signed-in driver, or a guest who already gave one, is not asked.
    /// </summary>
    public class RequestEmailPopUpPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private string _email;
        private bool _isErrorVisible;

        public string PlaceholderValue => Translate("Email_Address_Text");
        public string ErrorMessage => Translate("invalidEmail");

        public ICommand SubmitCommand { get; }
        public ICommand SignUpCommand { get; }
        public ICommand CloseCommand { get; }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public bool IsErrorVisible
        {
            get { return _isErrorVisible; }
            set { SetProperty(ref _isErrorVisible, value); }
        }

        public RequestEmailPopUpPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            SubmitCommand = new Command(async () => await OnSubmit());
            SignUpCommand = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "DriveForUsPage", string.Empty } }));
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "RequestEmailPopUpPage", string.Empty } }));
        }

        public async Task OnSubmit()
        {
            if (string.IsNullOrWhiteSpace(Email) || !ValidationUtil.IsValidEmailAddress(Email.Trim()))
            {
                IsErrorVisible = true;
                return;
            }
            IsErrorVisible = false;
            await SignUpDatabase.SaveGlobalMailConfirmationStatus(new SignUpConfirmationRecord { HasRatedTheAppGlobalSetting = true });
            await _navigationService.NavigateAsync("EmailConfirmationPopUpPage", new NavigationParameters { { "MailId", Email.Trim() } });
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Back from the confirmation: this popup closes too and hands the answer on.
            if (parameters.ContainsKey("EmailConfirmationPopUpPage"))
            {
                await _navigationService.GoBackAsync(new NavigationParameters { { "EmailConfirmationPopUpPage", string.Empty } });
            }
            // Only a guest who has not given an address yet is asked (the load search opens this
            // popup whenever its tab shows); anyone else goes straight back.
            else if (!(AppConfiguration.User?.isGuest ?? false) || (await SignUpDatabase.CheckGlobalMailConfirmationStatus("DriveBRIRALIXMailConfirmation"))?.HasRatedTheAppGlobalSetting == true)
            {
                await _navigationService.GoBackAsync(new NavigationParameters { { "RequestEmailPopUpPage", string.Empty } });
            }
        }
    }
}
