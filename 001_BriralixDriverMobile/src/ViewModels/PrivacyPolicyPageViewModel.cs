/*
 * Takes the policy, the caller and the earlier answer date from the parameters before the page
 * appears, and builds the web view's HTML and the button visibility from them. An accept or
 * decline is sent to the brokerage service. The local acceptance flag changes only once the server
 * has recorded the answer. After that, a sign-in caller is routed onward and any other caller goes
 * back.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Shows the latest privacy policy and records the driver's answer. Opened by sign-in
    /// ("PrivacyPolicy_Call_By" = "LoginView") with no earlier answer ("pp_response_date" empty),
    /// it shows accept and decline, and either answer goes on to the carrier pick or the home tabs;
    /// opened otherwise, it only shows the policy.
    /// </summary>
    public class PrivacyPolicyPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Decides, after an answer is recorded, whether to route onward from sign-in or simply go
        /// back.
        /// </summary>
        private string _calledBy;

        public PrivacyPolicyModal PrivacyPolicy { get; set; }
        public HtmlWebViewSource PrivacyPolicyHTML { get; set; } = new HtmlWebViewSource();
        public string PrivacyPolicyTitle => Translate("PrivacyPolicy_Text");
        public string PrivacyLastUpdatedText { get; set; }
        public string DeclineText => "DECLINE";
        public string AcceptText => "ACCEPT";
        public bool ShouldDisplayButtons { get; set; }
        public ICommand AcceptCommand { get; }
        public ICommand DeclineCommand { get; }

        public PrivacyPolicyPageViewModel(INavigationService navigationService, IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            AcceptCommand = new Command(() => Respond(true));
            DeclineCommand = new Command(() => Respond(false));
        }

        private async void Respond(bool accepted)
        {
            // With no policy there is no id to record, so the button press is ignored.
            if (PrivacyPolicy == null)
            {
                return;
            }
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            var recorded = accepted
                ? await _brokerageService.AcceptPrivacyPolicy(PrivacyPolicy.PrivacyPolicyId)
                : await _brokerageService.RejectPrivacyPolicy(PrivacyPolicy.PrivacyPolicyId);
            // The loading page is hidden before the result is checked, so the error alert is not
            // covered by it.
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            // On failure the flag stays as it was and the page stays open, so the driver can
            // answer again.
            if (!recorded)
            {
                await Application.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return;
            }
            // Saved locally only after the server has confirmed the answer.
            AppConfiguration.IsPolicyAccepted = accepted;
            if (_calledBy == "LoginView")
            {
                await LoginProvider.RouteToCarrierOrHome(_navigationService);
            }
            else
            {
                await _navigationService.GoBackAsync();
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            PrivacyPolicy = parameters.GetValue<PrivacyPolicyModal>("PrivacyPolicy");
            _calledBy = parameters.GetValue<string>("PrivacyPolicy_Call_By");
            var responseDate = parameters.GetValue<string>("pp_response_date");
            // The viewport tag makes the HTML render at device scale; with no policy only the tag
            // is loaded.
            PrivacyPolicyHTML.Html = "<meta name=\"viewport\" content=\"initial-scale=1.0\" />" + PrivacyPolicy?.TextHtml;
            // An empty date gives empty text and visible buttons. A date such as "2 May" is shown
            // as the last update and hides the buttons.
            PrivacyLastUpdatedText = string.IsNullOrEmpty(responseDate) ? string.Empty : responseDate;
            ShouldDisplayButtons = string.IsNullOrEmpty(responseDate);
            // These are auto-properties, so each changed one is announced by name; PrivacyPolicy
            // itself is not.
            RaisePropertyChanged(nameof(PrivacyPolicyHTML));
            RaisePropertyChanged(nameof(PrivacyLastUpdatedText));
            RaisePropertyChanged(nameof(ShouldDisplayButtons));
        }
    }
}
