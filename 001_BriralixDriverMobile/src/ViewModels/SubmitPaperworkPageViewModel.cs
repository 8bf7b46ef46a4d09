/*
 * Lets a driver photograph paperwork for one load, pass the image paths to an email client service
 * and then return to the previous page. Navigation fills in the load id, display number, route and
 * carrier email, and it builds the email subject before the email command runs. That command asks
 * for permissions and captures photos in a loop. It records the load id in a shared waiting list,
 * calls the email service and goes back with loadId and IsPaperworkSubmitted. The order of sending
 * and going back depends on the platform. On iOS, OnAppearing may go back again once the email
 * client has been called.
 */
namespace Briralix.DriverMobile.ViewModels
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Essentials;
    using Briralix.DriverMobile.Common;
    using Prism.Services;
    using Prism.Navigation;
    using Prism.Commands;
    using Briralix.DriverMobile.Services.Contracts;
    using System.Linq;
    using System;
    using Briralix.DriverMobile.Utilities;
    using Briralix.DriverMobile.Common.Contracts;

    /// <summary>
    /// Prism-navigated page model: the constructor wires the commands, and the navigation callbacks
    /// supply the load data that the camera and email flow later reads.
    /// </summary>
    public class SubmitPaperworkPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private IEmailClientService _emailClientService;
        private const string SUBMIT_PAPERWORK = "SubmitPaperwork";
        /// <summary>
        /// These three statuses are written by CheckCameraPemission and read by OpenCameraAsync, so
        /// they only mean something after a check has run.
        /// </summary>
        private PermissionStatus cameraPermissionStatus;
        private PermissionStatus storageReadPermissionStatus;
        private PermissionStatus storageWritePermissionStatus;
        public string SubmitByEmailText => Translate("SubmitPaperwork_Submit_By_Email_Text");
        public string CancelText => Translate("btnCancel");
        public string SubmitPaperworkDescription1 => Translate("Submit_Paperwork_Description_1");
        public string SubmitPaperworkDescription2 => Translate("Submit_Paperwork_Description_2");
        /// <summary>
        /// Any asterisk in the translated text blanks this line, so a translation such as "*x*"
        /// shows an empty string instead.
        /// </summary>
        public string SubmitPaperworkDescription3 => Translate("Submit_Paperwork_Description_3").Contains("*") ? string.Empty : Translate("Submit_Paperwork_Description_3");
        public string SubmitPaperworkDescription4 => Translate("Submit_Paperwork_Description_4");
        public string SubmitPaperworkDescription5 => Translate("Submit_Paperwork_Description_5");
        public string SubmitPaperworkDescription6 => Translate("Submit_Paperwork_Description_6");
        /// <summary>
        /// Unlike the expression-bodied texts, these two are translated once, when the view model
        /// is built.
        /// </summary>
        public string SubmitSuccessfulMessage { get; } = Translate("yourpaperwo7730");
        public string SubmitFailureMessage { get; } = Translate("wewereunabl1461");
        public string SubmitText => Translate("Submit_Caps_text").ToUpper();
        public string PaperworkText => Translate("Submit_Paperwork_Paperwork_Text");
        public string SubmitPaperworkText => "SUBMIT POD";
        public string SubmitPaperworkDescriptionEurope { get; set; } = Translate("Submit_Paperwork_Europe_Text");
        public string SubmitTransflo => Translate("Submit_With_Transflo_Text");
        /// <summary>
        /// Fixed values, but OnNavigatingTo still raises change notifications for them so bound
        /// views re-read them.
        /// </summary>
        public bool IsTransfloVisible => false;
        public bool IsEuropeDescriptionVisible => true;
        public ICommand SubmitPaperworkCancelCommand { get; set; }
        public ICommand SubmitPaperworkEmailCommand { get; set; }
        public ICommand OpenAppStoreCommand { get; set; }
        public ICommand OpenTransfloAppCommand { get; set; }
        public string EmailSubject { get; set; }
        public string DisplayNumber { get; set; }
        public string WorkOrderIdentifier { get; set; }
        public string CarrierRepEmail { get; set; }
        public string FromEmailId { get; set; }
        public bool IsMTLoad { get; set; }
        public FileResult paperworkImage;
        /// <summary>
        /// Paths are only added here, never removed, so they build up across every capture run of
        /// this instance.
        /// </summary>
        public List<string> paperworkImagePathList = new List<string>();
        /// <summary>
        /// Set after the email service is called and read by OnAppearing on iOS.
        /// </summary>
        public bool emailClientCalled;
        /// <summary>
        /// When the application dictionary holds the key, the cast yields the same list object, so
        /// additions made here are visible through the dictionary; otherwise a new list is used
        /// that the dictionary does not hold.
        /// </summary>
        public List<string> waitingPaperwork = AppConfiguration.ApplicationDictionary.ContainsKey("WAITING_FOR_PAPERWORK") ? (List<string>)AppConfiguration.ApplicationDictionary["WAITING_FOR_PAPERWORK"] : new List<string>();

        public SubmitPaperworkPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IEmailClientService emailClientService)
        {
            _navigationService = navigationService;
            this._emailClientService = emailClientService;
            this.dialogService = pageDialogService;
            SubmitPaperworkCancelCommand = new Command(OnSubmitPaperworkCancelClicked);
            SubmitPaperworkEmailCommand = new Command(SendPaperworkEmail);
            OpenAppStoreCommand = new Command(OpenAppStoreAppCommand);
            OpenTransfloAppCommand = new Command(OnOpenTransfloAppCommandClicked);
            // Sender is taken from the configured user's name at construction, not from navigation
            // parameters.
            FromEmailId = AppConfiguration.User.name;
        }

        public async void OnSubmitPaperworkCancelClicked()
        {
            await _navigationService.GoBackAsync();
        }

        public async void OpenAppStoreAppCommand()
        {
            Utilities.OpenAppropriateApp("transflo");
        }

        public async void OnOpenTransfloAppCommandClicked()
        {
            // Only when the external app cannot be opened does the user go to the alert page, with
            // an empty parameter set.
            if (!DependencyService.Get<IOpenApp>().OpenExternalApp())
            {
                NavigationParameters parameters = new NavigationParameters();
                await _navigationService.NavigateAsync(nameof(PageName.SubmitPaperworkAlertPage), parameters);
            }
        }

        public void SendPaperworkEmail()
        {
            // The whole email flow is just the camera flow; the returned task is awaited inside an
            // async void method, so the command does not wait for it.
            RecordInfoInAppsee();
        }

        public async void RecordInfoInAppsee()
        {        
            await OpenCameraAsync();            
        }       

        /// <summary>
        /// Each permission is first checked and only requested when it is not already granted, so a
        /// user who has already granted it is not prompted again.
        /// </summary>
        public async Task CheckCameraPemission()
        {
            if (!Device.RuntimePlatform.Equals("iOS")) //android
            {
                // Below Android 13 all three permissions are checked; on Android 13 and on iOS
                // only the camera is, and the storage statuses are forced to Granted so the later
                // four-way test depends on the camera alone.
                if (!DependencyService.Get<IDeviceSettingsService>().IsAndroid13())
                {
                    cameraPermissionStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                    if (cameraPermissionStatus != PermissionStatus.Granted)
                    {
                        cameraPermissionStatus = await Permissions.RequestAsync<Permissions.Camera>();
                    }

                    storageReadPermissionStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                    if (storageReadPermissionStatus != PermissionStatus.Granted)
                    {
                        storageReadPermissionStatus = await Permissions.RequestAsync<Permissions.StorageRead>();
                    }

                    storageWritePermissionStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                    if (storageWritePermissionStatus != PermissionStatus.Granted)
                    {
                        storageWritePermissionStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();
                    }
                }
                else
                {
                    cameraPermissionStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                    if (cameraPermissionStatus != PermissionStatus.Granted)
                    {
                        cameraPermissionStatus = await Permissions.RequestAsync<Permissions.Camera>();
                    }
                    storageReadPermissionStatus = PermissionStatus.Granted;
                    storageWritePermissionStatus = PermissionStatus.Granted;
                }                           
            }
            else //iOS
            {
                cameraPermissionStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (cameraPermissionStatus != PermissionStatus.Granted)
                {
                    cameraPermissionStatus = await Permissions.RequestAsync<Permissions.Camera>();
                }

                storageReadPermissionStatus = PermissionStatus.Granted;
                storageWritePermissionStatus = PermissionStatus.Granted;                            
            }
        }

        private async Task OpenCameraAsync()
        {
            await CheckCameraPemission();
            // All four conditions must hold; if any one fails, for example a denied camera, the
            // code offers the device settings instead.
            if (MediaPicker.IsCaptureSupported && cameraPermissionStatus == PermissionStatus.Granted && storageReadPermissionStatus == PermissionStatus.Granted && storageWritePermissionStatus == PermissionStatus.Granted)
            {
                bool uploadMoreImages = true;
                int imageCount = 1;
                // Each loop takes one photo; a null result, such as a cancelled capture, ends the
                // loop, and otherwise the yes/no dialog decides whether to take another.
                while (uploadMoreImages)
                {
                    paperworkImage = await MediaPicker.CapturePhotoAsync();
                    if (paperworkImage != null)
                    {
                        // Only the second item of the tuple returned by GetImagePath is kept as
                        // the path.
                        paperworkImagePathList.Add((await GetImagePath(paperworkImage)).Item2);
                        uploadMoreImages = await dialogService.DisplayAlertAsync(Translate("Upload_Image_Text"), Translate("Submit_Paperwork_Image_Text"), Translate("yes"), Translate("no")?.ToUpper());
                        if (uploadMoreImages)
                        {
                            imageCount++;
                        }
                    }
                    else
                    {
                        uploadMoreImages = false;
                    }
                }

                // Nothing is sent or marked as waiting unless at least one photo was captured.
                if (paperworkImagePathList?.Count > 0)
                {
                    // The check keeps a load id from appearing twice in the waiting list.
                    if (!waitingPaperwork.Contains(WorkOrderIdentifier))
                    {
                        waitingPaperwork.Add(WorkOrderIdentifier);
                    }
                    // On iOS the page goes back before the email service is called, so the email
                    // call happens after the navigation.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("loadId", WorkOrderIdentifier);
                        parameters.Add("IsPaperworkSubmitted", true);
                        await _navigationService.GoBackAsync(parameters);
                    }
                    _emailClientService.SendPaperworkInEmail(paperworkImagePathList, EmailSubject, CarrierRepEmail, IsMTLoad);
                    // Recorded so that OnAppearing on iOS can tell that the email client was
                    // already handed the images.
                    emailClientCalled = true;
                    if (Device.RuntimePlatform == "Android")
                    {
                        //moved here for android - it blocks the paperworkImagePathList list
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("loadId", WorkOrderIdentifier);
                        parameters.Add("IsPaperworkSubmitted", true);
                        await _navigationService.GoBackAsync(parameters);
                    }
                }
            }
            else
            {
                // The alert returns true for OK, which opens device settings; Cancel leaves the
                // page as it is.
                if (await dialogService.DisplayAlertAsync(Translate("Permission_Needed_Text"), Translate("Submit_Paperwork_Permission_Text"), "OK", Translate("btnCancel")))
                {
                    DependencyService.Get<IDeviceSettingsService>().OpenDeviceSettings();
                }
            }
        }

        public async void OnAppearing()
        {            
            // All three must hold: iOS, this load in the waiting list, and the email client
            // already called on this instance; then it goes back with the same parameters as the
            // submit flow.
            if (Device.RuntimePlatform == "iOS" && waitingPaperwork.Contains(WorkOrderIdentifier) && emailClientCalled)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("loadId", WorkOrderIdentifier);
                parameters.Add("IsPaperworkSubmitted", true);
                await _navigationService.GoBackAsync(parameters);
            }
        }


        /// <summary>
        /// Nothing is saved or released when leaving the page.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {           
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // These values must arrive before the email command runs, because the subject,
            // recipient and waiting-list entry all come from them.
            DisplayNumber = parameters.GetValue<string>("DisplayNumber");
            WorkOrderIdentifier = parameters.GetValue<string>("loadId");
            string firstPickup = parameters.GetValue<string>("FirstPickup");
            string finalDestination = parameters.GetValue<string>("FinalDestination");
            // For DisplayNumber "1234", FirstPickup "X" and FinalDestination "Y", the subject is
            // "Load #1234 X to Y".
            EmailSubject = "Load #" + DisplayNumber + " " + firstPickup + " to " + finalDestination;
            CarrierRepEmail = parameters.GetValue<string>("CARRIER_REP_EMAIL");
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            //To GET MT Load Data
            IsMTLoad = parameters.GetValue<bool>("isMTLoad"); //assign only on Navigating and not Navigated so that the value doesn't reset as it is in the same view model
            // Method required to refresh screen since Navigating does not
            OnPropertyChanged(nameof(IsTransfloVisible));
            OnPropertyChanged(nameof(IsEuropeDescriptionVisible));
        }       
    }
}
