/*
 * Shows the result message after a counteroffer has been accepted or rejected, and offers a way
 * back and an email contact link. OnNavigatedTo reads the "AcceptOrReject" and "orderid"
 * navigation parameters, chooses the accepted or rejected message for TextToDisplay, and then
 * raises its change notification. The go-back command returns to the previous page with a marker
 * parameter. The email command hands a mailto URI to the device service.
 */
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.Services.Models;
using System;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile.ViewModels
{
    public class CounterOfferAcceptRejectConfirmationPageViewModel : BindableBase, INavigatedAware
    {
        /// <summary>
        /// Used only by OnSendEmailCommand, to open the mail link.
        /// </summary>
        IDeviceService _deviceService;
        #region ICommands

        public ICommand CounterOfferAcceptRejectConfirmationGoBackCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }
        #endregion

        #region public properties

        INavigationService _navigationService;
        /// <summary>
        /// This is a plain auto-property with no notification of its own, so OnNavigatedTo raises
        /// the change for it by hand.
        /// </summary>
        public string TextToDisplay { get; set; }
        public string QuestionsEmailUsText { get { return Translate("BidBuyConfirmation_Email_Us_Questions_Text"); } }

        public string CounterofferAcceptMessage { get; set; } = "The counteroffer has been accepted. You will receive a rate confirmation to your email address in the next 5 minutes.";
        public string CounterofferRejectMessage { get; set; } = "The counteroffer has been rejected.";
        public string SuccessText { get {
                return Translate("Success_Text");
            } }
        public string GoBackText { get {
                return Translate("Go_Back_Caps_Text");
            } }

        #endregion
        /// <summary>
        /// Holds the raw parameter string exactly as received. Only the message choice in
        /// OnNavigatedTo reads it.
        /// </summary>
        public string IsAcceptOrReject { get; set; }
        public string Orderid { get; set; }
        #region constructor
        public CounterOfferAcceptRejectConfirmationPageViewModel(INavigationService navigationService, IDeviceService deviceService
            )
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            CounterOfferAcceptRejectConfirmationGoBackCommand = new Command(OnCounterOfferAcceptRejectConfirmationGoBackCommand);
            SendEmailCommand = new Command(OnSendEmailCommand);
        }
        #endregion
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// If the "AcceptOrReject" key is missing, TextToDisplay keeps its previous value (null on
        /// a first visit), but the change notification is still raised.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("AcceptOrReject"))
            {
                IsAcceptOrReject = parameters.GetValue<string>("AcceptOrReject");
                // The match is case-insensitive, so "accepted" and "ACCEPTED" both pick the accept
                // message. Any other value, including null or empty, picks the reject message.
                // Orderid is read the same way in both branches.
                if (string.Equals(IsAcceptOrReject,"Accepted",StringComparison.OrdinalIgnoreCase))
                {
                    Orderid = parameters.GetValue<string>("orderid");
                    TextToDisplay = CounterofferAcceptMessage;
                }
                else
                {
                    Orderid = parameters.GetValue<string>("orderid");
                    TextToDisplay = CounterofferRejectMessage;
                }
            }
            // Without this call the bound label would not refresh, because TextToDisplay does not
            // notify when it is set.
            OnPropertyChanged("TextToDisplay");
        }

        public async void OnCounterOfferAcceptRejectConfirmationGoBackCommand()
        {
            // The "BACK_BUTTON" entry travels with the back navigation and reaches the navigation
            // callbacks of the page that is returned to.
            NavigationParameters nav = new NavigationParameters
            {
                { "BACK_BUTTON", "BACK_BUTTON" }
            };
            await _navigationService.GoBackAsync(nav);
        }

        public void OnSendEmailCommand()
        {
            // The device service passes the mailto URI to the platform, which opens its mail
            // handler addressed to the fixed recipient.
            _deviceService.OpenUri(new Uri("mailto:loads@company.example"));
        }
    }
}
