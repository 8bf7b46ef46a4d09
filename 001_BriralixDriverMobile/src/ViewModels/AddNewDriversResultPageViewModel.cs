using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The result pop-up after a check call such as starting a move ("CheckcallsPopup": the
    /// "checkcallmessage" on success, "checkcallmessage1" on failure) or when the device's
    /// location is off ("Location Service"). Close goes back to the page the check call started
    /// from.
    /// </summary>
    public class AddNewDriversResultPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private bool checkCallSucceeded;

        public AddNewDriversResultPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(OnClose);
            CloseIconClickCommand = CloseCommand;
        }

        public ICommand CloseCommand { get; }
        public ICommand CloseIconClickCommand { get; }

        public string TitleText { get; private set; }
        public string Description_Text1 { get; private set; }
        public Color Description_Text_Color { get; } = Color.FromHex("#333333");
        public FontAttributes FontAttr { get; } = FontAttributes.None;
        public string CloseText => Translate("close575").ToUpper();
        public string TitleImageSVG { get; private set; }
        public bool TitleImageSVGVisible => !string.IsNullOrEmpty(TitleImageSVG);
        public bool IsButton2Visible => true;

        // The other modes of this pop-up (sign-up, profile, forgotten password) are not shown here.
        public bool TitleImageVisible => false;
        public bool ErrorMessageIsVisble => false;
        public bool ErrorMessageIsVisbleA => false;
        public bool EmailIconVisible => false;
        public bool IsForgotPasswordValidationError => false;
        public bool IsProfileUpdated => false;
        public bool IsPhoneLayoutVisible => false;
        public bool BoxViewVisible => false;
        public bool IsButton1Visible => false;

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("CheckcallsPopup"))
            {
                bool success = checkCallSucceeded = parameters.GetValue<bool>("CheckcallResult");
                TitleText = success ? Translate("success") : Translate("oops");
                Description_Text1 = success ? parameters.GetValue<string>("checkcallmessage") : parameters.GetValue<string>("checkcallmessage1");
                TitleImageSVG = success ? "resource://Briralix.DriverMobile.Resources.green_tick_mark.svg" : "resource://Briralix.DriverMobile.Resources.warning_image.svg";
            }
            else if (parameters.ContainsKey("Location Service"))
            {
                TitleText = Translate("oops");
                Description_Text1 = Translate("Location_Access_Text");
            }
            RaisePropertyChanged(nameof(TitleText));
            RaisePropertyChanged(nameof(Description_Text1));
            RaisePropertyChanged(nameof(TitleImageSVG));
            RaisePropertyChanged(nameof(TitleImageSVGVisible));
        }

        /// <summary>
        /// Closes the pop-up; the check-call page under it reads BACK_BUTTON and goes back in turn.
        /// </summary>
        private async void OnClose()
        {
            await _navigationService.GoBackAsync(new NavigationParameters { { "BACK_BUTTON", true }, { "IsStartMovePerformed", checkCallSucceeded } });
        }
    }
}
