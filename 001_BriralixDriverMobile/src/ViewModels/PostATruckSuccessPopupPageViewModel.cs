/*
 * Backs a popup shown after a truck post or a round-trip booking attempt: by default it shows a
 * success message, and OnNavigatingTo rewrites its texts, images and sizes from the navigation
 * parameters it receives. Three failure flags (Outbound, OutboundNotBooked, OutboundWithNull)
 * switch the popup to round-trip error content, set IsRoundTrip and build a failure reason. When a
 * reason exists and a round-trip search id is configured, the loads' details are sent as an
 * analytics event through the brokerage service. Because the properties are plain auto-properties,
 * OnNavigatingTo raises change notifications for all of them at its end. CloseCommand then returns
 * to the previous page with a parameter naming the flow that closed, and CallCommand dials the
 * contact shown in BodyText.
 */
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using System;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.PresentationModels;

namespace Briralix.DriverMobile.ViewModels
{
    public class PostATruckSuccessPopupPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Kept for CloseCommand's GoBackAsync; the same service is also handed to the base class.
        /// </summary>
        INavigationService _navigationService;
        /// <summary>
        /// Used only to pass to the analytics helper when a round-trip failure is reported.
        /// </summary>
        private IBrokerageService _brokerageService;
        /// <summary>
        /// These defaults describe the plain success popup; OnNavigatingTo replaces them per case
        /// before announcing the changes.
        /// </summary>
        public string TitleText { get; set; } = BindableBase.Translate("yourtryourtr2617");
        /// <summary>
        /// Set true by any of the three round-trip failure cases, and it decides which key
        /// CloseCommand sends back.
        /// </summary>
        public bool IsRoundTrip { get; set; }
        public Thickness TitleTextMargin { get; set; } = new Thickness(0, 20, 0, 0);
        public string Description_Text { get; set; } = "We will notify you when loads";
        public string Description_Text1 { get; set; } = "match your criterion";
        public int HeightRequest { get; set; } = 200;
        public string TitleImage { get; set; } = "resource://Briralix.DriverMobile.Resources.truck_success.svg";
        public string CloseText { get; set; } = BindableBase.Translate("close575").ToUpper();
        /// <summary>
        /// Held as a string; it is raised to "2" for an update and to "5" for the failure cases,
        /// whose titles span several lines.
        /// </summary>
        public string MaxLines { get; set; } = "1";
        public string BodyImage { get; set; } = "resource://Briralix.DriverMobile.Resources.ic_call.svg";
        /// <summary>
        /// Stays null until a failure case sets a phone number or an email address, which
        /// CallCommand then reads.
        /// </summary>
        public string BodyText { get; set; } = null;

        /// <summary>
        /// Prism injects both services; the navigation service goes to the base class and is also
        /// kept here for going back.
        /// </summary>
        public PostATruckSuccessPopupPageViewModel(INavigationService navigationService,
                                       IBrokerageService brokerageService) : base(navigationService)
        {
            this._navigationService = navigationService;
            _brokerageService = brokerageService;
        }

        /// <summary>
        /// Each read of this property builds a new command. The previous page receives one key,
        /// RoundTripSuccess after any round-trip failure popup or PostATruckPage otherwise, so it
        /// can tell which flow closed the popup.
        /// </summary>
        public DelegateCommand CloseCommand => new DelegateCommand(async () =>
        {
            NavigationParameters parameter = new NavigationParameters();
            if (IsRoundTrip)
            {
                parameter.Add("RoundTripSuccess", "RoundTripSuccess");
            }
            else
            {
                parameter.Add("PostATruckPage", "PostATruckPage");
            }
                await _navigationService.GoBackAsync(parameter);
        });

        public DelegateCommand CallCommand => new DelegateCommand(() =>
        {
            // A value containing '@' is the email contact set by the OutboundWithNull case, so no
            // call is placed for it; a phone number goes on to PlacePhoneCall.
            if (BodyText.Contains("@"))
            {
                return;
            }
            PlacePhoneCall(BodyText);
        });

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // reason stays empty unless a failure case runs, and an empty reason skips the
            // analytics event below.
            string reason = string.Empty;
            // Both loads start as empty models, so the event fields below still have an object to
            // read when the parameters lack FirstLoad or SecondLoad.
            var _OriginalLoad = new LoadSearchResultPresentationModel();
            var _RoundTripLoad = new LoadSearchResultPresentationModel();
            // Update only restyles the title for an edited post; if a failure flag is also
            // present, that case's title text and line count replace these.
            if (parameters.ContainsKey("Update"))
            {
                TitleText = BindableBase.Translate("postedtruck8618");
                CloseText = BindableBase.Translate("close575");
                MaxLines = "2";
                TitleTextMargin = new Thickness(60, 20, 60, 0);
            }

            // The three failure flags are checked independently rather than as else-if, so if more
            // than one is present, the last matching block wins for every field and for reason.
            // This case covers an outbound load that booked while the inbound one failed.
            if (parameters.ContainsKey("Outbound"))
            {
                if (parameters.ContainsKey("FirstLoad"))
                {
                    _OriginalLoad = parameters.GetValue<LoadSearchResultPresentationModel>("FirstLoad");
                }
                if (parameters.ContainsKey("SecondLoad"))
                {
                    _RoundTripLoad = parameters.GetValue<LoadSearchResultPresentationModel>("SecondLoad");
                }
                HeightRequest = 350;
                TitleImage = "resource://Briralix.DriverMobile.Resources.icon_booked_error.svg";
                MaxLines = "5";
                TitleText = "Outbound Load " + parameters.GetValue<string>("FirstLoadNumber") + "\n is successfully booked,\n however we were unable to\n process Inbound Load " + parameters.GetValue<string>("SecondLoadNumber") + "\n to book your Round-Trip.";
                Description_Text = "Give us a call to unassign the";
                Description_Text1 = "Outbound Load " + parameters.GetValue<string>("FirstLoadNumber") + ".";
                IsRoundTrip = true;
                BodyImage = "resource://Briralix.DriverMobile.Resources.ic_call.svg";
                // Which phone number is shown depends on whether the configured carrier code
                // equals TEFCarrierName.
                BodyText = AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName) ? "5550100101" : "555-010-0102";
                reason = "Only Outbound Load " + parameters.GetValue<string>("FirstLoadNumber") + " got booked , Failure in booking Inbound Load " + parameters.GetValue<string>("SecondLoadNumber");
            }
            // This case covers an outbound load that could not be booked at all; its popup is 280
            // high, shorter than the 350 of the Outbound case.
            if (parameters.ContainsKey("OutboundNotBooked"))
            {
                if (parameters.ContainsKey("FirstLoad"))
                {
                    _OriginalLoad = parameters.GetValue<LoadSearchResultPresentationModel>("FirstLoad");
                }
                if (parameters.ContainsKey("SecondLoad"))
                {
                    _RoundTripLoad = parameters.GetValue<LoadSearchResultPresentationModel>("SecondLoad");
                }
                HeightRequest = 280;
                TitleImage = "resource://Briralix.DriverMobile.Resources.icon_booked_error.svg";
                MaxLines = "5";
                TitleText = "We were unable to process\n Outbound Load " + parameters.GetValue<string>("FirstLoadNumber") + " to\n book your Round-Trip.";
                Description_Text = "Give us a call to manually book";
                Description_Text1 = "Outbound Load " + parameters.GetValue<string>("FirstLoadNumber") + ".";
                IsRoundTrip = true;
                BodyImage = "resource://Briralix.DriverMobile.Resources.ic_call.svg";
                BodyText = AppConfiguration.CarrierCode.Equals(AppConfiguration.TEFCarrierName) ? "5550100101" : "555-010-0102";
                reason = "Failure in booking Outbound Load " + parameters.GetValue<string>("FirstLoadNumber");
            }
            // This case covers a missing load, so the contact is an email address and icon instead
            // of a phone number, and CallCommand will not dial it.
            if (parameters.ContainsKey("OutboundWithNull"))
            {
                if (parameters.ContainsKey("FirstLoad"))
                {
                    _OriginalLoad = parameters.GetValue<LoadSearchResultPresentationModel>("FirstLoad");
                }
                if (parameters.ContainsKey("SecondLoad"))
                {
                    _RoundTripLoad = parameters.GetValue<LoadSearchResultPresentationModel>("SecondLoad");
                }
                HeightRequest = 280;
                TitleImage = "resource://Briralix.DriverMobile.Resources.icon_booked_error.svg";
                MaxLines = "5";
                TitleText = "We were unable to process your\n Round-Trip at this time.";
                Description_Text = "Please try again ";
                Description_Text1 = "or contact us so we can help.";
                IsRoundTrip = true;
                BodyImage = "resource://Briralix.DriverMobile.Resources.email_icon_blue.svg";
                BodyText = "driverfeedback@support.example";
                reason = "One of the loads is null";
            }

            // The event is sent only when a failure case set reason and a round-trip search id is
            // configured; for example, the Update flag alone sends nothing.
            if (!string.IsNullOrEmpty(AppConfiguration.RoundTripKeyStoneSearchId) && !string.IsNullOrEmpty(reason))
            {
                // Any exception while building or sending the event is written to the console and
                // swallowed, so the property notifications below still run.
                try
                {
                    EventIdentifiers eventIdentifier = new EventIdentifiers
                    {
                        IsRoundTrip = true,
                        orderNumber = _OriginalLoad?.displayNumber,
                        RoundTripId = AppConfiguration.RoundTripKeyStoneSearchId,
                        RoundTripFailureMessage = reason,
                        OutboundOrigin = _OriginalLoad?.PickupLocationText,
                        OutboundDestination = _OriginalLoad?.DeliveryLocationText,
                        OutboundDistance = _OriginalLoad?.distance + _OriginalLoad?.MILES,
                        OutboundPickupDatetime = _OriginalLoad?.Pickup,
                        OutboundDeliveryDatetime = _OriginalLoad?.DropOff,
                        DeadheadBtwOutboundInbound = _RoundTripLoad?.deadheadMiles + _RoundTripLoad?.MILES,
                        InboundOrigin = _RoundTripLoad?.PickupLocationText,
                        InboundDestination = _RoundTripLoad?.DeliveryLocationText,
                        InboundDistance = _RoundTripLoad?.distance + _OriginalLoad?.MILES,
                        InboundPickupDatetime = _RoundTripLoad?.Pickup,
                        InboundDeliveryDatetime = _RoundTripLoad?.DropOff,
                        RoundTripEquipment = _OriginalLoad?.Equipment
                    };
                    // This holds unless GetValue returned null for FirstLoad, since the variable
                    // starts as a new model.
                    if (_OriginalLoad != null)
                    {
                        eventIdentifier.IsRecommended = _OriginalLoad.IsRecommendedType;
                        eventIdentifier.RecommendationType = _OriginalLoad.RecommendationType;
                    }

                    AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "Round-Trip Summary Page", "RT Failure Popup", "", "", eventIdentifier);
                }
                catch (Exception rf)
                {
                    Console.WriteLine(rf.Message);
                }
            }
            // The properties raise no change notification of their own, so each value is announced
            // here, after all cases have run, letting the bindings refresh once with the final
            // values.
            OnPropertyChanged("HeightRequest");
            OnPropertyChanged("TitleImage");
            OnPropertyChanged("TitleText");
            OnPropertyChanged("Description_Text");
            OnPropertyChanged("Description_Text1");
            OnPropertyChanged("CloseText");
            OnPropertyChanged("MaxLines");
            OnPropertyChanged("TitleTextMargin");
            OnPropertyChanged("IsRoundTrip");
            OnPropertyChanged("BodyImage");
            OnPropertyChanged("BodyText");
        }
    }
}
