/*
 * Fills a message pop-up from the parameters it is opened with. OnNavigatingTo picks the texts: a
 * "ForgotPasswordWebPage" key with a true "success" gives the email-sent title and description,
 * and with false gives the error title, its description and the ErrorMessageIsVisble and
 * IsForgotPasswordValidationError flags. A "NetworkError" key shows the string passed under it.
 * Without either key every property keeps its initial value, and one blanket change notice at the
 * end makes the view read them. The close actions all go back one page, and the sign-up-or-guest
 * command closes first and then opens the chosen page as a guest.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A message pop-up: the outcome of a password-reset request ("ForgotPasswordWebPage" with
    /// "success"; a refused address offers sign up or continuing as a guest), or the offline
    /// message ("NetworkError"). Close takes it away.
    /// </summary>
    public class LoginPopUpViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// These are plain auto-properties that raise nothing when set, so the view only sees them
        /// through the RaisePropertyChanged(null) at the end of OnNavigatingTo; anything set after
        /// that call does not reach the view.
        /// </summary>
        public string TitleText { get; set; }
        public FontAttributes FontAttr { get; set; } = FontAttributes.None;
        public string Description_Text1 { get; set; }
        public string Description_Text3 { get; set; }
        public string Description_Text4 { get; set; }
        public string Description_Text5 { get; set; }
        public string Description_Text6 { get; set; }
        public string Description_Text7 { get; set; }
        public Color Description_Text_Color { get; set; } = Color.FromHex("#333333");
        public Color Description_Body_Color { get; set; } = Color.FromHex("#0091EA");
        public Color StackBackgroundColor { get; set; } = Color.White;
        public bool Description78Visibility { get; set; }
        public bool ErrorMessageIsVisble { get; set; }
        public bool EmailIconVisible { get; set; }
        public string EmailIcon { get; set; }
        public bool IsForgotPasswordValidationError { get; set; }
        public bool IsProfileUpdated { get; set; }
        public bool IsPhoneLayoutVisible { get; set; }
        public bool BoxViewVisible { get; set; } = true;
        public Thickness BoxViewThickness { get; set; } = new Thickness(0);
        public Thickness ButtonMargin { get; set; } = new Thickness(20, 10);
        public bool IsButton1Visible { get; set; }
        public bool IsButton2Visible { get; set; } = true;
        public string ButtonText1 { get; set; }
        public string CloseText => Translate("close_Text").ToUpper();
        public string SignUpOrGuest => Translate("SignUpOrGuest_Text");
        public string SignUp => Translate("signUp_Text");
        public string ContinueAsGuest => Translate("continue_as_guest");
        public string TitleImage { get; set; }
        public bool TitleImageVisible { get; set; }
        public string TitleImageSVG { get; set; }
        public bool TitleImageSVGVisible { get; set; }
        public bool DisplayCloseIcon { get; set; }

        public ICommand CloseCommand { get; }
        public ICommand CloseIconClickCommand { get; }
        public ICommand Button1ClickedCommand { get; }
        public ICommand SignUpOrContinueAsGuest { get; }
        public ICommand OpenEmail { get; }
        public ICommand OpenPhone { get; }

        public LoginPopUpViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            // The close icon and the first button reuse the same command instance, so all three
            // leave the pop-up by going back one page.
            CloseIconClickCommand = CloseCommand;
            Button1ClickedCommand = CloseCommand;
            SignUpOrContinueAsGuest = new Command<string>(OnSignUpOrContinueAsGuest);
            // Description_Text4 is read when the command runs, not when it is built, so the
            // address used is whatever the property holds at the tap.
            OpenEmail = new Command(() => Xamarin.Essentials.Launcher.OpenAsync(new Uri("mailto:" + Description_Text4)));
            // As with the email command, Description_Text6 is read at tap time.
            OpenPhone = new Command(() => PlacePhoneCall(Description_Text6));
        }

        /// <summary>
        /// Closes the pop-up and opens sign-up or the guest load board, as a guest.
        /// </summary>
        private async void OnSignUpOrContinueAsGuest(string pageName)
        {
            // Going back first takes the pop-up off the stack, so the next page opens from the
            // page that was underneath it.
            await _navigationService.GoBackAsync();
            // Both choices, sign up included, set the user to a guest user built from the "NONE"
            // placeholders.
            AppConfiguration.User = new BriralixUser("NONE", "NONE", "NONE", true);
            // Only the guest route also sets the static flags on AppConfiguration and
            // LoadSearchResultsPageViewModel before the tabbed page opens.
            if (pageName == "ContinueAsGuestTabbedPage")
            {
                LoadSearchResultsPageViewModel.IsFirst = true;
                AppConfiguration.IsLocationEnabled = true;
            }
            await _navigationService.NavigateAsync(pageName);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // The password-reset key is checked first, so parameters carrying both keys show only
            // the reset outcome.
            if (parameters.ContainsKey("ForgotPasswordWebPage"))
            {
                if (parameters.GetValue<bool>("success"))
                {
                    TitleText = Translate("emailSent_Text");
                    Description_Text1 = Translate("ForgotPassword_EmailSent_Description");
                }
                else
                {
                    TitleText = Translate("error");
                    Description_Text3 = Translate("theemailyou134");
                    ErrorMessageIsVisble = true;
                    IsForgotPasswordValidationError = true;
                }
            }
            else if (parameters.ContainsKey("NetworkError"))
            {
                TitleText = Translate("error");
                Description_Text1 = parameters.GetValue<string>("NetworkError");
            }
            // A null property name tells the bindings that every property may have changed, so the
            // single call refreshes all the auto-properties set above.
            RaisePropertyChanged(null);
        }
    }
}
