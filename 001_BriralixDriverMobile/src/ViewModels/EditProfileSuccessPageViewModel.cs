/*
 * Backs the pop-up shown after a profile save. Every text is translated again on each read,
 * CloseCommand pops back to the page that opened it, and OpenEmail starts a mail to the configured
 * support address.
 */
using System;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up after the profile is saved; close goes back to the profile page.
    /// </summary>
    public class EditProfileSuccessPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public EditProfileSuccessPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            // Opened through Xamarin.Essentials' Launcher with a mailto URI built from the
            // configured support address.
            OpenEmail = new Command(async () => await Launcher.OpenAsync(new Uri("mailto:" + AppConfiguration.SupportEmail)));
        }

        public ICommand CloseCommand { get; }
        public ICommand OpenEmail { get; }

        public string TitleText => Translate("success");
        public string TitleImage => "edit_profile";
        public string Description_Text1 => Translate("profileUpdatedText1");
        public string Description_Text2 => Translate("profileUpdatedText2");
        public string Description_Text3 => Translate("changeEmailText");
        public string Description_Text4 => AppConfiguration.SupportEmail;
        public Color Description_Text_Color => Color.FromHex("#333333");
        /// <summary>
        /// Fixed at true, so views bound to it always show the updated-profile state.
        /// </summary>
        public bool IsProfileUpdated => true;
        public Thickness ButtonMargin => new Thickness(0, 0, 0, 20);
        /// <summary>
        /// The text is translated first and then upper-cased, so the casing ignores whatever the
        /// translation returns.
        /// </summary>
        public string CloseText => Translate("close575").ToUpper();
    }
}
