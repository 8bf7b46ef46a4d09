/*
 * Hosts a web page whose address arrives in the "URL" navigation parameter. On Android, addresses
 * containing ".pdf" are routed through Google's embedded document viewer. Going back sends a
 * "BACK_BUTTON" parameter, which the fuel station detail page checks so it can skip reloading its
 * data.
 */
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    public class FuelCardProgramViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        public ICommand GoBackCommand { get; set; }
        public String FuelCardUrl { get; set; }
        public FuelCardProgramViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            GoBackCommand = new Command(OnGoBackCommand);
        }

        public async void OnGoBackCommand()
        {
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("BACK_BUTTON", "BACK_BUTTON");
            // The "BACK_BUTTON" flag lets the previous page tell a return apart from a fresh
            // navigation; the fuel station detail page returns early when it sees it.
            await _navigationService.GoBackAsync(navigationParameters);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Without "URL", FuelCardUrl keeps its previous value and no change is raised.
            if (parameters.ContainsKey("URL"))
            {
                FuelCardUrl = parameters.GetValue<string>("URL");
                // This is a case-sensitive substring test anywhere in the address, so ".PDF" does
                // not match, and it applies on Android only.
                if (FuelCardUrl.Contains(".pdf") && Device.RuntimePlatform == Device.Android)
                {
                    // A matching address is appended whole as the viewer's url query value.
                    FuelCardUrl = "https://docs.google.com/gview?embedded=true&url=" + FuelCardUrl;
                }
                OnPropertyChanged("FuelCardUrl");
            }              
        }
    }
}
