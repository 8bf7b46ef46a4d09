/*
 * Turns a move into the state the details page binds to. CallLoadDetails fetches through
 * TaskRunner, retrying while nothing comes back, and always passes the outcome to
 * HandleLoadDetailResponseAsync. HandleZenteVexDetail stores the move in LoadDetail, runs the
 * populate and display steps in a fixed order, and fetches reference numbers from the brokerage
 * service only while none are held and the device is online. The stop helpers derive titles,
 * colours, appointment text, indicator icons and check-call prompts from each service's
 * actualArrival and actualDeparture and the move status. SavePodBlobObject uploads cropped
 * proof-of-delivery pages and opens a result popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Common;
using SkiaSharp;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A move's details: opened from a My Loads card with the move ("MoveDetail"), shown from the
    /// local database's copy when there is one, with its overview, stops and check calls,
    /// references, finances and requirements.
    /// </summary>
    public partial class MoveDetailsPageViewModel
    {
        /// <summary>
        /// Local copies of the shared status codes: UpdateLoadStatus writes START_LOAD, and the
        /// check-call visibility helpers compare the move status with IN_PROGRESS_LOAD.
        /// </summary>
        private const string START_LOAD = Constants.START_LOAD;
        private const string IN_PROGRESS_LOAD = Constants.IN_PROGRESS_LOAD;
        private const string COMPLETED_LOAD = Constants.COMPLETED_LOAD;
        // The driver-mobile statuses PopulateLoadDetails compares with.
        private const string AVAILABLE_LOAD = "AVL";
        private const string LOCATION_VALIDATED_LOAD = "LVD";
        private const string PAST_TMS_RESPONSE_WINDOW_LOAD = "PTW";
        private const string VALIDATION_REQUEST_SUBMITTED_LOAD = "VRS";
        private const string EMPTY_TRAILER = "EmptyTrailer";
        private const string TBD = "TBD";
        private const string FETCH_DISPATCHER = "FetchDispatcher";
        private const string ARRIVAL_DEPARTURE_MODAL_PAGE = "CheckCallsPopUpPage";
        private const string RateConfrimationDocumentDownlaod = "RateConDownload";
        private const string RateConfrimationDocumentView = "RateConView";
        private const string RateConfrimationDocumentShare = "RateConShare";

        /// <summary>
        /// Embedded SVG indicators that SetIndicatorIcon chooses between: a tick once a stop is
        /// departed, the active pin once it is arrived, and the inactive pin otherwise.
        /// </summary>
        private const string blackTickMark = "resource://Briralix.DriverMobile.Resources.black_tick_mark.svg";
        private const string locationActiveIcon = "resource://Briralix.DriverMobile.Resources.location_active.svg";
        private const string locationInActiveIcon = "resource://Briralix.DriverMobile.Resources.location_inactive.svg";

        private static readonly string[] ReferenceNumberOrder = { "BILL_OF_LADING(BM)", "PURCHASE_ORDER(PO)", "SHIPPER_LOAD_ID(SI)" };

        public enum LoadStatusRequest
        {
            START_LOAD
        }

        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IBrokerageService _brokerageService;
        private readonly IDeviceService _deviceService;
        private readonly ICredentialsService _credentialsService;

        private MyLoadsCategoryTab selectedLoadCategoryTab;
        private MyLoadsStatusTab selectedLoadsStatusTab;
        private MoveServicesPresentationModel mapService;
        private List<RateConfirmationDocumentDetails> rateConfirmationDocumentDetails;
        private PermissionStatus storageReadPermissionStatus;
        private PermissionStatus storageWritePermissionStatus;
        private bool isPaperworkSubmitPressed;
        private bool isTruckEmpty;
        private bool isActiveAlready;
        private bool isIberianLoad;
        private bool isBOLRequiredLoad;
        /// <summary>
        /// GetAppointmentTime writes these two flags and GetAppointmentText reads them. The text
        /// for a stop is only right if it is read right after the time call of the same kind.
        /// </summary>
        private bool IsPickUpWarningVisible;
        private bool IsDropOffWarningVisible;

        public MoveDetailsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService,
            IDeviceService deviceService, ICredentialsService credentialsService) : base(navigationService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _brokerageService = brokerageService;
            _deviceService = deviceService;
            _credentialsService = credentialsService;

            // All three access flags come from this one case-insensitive check. A null credentials
            // service or a null Permissions makes the chain null, which ?? turns into false rather
            // than an exception.
            HasLoadboardAccesss = _credentialsService?.Permissions?.Contains("loadboard_view", StringComparison.OrdinalIgnoreCase) ?? false;
            HasFinancialAccess = HasLoadboardAccesss;
            HasAccessorialsAccess = HasLoadboardAccesss;

            // The start-move command calls CheckPermissions with "StartLoad" first, so starting a
            // move always runs through that check.
            StartMoveCommand = new Command(async () => await CheckPermissions("StartLoad"));
            CallBrokerCommand = new Command(CallBroker);
            EmailBrokerCommand = new Command(SendEmailToBroker);
            SubmitPaperWorkCommand = new Command(DisplaySubmitPaperWorkModal);
            RateConDownloadCommand = new Command(OnRateConDownloadCommand);
            OpenRateConfirmationPDFCommand = new Command(OnOpenRateConfirmationPDF);
            ShareRateConCommand = new Command(OnShareRateConCommand);
            // PresentationModel is read when the command runs, not when it is created, so it must
            // be set before the button is tapped or the access to displayNumber throws.
            RateYourExperienceCommand = new Command(async () => await _navigationService.NavigateAsync("RateYourExperiencePage", new NavigationParameters { { "DisplayNumber", PresentationModel.displayNumber } }));
            // StopNumber is 1-based, so the stop's own service is services[StopNumber - 1].
            // Services whose consolidatedServiceId is 0 or less never match, so an ungrouped stop
            // passes an empty list. For example, if stop 2's service has id 7, every service with
            // id 7 is passed, including that one.
            AddDiscrepancyCommand = new Command<LoadTrackingCheckCallModel>(async stop => await _navigationService.NavigateAsync("AddDiscrepanciesPage", new NavigationParameters
            {
                { "MoveDetail", LoadDetail },
                { "StopNumber", stop.StopNumber },
                { "ConsolidateArrivalServices", LoadDetail.services.FindAll(s => s.consolidatedServiceId > 0 && s.consolidatedServiceId == LoadDetail.services[stop.StopNumber - 1].consolidatedServiceId) }
            }));
            // These are plain auto-properties that raise no notification of their own, so each
            // toggle raises OnPropertyChanged itself so the layout expands or collapses.
            ArrivalExpandCollapseCommand = new Command(() =>
            {
                ArrivalDetailsLayoutVisible = !ArrivalDetailsLayoutVisible;
                OnPropertyChanged(nameof(ArrivalDetailsLayoutVisible));
            });
            DepartureExpandCollapseCommand = new Command(() =>
            {
                DepartureDetailsLayoutVisible = !DepartureDetailsLayoutVisible;
                OnPropertyChanged(nameof(DepartureDetailsLayoutVisible));
            });
        }

        #region Commands
        public ICommand StartMoveCommand { get; }
        public ICommand CallBrokerCommand { get; }
        public ICommand EmailBrokerCommand { get; }
        public ICommand SubmitPaperWorkCommand { get; }
        public ICommand RateConDownloadCommand { get; }
        public ICommand OpenRateConfirmationPDFCommand { get; }
        public ICommand ShareRateConCommand { get; }
        public ICommand RateYourExperienceCommand { get; }
        public ICommand AddDiscrepancyCommand { get; }
        public ICommand ArrivalExpandCollapseCommand { get; }
        public ICommand DepartureExpandCollapseCommand { get; }
        #endregion

        #region The move
        /// <summary>
        /// SavePodBlobObject and the rate-your-experience command read this without a null check.
        /// AppropriateTimeZone below returns null while it is unset.
        /// </summary>
        public LoadDetailPresentationModel PresentationModel { get; set; }
        public MoveDetail LoadDetail { get; set; }
        public MoveDetail MoveDetailsForFleetUser { get; set; }
        public string SelectedLoadIdentifier { get; set; }
        public MyLoadsCategoryTab SelectedMyLoadsCategoryTab { get; set; }
        public string ActiveText { get; set; }
        public string DriverUserName { get; set; }
        public string DriverMobileStatus { get; set; }
        public bool IsValidationRequired { get; set; }
        public bool IsStartMovePerformed { get; set; }
        public bool CheckCallServiceRequired { get; set; }
        public bool IsLessThenThresholdTime { get; set; }
        public bool DelivaryDiscrepancyReported { get; set; }
        public bool IsReload { get; set; }
        public bool LocationStatus { get; set; }
        public bool CanCheckStatus { get; set; }
        public bool HasFinancialAccess { get; set; }
        public bool HasLoadboardAccesss { get; set; }
        public bool HasAccessorialsAccess { get; set; }
        public bool HasRateConAccess { get; set; }
        public bool ShowRateYourExperienceBtn { get; set; }
        public bool IsRateYourExperienceHaveBeenSubmitted { get; set; }
        public bool IsViewMapSectionVisible { get; set; }
        /// <summary>
        /// Starts as a no-op so it can be invoked before anything assigns a real scroll action.
        /// </summary>
        public Action ScrollActionToRateConContent { get; set; } = () => { };
        /// <summary>
        /// The translated text is upper-cased and followed by " #: ", so a translation "Order
        /// number" gives "ORDER NUMBER #: ".
        /// </summary>
        public string OrderNumberText => $"{Translate("Order_Number_Small_Text").ToUpper()} #: ";
        public string TMSApprovalPendingText => Translate("submit3453");
        public string TMSApprovalConfirmedText => Translate("submit1494");
        public string TrackingIsOffText => Translate("trackingOff");
        public string AppropriateTimeZone => PresentationModel?.pickupTimeZoneCode;
        public string eSignBOLUploadStatus { get; set; }
        #endregion

        #region Overview, finances, references, requirements
        public MoveOverviewContentPresentationModel OverviewPresentationModel { get; set; }
        public MoveFinancesPresentationModel FinancesPresentationModel { get; set; }
        public Reference ReferenceNumbers { get; set; }
        /// <summary>
        /// These collections are get-only, so they are filled and cleared in place. The plain Lists
        /// raise no change notifications; only the ObservableCollections tell bindings when items
        /// change.
        /// </summary>
        public List<ReferenceNumberResultModel> ReferenceNumberList { get; } = new List<ReferenceNumberResultModel>();
        public List<ReferenceNumberResultModel> ReferenceNumberFilteredList { get; } = new List<ReferenceNumberResultModel>();
        public ObservableCollection<MoveReferencesPresentationModel> MoveReferenceNumbers { get; } = new ObservableCollection<MoveReferencesPresentationModel>();
        public ObservableCollection<RequirementsPresentationModel> OrderRequirements { get; } = new ObservableCollection<RequirementsPresentationModel>();
        public bool IsFetchingReferencesStatus { get; set; }
        public bool ReferenceTabVisiblity { get; set; }
        public bool ReferenceEUTabVisiblity { get; set; }
        public bool OrderRequirementsIsVisible { get; set; }
        public bool LoadRequirementsIsVisible { get; set; }
        public bool IsGeneralNotesVisible { get; set; }
        public string OrderLevelText => Translate("order").ToUpper();
        public string ShipmentText => Translate("shipment").ToUpper();
        public string OriginText => Translate("origin").ToUpper();
        public string IntermediateSTopLevelText => Translate("MoveDetails_Stop_Text").ToUpper();
        public string DestinationText => Translate("destination").ToUpper();
        #endregion

        #region Contact
        public bool IsBrokerNumberAvailable { get; set; }
        public bool IsBrokerEmailAvailable { get; set; }
        public string BRIRALIXRepContactNumber { get; set; }
        public string BRIRALIXRepEmailID { get; set; }
        public bool PhoneNumberLayout { get; set; }
        public bool EmailLayout { get; set; }
        public bool ContactTabVisibility { get; set; }
        #endregion

        #region Stops and check calls
        public MoveServicesList MoveServicesPresentationModelList { get; set; }
        public ObservableCollection<LoadTrackingCheckCallModel> LoadDetailList { get; } = new ObservableCollection<LoadTrackingCheckCallModel>();
        public ObservableCollection<MoveServicesPresentationModel> DestinationPointsList { get; set; } = new ObservableCollection<MoveServicesPresentationModel>();
        public int MoveWindowHeight { get; set; }
        public string CheckCallsText { get; set; }
        public bool ArrivedAtOriginButtonVisibility { get; set; }
        public bool DepartedAtOriginButtonVisibility { get; set; }
        public bool ArrivedAtDestinationButtonVisibilty { get; set; }
        public bool DepartedAtDestinationButtonVisibilty { get; set; }
        public bool ArrivalDetailsLayoutVisible { get; set; }
        public bool DepartureDetailsLayoutVisible { get; set; }
        public string ArrivalExpandCollapseIcon { get; set; }
        public string DestinationExpandCollapseIcon { get; set; }
        public bool ArrivedAtOriginTimeLayout { get; set; }
        public bool DepartedAtOriginTimeLayout { get; set; }
        public bool ArrivedAtDestinationTimeLayout { get; set; }
        public bool DepartedAtDestinationTimeLayout { get; set; }
        public string ArrivedAtOriginTimeStamp { get; set; }
        public string ArrivedAtOriginTimeStampText { get; set; }
        public string DepartedAtOriginTimeStamp { get; set; }
        public string DepartedOriginTimeStampText { get; set; }
        public string ArrivedAtDestinationTimeStamp { get; set; }
        public string ArrivedAtDestinationTimeStampText { get; set; }
        public string DepartedAtDestinationTimeStamp { get; set; }
        public string DepartedDestinationTimeStampText { get; set; }
        public string PickupIconIndicators { get; set; }
        public string DropOffIconIndicators { get; set; }
        public string PickupTitleAndSubtitle { get; set; }
        public string DeliveryTitleAndSubtitle { get; set; }
        public string PickupTimeStamp { get; set; }
        public string DeliveryTimeStamp { get; set; }
        public bool IsPODStatusVisible { get; set; }
        #endregion

        #region Start move and status tiles
        public bool DisplayStartMoveButton { get; set; }
        public bool IsAssignedDriverLayoutVisible { get; set; }
        public bool IsAssignedDriverInProgress { get; set; }
        public bool IsAssignedDriverCompleted { get; set; }
        public bool SubmitPaperWorkVisibilty { get; set; }
        public bool ShowStartMoveStatus { get; set; }
        public bool IsStartMoveButtonVisible { get; set; }
        public bool IsConfirmationButtonVisible { get; set; }
        public bool IsSubmittedExperienceButtonVisible { get; set; }
        public bool IsSubmitPendingButtonVisible { get; set; }
        public bool IsLoadLaneNumberlayoutVisible { get; set; }
        public bool IsStartMoveShowScreenVisible { get; set; }
        public bool IsMTConfirmThePickup { get; set; }
        public string StartMoveDateTime { get; set; }
        public string AssignedExpectStartTime { get; set; }
        public string AssignedExpectEndTime { get; set; }
        public string StartMoveAddress { get; set; }
        #endregion

        #region Dispatch, tracking, truck empty, reloads
        public bool CanVisibleDispatch { get; set; }
        public DispatchDetailModel DispatchDetailPresentationModel { get; set; }
        public bool IsDispatchDetailsAdded { get; set; }
        /// <summary>
        /// Starts true so the page shows the no-dispatch state until dispatch details are known.
        /// </summary>
        public bool IsDispatchDetailsNotAdded { get; set; } = true;
        public string DispatchDetailsText { get; set; }
        public string DispatchValidationIcon { get; set; }
        public int SelectedDriverId { get; set; }
        public bool IsTrackingStatusLayoutVisible { get; set; }
        public string DriverAndTrackingLayoutHeight { get; set; }
        public string TrackingStatus { get; set; }
        public string TrackingStatusImage { get; set; }
        public bool IsTruckEmptyOptionAvailable { get; set; }
        public bool IsTruckEmpty { get; set; }
        public bool IsTruckEmptyDateRunning { get; set; }
        public bool IsTruckEmptyLayoutVisible { get; set; }
        public string TruckEmptyServiceDetail { get; set; }
        public string TruckEmptyServiceLocation { get; set; }
        public string TruckEmptyLocation { get; set; }
        public string TruckEmptyTime { get; set; }
        /// <summary>
        /// Read once when the view model is built. Xamarin.Forms reports -1 for a width before
        /// layout, and a missing page leaves the value null; both fail the &gt; 0 test and fall
        /// back to 360.
        /// </summary>
        public double CardWidth { get; set; } = Application.Current?.MainPage?.Width > 0 ? Application.Current.MainPage.Width : 360;
        public double DispatcherWidth { get; set; }
        public int ReloadsCount { get; set; }
        public string ReloadsCountText { get; set; }
        public bool IsReloadsSectionVisible { get; set; }
        #endregion

        #region Loading the move
        /// <summary>
        /// Fetches the move afresh (server, then the local database, through TaskRunner) and shows
        /// it; tries up to <paramref name="attempts"/> times while nothing comes back.
        /// </summary>
        public async Task<MoveDetail> CallLoadDetails(string loadIdentifier, int attempts)
        {
            MoveDetail moveDetail = null;
            // Stops at the first non-null result or after attempts tries. With attempts 3, a null
            // then a move stops after two fetches. With attempts 0 or less nothing is fetched and
            // null goes on. A ReturnData that is not a MoveDetail counts as null and is retried.
            for (var attempt = 0; attempt < attempts && moveDetail == null; attempt++)
            {
                var taskResult = await TaskRunner.ProcessTask(new ZenteVexDetailsTask { WorkOrderIdentifier = loadIdentifier, FetchFromBackend = true }, true);
                moveDetail = taskResult?.ReturnData as MoveDetail;
            }
            // Runs even when every attempt came back empty, so the response handler must accept
            // null.
            await HandleLoadDetailResponseAsync(moveDetail);
            return moveDetail;
        }

        /// <summary>
        /// Shows a move: its overview, requirements, stops and check calls, finances, contact
        /// and references.
        /// </summary>
        public async void HandleZenteVexDetail(MoveDetail moveDetail)
        {
            // moveDetail is dereferenced at once, so it must not be null. The method is async
            // void: callers regain control at its first await and cannot await its completion.
            LoadDetail = moveDetail;
            SelectedLoadIdentifier = moveDetail.loadIdentifier;
            OnPropertyChanged(nameof(SelectedLoadIdentifier));
            // The populate, requirements and status-tile steps run synchronously before any
            // network call, so the page shows the move before references arrive.
            PopulateMoveDetails(moveDetail);
            PopulateMoveOverview(moveDetail);
            PopulateMoveServicesList(moveDetail);
            PopulateMoveFinances(moveDetail);
            UpdateBrokerNumberAvailabilityAndCallButtonTextColor(moveDetail);
            DisplayOrderRequirements();
            DisplayLoadRequirements();
            SetMoveStatusTile(moveDetail);
            // References are fetched at most once per view model: a non-null result is kept for
            // later calls. A null result, or being offline, leaves ReferenceNumbers null so the
            // next call tries again.
            if (ReferenceNumbers == null && Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                ReferenceNumbers = await _brokerageService.GetReferenceNumbers(moveDetail.loadIdentifier);
                // MT loads skip PopulateNewReferenceNumbers, but PopulateMoveReferences below runs
                // for every move whether or not a fetch took place.
                if (ReferenceNumbers != null && !moveDetail.IsMTLoad)
                {
                    PopulateNewReferenceNumbers();
                }
            }
            PopulateMoveReferences(moveDetail);
            await PopulateMoveDetailList(moveDetail);
        }

        private void UpdateLoadStatus(LoadStatusRequest status, string comments)
        {
            // Raising the change for PresentationModel, not just for status, makes every binding
            // that goes through PresentationModel re-read its values.
            PresentationModel.status = START_LOAD;
            OnPropertyChanged(nameof(PresentationModel));
        }

        private async void UpdateLoadStatusFailure(string message)
        {
            // async void, so the alert is shown without the caller waiting for it to close.
            await _pageDialogService.DisplayAlertAsync(Translate("error"), message, "OK");
        }

        private async void DisplayOfflineAlert()
        {
            await _pageDialogService.DisplayAlertAsync(Translate("error"), Translate("No_Internet_Connection_Text"), "OK");
        }

        /// <summary>
        /// Uploads the pages PODPreviewPage handed back ("Podimagelist": this order's cropped
        /// pages) as POD documents, as SubmitPOD does one photo, and shows the result once.
        /// </summary>
        private async Task SavePodBlobObject()
        {
            // Only this order's pages that still have a bitmap are uploaded. The count sent to the
            // popup is the number of these pages.
            var pages = CroppedImagesList.FindAll(page => page.OrderID == PresentationModel.displayNumber && page.BitmapImageSource != null);
            // When offline, the result starts as the network failure and the loop condition fails
            // at once, so nothing is uploaded.
            var result = Connectivity.NetworkAccess != NetworkAccess.Internet ? "Podntwkfailure" : "Podsuccess";
            // The loop stops at the first failed upload. With three pages and the second failing,
            // the first stays uploaded, the third is never sent and the result is "Podfailure".
            for (var i = 0; i < pages.Count && result == "Podsuccess"; i++)
            {
                // Each bitmap is encoded as a JPEG at quality 100 and sent as base64. Page index i
                // is named displayNumber_(i + 1), so order A12's first page is "A12_1.jpg".
                var response = await _brokerageService.UploadDocument(new DocumentUploadRequest
                {
                    base64FileContent = Convert.ToBase64String(SKImage.FromBitmap(pages[i].BitmapImageSource).Encode(SKEncodedImageFormat.Jpeg, 100).ToArray()),
                    documentName = $"{PresentationModel.displayNumber}_{i + 1}.jpg",
                    carrierId = AppConfiguration.CarrierCode,
                    orderCode = PresentationModel.displayNumber,
                    tripCode = PresentationModel.tripId,
                    documentTypeCode = "POD",
                    isIberianLoad = PresentationModel.isIberianTrip,
                    userName = AppConfiguration.User?.name
                });
                // The result can only change from success to failure, never back.
                result = response.IsError ? "Podfailure" : result;
            }
            // The pages are cleared only when every page succeeded, so a failed or offline attempt
            // keeps them for a retry. The removal also drops this order's entries whose bitmap was
            // null. With no pages and a connection, the result is still "Podsuccess" with a count
            // of 0.
            if (result == "Podsuccess")
                CroppedImagesList.RemoveAll(page => page.OrderID == PresentationModel.displayNumber);
            // Navigation is marshalled to the UI thread, whichever thread the preceding awaits
            // resumed on.
            await Device.InvokeOnMainThreadAsync(() => _navigationService.NavigateAsync("PODPopups", new NavigationParameters
            {
                { "PoUploadResult", result },
                { "PodImagesCount", pages.Count },
                { "MoveDetail", LoadDetail }
            }));
        }

        private async Task<int> GetReloadsCount(double latitude, double longitude, string city, string[] equipmentCategories, string deliveryDateTime, bool isFromDetails)
        {
            // An unparsable or null date leaves from at default, and today is used instead. The
            // pickup window runs from that day to two days later, so a delivery on day D searches
            // pickups from D to D+2.
            DateTime.TryParse(deliveryDateTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var from);
            return (int)await _brokerageService.GetReloadsCount(new AvailableReloadCountRequest
            {
                OriginLocations = new[] { new LaneSearchFilter { Latitude = latitude, Longitude = longitude, Location = city, Radius = 100, Unit = "Miles" } },
                PickupDate = new Range<DateTime?> { Min = from == default ? DateTime.Today : from, Max = (from == default ? DateTime.Today : from).AddDays(2) },
                EquipmentCategory = equipmentCategories,
                PartnerIdentifier = AppConfiguration.CarrierCode,
            });
        }

        private void FetchTruckEmptyIfLocationAndTimeStampAvailable()
        {
            // The truck-empty layout shows only when both a location and a time are present;
            // either one empty hides it.
            IsTruckEmptyLayoutVisible = !string.IsNullOrEmpty(TruckEmptyLocation) && !string.IsNullOrEmpty(TruckEmptyTime);
            OnPropertyChanged(nameof(IsTruckEmptyLayoutVisible));
        }
        #endregion

        #region Stops
        private static string GetFormattedAddress(string title, string subtitle)
        {
            // An empty or null title gives the subtitle alone; otherwise the title sits on its own
            // line above it, as in "Dock 4\nWarehouse".
            return string.IsNullOrEmpty(title) ? subtitle : title + "\n" + subtitle;
        }

        private string FormatFeaturedAddress(string address, string city, string state, string postcode)
        {
            // No part is skipped when empty, so ("A", "", "TX", "75001") gives "A, , TX, 75001".
            return address + ", " + city + ", " + state + ", " + postcode;
        }

        private string GetListItemTitle(int sequence, int servicesCount)
        {
            // The origin test comes first, so a single-stop move is titled origin rather than
            // destination.
            if (sequence == 1)
                return Translate("origin").ToUpper();
            if (sequence == servicesCount)
                return Translate("destination").ToUpper();
            // Middle stops are numbered from 1 after the origin: sequence 3 of 5 gives the
            // translated stop text followed by " 2".
            return Translate("MoveDetails_Stop_Text").ToUpper() + " " + (sequence - 1);
        }

        /// <summary>
        /// A grouped stop gets one row, at its first service; the group's other services get ""
        /// and no row.
        /// </summary>
        private string GetConsolidatedListItemTitle(MoveService service, MoveDetail loadDetail, int groupCount, int? firstGroupId, int mappingId)
        {
            // The service itself never matches because its own sequence is not less than itself.
            // If sequences 2 and 3 share mapping id 5, sequence 2 gets the normal title and
            // sequence 3 gets "". A mappingId of 0 or less always gets a title.
            if (mappingId > 0 && loadDetail.services.Any(s => s.consolidatedServiceId == mappingId && s.sequence < service.sequence))
                return string.Empty;
            return GetListItemTitle(service.sequence, loadDetail.services.Count);
        }

        private Color GetServiceTypeTextColor(string type)
        {
            // Only the exact, case-sensitive "Pickup" gets blue; every other type, including null,
            // gets green.
            return type == "Pickup" ? Color.FromHex("#0091EA") : Color.FromHex("#00C853");
        }

        private string GetServiceTypeText(string type, int sequence, int serviceCount)
        {
            // A delivery gets the deliver text only at the last sequence. Earlier deliveries and
            // any other type fall through to the drop-off text.
            if (type == "Pickup")
                return Translate("Dashboard_Pickup").ToUpper();
            if (type == "Delivery" && sequence == serviceCount)
                return Translate("MoveDetails_Deliver").ToUpper();
            return Translate("dropof6460").ToUpper();
        }

        /// <summary>
        /// Side effect: sets the pickup or drop-off warning that GetAppointmentText reads.
        /// </summary>
        private string GetAppointmentTime(string type, string appointmentWindowStart, string appointmentWindowEnd, string timeZoneCode)
        {
            // Every type other than "Pickup" writes the drop-off flag. Each call overwrites the
            // flag for its kind, so only the latest call counts.
            var warning = CommonUtilities.CheckAppointmentValidation(appointmentWindowStart, appointmentWindowEnd, HasAccessorialsAccess);
            if (type == "Pickup")
                IsPickUpWarningVisible = warning;
            else
                IsDropOffWarningVisible = warning;
            // With a warning, only the formatted start date and a trailing " • " are returned,
            // with no time zone. Without one, the pickup range is followed by a space and the zone
            // code.
            return warning ? CommonUtilities.DateFormat(appointmentWindowStart) + " • " : CommonUtilities.SetPickupDateTime(appointmentWindowStart, appointmentWindowEnd) + " " + timeZoneCode;
        }

        private string GetAppointmentText(string type)
        {
            var warning = type == "Pickup" ? IsPickUpWarningVisible : IsDropOffWarningVisible;
            // With no warning from the last matching GetAppointmentTime, an empty string is
            // returned.
            return warning ? Translate("calltoconfi2904") : "";
        }

        private string GetConsolidatedAppointmentTime(string type, string appointmentWindowStart, string timeZoneCode, string appointmentWindowEnd, List<ConsolidatedService> group, List<MoveService> groupServices)
        {
            // The parameter order differs from GetAppointmentTime: timeZoneCode comes before
            // appointmentWindowEnd. The result and the warning-flag side effect match a direct
            // GetAppointmentTime call for the same window.
            return GetAppointmentTime(type, appointmentWindowStart, appointmentWindowEnd, timeZoneCode);
        }

        /// <summary>
        /// A stop is open when it is not left yet and the stop before it (if any) is.
        /// </summary>
        private bool GetActiveStopVisibility(MoveService service, MoveService previousStopService)
        {
            // The first stop has no previous service, so it is open until departed. Stop 2 becomes
            // open only once stop 1 has an actualDeparture, and closes when it gets its own.
            return string.IsNullOrEmpty(service.actualDeparture) && (previousStopService == null || !string.IsNullOrEmpty(previousStopService.actualDeparture));
        }

        private bool GetIncidentVisibilityValue(MoveService service, int index, int servicesCount, string title)
        {
            // No incident is recorded on a stop of this data.
            return false;
        }

        /// <summary>
        /// A check call is due at a stop of a started move that is not left yet.
        /// </summary>
        private bool SetCheckCallButtonVisibility(MoveService service, MoveDetail loadDetail, int index, bool isStatusUpdated)
        {
            // string.Equals on the constant is ordinal, and a null move status gives false. A
            // status update already made hides the button, as does a departure already recorded at
            // this stop.
            return IN_PROGRESS_LOAD.Equals(loadDetail.status) && !isStatusUpdated && string.IsNullOrEmpty(service.actualDeparture);
        }

        private bool SetConsolidatedCheckCallButtonVisibility(MoveService service, MoveDetail loadDetail, int index, bool isStatusUpdated, List<MoveService> groupServices, string title)
        {
            // For a grouped stop, the button stays visible while any service in the group is not
            // yet departed. An empty group gives false and hides it.
            return IN_PROGRESS_LOAD.Equals(loadDetail.status) && !isStatusUpdated && groupServices.Any(s => string.IsNullOrEmpty(s.actualDeparture));
        }

        private string SetIndicatorIcon(MoveService service, MoveDetail loadDetail, int index)
        {
            // Departure is checked first, so a departed stop shows the tick whatever its arrival
            // state.
            if (!string.IsNullOrEmpty(service.actualDeparture))
                return blackTickMark;
            return !string.IsNullOrEmpty(service.actualArrival) ? locationActiveIcon : locationInActiveIcon;
        }

        /// <summary>
        /// The check call due at a stop: arrival first, then departure.
        /// </summary>
        private string CurrentStatus(MoveService service, MoveDetail loadDetail, int index)
        {
            // An empty actualArrival always gives the arrival prompt. After arrival, pickups get
            // one departure text and every other type gets the other.
            if (string.IsNullOrEmpty(service.actualArrival))
                return Translate("confir6073").ToUpper();
            return service.serviceType == "Pickup" ? Translate("confirmDepa8674").ToUpper() : Translate("confir9703").ToUpper();
        }

        private string CurrentConStatus(MoveService service, MoveDetail loadDetail, int index, List<MoveService> groupServices, string title)
        {
            // The group asks for arrival until every grouped service has arrived. After that, the
            // departure text depends on the type of the service passed in, not on the rest of the
            // group.
            if (groupServices.Any(s => string.IsNullOrEmpty(s.actualArrival)))
                return Translate("confir6073").ToUpper();
            return service.serviceType == "Pickup" ? Translate("confirmDepa8674").ToUpper() : Translate("confir9703").ToUpper();
        }

        private async Task<int> GetPODUploadedCountAsync(string loadIdentifier, string customerOrderNumber)
        {
            // Counts the proof-of-delivery paperwork saved in the local database for this order; a
            // null result counts as 0.
            var paperworks = await DatabaseInstance.pODDataBase.GetPaperworksBasedOnOrderNumber(loadIdentifier, customerOrderNumber);
            return paperworks?.Count ?? 0;
        }

        private async Task<int> GetConsolidatedPODCount(string loadIdentifier, List<string> customerOrderNumbers)
        {
            // Same count over several order numbers at once, so a grouped stop gets one total;
            // null again counts as 0.
            var paperworks = await DatabaseInstance.pODDataBase.GetPODsBasedOnOrderNumbers(loadIdentifier, customerOrderNumbers);
            return paperworks?.Count ?? 0;
        }
        #endregion
    }
}
