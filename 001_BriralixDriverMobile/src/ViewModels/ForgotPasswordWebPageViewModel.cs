/*
 * Drives a forgot-password screen: it checks the entered email, asks the brokerage service to send
 * a reset email, and hands the outcome to the login popup. Text properties are translated on every
 * read. The error and border properties are plain auto-properties, so each handler raises
 * OnPropertyChanged by hand after setting them. The email can be prefilled from an "emailId"
 * navigation parameter. Typing or leaving the field resets the border and hides the error, and the
 * send command sets them again when the input fails validation.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    public class ForgotPasswordWebPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;
        private readonly IBrokerageService _brokerageService;

        /// <summary>
        /// Appends a question mark to the translated text; like the other text getters, it
        /// translates again on each read instead of caching.
        /// </summary>
        public string ForgotPasswordText { get { return Translate("ForgotPassword_ForgotPasswordText") + "?"; } }
        public string ForgotPasswordNeedHelpText { get { return Translate("ForgotPassword_NeedHelpText"); } }
        public string ForgotPasswordNeedHelpDescriptionText { get { return Translate("ForgotPassword_NeedHelp_DescriptionText"); } }
        public string ForgotPasswordSendLink { get { return Translate("ForgotPassword_SendLink"); } }
        public string ForgotPasswordContactUs { get { return Translate("ForgotPassword_ContactUs"); } }
        public string EmailAddressText { get { return Translate("Email_Address_Text"); } }
        public string CancelText { get { return Translate("btnCancel"); } }
        public string ContinueText { get { return Translate("emailL8319").ToUpper(); } }
        public string QuestionText { get { return Translate("questions2097"); } }
        public string EmailAddress { get; set; }
        /// <summary>
        /// Default recipient of the contact-us mailto link; it is settable, so the view or other
        /// code can replace it.
        /// </summary>
        public string SupportEmailLink { get; set; } = "support@connect.example";
        /// <summary>
        /// Hex color string that starts as light grey and is swapped for the named color constants
        /// by the validation and focus handlers.
        /// </summary>
        public string EmailaddressBorder { get; set; } = "#dadada";
        public string EmailValidationError { get { return Translate("requiresava8714"); } }
        public string EmailNotFoundError { get { return Translate("theemailyou134"); } }
        /// <summary>
        /// EmailErrorMsgText, EmailErrorMessageIsVisible and EmailaddressBorder raise no
        /// notifications themselves, so every writer calls OnPropertyChanged with the matching name
        /// right after setting them.
        /// </summary>
        public string EmailErrorMsgText { get; set; }
        public ICommand CancelCommand { get; }
        public ICommand ContactUsCommand { get; }
        public ICommand SendLinkCommand { get; }
        public ICommand EmailTextChangedCommand { get; set; }
        public ICommand EmailUnFocusedCommand { get; set; }
        public bool EmailErrorMessageIsVisible { get; set; }

        public ForgotPasswordWebPageViewModel(INavigationService navigationService,
            IDeviceService deviceService, IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            _brokerageService = brokerageService;
            CancelCommand = new Command(OnCancel);
            ContactUsCommand = new Command(OnContactUs);
            SendLinkCommand = new Command(OnSendLinkCommand);
            // A text change passes true for focused styling and losing focus passes false for
            // default styling; both paths also hide the error message.
            EmailTextChangedCommand = new Command(() => { UpdateFrameBorderColor(true); });
            EmailUnFocusedCommand = new Command(() => { UpdateFrameBorderColor(false); });
        }

        private async void OnSendLinkCommand()
        {
            // A null or empty email and a malformed email both show the same validation message
            // and error border; the two branches differ only in the order of notifications.
            if (string.IsNullOrEmpty(EmailAddress))
            {
                EmailErrorMessageIsVisible = true;
                EmailaddressBorder = ERROR_COLOR;
                EmailErrorMsgText = EmailValidationError;
                OnPropertyChanged("EmailErrorMessageIsVisible");
                OnPropertyChanged("EmailErrorMsgText");
                OnPropertyChanged("EmailaddressBorder");
            }
            else if (!string.IsNullOrEmpty(EmailAddress) && !ValidationUtil.IsValidEmailAddress(EmailAddress))
            {
                EmailErrorMessageIsVisible = true;
                EmailaddressBorder = ERROR_COLOR;
                EmailErrorMsgText = EmailValidationError;
                OnPropertyChanged("EmailErrorMessageIsVisible");
                OnPropertyChanged("EmailaddressBorder");
                OnPropertyChanged("EmailErrorMsgText");
            }
        else
            {
                // For a valid address: hide the error, show the loading overlay, log the click and
                // record an analytics event, then await the reset request.
                EmailErrorMessageIsVisible = false;
                OnPropertyChanged("EmailErrorMessageIsVisible");
                DependencyService.Get<Services.Contracts.ILoadingPageService>().ShowLoadingPage();
                EventIdentifiers eventIds = new EventIdentifiers { EmailId = EmailAddress };
                // The log line holds the entered address and the current UTC time.
                await _brokerageService.SendLogs($"Forgot Password EmailClick: User: {EmailAddress},Date: {DateTime.UtcNow}");
                AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "ForgotPassword", "ResetPassword", "Click", "", eventIds);
                // The result is not branched on here; it is forwarded to the next page as
                // "success" so that page can show the outcome.
                bool result = await _brokerageService.SendPasswordResetEmail(EmailAddress);
                // The overlay is hidden only after the reset request returns, so it covers the
                // whole request.
                DependencyService.Get<Services.Contracts.ILoadingPageService>().HideLoadingPage();
                var navParams = new NavigationParameters();
                navParams.Add("ForgotPasswordWebPage", "ForgotPasswordWebPage");
                navParams.Add("success", result);
                // This page is popped first and then LoginPopUp is opened with the parameters, so
                // the popup is pushed from the page beneath this form.
                await _navigationService.GoBackAsync();
                await _navigationService.NavigateAsync("LoginPopUp", navParams);
            }
        }

        private void OnCancel()
        {
            // The returned task is not awaited.
            _navigationService.GoBackAsync();
        }

        private void OnContactUs()
        {
            EventIdentifiers eventIds = new EventIdentifiers { EmailId = EmailAddress };
            AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "ForgotPassword", "SupportLinkClicked", "Click", "", eventIds);
            // Opens the device's mail handler with SupportEmailLink as the recipient.
            _deviceService.OpenUri(new Uri("mailto:" + SupportEmailLink));
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // The field is prefilled only when the caller passed "emailId"; otherwise the current
            // EmailAddress stays as it is.
            if (parameters.ContainsKey("emailId"))
            {
                EmailAddress = parameters.GetValue<string>("emailId");
                OnPropertyChanged("EmailAddress");
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
        /// <summary>
        /// true gives the blue focus border and false the default border; both hide the error, so a
        /// shown validation error clears once the user types or leaves the field.
        /// </summary>
        public void UpdateFrameBorderColor(bool ShouldFocused)
        {
            if (ShouldFocused)
            {
                EmailaddressBorder = TEXT_BLUE_COLOR;
                OnPropertyChanged("EmailaddressBorder");
                EmailErrorMessageIsVisible = false;
                OnPropertyChanged("EmailErrorMessageIsVisible");
                return;
            }
            EmailaddressBorder = DEFAULT_BORDER_COLOR;
            OnPropertyChanged("EmailaddressBorder");
            EmailErrorMessageIsVisible = false;
            OnPropertyChanged("EmailErrorMessageIsVisible");
        }
    }
}
