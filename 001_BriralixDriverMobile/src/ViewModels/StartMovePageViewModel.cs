/*
 * View model for the screen where a driver confirms starting a move. OnNavigatedTo copies the
 * incoming navigation parameters into properties. The accept command then runs OnStartMove,
 * ClickAcceptButton and OnAcceptButtonClicked in turn. That flow checks connectivity and device
 * location, records the active move id, tries to log a geo ping, and picks one of three outcomes:
 * a position came back, GPS tracking is disabled, or neither. Each outcome navigates to
 * AddNewDriversResultPage with its own parameters. State is shared through the static
 * AppConfiguration (ActiveMoveIds, ApplicationDictionary, ActiveStartMoveModelOrderId), and the
 * back command returns the order, tab and start flag to the previous page.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using static Briralix.DriverMobile.ViewModels.ShareLocationTrackingPageViewModel;
using Microsoft.AppCenter.Analytics;

namespace Briralix.DriverMobile.ViewModels
{
    public class StartMovePageViewModel : BindableBase, INavigationAware
    {
        #region Constants
        const string START_MOVE = "StartMove";
        /// <summary>
        /// ENABLED_BUTTON_COLOR is the starting value of ButtonEnableColor; OnNavigatedTo switches
        /// to DISABLED_BUTTON_COLOR when the caller asks for validation.
        /// </summary>
        const string ENABLED_BUTTON_COLOR = "#333333";
        const string DISABLED_BUTTON_COLOR = "#9e9e9e";
        #endregion

        #region Private Members
        INavigationService _navigationService;
        IGPSTrackingService _gpsTrackingService;
        IBrokerageService _brokerageService;
        string PageNavigationSource;
        /// <summary>
        /// Set to true only after a start that obtained a position, restored from a BACK_BUTTON
        /// parameter, and handed back to the previous page by OnGoBackCommand.
        /// </summary>
        public bool IsStartMovePerformed;
        MoveDetail loadDetail;
        /// <summary>
        /// Counts accept attempts. It is reset on the location-off path, on success with a
        /// position, and on entering the forced-ping path, but not on the other failure paths. For
        /// example, two taps that end with GPS tracking disabled leave it at 2, so the third tap
        /// makes it 3 and takes the forced path.
        /// </summary>
        int buttonClick = 0;
        #endregion

        #region Properties
        public ICommand AcceptButtonClicked { get; set; }
        public string WorkOrderIdentifier { get; set; } = string.Empty;
        public ICommand GoBackCommand { get; set; }

        public string StartMoveText => BindableBase.Translate("confir1516");
        public string ETAToOriginText => BindableBase.Translate("eTAtoO1530");
        public string ConfirmText => BindableBase.Translate("Confirm_Text").ToUpper();
        public string CommentsText => BindableBase.Translate("Comments_Caps_Text");
        public string Address { get; set; }
        public string PickupLatitude { get; set; }
        public string PickupLongitude { get; set; }
        public bool NavigateToDetail { get; set; }
        public string DriverUserName { get; set; }
        public bool IsValidationRequired { get; set; }
        public string SelectedinnerTab { get; set; }
        public string ButtonEnableColor { get; set; } = ENABLED_BUTTON_COLOR;
        public string DisplayNumber { get; set; }

        public string TrailerPlateNumber { get; set; } = "";

        public string BriralixContactNumber { get; set; }

        public string ScreenName { get; set; }

        /// <summary>
        /// Both strings are formatted on each read with the invariant culture, as 24-hour
        /// hour:minute and day/month/two-digit year, so they show the current clock rather than a
        /// stored value.
        /// </summary>
        public string StartMoveTimes => DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture);
        public string StartMoveDates => DateTime.Today.ToString("dd/MM/yy", CultureInfo.InvariantCulture);
        public string Comments { get; set; }
        /// <summary>
        /// Unlike StartMoveTimes, these are captured once when the view model is built and do not
        /// advance afterwards.
        /// </summary>
        public TimeSpan StartMoveTime { get; set; } = DateTime.Now.TimeOfDay;
        public DateTime StartMoveDate { get; set; } = DateTime.Now;
        public bool isIberianLoad { get; set; }
        public MyLoadsCategoryTab LoadCategoryTab { get; set; }
        public MoveDetail MoveDetails { get; set; }
        #endregion

        /// <summary>
        /// The constructor subscribes this instance to "GeoPingIntervals" messages from
        /// ShareLocation. Each such message re-sends the geo ping interval through the GPS service
        /// for as long as the subscription holds.
        /// </summary>
        public StartMovePageViewModel(IPageDialogService pageDialogService, INavigationService navigationService, IGPSTrackingService gpsTrackingService, IBrokerageService brokerageService) : base(navigationService)
        {
            dialogService = pageDialogService;
            _navigationService = navigationService;
            _gpsTrackingService = gpsTrackingService;
            _brokerageService = brokerageService;
            AcceptButtonClicked = new Command(OnStartMove);
            GoBackCommand = new Command(OnGoBackCommand);
            MessagingCenter.Subscribe<ShareLocation>(this, "GeoPingIntervals", async (sender) =>
            {
                await Utilities.Utilities.SendGeoPingIntervalAsync(_gpsTrackingService);
            });
        }

        /// <summary>
        /// Pops back to the previous page and tells it which order and main tab were in use and
        /// whether a start was performed. The inner tab is always MyLoadsStatus, whatever
        /// SelectedinnerTab holds, and a new empty CheckCallMessage is attached each time.
        /// </summary>
        public async void OnGoBackCommand()
        {
            NavigationParameters para = new NavigationParameters();
            para.Add("StartMovePage", "StartMovePage");
            para.Add("ordercode", WorkOrderIdentifier);
            para.Add("innertab", MyLoadsStatusTab.MyLoadsStatus);
            para.Add("maintab", LoadCategoryTab);
            para.Add("isIberianLoad", isIberianLoad);
            para.Add("checkcall", new CheckCallMessage());
            para.Add("IsStartMovePerformed", IsStartMovePerformed);
            await _navigationService.GoBackAsync(para);
        }

        /// <summary>
        /// While IsValidationRequired is true the accept command does nothing; in that state
        /// OnNavigatedTo also shows the button in the disabled colour.
        /// </summary>
        public void OnStartMove()
        {
            if (!IsValidationRequired)
            {

                ClickAcceptButton();

            }
        }

        /// <summary>
        /// The internet check runs before the loading overlay is shown, so an early return leaves
        /// no overlay to hide. OnAcceptButtonClicked is async void and is not awaited, so this
        /// method returns as soon as that call reaches its first await.
        /// </summary>
        public async void ClickAcceptButton()
        {
            if (!await ShouldProceedIfNoInternet())
            {
                return;
            }
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

            OnAcceptButtonClicked();
        }
        /// <summary>
        /// Runs the start-move attempt. The outcome depends on device location, an empty order id,
        /// whether a geo ping returned a position, and whether GPS tracking is disabled. Every
        /// branch hides the loading overlay before it navigates, so the caller's ShowLoadingPage is
        /// always paired.
        /// </summary>
        public async void OnAcceptButtonClicked()
        {
            _brokerageService.SendLogs("IN StartMovePageVMOnAcceptButtonClicked");
            buttonClick += 1;
            // With device location off, the attempt counter resets and the result page opens in
            // its "Location Service" mode; this path writes its own OUT log before returning.
            if (!DependencyService.Get<IDeviceSettingsService>().IsDeviceLocationEnabled())
            {
                buttonClick = 0;
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                var navigationParams = new NavigationParameters { { "Location Service", "Location Service" } };
                await _navigationService.NavigateAsync("AddNewDriversResultPage", navigationParams);
                _brokerageService.SendLogs("OUT StartMovePageVMOnAcceptButtonClicked");
                return;
            }
            // Without an order id there is nothing to start, so the screen just goes back; the
            // attempt counter keeps the increment made above.
            if (string.IsNullOrEmpty(WorkOrderIdentifier))
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                OnGoBackCommand();
                return;
            }

            if (NavigateToDetail)
            {
                var loadIdWrapper = new string[] { WorkOrderIdentifier, DriverUserName, SelectedinnerTab };
                // Any subscriber to "NavigateToDetail" from this view model receives a three-item
                // array: order id, driver user name and selected inner tab.
                MessagingCenter.Send(this, "NavigateToDetail", loadIdWrapper);

            }
            // The active move id is recorded before the geo ping, so it is set even when no
            // position is obtained.
            SetActiveMoveId();

            // A null result means no position was logged and selects one of the two fallback
            // branches below.
            var position = await _gpsTrackingService.LogGeoPingIfTrackingIsEnabled(WorkOrderIdentifier, false, AppConfiguration.GeopingComments);
            _brokerageService.SendLogs($"IN StartMovePageVMOnAcceptButtonClicked Location: {position}");
            if (position != null)
            {
                EventIdentifiers eventIdentifiers = new EventIdentifiers()
                {
                    orderNumber = DisplayNumber,
                    TrailerPlateNumber = TrailerPlateNumber
                };
                AnalyticsHelper.KeystoneALFSessionEvent(DependencyService.Get<IBrokerageService>(), "Start Move", "Start Button", "Submit", LoadCategoryTab == MyLoadsCategoryTab.MyLoads ? "MyLoads" : "MyFleet", eventIdentifiers);
                // ActiveMoveIds is checked first so the same order is never added twice.
                if (!AppConfiguration.ActiveMoveIds.Contains(WorkOrderIdentifier))
                {
                    AppConfiguration.ActiveMoveIds.Add(WorkOrderIdentifier);
                }
                await Utilities.Utilities.SendGeoPingIntervalAsync(_gpsTrackingService);
                IsStartMovePerformed = true;
                var moveDetailPostion = StarMoveTask.CopyGeoLocatorPositionInToMoveDetail(position, null);
                var startMoveTask = new StarMoveTask()
                {
                    LoadIdentifier = WorkOrderIdentifier,
                    DriverName = AppConfiguration.User.name,
                    MoveDetailsPosition = moveDetailPostion,
                    CompleteMoveDetails = null,
                };

                // A MyLoads order queues a StarMoveTask through TaskRunner. A MyFleets order is
                // stored in the fleet start-move database by driver name and display number, with
                // no task queued. Any other tab value does neither.
                if (LoadCategoryTab == MyLoadsCategoryTab.MyLoads)
                {
                    TaskRunner.ProcessTask(startMoveTask, true);

                }
                else if (LoadCategoryTab == MyLoadsCategoryTab.MyFleets)
                {
                    var myFleetStartMoveOrderModel = new MyFleetStartMoveDataBaseModel()
                    {
                        DriverName = AppConfiguration.User.name,
                        OrderNumber = DisplayNumber
                    };
                    await DatabaseInstance.MyFleetStartMoveDatabase.SaveItemAsync(myFleetStartMoveOrderModel);
                }

                var navigationParams = new NavigationParameters
                {
                    { "CheckcallsPopup", "CheckcallsPopup" },
                    { "CheckcallResult", true },
                    { "checkcallmessage", BindableBase.Translate("youareEnRou4828") },
                    { "Checkcallfrom", true },
                    { "ordercode", WorkOrderIdentifier },
                    { "ComingFrom", "StartMovePage" }
                };
                // The counter is cleared before navigating, so a later start attempt begins
                // counting from zero.
                buttonClick = 0;

                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                _brokerageService.SendLogs("Success EnrouteToPickup when location != null for order: " + WorkOrderIdentifier);
                await _navigationService.NavigateAsync("AddNewDriversResultPage", navigationParams);
            }
            else if (await CommonUtilities.IsGpsTrackingDisabled())
            {
                // Reached when no position was logged but GPS tracking is reported as disabled.
                // IsGpsTrackingDisabled is queried again here only to build the log text.
                _brokerageService.SendLogs($"IN StartMovePageVMOnAcceptButtonClicked GPSTrackingDisabled: {(await CommonUtilities.IsGpsTrackingDisabled())} for Order:{WorkOrderIdentifier}");

                // Only from the third attempt onward does the start go ahead without a tracked
                // position. Earlier attempts fall through to the en-route page that asks for
                // location access.
                if (buttonClick > 2)
                {
                    buttonClick = 0;
                    // LogGeoPing is tried up to twice with the address. If both return null and a
                    // main page exists, a third call passes the pickup latitude and longitude.
                    // That third result is not assigned, so positions can still be null when it is
                    // copied into the move detail below.
                    Location positions = await _gpsTrackingService.LogGeoPing(WorkOrderIdentifier, Address);
                    _brokerageService.SendLogs($"IN StartMovePageVMOnAcceptButtonClicked GPSTrackingDisabled:{positions}");
                    if (positions == null)
                    {
                        positions = await _gpsTrackingService.LogGeoPing(WorkOrderIdentifier, Address);
                        DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        if (positions == null && Application.Current.MainPage!=null)
                        {
                            await _gpsTrackingService.LogGeoPing(WorkOrderIdentifier, Address, PickupLatitude, PickupLongitude);
                        }
                    }

                    EventIdentifiers eventIdentifiers = new EventIdentifiers()
                    {
                        orderNumber = DisplayNumber,
                        TrailerPlateNumber = TrailerPlateNumber
                    };
                    AnalyticsHelper.KeystoneALFSessionEvent(DependencyService.Get<IBrokerageService>(), "Start Move", "Start Button", "Submit", LoadCategoryTab == MyLoadsCategoryTab.MyLoads ? "MyLoads" : "MyFleet", eventIdentifiers);
                    if (!AppConfiguration.ActiveMoveIds.Contains(WorkOrderIdentifier))
                    {
                        AppConfiguration.ActiveMoveIds.Add(WorkOrderIdentifier);
                    }

                    await Utilities.Utilities.SendGeoPingIntervalAsync(_gpsTrackingService);



                    // The start task is queued only when no TrackALoadPhoneNumber is configured,
                    // and on this path the same rule applies to both tabs, with no fleet database
                    // record written.
                    if (string.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
                    {

                        var moveDetailPostion = StarMoveTask.CopyGeoLocatorPositionInToMoveDetail(positions, null);
                        var startMoveTask = new StarMoveTask()
                        {
                            LoadIdentifier = WorkOrderIdentifier,
                            DriverName = AppConfiguration.User.name,
                            MoveDetailsPosition = moveDetailPostion,
                            CompleteMoveDetails = null,
                        };
                        TaskRunner.ProcessTask(startMoveTask, true);
                    }

                    var navigationParams = new NavigationParameters
                        {
                            { "CheckcallsPopup", "CheckcallsPopup" },
                            { "CheckcallResult", true },
                            { "checkcallmessage", BindableBase.Translate("youareEnRou4828") },
                            { "Checkcallfrom", true },
                            { "ordercode", WorkOrderIdentifier },
                            { "ComingFrom", "StartMovePage" }
                        };
                    // This path returns straight after navigating, so the closing OUT log at the
                    // end of the method is not written.
                    _brokerageService.SendLogs("Success EnrouteToPickup when location disabled as true for order: " + WorkOrderIdentifier);

                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    await _navigationService.NavigateAsync("AddNewDriversResultPage", navigationParams);
                    return;
                }
                // On the first and second attempts, the analytics event carries
                // WorkOrderIdentifier as its order number (the other branches use DisplayNumber)
                // and records "En Route to Pick up" instead of a submit.
                EventIdentifiers eventIdentifier = new EventIdentifiers()
                {
                    orderNumber = WorkOrderIdentifier,
                    TrailerPlateNumber = TrailerPlateNumber
                };

                AnalyticsHelper.KeystoneALFSessionEvent(DependencyService.Get<IBrokerageService>(), "Start Page", "StartMovePage", "En Route to Pick up",
                    LoadCategoryTab == MyLoadsCategoryTab.MyLoads ? "MyLoads" : "MyFleet", eventIdentifier);

                // The first assigned move stored for this order is preferred. If the lookup is
                // null or empty, the MoveDetail received through navigation is passed instead.
                var loadDetailsList = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(WorkOrderIdentifier, "");
                var navigationParamss = new NavigationParameters();

                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                navigationParamss.Add("EN_LOC_ALWAYS", "EN_LOC_ALWAYS");
                navigationParamss.Add("START_MOVE", loadDetailsList != null && loadDetailsList.Count > 0 ? loadDetailsList[0] : MoveDetails);
                await _navigationService.NavigateAsync("AddNewDriversResultPage", navigationParamss);
            }
            else
            {
                // No position and tracking not disabled counts as a failed start. The result page
                // shows a failure message and a contact number, falling back to a fixed number
                // when none was passed in, and the attempt counter is left as is.
                _brokerageService.SendLogs($"Error IN StartMovePageVMOnAcceptButtonClicked for Order:{WorkOrderIdentifier}, location: {position}");

                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                var navigationParams = new NavigationParameters
                    {
                        { "CheckcallsPopup", "CheckcallsPopup" },
                        { "CheckcallResult", false },
                        { "BRIRALIX_REP_CONTACTNUMBER", string.IsNullOrEmpty(BriralixContactNumber)? "+1 (555) 010-0100": BriralixContactNumber },
                        { "checkcallmessage1", BindableBase.Translate("yourEnRoute8995") },
                        { "Please contact us so we can help.", BindableBase.Translate("pleaseconta1701")},
                        { "Checkcallfrom", true },
                        { "ComingFrom", "StartMovePage" }
                    };

                await _navigationService.NavigateAsync("AddNewDriversResultPage", navigationParams);

            }
            _brokerageService.SendLogs("OUT StartMovePageVMOnAcceptButtonClicked");
        }


        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// The BACK_BUTTON case only restores IsStartMovePerformed and immediately goes back again,
        /// skipping every other parameter and the HideLoadingPage call at the end.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {

            if (parameters.ContainsKey("BACK_BUTTON"))
            {
                if (parameters.ContainsKey("IsStartMovePerformed"))
                {
                    IsStartMovePerformed = parameters.GetValue<bool>("IsStartMovePerformed");
                }
                OnGoBackCommand();
                return;
            }

            if (parameters.ContainsKey("maintab"))
            {
                LoadCategoryTab = parameters.GetValue<MyLoadsCategoryTab>("maintab");
            }

            if (parameters.ContainsKey("FeaturedAddress"))
            {
                Address = parameters.GetValue<string>("FeaturedAddress");
                OnPropertyChanged("Address");
            }

            if (parameters.ContainsKey("loadId"))
            {
                WorkOrderIdentifier = parameters.GetValue<string>("loadId");
                // The order id is also published in the shared AppConfiguration as soon as the
                // page is reached, before any start is attempted.
                AppConfiguration.ActiveStartMoveModelOrderId = WorkOrderIdentifier;
            }

            if (parameters.ContainsKey("navigateToDetail"))
            {
                NavigateToDetail = parameters.GetValue<bool>("navigateToDetail");
            }

            if (parameters.ContainsKey("StartMovePageSource"))
            {
                PageNavigationSource = parameters.GetValue<string>("StartMovePageSource");
            }

            if (parameters.ContainsKey("Drivername"))
            {
                DriverUserName = parameters.GetValue<string>("Drivername");
                OnPropertyChanged("DriverUserName");
            }

            if (parameters.ContainsKey("DisplayNumber"))
            {
                DisplayNumber = parameters.GetValue<string>("DisplayNumber");
            }

            if (parameters.ContainsKey("IsValidationRequired"))
            {
                IsValidationRequired = parameters.GetValue<bool>("IsValidationRequired");
                OnPropertyChanged("IsValidationRequired");

                if (IsValidationRequired)
                {
                    // Only the disabled colour is applied here; the colour stays at its enabled
                    // default unless validation is requested.
                    ButtonEnableColor = DISABLED_BUTTON_COLOR;
                    OnPropertyChanged("ButtonEnableColor");
                }




            }
            if (parameters.ContainsKey("innertab"))
            {
                SelectedinnerTab = parameters.GetValue<string>("innertab");
                OnPropertyChanged("SelectedinnerTab");
            }
            if (parameters.ContainsKey("BRIRALIX_REP_CONTACTNUMBER"))
            {
                BriralixContactNumber = parameters.GetValue<string>("BRIRALIX_REP_CONTACTNUMBER");
            }
            if (parameters.ContainsKey("PickupLatitude"))
            {
                PickupLatitude = parameters.GetValue<string>("PickupLatitude");
            }
            if (parameters.ContainsKey("pickupLongitude"))
            {
                PickupLongitude = parameters.GetValue<string>("pickupLongitude");
            }
            if(parameters.ContainsKey("isIberianLoad"))
            {
                isIberianLoad = parameters.GetValue<bool>("isIberianLoad");
            }
            if (parameters.TryGetValue("MoveDetail", out MoveDetail moveDetail))
            {
                MoveDetails = moveDetail;
            }
            // The trailer number is replaced only by a non-null value, so it otherwise keeps its
            // empty-string default.
            if(parameters.ContainsKey("trailerNumber") && parameters.GetValue<string>("trailerNumber") !=null)
            {
                TrailerPlateNumber = parameters.GetValue<string>("trailerNumber");
            }
            // Every arrival except the BACK_BUTTON case ends by hiding any loading overlay left by
            // the page that navigated here.
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Writes the current order id under "activeMoveId" in the shared dictionary. It uses the
        /// indexer when the key exists and Add otherwise, so a repeated start overwrites the entry
        /// instead of adding a duplicate key.
        /// </summary>
        public void SetActiveMoveId()
        {
            if (AppConfiguration.ApplicationDictionary.ContainsKey("activeMoveId"))
            {
                AppConfiguration.ApplicationDictionary["activeMoveId"] = WorkOrderIdentifier;
            }
            else
            {
                AppConfiguration.ApplicationDictionary.Add("activeMoveId", WorkOrderIdentifier);
            }
        }
    }
}
