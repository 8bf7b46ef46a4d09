using System.Collections.Generic;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.BackgroundServices;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The guidance over a page that explains the GPS banner, with the place the banner shows.
    /// Its button records it as shown and closes it (the back button does not).
    /// </summary>
    public class GuidancePageViewModel : BindableBase
    {
        public GuidancePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Button_1_Command = new Command(async () =>
            {
                await DatabaseInstance.SignUpDatabase.SaveGpsGuidanceVisitedFlag(true);
                await NavigationService.GoBackAsync();
            });
            CheckGPSTracking();
        }

        /// <summary>The texts, then the button's.</summary>
        public IList<string> Guidance { get; } = new List<string>
        {
            Translate("gpsGuidanceTitle_Text"),
            Translate("gpsGuidanceDescription_Text"),
            Translate("gotIt_Text"),
        };

        public ICommand Button_1_Command { get; }

        /// <summary>The place the banner in the guidance shows.</summary>
        public string Extra_Param_1 => LastKnownCityState;
    }
}
