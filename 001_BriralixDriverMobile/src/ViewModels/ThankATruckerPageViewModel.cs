/*
 * A view model for a screen that offers a COVID-19 resources link and a close button. The
 * constructor picks the target address: a fixed default, or for Europe a per-language document
 * chosen from the current UI culture name. Tapping the link logs an analytics event and opens the
 * address in the system browser. Closing navigates to the main tabbed page.
 */
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Prism.Navigation;
using Briralix.DriverMobile.Services.Contracts;
using static Briralix.DriverMobile.Services.BackgroundServices.DatabaseInstance;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    public class ThankATruckerPageViewModel : BindableBase
    {
        private INavigationService _navigationService = null;
        private IBrokerageService _brokerageService = null;
        public ICommand CloseButton { get; set; }
        public ICommand OpenCovidLink { get; set; }
        public string CovidResourceTitle { get; set; } = "COVID-19 Guidelines";
        public string CovidButtonTitle { get; set; } = "VIEW GUIDELINES";
        public string CovidResourceDescription1 { get; set; } = "We've found the best resources available and put them in one place for you.";
        public string CovidPageUrl {get; set; } = "https://carrier-resources.example/carrier-updates/";
        public ThankATruckerPageViewModel(INavigationService navigationService,
            IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            OpenCovidLink = new Command(OnOpenCovidLinkTapped);
            CloseButton = new Command(OnCloseButton);
            // Only European users get the default replaced. Everyone else keeps the address set on
            // the property.
            if (IsEurope)
            {
                // The match is on the exact culture name: "es", "fr" and "pl" are language-only,
                // while "ro-RO" includes the region. So "es-ES" or "ro" fall through to the
                // English document.
                switch (TranslateExtension.CultureInfo.Name)
                {
                    case "es":
                        CovidPageUrl = "https://files.example/covid/CovidInfo_ES.PDF";
                        break;
                    case "fr":
                        CovidPageUrl = "https://files.example/covid/CovidInfo_FR.PDF";
                        break;
                    case "pl":
                        CovidPageUrl = "https://files.example/covid/CovidInfo_PL.PDF";
                        break;
                    case "ro-RO":
                        CovidPageUrl = "https://files.example/covid/CovidInfo_RO.PDF";
                        break;
                    default:
                        CovidPageUrl = "https://files.example/covid/CovidInfo_EN.PDF";
                        break;
                }
            }
        }
        /// <summary>
        /// Close goes forward to the tabbed page rather than back.
        /// </summary>
        private async void OnCloseButton()
        {
            await _navigationService.NavigateAsync("BrokerageTabbedPage");
        }
        private async void OnOpenCovidLinkTapped()
        {
            try
            {
                var existingRecords = await SignUpDatabase.GetUserPreferences("");
                // The analytics event is recorded before the browser opens, so it is logged even
                // if opening fails.
                AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Covid-19 Resources", "Covid-19", "Click", string.Empty);

                // A malformed address makes the Uri constructor throw, and the catch below handles
                // it.
                var uri = new Uri(CovidPageUrl);
                await Browser.OpenAsync(uri, new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    TitleMode = BrowserTitleMode.Show,
                    PreferredToolbarColor = Color.AliceBlue,
                    PreferredControlColor = Color.Black
                });
            }
            catch(Exception ex)
            {
                // Failures are only written to the console. The user sees no message.
                System.Console.WriteLine(ex.StackTrace);
            }
        }
    }
}
