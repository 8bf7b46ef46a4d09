/*
 * Fills the three status tabs of My Loads. Each time IsActive turns true, and on every navigation
 * here, RefreshCommand runs RefreshAsync. That method gets the driver's moves and the fleet's
 * loads that have no driver, then ShowMoves rebuilds the three collections. Every load is wrapped
 * in an AssignedLoadPresentationModel, which copies the load's fields, builds its card and links
 * its commands back to this view model. Cards record the last load opened from each tab for
 * scrolling back, and the card whose paperwork is in progress. OnNavigatedTo reads that card when
 * the camera, crop or preview pages return.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism;
using Prism.Navigation;
using Prism.Services;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// My Loads: the driver's loads, fetched through TaskRunner's assigned-moves task (the server,
    /// then the local database; the database alone offline), and the carrier's booked loads that
    /// no driver drives yet (the fleet's, to dispatch), one card each, under the Upcoming, Active
    /// and Completed tabs.
    /// </summary>
    public partial class AssignedLoadsPageViewModel
    {
        public const string TRACKINGSTATUS_START_MOVE = "Accepted";
        public const string TRACKINGSTATUS_INPROGRESS = "Dispatched";
        /// <summary>
        /// StatusTabOf matches move.status against these: "Complete" goes to Completed,
        /// "Dispatched" goes to Active, and any other value, null included, goes to Upcoming.
        /// </summary>
        public const string COMPLETE_STATUS = "Complete";

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Holds one loadIdentifier per tab, replaced each time a card in that tab is opened.
        /// </summary>
        private readonly Dictionary<MyLoadsStatusTab, string> lastEnteredLoad = new Dictionary<MyLoadsStatusTab, string>();
        private bool isActive;
        private bool isRefreshing;
        private MyLoadsStatusTab selectedLoadStatusTab = MyLoadsStatusTab.Upcoming;
        /// <summary>The card whose paperwork (a POD or an eBOL) is being photographed.</summary>
        private AssignedLoadPresentationModel paperworkLoad;

        public int currentserviceindex;

        public event EventHandler IsActiveChanged;

        public AssignedLoadsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            this.pageDialogService = pageDialogService;
            RefreshCommand = new Command(async () => await RefreshAsync());
            // The command parameter must be the exact name of a MyLoadsStatusTab member (the match
            // is case-sensitive); any other string makes Enum.Parse throw.
            SelectStatusTabCommand = new Command<string>(tab => SelectedLoadStatusTab = (MyLoadsStatusTab)Enum.Parse(typeof(MyLoadsStatusTab), tab));
        }

        public ObservableCollection<AssignedLoadPresentationModel> AssignedMoves { get; } = new ObservableCollection<AssignedLoadPresentationModel>();
        public ObservableCollection<AssignedLoadPresentationModel> ActiveMoves { get; } = new ObservableCollection<AssignedLoadPresentationModel>();
        public ObservableCollection<AssignedLoadPresentationModel> CompletedMoves { get; } = new ObservableCollection<AssignedLoadPresentationModel>();

        public ICommand RefreshCommand { get; }
        public ICommand SelectStatusTabCommand { get; }

        /// <summary>Set by the page: scrolls a tab's list to the load last opened from it.</summary>
        public Action<MyLoadsStatusTab> ScrollToLastEnteredLoad { get; set; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            // This raises IsRefreshing only; RefreshAsync raises IsNoLoadsVisible itself once
            // refreshing ends.
            set => SetProperty(ref isRefreshing, value);
        }

        public MyLoadsStatusTab SelectedLoadStatusTab
        {
            get => selectedLoadStatusTab;
            set
            {
                // The dependent flags are raised only on a real change. IsNoLoadsVisible is among
                // them because each tab counts its own collection.
                if (SetProperty(ref selectedLoadStatusTab, value))
                {
                    RaisePropertyChanged(nameof(IsUpcomingTabSelected));
                    RaisePropertyChanged(nameof(IsActiveTabSelected));
                    RaisePropertyChanged(nameof(IsCompletedTabSelected));
                    RaisePropertyChanged(nameof(IsNoLoadsVisible));
                }
            }
        }

        public bool IsUpcomingTabSelected => SelectedLoadStatusTab == MyLoadsStatusTab.Upcoming;
        public bool IsActiveTabSelected => SelectedLoadStatusTab == MyLoadsStatusTab.Active;
        public bool IsCompletedTabSelected => SelectedLoadStatusTab == MyLoadsStatusTab.Completed;

        /// <summary>
        /// False during a refresh, while ShowMoves clears and refills the lists. Example: Active
        /// selected and ActiveMoves empty after a refresh gives true.
        /// </summary>
        public bool IsNoLoadsVisible => !IsRefreshing && MovesOf(SelectedLoadStatusTab).Count == 0;

        public bool IsActive
        {
            get => isActive;
            set
            {
                // Setting the same value again does nothing. A change always fires
                // IsActiveChanged, and only a change to true starts a refresh.
                if (isActive != value)
                {
                    isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                    if (isActive)
                    {
                        RefreshCommand.Execute(null);
                    }
                }
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Back from the media sheet a card's paperwork opened, the photo is taken; back from its
        /// crop, a POD is uploaded (or retaken) and an eBOL previewed for its signature request.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Execute does not wait for the refresh, so the paperwork steps below run while the
            // lists reload.
            RefreshCommand.Execute(null);
            var load = paperworkLoad;
            // Only a return from a card's paperwork flow has a card here; any other arrival just
            // refreshes.
            if (load == null)
            {
                return;
            }
            // Each key is checked separately, so a parameter set with more than one key runs each
            // matching step in this order.
            if (parameters.ContainsKey("EbolUploadOption"))
            {
                // The page name given here matches the PageName that the action sheet received, so
                // the camera flow can route its result back to this list.
                await OpenCameraAsync(parameters.GetValue<string>("Upload_Source"), load.displayNumber, load.tripId, load.loadIdentifier, null, parameters.GetValue<string>("EbolUploadOption"), "MOVE_DETAILS_LISTVIEW_PAGE");
            }
            if (parameters.ContainsKey("PODRetake"))
            {
                await OpenCameraAsync("Pod", load.displayNumber, load.tripId, load.loadIdentifier, load.PresentedLoad);
            }
            if (parameters.ContainsKey("PODSUMBIT"))
            {
                // Submits the stored Base64ofImage with the identifiers of the card that started
                // the paperwork.
                await SubmitPOD(Base64ofImage, load.displayNumber, load.tripId, load.loadIdentifier, load.PresentedLoad);
            }
            if (parameters.ContainsKey("EbolSubmitOption"))
            {
                await _navigationService.NavigateAsync("PODPreviewPage", new NavigationParameters { { "DisplayNumber", load.displayNumber }, { "Upload_Source", "Ebol" }, { "ebolListofImages", true } });
            }
        }

        /// <summary>
        /// Loads the driver's moves: online from the server through TaskRunner (which also keeps
        /// them in MoveDetailsDatabase), offline from that database; and, online, the fleet's loads
        /// that need a driver.
        /// </summary>
        public async Task RefreshAsync()
        {
            // While a refresh is running, a new call returns at once; IsRefreshing is set before
            // the first await, so two quick calls cannot both get past this check. Without a
            // signed-in user nothing is fetched.
            if (IsRefreshing || AppConfiguration.User == null)
            {
                return;
            }
            IsRefreshing = true;
            try
            {
                // A null result, or ReturnData that is not a List<MoveDetail>, falls back to the
                // moves stored locally under the user's name.
                var result = await TaskRunner.ProcessTask(new GetAssignedMovesTask(), false);
                var moves = result?.ReturnData as List<MoveDetail>;
                if (moves == null)
                {
                    moves = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesForAUserAsync(AppConfiguration.User.name);
                }
                // Keeps only fleet loads whose driverUsernames is null or empty. A null reply
                // becomes an empty list at the next line.
                var fleetLoads = (await _brokerageService.GetAssignedFleetLoads(AppConfiguration.CarrierCode))?.Where(l => string.IsNullOrEmpty(l.driverUsernames)).ToList();
                await ShowMoves(moves ?? new List<MoveDetail>(), fleetLoads ?? new List<MoveDetail>());
            }
            catch (Exception ex)
            {
                // Failures are logged and not shown to the user. The collections keep whatever
                // ShowMoves had added before the exception.
                await _brokerageService.SendLogs("Exception in AssignedLoadsPageViewModel.RefreshAsync: " + ex.Message);
            }
            finally
            {
                IsRefreshing = false;
                RaisePropertyChanged(nameof(IsNoLoadsVisible));
            }
            // This runs after the lists are final and the flags are raised, even after a logged
            // failure; only the early return at the top skips it.
            ScrollToLastEnteredLoad?.Invoke(SelectedLoadStatusTab);
        }

        private async Task ShowMoves(List<MoveDetail> moves, List<MoveDetail> fleetLoads)
        {
            // All three tabs are rebuilt from scratch on every refresh, so no card from an earlier
            // load stays.
            AssignedMoves.Clear();
            ActiveMoves.Clear();
            CompletedMoves.Clear();
            // The driver's loads and the fleet's loads are merged and sorted by pickupWindowStart,
            // earliest first. Each tab therefore keeps that order.
            foreach (var move in moves.Concat(fleetLoads).OrderBy(m => m.pickupWindowStart))
            {
                // The tabs are stored on the MoveDetail before it is wrapped, because the card's
                // constructor copies them and branches on them.
                move.SelectedLoadStatusTab = StatusTabOf(move);
                // Contains compares against the same objects fetched for the fleet, so only loads
                // from that list are marked MyFleets.
                move.SelectedLoadCategoryTab = fleetLoads.Contains(move) ? MyLoadsCategoryTab.MyFleets : MyLoadsCategoryTab.MyLoads;
                var presentationModel = new AssignedLoadPresentationModel(move, this);
                // Cards are built one after another: the loop waits for each Upcoming card's
                // reload count before adding that card and going on.
                if (move.SelectedLoadStatusTab == MyLoadsStatusTab.Upcoming)
                {
                    // An upcoming load's reloads button shows the count of reloads near its delivery.
                    await presentationModel.UpdateReloadCountAsync();
                }
                MovesOf(move.SelectedLoadStatusTab).Add(presentationModel);
            }
        }

        private static MyLoadsStatusTab StatusTabOf(MoveDetail move)
        {
            if (COMPLETE_STATUS.Equals(move.status))
                return MyLoadsStatusTab.Completed;
            if (TRACKINGSTATUS_INPROGRESS.Equals(move.status))
                return MyLoadsStatusTab.Active;
            return MyLoadsStatusTab.Upcoming;
        }

        /// <summary>
        /// Upcoming, and any other value, maps to AssignedMoves.
        /// </summary>
        private ObservableCollection<AssignedLoadPresentationModel> MovesOf(MyLoadsStatusTab tab)
        {
            switch (tab)
            {
                case MyLoadsStatusTab.Active:
                    return ActiveMoves;
                case MyLoadsStatusTab.Completed:
                    return CompletedMoves;
                default:
                    return AssignedMoves;
            }
        }

        /// <summary>The card of the load last opened from a tab, for the page to scroll back to.</summary>
        public AssignedLoadPresentationModel GetScrollToItem(MyLoadsStatusTab tab)
        {
            // Returns null when the tab has no remembered load, or when that load is no longer in
            // the tab, for example after a refresh moved it from Upcoming to Active.
            return lastEnteredLoad.TryGetValue(tab, out var loadIdentifier)
                ? MovesOf(tab).FirstOrDefault(m => m.loadIdentifier == loadIdentifier)
                : null;
        }

        private void RememberEnteredLoad(AssignedLoadPresentationModel presentationModel)
        {
            // The key is the card's tab when it was opened, so each tab remembers its own load.
            lastEnteredLoad[presentationModel.SelectedLoadStatusTab] = presentationModel.loadIdentifier;
        }

        /// <summary>The number of reloads near a delivery point.</summary>
        public async Task<long> GetReloadsCount(double latitude, double longitude, string city, string[] equipmentCategories, string deliveryDateTime, bool isFromDetails)
        {
            // An empty or unparsable string leaves from at default(DateTime). The pickup range
            // then runs from today to today plus two days; otherwise it runs from the parsed
            // delivery time to two days after it.
            DateTime.TryParse(deliveryDateTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var from);
            return await _brokerageService.GetReloadsCount(new AvailableReloadCountRequest
            {
                OriginLocations = new[] { new LaneSearchFilter { Latitude = latitude, Longitude = longitude, Location = city, Radius = 100, Unit = "Miles" } },
                PickupDate = new Range<DateTime?> { Min = from == default ? DateTime.Today : from, Max = (from == default ? DateTime.Today : from).AddDays(2) },
                EquipmentCategory = equipmentCategories,
                PartnerIdentifier = AppConfiguration.CarrierCode,
            });
        }

        public partial class AssignedLoadPresentationModel
        {
            public enum LoadMovementStatus
            {
                Arrival,
                Departure
            }

            private readonly AssignedLoadsPageViewModel baseViewModel;
            private readonly INavigationService _navigationService;
            private readonly IBrokerageService _brokerageService;
            private int? mappingid;
            private int? destmappingid;
            /// <summary>
            /// GetConsolidatedAppointmentTime uses this group id when no valid stop index is given.
            /// </summary>
            public int? curmappingid;

            public AssignedLoadPresentationModel(MoveDetail load, AssignedLoadsPageViewModel viewModel)
            {
                // Copies each MoveDetail property that can be both read and written onto this
                // card, which for SetValue must be an instance of MoveDetail. Reference values,
                // such as the services list, are shared with the load and not duplicated.
                foreach (var property in typeof(MoveDetail).GetProperties())
                {
                    if (property.CanRead && property.CanWrite)
                    {
                        property.SetValue(this, property.GetValue(load));
                    }
                }
                // Null lists become empty ones, so the stop-building steps below can loop over
                // them without null checks.
                services = services ?? new List<MoveService>();
                consolidatedServices = consolidatedServices ?? new List<ConsolidatedService>();

                baseViewModel = viewModel;
                _navigationService = viewModel._navigationService;
                _brokerageService = viewModel._brokerageService;
                PresentedLoad = load;
                MoveDetailResponse = load;
                DriverUsername = driverUsernames;
                IsManagedTransLoad = IsMTLoad;
                OrderNumberText = Translate("Order_Number_Small_Text") + " ";
                PickupLocationText = CreateFormattedAddress(pickupCity, pickupState, pickupCountry, pickupPostalCode);
                FeaturedAddress = FormatFeaturedAddress(pickupAddress, pickupCity, pickupState, pickupPostalCode);
                DeliveryLocationText = CreateFormattedAddress(deliveryCity, deliveryState, deliveryCountry, deliveryPostalCode);
                IsTrailerNumber = !string.IsNullOrEmpty(trailerNumber);
                // A load that needs no validation counts as complete. Example: required and not
                // complete gives ValidationRequiredLoads true; not required sets
                // IsValidationComplete true, so ValidationRequiredLoads is false.
                IsValidationComplete = IsValidationComplete || !IsValidationRequired;
                ValidationRequiredLoads = IsValidationRequired && !IsValidationComplete;
                ConfirmLoadReqTexts = Translate("requiresava8714");
                IsLoyaltyRedemption = HasLoyaltyRedemption;
                // A driver is dispatched (added or edited) before the move starts.
                IsDispatchDetailsAdded = SelectedLoadStatusTab == MyLoadsStatusTab.Upcoming && !string.IsNullOrEmpty(DriverUsername);
                // On an Upcoming card exactly one of the two flags is true; on Active and
                // Completed cards both are false.
                IsDispatchDetailsNotAdded = SelectedLoadStatusTab == MyLoadsStatusTab.Upcoming && string.IsNullOrEmpty(DriverUsername);
                TrackingStatus = trackingStatusCode;
                // Offered where the server enables eBOL; the destination steps hide it again.
                IsEsignBOLVisible = AppConfiguration.appConfigDetails.IsEbolEnabled;

                // The load is recorded before navigating, so GetScrollToItem can find this card
                // when the list comes back. A parameter that is not a MoveDetail is passed on as
                // null.
                GoToMoveDetails = new Command(obj =>
                {
                    baseViewModel.RememberEnteredLoad(this);
                    GoTomovedetailsAsync(obj as MoveDetail);
                });
                CheckCallsButtonClicked = new Command(OnCheckCallsButtonClicked);
                StartMoveCommand = new Command(() => OnstartMoveClickedAsync(this));
                AddOrEditDispatchCommand = new Command(OnAddOrEditDispatchCommand);
                GoToReloads = new Command(OnGoToReloads);
                GoToeSignBOLCommand = new Command(() =>
                {
                    // The card is recorded first, so OnNavigatedTo knows which load the eBOL flow
                    // returns for.
                    baseViewModel.paperworkLoad = this;
                    OnGoToeSignBOLClicked();
                });

                // Both run before the status branch below, which on completed loads reads
                // MoveServicesPresentationModelList.
                PopulateMoveServicesList(this);
                SetConsolidatedStopsData(this);

                // The status tests match those in StatusTabOf, so each card's layout agrees with
                // the tab it sits in.
                if (COMPLETE_STATUS.Equals(status))
                {
                    UIForMultiStop(SelectedLoadCategoryTab, status, this);
                    // The departed date shows only when the last service has an ActualDeparture;
                    // an empty or null list hides it.
                    DepartedDateVisible = !string.IsNullOrEmpty(MoveServicesPresentationModelList.LastOrDefault()?.ActualDeparture);
                    CheckCallsButtonVisibility = false;
                    // As on the move's details: paperwork for a delivered load that is no travel order.
                    IsAddPaperWorkIsVisible = !isTravelOrder;
                    SubmitPaperworkText = Translate("submitPaperwork");
                    // The card is recorded before the action sheet opens, and OnNavigatedTo
                    // continues the POD flow for it on return.
                    SubmitPaperWorkClicked = new Command(async () =>
                    {
                        baseViewModel.paperworkLoad = this;
                        await _navigationService.NavigateAsync("ActionSheetPage", new NavigationParameters { { "PageName", "MOVE_DETAILS_LISTVIEW_PAGE" }, { "Upload_Source", "Pod" } });
                    });
                }
                else if (TRACKINGSTATUS_INPROGRESS.Equals(status))
                {
                    UIForMultiStop(SelectedLoadCategoryTab, status, this);
                    CheckCallsButtonVisibility = true;
                }
                else
                {
                    // Any status other than Complete or Dispatched gets the start-move layout, as
                    // in StatusTabOf.
                    StartMoveUI(SelectedLoadCategoryTab);
                }
            }

            public MoveDetail PresentedLoad { get; set; }
            public MoveDetail MoveDetailResponse { get; set; }
            public MoveServicesList MoveServicesPresentationModelList { get; set; }
            public ObservableCollection<MoveServicesPresentationModel> DestinationPointsList { get; set; }
            public ObservableCollection<AssignedLoadsStopModel> Stops { get; } = new ObservableCollection<AssignedLoadsStopModel>();
            public DispatchDetailModel DispatchDetailPresentationModel { get; set; }

            public ICommand GoToMoveDetails { get; }
            public ICommand CheckCallsButtonClicked { get; }
            public ICommand StartMoveCommand { get; }
            public ICommand AddOrEditDispatchCommand { get; }
            public ICommand GoToReloads { get; }
            public ICommand GoToeSignBOLCommand { get; }

            public string OrderNumberText { get; set; }
            public string PickupLocationText { get; set; }
            public string DeliveryLocationText { get; set; }
            public string DriverUsername { get; set; }
            public string AssignedToText { get; set; } = Translate("assignedTo") + " ";
            public string TrackingStatus { get; set; }
            public string FeaturedAddress { get; set; }
            public string AppropriateTimeZone { get; set; } = "";
            public bool HasLoadBoardAccess { get; set; }
            public bool IsManagedTransLoad { get; set; }
            public bool IsLessThanThresholdTime { get; set; } = true;
            public bool IsEnableGoToMoveDetailsClick { get; set; } = true;

            public bool ValidationRequiredLoads { get; set; }
            public string ConfirmLoadReqTexts { get; set; }
            public bool IsLoyaltyRedemption { get; set; }
            public string RewardsText { get; set; }

            public bool IsDispatchDetailsAdded { get; set; }
            public bool IsDispatchDetailsNotAdded { get; set; }
            public string DispatchValidationIcon { get; set; } = "";
            public string DispatchValidationText { get; set; }

            public long ReloadsCount { get; set; }
            public string ReloadsCountText { get; set; }
            public bool IsReloadsSectionVisible { get; set; }

            public bool IsPickUpWarningVisible { get; set; }
            public bool IsDropOffWarningVisible { get; set; }

            public string CheckCallsText { get; set; }
            public bool CheckCallsButtonVisibility { get; set; }
            public bool CheckcallsMessageLayout { get; set; }
            public bool ArrivalDetailsLayout { get; set; }
            public string ArrivedCheckCallDetails { get; set; }
            public bool DepartedDateVisible { get; set; }
            public string DepartedDetinationDetails { get; set; }
            public bool IsAddPaperWorkIsVisible { get; set; }
            public string SubmitPaperworkText { get; set; }
            public ICommand SubmitPaperWorkClicked { get; set; }

            public bool IsMyLoadsTab { get; set; }
            public bool AssignedUserVisiblity { get; set; }
            public bool IsOriginImageVisible { get; set; }
            public bool IsOriginTextVisible { get; set; }
            public bool IsAddressVisible { get; set; }
            public bool IsPostalcodeVisible { get; set; }
            public bool IsPickupLocationVisible { get; set; }
            public bool IsRouteImageVisible { get; set; }
            public bool IsDestinationImageVisible { get; set; }
            public bool IsDestinationTextVisible { get; set; }
            public bool IsPickUpLayoutVisible { get; set; }
            public bool IsDropOffLayoutVisible { get; set; }
            public bool IsPickUpAddressVisible { get; set; }
            public bool IsDropOffAddressVisible { get; set; }
            public bool IsEsignBOLVisible { get; set; }
            public bool IsEsignBOLCompleted { get; set; }
            public bool StartMovePickupTimeVisible { get; set; }

            public string PickUpCompleteAddress { get; set; }
            public string PickupStateCity { get; set; }
            public string PickUpTimeWindow { get; set; }
            public string DropOffCompleteAddress { get; set; }
            public string DropOffStateCity { get; set; }
            public string DropOffTimeWindow { get; set; }

            private string DepartedDestinationText => Translate("DepartedDestination_DepartedDestinationText");

            /// <summary>
            /// Waits for this card's reload count, then hands it to UpdateReloadCount.
            /// </summary>
            internal async Task UpdateReloadCountAsync() => UpdateReloadCount(await GetReloadsTask(this));

            private void UpdateReloadsCountUI()
            {
                // A count of 0 hides the section, but the text is still built; for example, 3
                // gives "3 " followed by the translated word for reloads.
                IsReloadsSectionVisible = ReloadsCount > 0;
                ReloadsCountText = ReloadsCount + " " + Translate("reloads4672");
            }

            /// <summary>
            /// The row title of a stop: origin for the first service, destination for the last (or
            /// one consolidated with it), stop for those between; each row counts one stop.
            /// </summary>
            private TitleWithCount GetConsolidatedListItemTitle(MoveService service, MoveDetail loadDetail, int count, int? destinationMappingId, int mappingId, ObservableCollection<AssignedLoadsStopModel> stops)
            {
                // Every row counts as one stop, whatever group it belongs to.
                var title = new TitleWithCount { count = 1 };
                // Sequence 1 is the origin. The last sequence (equal to services.Count), or a
                // positive mapping id equal to the destination's, is a destination. Example with 4
                // services: sequence 4 is a destination, and sequence 2 with mappingId 7 and
                // destinationMappingId 7 is too; mappingId 0 never matches.
                if (service.sequence == 1)
                {
                    title.tracktitle = Translate("origin");
                }
                else if (service.sequence == loadDetail.services.Count || (mappingId > 0 && mappingId == destinationMappingId))
                {
                    title.tracktitle = Translate("destination");
                }
                else
                {
                    title.tracktitle = Translate("MoveDetails_Stop_Text");
                }
                return title;
            }

            /// <summary>
            /// The appointment window of a consolidated group: from the earliest start to the latest
            /// end of the stops sharing the current (index -1) or the given stop's mapping id.
            /// </summary>
            private string GetConsolidatedAppointmentTime(MoveDetail loadDetail, int index)
            {
                // An index outside the list, -1 included, gives no stop, and the group then comes
                // from curmappingid.
                var stop = index >= 0 && index < loadDetail.services.Count ? loadDetail.services[index] : null;
                var groupId = stop != null
                    ? loadDetail.consolidatedServices.Find(c => c.loadStopId == stop.loadStopId)?.mappingId
                    : curmappingid;
                // The group is every service that has a consolidated entry with the same mapping
                // id as the chosen stop.
                var group = loadDetail.services
                    .Where(s => loadDetail.consolidatedServices.Any(c => c.loadStopId == s.loadStopId && c.mappingId == groupId))
                    .ToList();
                if (group.Count == 0)
                {
                    // With no group, a real stop shows its own window and time zone, and no stop
                    // gives an empty string.
                    return stop == null ? "" : CommonUtilities.SetPickupDateTime(stop.appointmentWindowStart, stop.appointmentWindowEnd) + " " + stop.TimeZoneCode;
                }
                // Start and end may come from different stops. Example: stops from 8 to 10 and
                // from 9 to 12 with one mapping id give 8 to 12, shown in the time zone of the
                // stop ending at 12.
                var start = group.OrderBy(s => s.appointmentWindowStart).First();
                var end = group.OrderBy(s => s.appointmentWindowEnd).Last();
                return CommonUtilities.SetPickupDateTime(start.appointmentWindowStart, end.appointmentWindowEnd) + " " + end.TimeZoneCode;
            }
        }
    }
}
