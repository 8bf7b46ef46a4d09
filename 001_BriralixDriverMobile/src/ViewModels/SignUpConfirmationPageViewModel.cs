/*
 * Backs the page shown after sign-up. On construction it records locally that the guest user has
 * signed up. Its commands either go back or open a mail message to the support address. Going back
 * pops this page and then sends the "SIGNUP_GOBACK" message, whose subscriber in
 * SignUpPageViewModel runs its own go-back.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.BackgroundServices;

namespace Briralix.DriverMobile.ViewModels
{
    public class SignUpConfirmationPageViewModel : BindableBase
    {
        private INavigationService _navigationService;
        private readonly Prism.Services.IDeviceService _deviceService;
        public ICommand SignUpConfirmationGoBackCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }

        public string ThankYouText => Translate("Thank_You_Text");
        public string SignUpConfirmationText1 => Translate("Sign_Up_Confirmation_1");
        public string SignUpConfirmationText2 => Translate("Sign_Up_Confirmation_2");
        public string SignUpConfirmationText3 => Translate("Sign_Up_Confirmation_3");
        public string SignUpConfirmationText4 => Translate("BidBuyConfirmation_Email_Us_Questions_Text");
        public string GoBackText => Translate("Go_Back_Caps_Text");
        public string CloseText => Translate("close575").ToUpper();

        public string BriralixFeedbackEmailUrl = "support@carrier-help.example";

        public SignUpConfirmationPageViewModel(INavigationService navigationService, Prism.Services.IDeviceService deviceService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            SignUpConfirmationGoBackCommand = new Command(OnSignUpConfirmationGoBackCommand);
            SendEmailCommand = new Command(OnSendEmailCommand);

            UpdateLocalSignUpDatabase();
        }

        public async void UpdateLocalSignUpDatabase()
        {
            // Called from the constructor without being awaited, so this save runs independently
            // of page construction.
            await DatabaseInstance.SignUpDatabase.SaveItemAsync(new SignUpConfirmationRecord()
            { DriverName = "GuestUser", HasSignedUpAlready = true }); ;
        }

        public async void OnSignUpConfirmationGoBackCommand()
        {
            LoadSearchResultsPageViewModel.IsFirst = true;
            await _navigationService.GoBackAsync();

            // Sent after the go-back finishes. SignUpPageViewModel handles it by going back again
            // with its ComingFrom and BACK_BUTTON parameters.
            MessagingCenter.Send(new SignUpPageViewModel.SignUpMessage(), "SIGNUP_GOBACK");
        }

        public void OnSendEmailCommand()
        {
            // Prefixes the address with the mailto scheme and hands the result to the device
            // service to open.
            _deviceService.OpenUri(new Uri("mailto:" + BriralixFeedbackEmailUrl));
        }
    }
}
