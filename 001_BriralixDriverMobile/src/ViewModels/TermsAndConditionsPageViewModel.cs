/*
 * A view model for a terms-of-service screen that shows the terms and walks the user onward once
 * they accept. OnNavigatingTo must run first: it loads the terms from the navigation parameters,
 * wraps their HTML for the web view, and sets whether the close button shows. It also subscribes
 * to a message that reveals the accept and decline buttons, but only when the terms were not
 * already accepted. Accepting posts the acceptance and stores the version locally, then routes by
 * state to one of several pages: privacy policy, carrier selection, plate search for Europe,
 * Android background-location disclosure, or the main tabbed page.
 */
using Prism.Navigation;
using System.Windows.Input;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services;
using static Briralix.DriverMobile.Services.BackgroundServices.DatabaseInstance;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using static Briralix.DriverMobile.Services.Models.Carriers;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Contracts;
using Xamarin.Essentials;

namespace Briralix.DriverMobile.ViewModels
{
    public class TermsAndConditionsPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService = null;
        private readonly IBrokerageService _brokerageService = null;
        private readonly ICredentialsService _credentialsService = null;
        private bool IsValueAddServiceUser = false;
        public ICommand DeclineCommand { get; set; }
        public ICommand AcceptCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public TermsOfServicesResponse TermsOfServices{ get; set; }

        public string TermsAndConditionsTitle => Translate("TermsAndConditions_Text");

        public HtmlWebViewSource TermsOfServicesHTML{ get; set; } = new HtmlWebViewSource();

        public bool ShouldDisplayButtons { get; set; }

        public bool ShowCloseButton { get; set; } = false;

        public string DeclineButtonName { get => "DECLINE";}
        public string AcceptButtonName { get => "ACCEPT"; }

        public TermsAndConditionsPageViewModel(INavigationService navigationService,
            IBrokerageService brokerageService, ICredentialsService credentialsService) : base()
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            _credentialsService = credentialsService;
            // The match on "VAS" ignores case, so "vas" in Permissions counts the same.
            IsValueAddServiceUser = _credentialsService.Permissions.Contains("VAS", System.StringComparison.OrdinalIgnoreCase);
            DeclineCommand = new Command(OnDeclinePressed);
            AcceptCommand = new Command(OnAcceptPressed);
            CloseCommand = new Command(OnClosePressed);
        }
        public async void OnDeclinePressed()
        {
            await _navigationService.GoBackAsync();
        }

        public async void OnAcceptPressed()
        {
            try
            {
                // When offline, nothing is posted and only an alert is shown.
                if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    // TermsOfServices is assigned in OnNavigatingTo, so acceptance depends on that
                    // having run.
                    var response = await _brokerageService.AcceptTermsOfServices(TermsOfServices.TermsOfServiceId);
           
                    // The loading page is hidden before any branch navigates, so the pages that
                    // follow do not inherit it.
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                    if (response)
                    {
                        // Stores the accepted terms version together with the current local time.
                        var userPreferences = await SignUpDatabase.SaveAppVersionUpgradeTimeStampAndTermsAndConditionsVersion(
                       TermsOfServices.Version, System.DateTime.Now, "");
                        var userPolicyResponse = await _brokerageService.GetLastUserPolicyResponse();
                        // The policy counts as not yet answered when there is no response, no
                        // response date, or a version below 1; for example, Version 0 sends the
                        // user to the privacy policy page.
                        if (userPolicyResponse == null || string.IsNullOrEmpty(userPolicyResponse.ResponseDate) || userPolicyResponse.Version < 1)
                        {
                            AppConfiguration.IsPolicyAccepted = false;
                            var privacyPolicyModal = await _brokerageService.GetLatestPrivacyPolicy();
                            var navigationParams = new NavigationParameters();
                            navigationParams.Add("PrivacyPolicy", privacyPolicyModal);
                            navigationParams.Add("pp_response_date", "");
                            navigationParams.Add("PrivacyPolicy_Call_By", "LoginView");
                            await _navigationService.NavigateAsync("PrivacyPolicyPage", navigationParams);
                            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        }
                        else
                        {
                            AppConfiguration.IsPolicyAccepted = userPolicyResponse.Accepted;
                            // With more than one carrier the user must pick one. Otherwise the
                            // first entry is used. If the lists are empty, indexing throws and the
                            // catch below shows the message.
                            if (CarrierIdList.Count > 1)
                            {
                                await _navigationService.NavigateAsync("CarrierSelectionPage");
                                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                            }
                            else
                            {
                                AppConfiguration.CarrierName = CarrierNameList[0];
                                AppConfiguration.CarrierCode = CarrierIdList[0];
                                // European users go straight to plate search and skip the location
                                // disclosure step.
                                if (AppConfiguration.IsEurope)
                                {
                                    await _navigationService.NavigateAsync("LoadSearchByPlateNumberPage");
                                    return;
                                }
                                // The disclosure is needed only on Android and only while the
                                // stored status is false. On other platforms the `&&`
                                // short-circuits, so the database is never queried.
                                var shouldShowBackgroundLocationDisclosure = Device.RuntimePlatform == Device.Android
                                   && !await SignUpDatabase.GetLocationDisclosureStatus();
                                if (shouldShowBackgroundLocationDisclosure)
                                {
                                    await _navigationService.NavigateAsync("BackgroundLocationDisclosurePage");
                                }
                                else
                                {
                                    await _navigationService.NavigateAsync("BrokerageTabbedPage");
                                }
                            }
                        }
                    }
                    else
                    {
                        // A false result from the service returns to login, with the
                        // "TermsAcceptanceFailed" key as a flag that carries an empty value.
                        await _navigationService.NavigateAsync("LoginView",
                        new NavigationParameters { { "TermsAcceptanceFailed", string.Empty } });
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                }
            }
            catch (System.Exception ex)
            {
                var exm = ex.Message;
                // Any failure, including one after the loading page appeared, hides the loading
                // page and shows the raw exception message.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                await Application.Current.MainPage.DisplayAlert(Translate("error"), exm, Translate("Dismiss_Text"));
            }
        }

        public async void OnClosePressed()
        {
            await _navigationService.GoBackAsync();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            TermsOfServices = parameters.GetValue<TermsOfServicesResponse>("TermsOfService");
            // The viewport meta tag is prepended so the web view renders the terms at a scale of
            // 1.0.
            TermsOfServicesHTML.Html = "<meta name=\"viewport\" content=\"initial-scale=1.0\" />" + TermsOfServices.TextHtml;
            // The property's setter raises no change notice, so the binding is refreshed here by
            // hand.
            OnPropertyChanged("TermsOfServicesHTML");
            bool IsTermsOfUseAccepted = parameters.GetValue<bool>("IsTermsOfUseAccepted");
            // Already-accepted terms are opened only for viewing, so a close button replaces the
            // accept and decline choice.
            ShowCloseButton = IsTermsOfUseAccepted;
            OnPropertyChanged("ShowCloseButton");
            // The buttons stay hidden until this message arrives. The handler uses the accepted
            // flag captured at navigation time, so already-accepted terms never show the buttons.
            MessagingCenter.Subscribe(this, "DisplayButtonsOnTermsAndConditionsPAGE", (DisplayButtonsMessage sender) => 
            {
                ShouldDisplayButtons = !IsTermsOfUseAccepted;
                OnPropertyChanged("ShouldDisplayButtons");
            });
        }
    }
    /// <summary>
    /// An empty type that serves only as the sender type keying the subscription above.
    /// </summary>
    public class DisplayButtonsMessage { }
}
