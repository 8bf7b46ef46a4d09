using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Services
{
    /// <summary>
    /// Signs a driver in with the password grant, keeps the tokens, reads the user's claims,
    /// permissions, profile and carriers into AppConfiguration, then routes as the terms page
    /// does: terms not yet accepted, privacy policy not yet answered, carrier pick, location
    /// notice, home tabs.
    /// </summary>
    public class LoginProvider : ILoginProvider
    {
        public const string Success = "Success";
        public const string Failed = "Failed";

        private readonly IBrokerageService _brokerageService;
        private readonly ICredentialsService _credentialsService;
        private readonly IBriralixOAuth2Client _oauth2Client;

        public LoginProvider(IBrokerageService brokerageService, ICredentialsService credentialsService)
        {
            _brokerageService = brokerageService;
            _credentialsService = credentialsService;
            _oauth2Client = new BriralixOAuth2Client();
        }

        public async Task<LoginResponse> Login(string userName, string password, INavigationService navigationService, int languageSelectedTabIndex = 0, bool reLogin = false)
        {
            var response = new LoginResponse { UserName = userName, Password = password, Status = Failed };
            var token = await _oauth2Client.RequestResourceOwnerPasswordAsync(userName, password, "openid profile",
                new Dictionary<string, string> { { "acr_values", "allow-multi-partner-login" } });
            if (token.IsError)
            {
                response.message = token.Error;
                return response;
            }

            var userInfo = await _oauth2Client.GetAsync(token.AccessToken);
            if (userInfo == null || userInfo.IsError)
            {
                response.message = userInfo?.Error;
                return response;
            }
            string Claim(string type) => userInfo.Claims.FirstOrDefault(c => c.Type == type)?.Value;

            var permissions = await _brokerageService.GetConsolidatedPermissions(token.AccessToken) ?? string.Empty;
            _credentialsService.SaveCredentials(userName, _credentialsService.ShouldRememberUser, token.AccessToken, token.RefreshToken, permissions, AppConfiguration.LanguageSelected);

            // The app sends User.name wherever the server wants the user's address or name.
            AppConfiguration.User = new BriralixUser(Claim("email") ?? userName, Claim("role"), Claim("sub"));
            AppConfiguration.DriverPhoneNumber = Claim("phone_number");
            var profile = await _brokerageService.GetUserProfile(AppConfiguration.User.name, token.AccessToken);
            if (profile?.userPreference != null)
            {
                AppConfiguration.UserPreference = profile.userPreference;
                AppConfiguration.DriverUsername = $"{profile.userPreference.firstName} {profile.userPreference.lastName}".Trim();
            }

            Carriers.CarrierIdList = userInfo.Claims.Where(c => c.Type == "carrier_code").Select(c => c.Value).ToList();
            Carriers.CarrierNameList = new List<string>();
            foreach (var carrierCode in Carriers.CarrierIdList)
            {
                var carrier = await _brokerageService.GetCarrierDetails(carrierCode);
                Carriers.CarrierNameList.Add(carrier?.CarrierName ?? carrierCode);
            }
            if (Carriers.CarrierIdList.Count == 0)
            {
                response.message = "no_carrier";
                _credentialsService.Logout();
                return response;
            }

            response.Status = Success;
            if (!reLogin && navigationService != null)
            {
                await RouteAfterLogin(navigationService, token.AccessToken);
            }
            return response;
        }

        /// <summary>
        /// The terms page when the latest terms are not accepted yet; else what follows them.
        /// </summary>
        private async Task RouteAfterLogin(INavigationService navigationService, string accessToken)
        {
            var terms = await _brokerageService.GetTermsOfServices(accessToken);
            var lastAccepted = await _brokerageService.GetLastAcceptedTerms(accessToken);
            if (terms != null && (lastAccepted == null || lastAccepted.Version < terms.Version))
            {
                await navigationService.NavigateAsync("TermsAndConditionsPage", new NavigationParameters
                {
                    { "TermsOfService", terms },
                    { "IsTermsOfUseAccepted", false },
                });
                return;
            }
            await RouteAfterTerms(navigationService, _brokerageService);
        }

        /// <summary>
        /// After accepted terms: the privacy policy when never answered, else the carrier pick for
        /// more than one carrier, else the location notice (Android, until shown) or the home tabs.
        /// </summary>
        public static async Task RouteAfterTerms(INavigationService navigationService, IBrokerageService brokerageService)
        {
            var policyResponse = await brokerageService.GetLastUserPolicyResponse();
            if (policyResponse == null || string.IsNullOrEmpty(policyResponse.ResponseDate) || policyResponse.Version < 1)
            {
                AppConfiguration.IsPolicyAccepted = false;
                await navigationService.NavigateAsync("PrivacyPolicyPage", new NavigationParameters
                {
                    { "PrivacyPolicy", await brokerageService.GetLatestPrivacyPolicy() },
                    { "pp_response_date", "" },
                    { "PrivacyPolicy_Call_By", "LoginView" },
                });
                return;
            }
            AppConfiguration.IsPolicyAccepted = policyResponse.Accepted;
            await RouteToCarrierOrHome(navigationService);
        }

        /// <summary>
        /// The carrier pick for more than one carrier; else the only carrier is the current one.
        /// </summary>
        public static async Task RouteToCarrierOrHome(INavigationService navigationService)
        {
            if (Carriers.CarrierIdList.Count > 1)
            {
                await navigationService.NavigateAsync("CarrierSelectionPage");
                return;
            }
            AppConfiguration.CarrierName = Carriers.CarrierNameList[0];
            AppConfiguration.CarrierCode = Carriers.CarrierIdList[0];
            await RouteToHome(navigationService);
        }

        /// <summary>
        /// Once the carrier is known: in Europe the truck's plate first (its page goes on below).
        /// </summary>
        public static async Task RouteToHome(INavigationService navigationService)
        {
            if (AppConfiguration.IsEurope)
            {
                await navigationService.NavigateAsync("LoadSearchByPlateNumberPage");
                return;
            }
            await RouteAfterPlate(navigationService);
        }

        /// <summary>
        /// The tutorial's welcome on the user's first sign-in on this device (it then goes on as
        /// below); else the location notice on Android until it has been shown, else the home tabs.
        /// </summary>
        public static async Task RouteAfterPlate(INavigationService navigationService)
        {
            if ((await DatabaseInstance.SignUpDatabase.GetUserPreferences())?.IsLoggedInAlready != true)
            {
                await navigationService.NavigateAsync("TutorialsWelcomePage");
                return;
            }
            if (Device.RuntimePlatform == Device.Android && !await DatabaseInstance.SignUpDatabase.GetLocationDisclosureStatus())
            {
                await navigationService.NavigateAsync("BackgroundLocationDisclosurePage");
                return;
            }
            await navigationService.NavigateAsync("BrokerageTabbedPage");
        }
    }
}
