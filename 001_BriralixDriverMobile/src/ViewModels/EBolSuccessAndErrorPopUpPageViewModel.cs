/*
 * Shows the outcome of an eSignature request in a pop-up. OnNavigatingTo reads whether the request
 * was sent, the mail address and the display number, then sets every text, image and visibility
 * from that one flag and raises a single change for all of them. CloseCommand returns the same
 * flag to the previous page under the key it arrived with. OpenEmail starts a mail to the support
 * address.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The result of an eSignature request: sent (to which address, for which load) or not sent
    /// (with the support e-mail). Closing hands the outcome back to the request page.
    /// </summary>
    public class EBolSuccessAndErrorPopUpPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Kept from OnNavigatingTo so that CloseCommand can hand it back; it is false until then.
        /// </summary>
        private bool requestSent;

        public string Description_Text1 { get; set; }
        public string Description_Text5 { get; set; }
        public string TitleImageSVG { get; set; }
        public string MailId { get; set; }
        public string DisplayText { get; set; }
        public string EmailID { get; } = "support@carrier.example";
        public bool UserEmailLayoutVisible { get; set; }
        public bool Description4Visibility { get; set; }
        public bool EmailLayoutVisible { get; set; }
        public int ImageHeightRequest { get; set; } = 150;
        public Color StackBackgroundColor { get; set; } = Color.White;

        public ICommand CloseCommand { get; }
        public ICommand OpenEmail { get; }

        public EBolSuccessAndErrorPopUpPageViewModel(INavigationService navigationService, IDeviceService deviceService) : base(navigationService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            // The flag goes back under the key it came in on, so the page underneath can tell a
            // sent request from a failed one.
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "EbolRequestSent", requestSent } }));
            OpenEmail = new Command(() => _deviceService.OpenUri(new Uri("mailto:" + EmailID)));
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }

        public void OnNavigatedTo(NavigationParameters parameters) { }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            requestSent = parameters.GetValue<bool>("EbolRequestSent");
            MailId = parameters.GetValue<string>("MailId");
            DisplayText = parameters.GetValue<string>("DisplayNumber");
            // With requestSent true, the address layouts show and the support layout hides; with
            // false it is the reverse. Prism's GetValue gives false for a missing key, so a pop-up
            // opened without the key shows the failure case.
            UserEmailLayoutVisible = requestSent;
            Description4Visibility = requestSent;
            EmailLayoutVisible = !requestSent;
            Description_Text1 = requestSent ? "Your eSignature request has been sent." : "Your eSignature request could not be sent at this time.";
            Description_Text5 = requestSent ? null : "Please contact support";
            TitleImageSVG = requestSent ? "resource://Briralix.DriverMobile.Resources.PODSuccess.svg" : "resource://Briralix.DriverMobile.Resources.PODFail.svg";
            // The properties above are plain auto-properties that raise nothing. An empty name
            // tells bindings that every property changed, so this one call refreshes them all.
            RaisePropertyChanged(string.Empty);
        }
    }
}
