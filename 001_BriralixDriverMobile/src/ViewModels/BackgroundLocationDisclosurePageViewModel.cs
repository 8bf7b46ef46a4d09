using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.BackgroundServices;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The notice that the app reads the position in the background; once continued, it is stored
    /// as shown and the home tabs open.
    /// </summary>
    public class BackgroundLocationDisclosurePageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public string BackgroundText => Translate("Background_Text");
        public string LocationAccessText => Translate("Location_Access_Text");
        public string DisclosureText => Translate("Background_Location_Disclosure_Text");
        public string NextText => Translate("Next_Text");
        public ICommand ContinueCommand { get; }

        public BackgroundLocationDisclosurePageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            ContinueCommand = new Command(OnContinue);
        }

        private async void OnContinue()
        {
            await DatabaseInstance.SignUpDatabase.SaveLocationDisclosureShownFlag(true);
            await _navigationService.NavigateAsync("BrokerageTabbedPage");
        }
    }
}
