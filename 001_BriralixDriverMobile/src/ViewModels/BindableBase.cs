using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The app's view-model base over Prism's BindableBase: translation, the page dialog service,
    /// the navigation bar and GPS banner every page shows, live chat, voice commands, phone calls
    /// and the camera for paperwork photos.
    /// </summary>
    public class BindableBase : Prism.Mvvm.BindableBase
    {
        // The active colour: the round trip's tabs are told apart by it (#0091EA).
        public const string BUTTON_BG_COLOR = "#0091EA";
        public const string DEFAULT_BORDER_COLOR = "#dadada";
        public const string TEXT_BLUE_COLOR = "#0091EA";
        public const string ERROR_COLOR = "#D50000";
        public const string SELECTED_TAB_BUTTON_TEXT_COLOR = "#333333";

        /// <summary>A field's border: red while its message shows, else the default grey.</summary>
        protected static Color FieldBorder(bool error) => Color.FromHex(error ? ERROR_COLOR : DEFAULT_BORDER_COLOR);

        private const string BackArrowImage = "resource://Briralix.DriverMobile.Resources.back_navigation_arrow.svg";

        /// <summary>The page dialog service; view models set it from the one they are given.</summary>
        protected IPageDialogService dialogService;

        public BindableBase()
        {
            GPSBannerCommand = new Command(OnGPSBannerTapped);
            LiveChatCommand = new Command(OnLiveChatTapped);
        }

        public BindableBase(INavigationService navigationService) : this()
        {
            NavigationService = navigationService;
        }

        protected INavigationService NavigationService { get; }

        /// <summary>The same page dialog service as dialogService, under the name some view models use.</summary>
        protected IPageDialogService pageDialogService
        {
            get { return dialogService; }
            set { dialogService = value; }
        }

        /// <summary>The platform actions (the oops message) the view models call.</summary>
        public static Utilities.Context platformActions { get; } = new Utilities.Context();

        /// <summary>The pages of paperwork cropped so far, each under its order's display number.</summary>
        public static List<Models.PODPreviewModel> CroppedImagesList { get; } = new List<Models.PODPreviewModel>();

        /// <summary>The text of a translation key in the app's culture; the key where there is none.</summary>
        public static string Translate(string key) => key.GetTranslation(TranslateExtension.CultureInfo);

        /// <summary>The local database of the driver's sign-up, preferences and tracking state.</summary>
        protected static SignUpConfirmationDatabase SignUpDatabase => DatabaseInstance.SignUpDatabase;

        public bool IsEurope => AppConfiguration.IsEurope;

        public bool IsNA => !AppConfiguration.IsEurope;

        private bool isMTLoad;
        /// <summary>Whether the load on the page is a managed-transportation (MT) load.</summary>
        public bool IsMTLoad
        {
            get { return isMTLoad; }
            set { SetProperty(ref isMTLoad, value); }
        }

        private Color checkcallsButtonBgColor = Color.FromHex(BUTTON_BG_COLOR);
        /// <summary>The colour of the check-call confirm button, also used as a focused frame's border.</summary>
        public Color CheckcallsButtonBgColor
        {
            get { return checkcallsButtonBgColor; }
            set { SetProperty(ref checkcallsButtonBgColor, value); }
        }

        #region Navigation bar

        private string navigationTitle;
        public string NavigationTitle
        {
            get { return navigationTitle; }
            set { SetProperty(ref navigationTitle, value); }
        }

        private bool isNavigationTitleVisible = true;
        public bool IsNavigationTitleVisible
        {
            get { return isNavigationTitleVisible; }
            set { SetProperty(ref isNavigationTitleVisible, value); }
        }

        private string navigationLogo;
        public string NavigationLogo
        {
            get { return navigationLogo; }
            set { SetProperty(ref navigationLogo, value); }
        }

        private bool isNavigationLogoVisible;
        public bool IsNavigationLogoVisible
        {
            get { return isNavigationLogoVisible; }
            set { SetProperty(ref isNavigationLogoVisible, value); }
        }

        private string navigationBarBackgroundColor = "#FFFFFF";
        public string Navigation_Bar_Background_Color
        {
            get { return navigationBarBackgroundColor; }
            set { SetProperty(ref navigationBarBackgroundColor, value); }
        }

        private string navigationTitleBarTextColor = "#333333";
        public string Navigation_TitleBar_Text_Color
        {
            get { return navigationTitleBarTextColor; }
            set { SetProperty(ref navigationTitleBarTextColor, value); }
        }

        private string navigationTitleBarFontSize = "18";
        public string Navigation_TitlteBar_FontSize
        {
            get { return navigationTitleBarFontSize; }
            set { SetProperty(ref navigationTitleBarFontSize, value); }
        }

        private FontAttributes navigationTitleFontAttributes;
        public FontAttributes Navigation_Title_FontAttributes
        {
            get { return navigationTitleFontAttributes; }
            set { SetProperty(ref navigationTitleFontAttributes, value); }
        }

        /// <summary>Navigation_Title_FontAttributes by name ("Bold", "Italic", "None").</summary>
        public string Navigation_TitlteBar_FontAttributes
        {
            get { return Navigation_Title_FontAttributes.ToString(); }
            set { Navigation_Title_FontAttributes = (FontAttributes)Enum.Parse(typeof(FontAttributes), value, true); }
        }

        private bool backButtonVisible;
        public bool BackButtonVisible
        {
            get { return backButtonVisible; }
            set { SetProperty(ref backButtonVisible, value); }
        }

        private string leftBarButtonImageSource = BackArrowImage;
        public string Left_BarButton_ImageSource
        {
            get { return leftBarButtonImageSource; }
            set { SetProperty(ref leftBarButtonImageSource, value); }
        }

        private bool isLeftBarButtonTextVisible;
        public bool IsLeft_BarButton_Text_Visible
        {
            get { return isLeftBarButtonTextVisible; }
            set { SetProperty(ref isLeftBarButtonTextVisible, value); }
        }

        private bool isRightBarButtonVisible;
        public bool IsRight_BarButton_Visible
        {
            get { return isRightBarButtonVisible; }
            set { SetProperty(ref isRightBarButtonVisible, value); }
        }

        private string rightBarButtonImageSource;
        public string Right_BarButton_ImageSource
        {
            get { return rightBarButtonImageSource; }
            set { SetProperty(ref rightBarButtonImageSource, value); }
        }

        private string rightBarButtonText;
        public string Right_BarButton_Text
        {
            get { return rightBarButtonText; }
            set { SetProperty(ref rightBarButtonText, value); }
        }

        private bool isRightBarButtonTextVisible;
        public bool IsRight_BarButton_Text_Visible
        {
            get { return isRightBarButtonTextVisible; }
            set { SetProperty(ref isRightBarButtonTextVisible, value); }
        }

        private string rightBarButtonTextColor = "#333333";
        public string Right_BarButton_Text_Color
        {
            get { return rightBarButtonTextColor; }
            set { SetProperty(ref rightBarButtonTextColor, value); }
        }

        private ICommand rightBarButtonCommand;
        public ICommand RightBarButtonCommand
        {
            get { return rightBarButtonCommand; }
            set { SetProperty(ref rightBarButtonCommand, value); }
        }

        private bool isNavigationBarBottomLineVisible = true;
        public bool IsNavigationBar_BottomLine_Visible
        {
            get { return isNavigationBarBottomLineVisible; }
            set { SetProperty(ref isNavigationBarBottomLineVisible, value); }
        }

        /// <summary>
        /// Shows the back button when the app already shows a page, which this page then opens
        /// over; the first page the app opens has nothing to go back to.
        /// </summary>
        public void CheckBackButtonVisibility()
        {
            BackButtonVisible = Application.Current?.MainPage != null;
        }

        #endregion

        #region GPS banner and live chat

        private CommonUtilities.GpsBannerStatus currentGPSBannerStatus;
        public CommonUtilities.GpsBannerStatus CurrentGPSBannerStatus
        {
            get { return currentGPSBannerStatus; }
            set { SetProperty(ref currentGPSBannerStatus, value); }
        }

        private string lastKnownCityState;
        public string LastKnownCityState
        {
            get { return lastKnownCityState; }
            set { SetProperty(ref lastKnownCityState, value); }
        }

        /// <summary>Tapping the GPS banner opens the driver status during a move, else the location tracking preferences.</summary>
        public ICommand GPSBannerCommand { get; set; }

        /// <summary>Opens the live chat with support.</summary>
        public ICommand LiveChatCommand { get; set; }

        /// <summary>
        /// Brings the GPS banner up to date: ghost mode while the driver does not share the
        /// location or the device's location is off, otherwise the last tracking status saved
        /// (driving, on a break, delayed), or continuous tracking when none is saved.
        /// </summary>
        public async void CheckGPSTracking()
        {
            try
            {
                if (AppConfiguration.IsGhostModeEnabled || !AppConfiguration.IsLocationEnabled || await CommonUtilities.IsGpsTrackingDisabled())
                {
                    CurrentGPSBannerStatus = CommonUtilities.GpsBannerStatus.GhostMode;
                }
                else
                {
                    var trackingInfo = await SignUpDatabase.GetTrackingInfo();
                    CurrentGPSBannerStatus = trackingInfo?.LastUpdatedTrackingStatus ?? CommonUtilities.GpsBannerStatus.ContinuousGPSTracking;
                }
                LastKnownCityState = string.Join(", ", new[] { AppConfiguration.CurrentCity, AppConfiguration.CurrentState }.Where(s => !string.IsNullOrEmpty(s)));
            }
            catch (Exception)
            {
                // Without the local database the banner keeps the status it shows.
            }
        }

        private async void OnGPSBannerTapped()
        {
            // One tap opens one page, however fast the banner is tapped again.
            if (AppConfiguration.IsGPSNavigating || NavigationService == null)
                return;
            AppConfiguration.IsGPSNavigating = true;
            try
            {
                // During a move the driver's status is set there; otherwise the sharing settings.
                var trackedMove = AppConfiguration.ActiveMoveIds.Any() && CurrentGPSBannerStatus != CommonUtilities.GpsBannerStatus.GhostMode;
                await NavigationService.NavigateAsync(trackedMove ? "DriverStatusPage" : "LocationTrackingPage");
            }
            finally
            {
                AppConfiguration.IsGPSNavigating = false;
            }
        }

        private async void OnLiveChatTapped()
        {
            if (AppConfiguration.IsLiveChatNavigating || NavigationService == null)
                return;
            AppConfiguration.IsLiveChatNavigating = true;
            try
            {
                await NavigationService.NavigateAsync("LiveChatPage");
            }
            finally
            {
                AppConfiguration.IsLiveChatNavigating = false;
            }
        }

        #endregion

        #region Voice, phone and network

        /// <summary>
        /// Whether the pages show their microphone: the server's config offers voice commands in
        /// settings and the driver has switched them on there.
        /// </summary>
        protected static async Task<bool> IsVoiceCommandOn()
        {
            return App.VoiceCommandOptionInSettings && (await SignUpDatabase.GetUserPreferences())?.VoiceCommandEnabled == true;
        }

        /// <summary>
        /// Goes to the page a voice command names, with the intent's parameters (the page name
        /// under its own key), once the listening page's loading overlay is gone. A page that is
        /// one of the home tabs is reached by switching to that tab.
        /// </summary>
        public void ProcessVoiceCommand(NavigableIntent intent)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                DependencyService.Get<ILoadingPageService>()?.HideLoadingPage();
                var tabs = Application.Current?.MainPage?.Navigation.NavigationStack.OfType<Views.BrokerageTabbedPage>().LastOrDefault();
                var tab = tabs?.Children.FirstOrDefault(p => p.GetType().Name == intent.PageName);
                if (tab != null)
                {
                    tabs.CurrentPage = tab;
                    return;
                }
                await NavigationService.NavigateAsync(intent.PageName, intent.parameters);
            });
        }

        /// <summary>
        /// Tells the driver voice commands need the microphone, and opens the device settings if
        /// the driver agrees.
        /// </summary>
        public async Task DisplayMicrophonePermissionAlert(IPageDialogService dialogService)
        {
            if (await dialogService.DisplayAlertAsync(Translate("Permission_Needed_Text"), Translate("Permission_Microphone_Text"), "OK", Translate("btnCancel")))
            {
                DependencyService.Get<IDeviceSettingsService>()?.OpenDeviceSettings();
            }
        }

        /// <summary>Dials the number on the device; an empty number dials nothing.</summary>
        public void PlacePhoneCall(string phoneNumber)
        {
            if (!string.IsNullOrWhiteSpace(phoneNumber))
            {
                PhoneDialer.Open(phoneNumber);
            }
        }

        /// <summary>
        /// True when the device is online. Offline it tells the driver so, and returns false for
        /// the caller to stop.
        /// </summary>
        public async Task<bool> ShouldProceedIfNoInternet()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return true;
            }
            if (dialogService != null)
            {
                await dialogService.DisplayAlertAsync(Translate("subtit2418"), Translate("message881"), Translate("ok"));
            }
            return false;
        }

        /// <summary>The parameters of the pop-up that tells the driver the device is offline.</summary>
        protected NavigationParameters GetNetworkErrorMessage()
        {
            return new NavigationParameters { { "NetworkError", Translate("Network_Error_Message_Text") } };
        }

        /// <summary>Starts a new analytics session for this run of the app.</summary>
        protected void GenerateSessionId()
        {
            AppConfiguration.SessionId = Guid.NewGuid().ToString();
        }

        #endregion

        #region Camera and paperwork

        /// <summary>The last photo taken: its content and the path of its copy in the app's cache.</summary>
        public static Tuple<Stream, string> PhotoPath { get; set; }

        /// <summary>The last photo taken, base64-encoded for upload.</summary>
        public static string Base64ofImage { get; set; }

        /// <summary>The last photo taken with OpenCameraAsync; null until one is taken.</summary>
        protected FileResult paperworkImage;

        /// <summary>
        /// Takes a photo of a move's paperwork (from the gallery when the media option is
        /// "Gallery") and opens the crop page for it. The upload source
        /// ("Pod", "Ebol", "isDeliveryDiscrepancy") is the crop page's paperwork category. Without
        /// the camera permission it offers the device settings; a cancelled photo does nothing.
        /// </summary>
        public async Task OpenCameraAsync(string uploadSource, string displayNumber, string tripId, string loadIdentifier,
            MoveDetail moveDetail = null, string mediaOption = null, string previousPage = null)
        {
            var cameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (cameraStatus != PermissionStatus.Granted)
            {
                cameraStatus = await Permissions.RequestAsync<Permissions.Camera>();
            }
            if (cameraStatus != PermissionStatus.Granted || !MediaPicker.IsCaptureSupported)
            {
                if (dialogService != null && await dialogService.DisplayAlertAsync(Translate("Permission_Needed_Text"), Translate("Submit_Paperwork_Permission_Text"), "OK", Translate("btnCancel")))
                {
                    DependencyService.Get<IDeviceSettingsService>()?.OpenDeviceSettings();
                }
                return;
            }

            paperworkImage = mediaOption == "Gallery" ? await MediaPicker.PickPhotoAsync() : await MediaPicker.CapturePhotoAsync();
            if (paperworkImage == null)
            {
                return;
            }
            PhotoPath = await GetImagePath(paperworkImage);
            Base64ofImage = ConvertImageToBase64(PhotoPath.Item1);

            var parameters = new NavigationParameters
            {
                { "PaperworkCategory", uploadSource },
                { "Upload_Source", uploadSource },
                { "DisplayNumber", displayNumber },
                { "TripID", tripId },
                { "loadId", loadIdentifier },
                { "MoveDetail", moveDetail },
                { "ebolmediaOption", mediaOption },
                { "PageName", previousPage }
            };
            await NavigationService.NavigateAsync("PhotoCroppingPage", parameters);
        }

        /// <summary>
        /// Copies a photo into the app's cache folder under its own file name; returns its content
        /// (read from the start) and the copy's path.
        /// </summary>
        public async Task<Tuple<Stream, string>> GetImagePath(FileResult photo)
        {
            var path = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            var content = new MemoryStream();
            using (var source = await photo.OpenReadAsync())
            {
                await source.CopyToAsync(content);
            }
            File.WriteAllBytes(path, content.ToArray());
            content.Position = 0;
            return Tuple.Create<Stream, string>(content, path);
        }

        /// <summary>The stream's content from its start, base64-encoded; empty for no stream.</summary>
        public static string ConvertImageToBase64(Stream imageStream)
        {
            if (imageStream == null)
            {
                return string.Empty;
            }
            if (imageStream.CanSeek)
            {
                imageStream.Position = 0;
            }
            using (var content = new MemoryStream())
            {
                imageStream.CopyTo(content);
                if (imageStream.CanSeek)
                {
                    imageStream.Position = 0;
                }
                return Convert.ToBase64String(content.ToArray());
            }
        }

        /// <summary>
        /// Uploads a photo of a move's POD (base64) as the order's POD document and opens the
        /// result pop-up (PODPopups) with its outcome: uploaded, refused (poor quality, not a
        /// document, failed) or, offline, not sent.
        /// </summary>
        public async Task SubmitPOD(string base64Image, string displayNumber, string tripId, string loadIdentifier, MoveDetail moveDetail)
        {
            string result;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                result = "Podntwkfailure";
            }
            else
            {
                var response = await DependencyService.Get<IBrokerageService>().UploadDocument(new Services.Models.DocumentUploadRequest
                {
                    base64FileContent = base64Image,
                    documentName = Path.GetFileName(PhotoPath?.Item2 ?? displayNumber + ".jpg"),
                    carrierId = AppConfiguration.CarrierCode,
                    orderCode = displayNumber,
                    tripCode = tripId,
                    documentTypeCode = "POD",
                    isIberianLoad = moveDetail?.isIberianTrip == true,
                    userName = AppConfiguration.User?.name
                });
                result = !response.IsError ? "Podsuccess"
                    : response.ImageRatingResult?.IsDefinitionSufficient == false ? "Podpoorqualitydoc"
                    : response.ImageRatingResult?.IsDocument == false ? "Poddocinvalid"
                    : "Podfailure";
            }
            await NavigationService.NavigateAsync("PODPopups", new NavigationParameters
            {
                { "PoUploadResult", result },
                { "PodImagesCount", 1 },
                { "MoveDetail", moveDetail }
            });
        }

        /// <summary>
        /// One trip/order pair per order of a consolidated stop, all on the given trip; null when
        /// there are no orders.
        /// </summary>
        public static List<ConsolidatedTripOrderCode> PopulateConsolidatedTripOrderCodes(List<string> orderCodes, string tripCode)
        {
            return orderCodes?.Select(orderCode => new ConsolidatedTripOrderCode { TripCode = tripCode, OrderCode = orderCode }).ToList();
        }

        #endregion

        /// <summary>
        /// A stop's place as the app shows it: "city, state postal code" in North America and
        /// "city, country postal code" in Europe, as MoveService's AddressCityState and
        /// AddressCityCountry.
        /// </summary>
        public static string CreateFormattedAddress(string city, string state, string country, string postalCode)
        {
            return city + ", " + ((AppConfiguration.IsEurope ? country : state) ?? string.Empty) + " " + postalCode;
        }
    }
}
