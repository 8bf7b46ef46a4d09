/*
 * Shows the load board's message pop-up, filled from whichever key the caller passed.
 * OnNavigatedTo tests the keys in a fixed order, sets the description texts, and refreshes every
 * binding once at the end. The close, icon, first-button and reloads commands all share one
 * command, which goes back with the shared _answer parameters; a round-trip success adds its flag
 * to those parameters first. The fuel card command leaves the pop-up without an answer and opens
 * the fuel card programme.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The load board's message pop-up. What it says comes from the key its caller passes:
    /// "Buynowfailure" (the load was booked by someone else: bid, buy now, counter offer),
    /// "NoReloads" (My Loads: no reloads for the load), "" with "Outbound", "Inbound" or
    /// "OutboundInbound" (the round-trip loads no longer on the board) and "RoundTripSuccess".
    /// </summary>
    public class LoadBoardPopUpsPageViewModel : BindableBase, INavigatedAware
    {
        readonly INavigationService _navigationService;
        readonly IDeviceService _deviceService;
        /// <summary>
        /// Every close sends "PageName" so the caller knows which page it is back from;
        /// OnNavigatedTo may add "RoundTripSuccess" to this same instance.
        /// </summary>
        readonly NavigationParameters _answer = new NavigationParameters { { "PageName", "LoadBoardPopUpsPage" } };

        public bool NewModalPopUp { get; set; } = true;
        public bool ErrorMessageIsVisble { get; set; } = true;
        public bool ShowDescriptionText3 { get; set; } = true;
        public bool DisplayCloseIcon { get; set; } = true;
        public bool IsButton1Visible { get; set; }
        public bool IsButton2Visible { get; set; } = true;
        public bool TitleImageVisible { get; set; } = true;
        public bool TitleImageSVGVisible { get; set; }
        public bool EmailIconVisible { get; set; }
        public bool IsReloadsSectionVisible { get; set; }
        public bool IsFuelCardSectionVisible { get; set; }
        public bool IsCarrierDispatchWarningRequired { get; set; }
        public string TitleImage { get; set; } = "bubble_reject";
        public string TitleImageSVG { get; set; }
        public string EmailIcon { get; set; }
        public string Description_Text1 { get; set; }
        public string Description_Text3 { get; set; }
        public string Description_Text3_Span1 { get; set; }
        public string Description_Text3_Span2 { get; set; }
        public string Description_Text3_Span3 { get; set; }
        public string Description_Text4 { get; set; }
        public string Description_Text5 { get; set; }
        public string Description_Text_Color { get; set; } = "#333333";
        public string Description_Body_Color { get; set; } = "#333333";
        public FontAttributes FontAttr { get; set; } = FontAttributes.Bold;
        public FontAttributes FontAttrOther { get; set; } = FontAttributes.None;
        public double Desc_Spacing { get; set; } = 10;
        public string ButtonMargin { get; set; } = "15,0,15,0";
        public string ButtonText_Span1 { get; set; }
        public string ButtonText_Span2 { get; set; }
        public string ReloadsCountText { get; set; }
        public string FuelCardText => Translate("briraLixFuelCard3615");
        public string CloseText => Translate("close575");

        public DelegateCommand CloseCommand { get; }
        public DelegateCommand CloseIconClickCommand { get; }
        public DelegateCommand Button1ClickedCommand { get; }
        public DelegateCommand GoToReloads { get; }
        public DelegateCommand FuelCardProgramCommand { get; }
        public DelegateCommand OpenEmail { get; }

        public LoadBoardPopUpsPageViewModel(INavigationService navigationService, IDeviceService deviceService) : base(navigationService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            // One command object sits behind four bindings, so any close control gives the same
            // answer.
            CloseCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync(_answer));
            CloseIconClickCommand = CloseCommand;
            Button1ClickedCommand = CloseCommand;
            GoToReloads = CloseCommand;
            FuelCardProgramCommand = new DelegateCommand(async () =>
            {
                // Goes back with no parameters before opening the fuel card page, so the caller
                // receives no "PageName".
                await _navigationService.GoBackAsync();
                await _navigationService.NavigateAsync("FuelCardProgram");
            });
            OpenEmail = new DelegateCommand(() => _deviceService.OpenUri(new Uri("mailto:" + Description_Text4)));
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // The display number is read as object and turned into text, so a number passed as int
            // or long shows the same as a string; if it is absent the result is null.
            var order = parameters.ContainsKey("DisplayNumber") ? parameters.GetValue<object>("DisplayNumber")?.ToString() : null;
            // The first matching key wins, so "Buynowfailure" takes precedence over every other
            // key passed with it.
            if (parameters.ContainsKey("Buynowfailure"))
            {
                Description_Text1 = "Unfortunately this load is already booked. Please refresh.";
                // With no order number, the second line stays null rather than showing an empty
                // label.
                Description_Text3 = order == null ? null : $"{Translate("Order_Number_Small_Text")}: {order}";
            }
            else if (parameters.ContainsKey("NoReloads"))
            {
                Description_Text1 = Translate("reloads4672");
                // Here the label is built even without an order, which gives the label followed by
                // ": " and nothing else.
                Description_Text3 = $"{Translate("Order_Number_Small_Text")}: {order}";
            }
            else if (parameters.ContainsKey("RoundTripSuccess"))
            {
                TitleImage = "bubble_accept";
                // The round-trip summary, told of its success, goes back to the board.
                _answer.Add("RoundTripSuccess", true);
                // The success title, with both order numbers joined as "outbound / inbound", for
                // example "123 / 456".
                Description_Text1 = Translate("Success_Text");
                Description_Text3 = $"{parameters.GetValue<string>("outBoundOrder")} / {parameters.GetValue<string>("inBoundOrder")}";
            }
            else if (parameters.ContainsKey(""))
            {
                // Which of the round trip's loads are no longer on the board.
                Description_Text1 = "Unfortunately this load is already booked. Please refresh.";
                // The value stored under the empty key is shown as it is, as the list of
                // round-trip loads that are gone.
                Description_Text3 = parameters.GetValue<string>("");
            }
            // A null property name refreshes every binding, because the properties above are plain
            // auto-properties that raise no notice of their own.
            RaisePropertyChanged(null);
        }
    }
}
