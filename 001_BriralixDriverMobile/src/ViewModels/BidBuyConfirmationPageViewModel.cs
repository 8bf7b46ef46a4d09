/*
 * Shows the success pop-up after a purchase, with the order's display number. The go-back command
 * returns with "PageName" set to "LoadboardBuyNowPage", and the email command opens a mail link
 * through the device service.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up over the load board once a load is bought (LoadboardBuyNowPageViewModel).
    /// </summary>
    public class BidBuyConfirmationPageViewModel : BindableBase, INavigatedAware
    {
        readonly INavigationService _navigationService;
        readonly IDeviceService _deviceService;

        public string SuccessText => Translate("Success_Text");
        public string GoBackText => Translate("Go_Back_Caps_Text");
        public string QuestionsEmailUsText => Translate("BidBuyConfirmation_Email_Us_Questions_Text");
        public string TextToDisplay { get; set; }
        public bool IsEligible { get; set; } = true;

        public DelegateCommand BidBuyConfirmationGoBackCommand { get; }
        public DelegateCommand SendEmailCommand { get; }

        public BidBuyConfirmationPageViewModel(INavigationService navigationService, IDeviceService deviceService) : base(navigationService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            // "PageName" lets the page underneath tell that the return came from this pop-up.
            BidBuyConfirmationGoBackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "PageName", "LoadboardBuyNowPage" } }));
            SendEmailCommand = new DelegateCommand(() => _deviceService.OpenUri(new Uri("mailto:support@freight.example")));
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Without "DisplayNumber", TextToDisplay stays null and IsEligible keeps its default
            // of true.
            if (parameters.ContainsKey("DisplayNumber"))
            {
                TextToDisplay = $"{Translate("Order_Number_Small_Text")}: {parameters.GetValue<string>("DisplayNumber")}";
                // A missing "Eligibility" key counts as eligible.
                IsEligible = !parameters.ContainsKey("Eligibility") || parameters.GetValue<bool>("Eligibility");
                // TextToDisplay and IsEligible raise no change events of their own; a null name
                // tells bindings that every property changed.
                RaisePropertyChanged(null);
            }
        }
    }
}
