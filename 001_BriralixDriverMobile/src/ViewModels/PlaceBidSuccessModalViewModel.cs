/*
 * Fills the bid-placed pop-up from the navigation parameters read in OnNavigatedTo. Those
 * parameters set the order line, choose between the confirm-requirements view and the plain one,
 * and store the rep's number that the call command dials. Close goes back with a "PageName"
 * parameter, and the e-mail command opens a mail link through the device service. The settable
 * properties are plain auto-properties, so the view sees new values only through the single
 * RaisePropertyChanged(null) at the end of navigation.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up over the load board once a bid is placed (LoadBoardPlaceBidPageViewModel): the
    /// order, and for a load whose requirements need confirming, the call to the rep.
    /// </summary>
    public class PlaceBidSuccessModalViewModel : BindableBase, INavigatedAware
    {
        readonly INavigationService _navigationService;
        readonly IDeviceService _deviceService;
        /// <summary>
        /// Set only from the "BRIRALIX_REP_CONTACTNUMBER" parameter; until then it is null and the
        /// call command does nothing.
        /// </summary>
        string repPhoneNumber;

        public string TitleText => Translate("Success_Text");
        public string Description_Text1 { get; set; }
        public bool IsBuyError { get; set; }
        public string ContactUSText => Translate("BidBuyConfirmation_Email_Us_Questions_Text");
        public bool IsValidationRequired { get; set; }
        /// <summary>
        /// Derived with no notification of its own; the view refreshes it through the
        /// all-properties change raised after navigation.
        /// </summary>
        public bool ValidationNotRequired => !IsValidationRequired;
        public string ConfirmLoadReqTexts => Translate("confirmload4369");
        public string LoadRequirementsText => Translate("calltoconfi2904");
        public string CallBRIRALIXText => Translate("Call_Text");
        public string CloseText => Translate("close575");
        public string ButtonMargin => "15,15,15,15";
        public string TitleImage => "bubble_accept";

        public DelegateCommand CloseCommand { get; }
        public DelegateCommand CallBriralixRep { get; }
        public DelegateCommand SendEmailCommand { get; }

        public PlaceBidSuccessModalViewModel(INavigationService navigationService, IDeviceService deviceService) : base(navigationService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            // Hands "PageName" = "LoadBoardPlaceBidPage" back to the page beneath as it closes the
            // pop-up.
            CloseCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "PageName", "LoadBoardPlaceBidPage" } }));
            CallBriralixRep = new DelegateCommand(() =>
            {
                // A missing or empty number makes the button press a no-op rather than opening the
                // dialer blank.
                if (!string.IsNullOrEmpty(repPhoneNumber))
                {
                    PhoneDialer.Open(repPhoneNumber);
                }
            });
            SendEmailCommand = new DelegateCommand(() => _deviceService.OpenUri(new Uri("mailto:support@freight.example")));
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Values change only when "DisplayNumber" is passed; arriving without it keeps
            // whatever was shown before.
            if (parameters.ContainsKey("DisplayNumber"))
            {
                // If the translation reads "Order" and DisplayNumber is "58213", the line becomes
                // "Order: 58213".
                Description_Text1 = $"{Translate("Order_Number_Small_Text")}: {parameters.GetValue<string>("DisplayNumber")}";
                IsValidationRequired = parameters.GetValue<bool>("IsValidationRequired");
                repPhoneNumber = parameters.GetValue<string>("BRIRALIX_REP_CONTACTNUMBER");
                // A null name tells bindings that every property changed, so the derived
                // ValidationNotRequired is re-read too.
                RaisePropertyChanged(null);
            }
        }
    }
}
