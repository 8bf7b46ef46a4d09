/*
 * Validates and submits the sign-in form. The form's properties raise no change notices
 * themselves, so RaiseFields and the toggle commands raise them by hand after each change. OnLogin
 * marks empty fields, refreshes their borders, then stops on an empty field, on a sign-in already
 * running or on no network. Otherwise it saves the trimmed user name with the remember-me choice,
 * shows the loading page, awaits ILoginProvider.Login, and on any result but Success calls Logout
 * and shows an alert. Arriving back with "TermsAcceptanceFailed" also calls Logout and alerts.
 */
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The sign-in form: user name and password (each required), remember me, show password and
    /// forgot password. A refused sign-in shows an alert and keeps the driver here; an accepted one
    /// routes on through the login provider.
    /// </summary>
    public class LoginViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly ILoginProvider _loginProvider;
        private readonly ICredentialsService _credentialsService;
        /// <summary>
        /// Blocks a second OnLogin while one is awaiting the provider; it is set only after
        /// validation and the network check pass, and cleared in the finally block.
        /// </summary>
        private bool _isLoggingIn;

        public string LoginText => Translate("logIn9235");
        public string UsernameText => Translate("Username_Text");
        public string PasswordText => Translate("Password_Text");
        public string RememberMeText => Translate("RememberMe_Text");
        public string ForgotPasswordText => Translate("ForgotPassword_ForgotPasswordText");
        public string UserNameErrorText => Translate("requiresava8714");
        public string PasswordErrorText => Translate("requiresava8714");
        /// <summary>
        /// Depends on MaskPassword, which is why ShowCommand raises ShowText's change together with
        /// MaskPassword's.
        /// </summary>
        public string ShowText => Translate(MaskPassword ? "Show_Text" : "Hide_Text");

        public string UsernameEntryText { get; set; }
        public string PasswordEntryText { get; set; }
        public bool MaskPassword { get; set; } = true;
        public bool RememberMe { get; set; }
        public string RememberMeImageSource => RememberMe ? "resource://Briralix.DriverMobile.Resources.checkbox_checked.svg" : "resource://Briralix.DriverMobile.Resources.checkbox_unchecked.svg";
        public bool IsUserNameRequired { get; set; }
        public bool IsPasswordRequired { get; set; }
        /// <summary>
        /// Each border holds a colour value that UpdateBorder and OnLogin swap between the default,
        /// the focused blue and the error colour.
        /// </summary>
        public string UsernameBorder { get; set; } = DEFAULT_BORDER_COLOR;
        public string PasswordBorder { get; set; } = DEFAULT_BORDER_COLOR;

        public ICommand LoginCommand { get; }
        public ICommand GoBackCommand { get; }
        public ICommand ShowCommand { get; }
        public ICommand RememberMeCommand { get; }
        public ICommand ForgotPasswordCommand { get; }
        public ICommand TextChangedCommand { get; }
        public ICommand UnFocusedCommand { get; }
        public ICommand HandleEntryTap { get; }

        public LoginViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ILoginProvider loginProvider, ICredentialsService credentialsService)
            : base(navigationService)
        {
            _navigationService = navigationService;
            this.pageDialogService = pageDialogService;
            _loginProvider = loginProvider;
            _credentialsService = credentialsService;
            // With remember me on, only the saved user name is filled in; the password field
            // always starts empty.
            RememberMe = _credentialsService.ShouldRememberUser;
            if (RememberMe)
            {
                UsernameEntryText = _credentialsService.UserName;
            }
            LoginCommand = new Command(OnLogin);
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            ShowCommand = new Command(() =>
            {
                MaskPassword = !MaskPassword;
                RaisePropertyChanged(nameof(MaskPassword));
                RaisePropertyChanged(nameof(ShowText));
            });
            RememberMeCommand = new Command(() =>
            {
                RememberMe = !RememberMe;
                RaisePropertyChanged(nameof(RememberMe));
                RaisePropertyChanged(nameof(RememberMeImageSource));
            });
            // The entry text at the moment of the tap is passed as "emailId", so it is null when
            // nothing was typed.
            ForgotPasswordCommand = new Command(async () => await _navigationService.NavigateAsync("ForgotPasswordWebPage",
                new NavigationParameters { { "emailId", UsernameEntryText } }));
            // The string names the field: only "username" selects the user name field, and any
            // other value, null included, is handled as the password field.
            TextChangedCommand = new Command<string>(field => UpdateBorder(field, true));
            UnFocusedCommand = new Command<string>(field => UpdateBorder(field, false));
            // The null-conditional call makes a tap without a view do nothing.
            HandleEntryTap = new Command<View>(entry => entry?.Focus());
        }

        /// <summary>
        /// Typing in a field clears its required message; the field being edited is outlined blue.
        /// </summary>
        private void UpdateBorder(string field, bool focused)
        {
            var color = focused ? TEXT_BLUE_COLOR : DEFAULT_BORDER_COLOR;
            if (field == "username")
            {
                UsernameBorder = color;
                // The required message clears only once the field holds text; an empty field keeps
                // it, though the border still changes colour.
                if (!string.IsNullOrEmpty(UsernameEntryText)) IsUserNameRequired = false;
            }
            else
            {
                PasswordBorder = color;
                if (!string.IsNullOrEmpty(PasswordEntryText)) IsPasswordRequired = false;
            }
            RaiseFields();
        }

        private void RaiseFields()
        {
            RaisePropertyChanged(nameof(UsernameBorder));
            RaisePropertyChanged(nameof(PasswordBorder));
            RaisePropertyChanged(nameof(IsUserNameRequired));
            RaisePropertyChanged(nameof(IsPasswordRequired));
        }

        private async void OnLogin()
        {
            // The user name must contain something other than whitespace, while the password only
            // has to be non-empty: "  " as a user name is refused, but "  " as a password passes.
            IsUserNameRequired = string.IsNullOrWhiteSpace(UsernameEntryText);
            IsPasswordRequired = string.IsNullOrEmpty(PasswordEntryText);
            UsernameBorder = IsUserNameRequired ? ERROR_COLOR : DEFAULT_BORDER_COLOR;
            PasswordBorder = IsPasswordRequired ? ERROR_COLOR : DEFAULT_BORDER_COLOR;
            RaiseFields();
            // The borders and required flags are shown before this check, so a tap during a
            // running sign-in still refreshes the validation state.
            if (IsUserNameRequired || IsPasswordRequired || _isLoggingIn)
            {
                return;
            }
            // Offline, the alert shows and the method returns before the busy flag or the loading
            // page are touched.
            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                await pageDialogService.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return;
            }
            _isLoggingIn = true;
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            try
            {
                // UsernameEntryText can't be null or whitespace here, because validation stopped
                // those cases; surrounding spaces are dropped before saving and signing in.
                var userName = UsernameEntryText.Trim();
                // Kept before signing in, so the provider stores the tokens with this choice.
                _credentialsService.SaveCredentials(userName, RememberMe);
                var response = await _loginProvider.Login(userName, PasswordEntryText, _navigationService);
                // The loading page is hidden before any alert can appear, and the finally block
                // hides it as well, which also covers a Login call that throws.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                // A null response fails this test like any status other than Success, so it is
                // handled as a refused sign-in.
                if (response?.Status != Services.LoginProvider.Success)
                {
                    _credentialsService.Logout();
                    await pageDialogService.DisplayAlertAsync(Translate("error"), Translate("Login_Failed_Text"), Translate("Dismiss_Text"));
                }
            }
            finally
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                _isLoggingIn = false;
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Back from a refused terms acceptance: the driver signs in again.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Only the key's presence matters; its value is never read.
            if (parameters.ContainsKey("TermsAcceptanceFailed"))
            {
                _credentialsService.Logout();
                await pageDialogService.DisplayAlertAsync(Translate("error"), Translate("Terms_Acceptance_Failed_Text"), Translate("Dismiss_Text"));
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
