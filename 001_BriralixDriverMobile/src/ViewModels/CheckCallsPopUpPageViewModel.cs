/*
 * Shows a check call's result. The result flag passed in picks the title, the message and the
 * image. Closing goes back with BACK_BUTTON set, which CheckCallPageViewModel takes as the sign to
 * go back once more, to the page below, with the check call made.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A check call's outcome as a pop-up: success with "checkcallmessage", failure with
    /// "checkcallmessage1" (the keys the check-call pages hand over with "CheckcallResult").
    /// </summary>
    public class CheckCallsPopUpPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;

        public CheckCallsPopUpPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "BACK_BUTTON", true } }));
        }

        public ICommand CloseCommand { get; }
        public string CloseText => Translate("close575").ToUpper();
        public string TitleText { get; private set; }
        public string Description_Text1 { get; private set; }
        public string TitleImageSVG { get; private set; }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            bool success = parameters.GetValue<bool>("CheckcallResult");
            TitleText = success ? Translate("success") : Translate("oops");
            // On failure, the message is the server-error text the check-call page sends as
            // checkcallmessage1, not the check call's own text.
            Description_Text1 = success ? parameters.GetValue<string>("checkcallmessage") : parameters.GetValue<string>("checkcallmessage1");
            TitleImageSVG = success ? "resource://Briralix.DriverMobile.Resources.green_tick_mark.svg" : "resource://Briralix.DriverMobile.Resources.warning_image.svg";
            // These three are set here rather than computed, so each change must be announced for
            // the page to show it.
            RaisePropertyChanged(nameof(TitleText));
            RaisePropertyChanged(nameof(Description_Text1));
            RaisePropertyChanged(nameof(TitleImageSVG));
        }
    }
}
