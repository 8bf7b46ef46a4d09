using System.Globalization;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Books a load board load at its price: the load card passes the load (BidBuyAction "Buy"),
    /// the carrier confirms, the booking goes to the server (SubmitBuyLoad) and the confirmation
    /// pop-up shows; a load booked meanwhile gets the load board's failure pop-up.
    /// </summary>
    public class LoadboardBuyNowPageViewModel : LoadCardActionViewModel
    {
        public string DeliveryTime { get; set; }
        public decimal Price { get; set; }
        public string PriceText => "$" + Price.ToString("0.00", CultureInfo.InvariantCulture);

        /// <summary>The server's answer to the last booking (null until one is sent or when refused).</summary>
        public TenderResponse Response { get; private set; }

        public DelegateCommand BuyNowCommand { get; }

        public LoadboardBuyNowPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService)
            : base(navigationService, brokerageService, pageDialogService, "Buy_Now_Text")
        {
            BuyNowCommand = new DelegateCommand(async () => await BuyNow());
        }

        public async Task BuyNow()
        {
            if (!App.IsInternetOn())
            {
                await dialogService.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return;
            }
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // A load booked since the card was shown is not bought.
            Response = null;
            if (await _brokerageService.GetTripDetails(LoadId))
            {
                Response = await _brokerageService.SubmitBuyLoad(new BuyLoadNowRequest
                {
                    workOrderIdentifier = LoadId,
                    orderIdentifier = DisplayNumber,
                    buyPrice = Price,
                    tefPrice = Price,
                    email = AppConfiguration.User?.name,
                    CarrierId = AppConfiguration.CarrierCode,
                    carrierName = AppConfiguration.CarrierName,
                    isEligible = IsEligible,
                    briralixContactEmail = BriralixContactEmail,
                    TransactionFlag = "BIN",
                    wtpEntityId = WtpEntityId
                });
            }
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            // The load board is told which page it is back from (LoadSearchResultsPageViewModel reads PageName).
            await _navigationService.GoBackAsync(new NavigationParameters { { "PageName", "LoadboardBuyNowPage" } });
            if (Response != null && Response.ErrorType == ErrorTypes.None && !Response.IsBusinessException)
            {
                await _navigationService.NavigateAsync("BidBuyConfirmationPage", new NavigationParameters { { "BidBuyAction", "Buy" }, { "DisplayNumber", DisplayNumber }, { "Eligibility", IsEligible } });
            }
            else
            {
                await _navigationService.NavigateAsync("LoadBoardPopUpsPage", new NavigationParameters { { "Buynowfailure", true }, { "DisplayNumber", DisplayNumber } });
            }
        }

        protected override void ReadPageParameters(NavigationParameters parameters)
        {
            DeliveryTime = parameters.GetValue<string>("deliverytime");
            Price = parameters.GetValue<decimal?>("tefPrice") ?? 0;
        }
    }
}
