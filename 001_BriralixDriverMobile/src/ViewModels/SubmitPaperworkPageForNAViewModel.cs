/*
 * View model for the paperwork submission page. OnNavigatingTo reads isMTLoad first, which decides
 * whether the external-app option is visible. OnNavigatedTo stores the order id and builds the
 * email subject. The commands either go back, go back asking for a proof-of-delivery retake, or
 * try an external app and fall back to SubmitPaperworkAlertPage. OnAppearing can return to the
 * previous page on iOS once the order is waiting for paperwork.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto.Loads;
using Xamarin.Forms;
using Briralix.DriverMobile.Services;

namespace Briralix.DriverMobile.ViewModels
{
       public class SubmitPaperworkPageForNAViewModel : BindableBase, INavigationAware
    {
        #region Constant
        const string SUBMIT_PAPERWORK = "SubmitPaperworkForNA";
        #endregion
        #region Private Members
        INavigationService _navigationService;
        IEmailClientService _emailClientService;
        IBrokerageService _brokerageService;
        #endregion
        #region Properties
        public bool emailClientCalled = false;
        public string EmailSubject { get; set; }
        public string DisplayNumber { get; set; }
        public string WorkOrderIdentifier { get; set; }
        public string CarrierRepEmail { get; set; }

        public string FromEmailId { get; set; }
        /// <summary>
        /// The inverse of the IsMTLoad member inherited from BindableBase; OnNavigatingTo raises
        /// the change notification after setting IsMTLoad.
        /// </summary>
        public bool IsTransfloVisible {
            get
            {
                return !IsMTLoad;
            }
        }
        public ICommand SubmitPaperworkCancelCommand { get; set; }
        public ICommand SubmitPaperworkDriveBRIRALIXCommand { get; set; }
        public ICommand OpenTransfloAppCommand { get; set; }
        #endregion
        /// <summary>
        /// Read once when the view model is built. It refers to the list stored under
        /// "WAITING_FOR_PAPERWORK" if present, otherwise to a new empty list that is not stored
        /// back.
        /// </summary>
        public List<string> waitingPaperwork = AppConfiguration.ApplicationDictionary.ContainsKey("WAITING_FOR_PAPERWORK") ? (List<string>)AppConfiguration.ApplicationDictionary["WAITING_FOR_PAPERWORK"] : new List<string>();
        public SubmitPaperworkPageForNAViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEmailClientService emailClientService, IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            dialogService = pageDialogService;
            _emailClientService = emailClientService;
            _brokerageService = brokerageService;
            SubmitPaperworkCancelCommand = new Command(OnSubmitPaperworkCancelClicked);
            SubmitPaperworkDriveBRIRALIXCommand = new Command(SendPaperworkDriveBRIRALIX);
            OpenTransfloAppCommand = new Command(OnOpenTransfloAppCommandClicked);
        }
        public async void OnAppearing()
        {
            // All three checks must hold: iOS, the order is in the waiting list, and the email
            // client flag is set. Only then does the page pop itself with IsPaperworkSubmitted for
            // the order.
            if (Device.RuntimePlatform == "iOS" && waitingPaperwork.Contains(WorkOrderIdentifier) && emailClientCalled)
            {
                NavigationParameters para = new NavigationParameters();
                para.Add("loadId", WorkOrderIdentifier);
                para.Add("IsPaperworkSubmitted", true);
                await _navigationService.GoBackAsync(para);
            }
        }
        public async void OnSubmitPaperworkCancelClicked()
        {
            await _navigationService.GoBackAsync();
        }

        public async void OnOpenTransfloAppCommandClicked()
        {
            // When the external app cannot be opened, the alert page is shown instead; it offers
            // its own way to open the app.
            var isOpenExternalApp = DependencyService.Get<IOpenApp>().OpenExternalApp();
            if (!isOpenExternalApp)
            {
                NavigationParameters data = new NavigationParameters();
                await _navigationService.NavigateAsync("SubmitPaperworkAlertPage", data);
            }
        }

        public async void SendPaperworkDriveBRIRALIX()
        {
            NavigationParameters param = new NavigationParameters();
            // The "PODRetake" key tells the previous page to take the retake flow after popping.
            param.Add("PODRetake", "PODRetake");
            await _navigationService.GoBackAsync(param);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            DisplayNumber = parameters.GetValue<string>("DisplayNumber");
            WorkOrderIdentifier = parameters.GetValue<string>("loadId");
            var firstPickup = parameters.GetValue<string>("FirstPickup");
            var finalDestination = parameters.GetValue<string>("FinalDestination");
            // The subject has the form "Load #" + display number + " " + first pickup + " to " +
            // final destination. For example, "123", "A" and "B" give "Load #123 A to B", and any
            // null part concatenates as empty.
            EmailSubject = "Load #" + DisplayNumber + " " + firstPickup + " to " + finalDestination;
            CarrierRepEmail = parameters.GetValue<string>("CARRIER_REP_EMAIL");
            
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Prism calls this before OnNavigatedTo, so the visibility of the external-app option
            // is settled before the page's other values are filled in.
            IsMTLoad = parameters.GetValue<bool>("isMTLoad");
            OnPropertyChanged("IsTransfloVisible");
        }
    }
}
