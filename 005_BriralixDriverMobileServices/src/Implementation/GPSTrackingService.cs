/*
 * Sends the driver's location for dispatched loads to the brokerage service, both on a repeating
 * timer and on demand, and watches the active move's stops as geofences. Everything depends on the
 * activeMoveId key in the application dictionary. StartGeoPingWithInterval registers a geofence
 * per stop, makes sure the position listener runs, and starts one shared timer. Each tick of that
 * timer fetches the assigned loads and pings every dispatched one through LogGeoPing. A ping saves
 * a local tracking history row, raises a Keystone session event and posts a GeoPosition built by
 * BuildGeoPosition. The timer stops itself when the saved status is on break or the key is gone,
 * and the listener's position updates feed the geofence plugin and, while map refresh is on, a
 * GPS_TRACKING message.
 */
using Plugin.Geofence;
using Plugin.Geolocator;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Helpers;
using Briralix.DriverMobile.Services.Models;
using static Briralix.DriverMobile.Common.Helpers.CommonUtilities;
using Location = Xamarin.Essentials.Location;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// The interface members are implemented explicitly, so code inside the class reaches them by
    /// casting this to IGPSTrackingService, as the ping loops below do.
    /// </summary>
    public class GPSTrackingService : IGPSTrackingService
    {
        private IGeolocatorService _geolocatorService;
        private IBrokerageService _brokerageService;

        /// <summary>
        /// Empty type whose instance, held in the tracking field, is the sender of GPS_TRACKING
        /// messages, so subscribers can filter on it.
        /// </summary>
        public class TrackingCurrentLocation
        {
        }

        /// <summary>
        /// Key whose presence in AppConfiguration.ApplicationDictionary means a move is active;
        /// starts and ticks check it, and its absence makes a tick stop the timer, the geofences
        /// and the listener.
        /// </summary>
        private const string ACTIVE_MOVE_ID = "activeMoveId";
        /// <summary>
        /// Static, so shared by all instances: set when a Device.StartTimer loop starts, cleared
        /// when a tick ends the loop, and it keeps StartGeoPingTimer from starting a second loop
        /// while one is live.
        /// </summary>
        private static bool IsTimerRunning;
        /// <summary>
        /// Application property key; position updates are forwarded as GPS_TRACKING messages only
        /// while it is present.
        /// </summary>
        private const string START_MAP_REFRESH = "StartMapRefresh";

        private TrackingCurrentLocation tracking;

        /// <summary>
        /// Radius passed to every geofence region built by MonitorRegion.
        /// </summary>
        private const int ONE_MILE = 483;

        /// <summary>
        /// Like the parameterless constructor, this hooks geofence navigation to the brokerage
        /// service as soon as the instance is built.
        /// </summary>
        public GPSTrackingService(IGeolocatorService geolocatorService, IBrokerageService brokerageService)
        {
            _geolocatorService = geolocatorService;
            _brokerageService = brokerageService;
            tracking = new TrackingCurrentLocation();
            GeofenceNavigation.ListenForGeofenceNavigation(_brokerageService);
        }

        /// <summary>
        /// Resolves both services from the Xamarin.Forms DependencyService, so they must be
        /// registered before this instance is created.
        /// </summary>
        public GPSTrackingService()
        {
            _geolocatorService = DependencyService.Get<IGeolocatorService>();
            _brokerageService = DependencyService.Get<IBrokerageService>();
            tracking = new TrackingCurrentLocation();
            GeofenceNavigation.ListenForGeofenceNavigation(_brokerageService);
        }

        #region Public Methods

        /// <summary>
        /// Does nothing unless a move is active; the interval is the number of seconds between
        /// timer ticks.
        /// </summary>
        void IGPSTrackingService.StartGeoPingWithInterval(double interval_seconds)
        {
            if (AppConfiguration.ApplicationDictionary.ContainsKey(ACTIVE_MOVE_ID))
            {
                StartGeoPingTimer(interval_seconds);
            }
        }

        /// <summary>
        /// Records one ping for a work order, taking the position from the device first, then from
        /// the first geocoded match for the address, and last from the passed coordinates. The
        /// returned Location is the device or geocoded one, so it is null when the passed
        /// coordinates were used or nothing was sent. Errors are logged through SendLogs and
        /// swallowed.
        /// </summary>
        async Task<Location> IGPSTrackingService.LogGeoPing(string workOrderNumber, string address, string latitide = null, string longitude = null, bool isFromThirdParty = false)
        {
            Location location = null;
            try
            {
                // With tracking disabled nothing is saved or sent and null is returned.
                if (! await CommonUtilities.IsGpsTrackingDisabled())
                {
                    location = await DependencyService.Get<IEssentialsGeoLocationService>().GetLocation();

                    if (location == null)
                    {
                        var locations = await DependencyService.Get<IEssentialsGeoLocationService>().GetLocationFromAddress(address);
                        location = locations?.FirstOrDefault();
                    }

                    if (location != null)
                    {
                        // The local history row is saved before the network call, so it is kept
                        // even if GeoPing throws; the Keystone event cannot stop the ping because
                        // SendKeyStoneEventForStart catches its own errors.
                        await TaskRunner.SaveTrackingHistory(string.Empty, location.Latitude.ToString(), location.Longitude.ToString(), AppConfiguration.CurrentCity, AppConfiguration.CurrentState, workOrderNumber, string.Empty, TrackingHistoryEnum.GEOPING.ToString(), isFromThirdParty);

                        await SendKeyStoneEventForStart(workOrderNumber);

                        await _brokerageService.GeoPing(BuildGeoPosition(workOrderNumber, location, null));
                    }
                    else
                    {
                        if (!(Convert.ToDouble(latitide, CultureInfo.InvariantCulture) == 0 && Convert.ToDouble(longitude, CultureInfo.InvariantCulture) == 0))
                        {
                            await TaskRunner.SaveTrackingHistory(string.Empty, latitide, longitude, AppConfiguration.CurrentCity, AppConfiguration.CurrentState, workOrderNumber, string.Empty, TrackingHistoryEnum.GEOPING.ToString(), isFromThirdParty);

                            await SendKeyStoneEventForStart(workOrderNumber);

                            // Passed-in coordinates get a fixed accuracy of 5, and altitude and
                            // speed stay at their defaults in the built GeoPosition.
                            var pingLocation = new Location
                            {
                                Latitude = Convert.ToDouble(latitide, CultureInfo.InvariantCulture),
                                Longitude = Convert.ToDouble(longitude, CultureInfo.InvariantCulture),
                                Accuracy = 5,
                            };
                            await _brokerageService.GeoPing(BuildGeoPosition(workOrderNumber, pingLocation, null));
                        }
                    }
                }    
            }
            catch (Exception ex)
            {
                // Only the stack trace and message are sent, and the method still returns whatever
                // location it had found before the failure.
                _brokerageService.SendLogs("GPSTrackingService LogGeoPing Error:" + ex.StackTrace + "/" + ex.Message);
            }

            return location;
        }

        /// <summary>
        /// Looks up the stored moves for the work order and reports a Geo Pings session event with
        /// the first match's display and trailer numbers, or nulls when none match. Failures go to
        /// the console only, never to SendLogs, and never reach the caller.
        /// </summary>
        async Task SendKeyStoneEventForStart(string workOrderNumber)
        {
            try
            {

                var loadsList = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(workOrderNumber, "");
                EventIdentifiers eventIdentifiers = new EventIdentifiers()
                {
                    orderNumber = loadsList.Count > 0 ? loadsList[0].displayNumber : null,
                    TrailerPlateNumber = loadsList.Count > 0 && loadsList[0].trailerNumber != null ? loadsList[0].trailerNumber : null,
                };
                KeystoneALFSessionEvent(_brokerageService, "Geo Pings", "Geo Pings", "Ping", "Auto Geo Pings", eventIdentifiers);
            }
            catch (Exception e)
            {
                string message = e.Message;
                Console.WriteLine(e.StackTrace + "\n" + message);
            }

        }

        /// <summary>
        /// Sends a ping from the device position only: unlike LogGeoPing there is no address or
        /// coordinate fallback, and the optional comments travel in the GeoPosition.
        /// AppConfiguration.GeopingComments is cleared on every exit, including disabled tracking
        /// and errors, so a comment set for one ping is not reused by the next.
        /// </summary>
        async Task<Location> IGPSTrackingService.LogGeoPingIfTrackingIsEnabled(string workOrderNumber, bool isFromThirdParty = false, string comments = null)
        {

            Location location = null;
            try
            {
                if (!await CommonUtilities.IsGpsTrackingDisabled())
                {
                    location = await DependencyService.Get<IEssentialsGeoLocationService>().GetLocation();
                    // The location is logged before the null check, so a failed fix is still
                    // visible in the logs.
                    _brokerageService.SendLogs(String.Format("LogGeoPingIfTrackingIsEnabled Location:{0}", location));

                    if (location != null)
                    {
                        await TaskRunner.SaveTrackingHistory(string.Empty, location.Latitude.ToString(), location.Longitude.ToString(), AppConfiguration.CurrentCity, AppConfiguration.CurrentState, workOrderNumber, string.Empty, TrackingHistoryEnum.GEOPING.ToString(), isFromThirdParty);

                        // KeyStone event for geo ping
                        if (location.Timestamp.UtcDateTime.Date >= DateTime.UtcNow.Date)
                        {
                            try
                            {

                                // Same lookup as SendKeyStoneEventForStart, but a failure here
                                // goes through SendLogs and the ping below still goes out.
                                var loadsList = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(workOrderNumber, "");
                                EventIdentifiers eventIdentifiers = new EventIdentifiers()
                                {
                                    orderNumber = loadsList.Count > 0 ? loadsList[0].displayNumber : null,
                                    TrailerPlateNumber = loadsList.Count > 0 && loadsList[0].trailerNumber != null ? loadsList[0].trailerNumber : null,
                                };
                                KeystoneALFSessionEvent(_brokerageService, "Geo Pings", "Geo Pings", "Ping", "Auto Geo Pings", eventIdentifiers);
                            }
                            catch (Exception e)
                            {
                                string message = e.Message;
                                _brokerageService.SendLogs("GPSTrackingService LogGeoPing Errora:" + e.StackTrace + "/" + e.Message);
                            }
                        }

                        await _brokerageService.GeoPing(BuildGeoPosition(workOrderNumber, location, comments));
                    }
                }
            }
            catch (Exception ex)
            {
                _brokerageService.SendLogs("GPSTrackingService LogGeoPing Errorb:" + ex.StackTrace + "/" + ex.Message);
            }

            AppConfiguration.GeopingComments = string.Empty;
            return location;
        }

        /// <summary>
        /// Returns the address at the device position: the server's completion when it gives one,
        /// otherwise an AddressCompletion holding just the coordinates. When location access is
        /// off, no fix is available or anything throws, the empty AddressCompletion created first
        /// is returned, so the result is never null.
        /// </summary>
        async Task<AddressCompletion> IGPSTrackingService.GetCurrentAddress()
        {
            var addressCompletion = new AddressCompletion();
            try
            {

                // Both the geolocator's own check and the device location setting must pass before
                // a fix is requested.
                var isLocationAccessAvalaible = _geolocatorService.CanPingGPS() && DependencyService.Get<IDeviceSettingsService>().CheckLocationSettings();

                if (isLocationAccessAvalaible)
                {
                    var location = await DependencyService.Get<IEssentialsGeoLocationService>().GetLocation();
                    if (location != null)
                    {
                        addressCompletion = await _brokerageService.GetAddressCompletion(location.Latitude, location.Longitude);

                        if (addressCompletion != null)
                            return addressCompletion;

                        addressCompletion = new AddressCompletion()
                        {
                            latitude = location.Latitude,
                            longitude = location.Longitude
                        };
                        return addressCompletion;
                    }
                }
            }
            catch (Exception ex)
            {
                _brokerageService.SendLogs("GPSTrackingService GetCurrentAddress Error: " + ex.StackTrace + "/" + ex.Message);
            }

            return addressCompletion;
        }

        #endregion Public Methods

        #region .private methods

        /// <summary>
        /// Copies position, accuracy, altitude and speed from the Location. The timestamp is the
        /// sending time in UTC, not the fix time, written with a 12-hour clock and an AM/PM marker,
        /// so 14:05:09 UTC becomes 02:05:09 PM after the date.
        /// </summary>
        public static GeoPosition BuildGeoPosition(string loadIdentifier, Location location, string comments = null)
        {
            return new GeoPosition()
            {
                latitude = location.Latitude,
                longitude = location.Longitude,
                workOrderNumber = loadIdentifier,
                accuracyMeters = location.Accuracy,
                altitudeMeters = location.Altitude,
                speedMetersPerSecond = location.Speed,
                timeStamp = DateTime.UtcNow.ToString("yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture),
                Comments = comments,
            };
        }

        /// <summary>
        /// Loads the first active move, puts a geofence on each of its stops, makes sure the
        /// position listener runs, then starts the repeating timer unless one already runs. Being
        /// async void, it cannot be awaited, and the outer catch swallows its failures.
        /// </summary>
        private async void StartGeoPingTimer(double interval_seconds)
        {
            try
            {
                if (AppConfiguration.ApplicationDictionary.ContainsKey(ACTIVE_MOVE_ID))
                {
                    // The id list is deduplicated in place before the first id is taken, and only
                    // that one move gets geofences.
                    AppConfiguration.ActiveMoveIds = AppConfiguration.ActiveMoveIds.Distinct().ToList();
                    string activeMoveItem = AppConfiguration.ActiveMoveIds.Distinct().ToList().FirstOrDefault();
                    if (!String.IsNullOrEmpty(activeMoveItem))
                    {
                        MoveDetail shipmentDetail = null;
                        try
                        {
                            // A failed detail fetch is logged and leaves shipmentDetail null,
                            // which skips the geofences but still starts the listener and the
                            // timer.
                            shipmentDetail = await _brokerageService.ZenteVexDetail(activeMoveItem);
                        }
                        catch (Exception ex)
                        {
                            _brokerageService.SendLogs("GPSTrackingService StartGeoPingTimer Error: " + ex.StackTrace + "/" + ex.Message);
                        }
                        // The stops of the active move are watched as geofences, measured at each
                        // position the device reports.
                        shipmentDetail?.services?.ForEach(service => MonitorRegion(shipmentDetail, service));
                        // Removing each handler before adding it keeps a single subscription
                        // however often this runs, so each position update is handled once.
                        CrossGeolocator.Current.PositionChanged -= PositionChanged;
                        CrossGeolocator.Current.PositionChanged += PositionChanged;
                        CrossGeolocator.Current.PositionError -= PositionError;
                        CrossGeolocator.Current.PositionError += PositionError;
                        // Listening starts only if it is off, with updates at most every 100
                        // seconds and after at least 10 meters of movement, heading included.
                        if (!CrossGeolocator.Current.IsListening)
                            await CrossGeolocator.Current.StartListeningAsync(TimeSpan.FromSeconds(100), 10, true);
                    }
                }
                else
                    IsTimerRunning = false;

                // Because the flag is static, a call while a loop is live only refreshes geofences
                // and handlers, and the running loop keeps the interval it started with.
                if (!IsTimerRunning)
                {
                    IsTimerRunning = true;
                    // Device.StartTimer repeats the callback as long as it returns true, with the
                    // first tick one interval after the start; PerformTimerTasks decides on each
                    // tick.
                    Device.StartTimer(TimeSpan.FromSeconds(interval_seconds), () =>
                    {
                        return PerformTimerTasks();
                    });
                }
            }
            catch (Exception e)
            {
                // Geofence setup errors, such as a stop whose coordinate does not parse, end here
                // and are discarded, and the remaining stops, the listener and the timer are then
                // skipped for this call.
                _ = e.Message;
            }
        }

        /// <summary>
        /// Watches one stop as a circular region named loadIdentifier, a pipe and the stop
        /// sequence, so load L1 stop 2 gives "L1|2", centered on coordinates parsed with the
        /// invariant culture. double.Parse throws on a null or malformed coordinate, and the
        /// exception goes to the caller.
        /// </summary>
        private static void MonitorRegion(MoveDetail loadDetail, MoveService service)
        {

            var geofenceCircularRegion = new GeofenceCircularRegion(loadDetail.loadIdentifier + "|" + service.sequence.ToString(),
                double.Parse(service.latitude, CultureInfo.InvariantCulture),
                double.Parse(service.longitude, CultureInfo.InvariantCulture),
                ONE_MILE,
                true,
                true,
                false,
                true,
                false,
                true,
                true,
                true);
            // Every shown notification is switched off while entry and exit reporting stays on, so
            // crossings are still reported to the plugin but nothing is displayed.
            geofenceCircularRegion.ShowNotification = false;
            geofenceCircularRegion.ShowEntryNotification = false;
            geofenceCircularRegion.ShowExitNotification = false;
            geofenceCircularRegion.ShowStayNotification = false;
            geofenceCircularRegion.NotifyOnEntry = true;
            geofenceCircularRegion.NotifyOnExit = true;
            CrossGeofence.Current.StartMonitoring(geofenceCircularRegion);
        }

        /// <summary>
        /// Each position update overwrites the last known geofence location and passes the new
        /// position straight to the geofence listener and to the load board ("GPS_TRACKING").
        /// </summary>
        private void PositionChanged(object sender, Plugin.Geolocator.Abstractions.PositionEventArgs e)
        {
            // LastKnownLocation is updated in place only when the plugin already has one, with
            // local DateTime.Now as its time and a fixed accuracy of 1.
            if (CrossGeofence.Current.LastKnownLocation != null)
            {
                CrossGeofence.Current.LastKnownLocation.Latitude = e.Position.Latitude;
                CrossGeofence.Current.LastKnownLocation.Longitude = e.Position.Longitude;
                CrossGeofence.Current.LastKnownLocation.Date = DateTime.Now;
                CrossGeofence.Current.LastKnownLocation.Accuracy = 1;
            }
            // A new GeofenceLocation carrying only the coordinates is handed to the listener on
            // each geolocator update.
            var geofenceLocation = new GeofenceLocation();
            geofenceLocation.Latitude = e.Position.Latitude;
            geofenceLocation.Longitude = e.Position.Longitude;
            CrossGeofence.GeofenceListener.OnLocationChanged(geofenceLocation);
            if (Application.Current != null && Application.Current.Properties.ContainsKey(START_MAP_REFRESH))
            {
                MessagingCenter.Send(tracking, "GPS_TRACKING", new UserPosition { Latitude = e.Position.Latitude, Longitude = e.Position.Longitude });
            }
        }

        private void PositionError(object sender, Plugin.Geolocator.Abstractions.PositionErrorEventArgs e)
        {
        }

        /// <summary>
        /// Runs on each timer tick and returns whether the timer continues. Break status ends the
        /// loop first. With an active move, the pings run on a background task and true is returned
        /// at once without waiting. With no active move, it clears the flag, stops all geofences
        /// and the listener, and returns false.
        /// </summary>
        private bool PerformTimerTasks()
        {
            bool isToContinue = false;
            if (GetDriverBreakStatus())
            {
                var logMessage = "Stopping GeoPing service as the driver is on BREAK status - " + AppConfiguration.User?.name;
                _brokerageService.SendLogs(logMessage);
                IsTimerRunning = false;
                return isToContinue;
            }
            if (AppConfiguration.ApplicationDictionary.ContainsKey(ACTIVE_MOVE_ID))
            {
                var moveId = AppConfiguration.ApplicationDictionary[ACTIVE_MOVE_ID];

                // The work is not awaited, so a slow or failing load fetch never stops the timer,
                // and a fetch slower than the interval can overlap the next tick.
                Task.Run(() =>
                {
                try
                {

                    // Pings need ghost mode off, location enabled and the policy accepted;
                    // otherwise the tick sends nothing but the timer stays alive.
                    if (!AppConfiguration.IsGhostModeEnabled && AppConfiguration.IsLocationEnabled && AppConfiguration.IsPolicyAccepted)
                    {
                        LoadsList loadsList = null;
                        List<string> loadIdList = new List<string>();
                        loadIdList.Clear();

                        #region Geo Ping - New Logic

                        // Loads are fetched by user name, plate and carrier code unless a
                        // track-a-load phone number is set, in which case the phone number alone
                        // is used.
                        if (String.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
                        {
                            // This blocks the background task until the loads come back. The
                            // .Result wraps any failure in an AggregateException, which the catch
                            // below logs.
                            loadsList = Task.Run(async () => await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetails(AppConfiguration.User!.name, AppConfiguration.LicensePlateNumber, AppConfiguration.CarrierCode)).Result;
                        }
                        else
                        {
                            loadsList = Task.Run(async () => await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetailsByPhoneNumber(AppConfiguration.TrackALoadPhoneNumber)).Result;
                        }

                        if (loadsList != null)
                        {
                            for (int i = 0; i < loadsList.Count; i++)
                            {
                                // Only loads whose status is exactly "Dispatched", compared
                                // case-sensitively, are pinged.
                                if ("Dispatched".Equals(loadsList[i].status))
                                {
                                    loadIdList.Add(loadsList[i].loadIdentifier);
                                }
                            }

                        }

                        // The LogGeoPing calls are not awaited, so all loads are pinged together;
                        // no coordinates are passed, so a load gets no ping when neither the
                        // device nor the address lookup yields a position.
                        foreach (var loadId in loadIdList)
                        {
                            ((IGPSTrackingService)this).LogGeoPing(loadId, null);
                        }  
                        #endregion


                    }
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    Console.WriteLine("Message: " + message + " , StackStrace : " + ex.StackTrace);
                }
                });

                isToContinue = true;
            }
            else
            {
                try
                {
                    IsTimerRunning = false;
                    CrossGeofence.Current?.StopMonitoringAllRegions();
                    // StopListeningAsync is not awaited, so only errors thrown before it returns
                    // reach the catch.
                    CrossGeolocator.Current?.StopListeningAsync();
                }
                catch (Exception e)
                {
                    string message = "Exception in GPSTrackingService PerformTimerTasks :" + e.Message + " " + e.StackTrace + " ";
                    _brokerageService.SendLogs(message);
                }

            }
            return isToContinue;
        }

        /// <summary>
        /// Reads the saved tracking info by blocking on Task.Run(...).Result, so the timer tick
        /// waits for the database read to finish.
        /// </summary>
        private bool GetDriverBreakStatus()
        {
            try
            {
                var trackingHistory = Task.Run(async () => await DatabaseInstance.SignUpDatabase.GetTrackingInfo()).Result;
                // The driver counts as on break only when the last saved tracking status is
                // TrackingOnBreak. A missing record or a failure to read it counts as not on break.
                var result = trackingHistory != null ? (trackingHistory.Value.LastUpdatedTrackingStatus == GpsBannerStatus.TrackingOnBreak ? true : false) : false;
                return result;
            }
            catch (Exception e)
            {
                var errorMessage = "Exception in checking DriverBreakStatus - " + e.Message + " " + e.StackTrace;
                _brokerageService.SendLogs(errorMessage);
                return false;
            }
        }

        /// <summary>
        /// Sends an immediate ping for every dispatched load while a move is active, with the same
        /// checks and load fetch as a timer tick but on the calling thread, which blocks until the
        /// loads arrive. With isNAonly false each load goes through LogGeoPing; with it true,
        /// through LogGeoPingIfTrackingIsEnabled. The pings are not awaited, so this returns once
        /// they are started.
        /// </summary>
        public void SendGeoPingForTheActiveLoads(bool isNAonly = false, bool isFromThirdParty = false)
        {
            if (AppConfiguration.ApplicationDictionary.ContainsKey(ACTIVE_MOVE_ID))
            {
                var moveId = AppConfiguration.ApplicationDictionary[ACTIVE_MOVE_ID];
                try
                {
                    if (!AppConfiguration.IsGhostModeEnabled && AppConfiguration.IsLocationEnabled && AppConfiguration.IsPolicyAccepted)
                    {
                        LoadsList loadsList = null;
                        List<string> loadIdList = new List<string>();
                        List<string> NASourceDetailLoadIds = new List<string>();
                        NASourceDetailLoadIds?.Clear();
                        loadIdList.Clear();
                        if (String.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
                        {
                            loadsList = Task.Run(async () => await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetails(AppConfiguration.User!.name, AppConfiguration.LicensePlateNumber, AppConfiguration.CarrierCode)).Result;
                        }
                        else
                        {
                            loadsList = Task.Run(async () => await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetailsByPhoneNumber(AppConfiguration.TrackALoadPhoneNumber)).Result;
                        }

                        if (loadsList != null)
                        {
                            for (int i = 0; i < loadsList.Count; i++)
                            {
                                if ("Dispatched".Equals(loadsList[i].status))
                                {
                                    loadIdList.Add(loadsList[i].loadIdentifier);
                                }
                            }
                        }

                        foreach (var moveId1 in loadIdList)
                        {
                            if (!isNAonly)
                            {
                                ((IGPSTrackingService)this).LogGeoPing(moveId1, null,null,null, isFromThirdParty);
                            }
                            else
                            {
                                var loadIdNA = "";
                                //Validate if the source loads are in NA
                                loadIdNA = NASourceDetailLoadIds.FirstOrDefault(x => x == moveId1);

                                if (!string.IsNullOrEmpty(loadIdNA) && NASourceDetailLoadIds?.Count > 0)
                                {
                                    ((IGPSTrackingService)this).LogGeoPingIfTrackingIsEnabled(loadIdNA, isFromThirdParty, AppConfiguration.GeopingComments);
                                }
                                else
                                {
                                    ((IGPSTrackingService)this).LogGeoPingIfTrackingIsEnabled(moveId1, isFromThirdParty, null);
                                }
                            }
                           
                        }

                    }
                }
                catch (Exception ex)
                {
                    // A failed load fetch arrives here as an AggregateException from .Result and
                    // is logged, and no pings are sent in that case.
                    string message = "Exception in SendGeoPingForTheActiveLoads - " + ex.Message + " " + ex.StackTrace;
                    _brokerageService.SendLogs(message);
                }

            }
        }

        /// <summary>
        /// Builds a session event describing the device, user, carrier and settings and hands it to
        /// the given brokerage service; the parameter hides the field of the same name, so the
        /// caller's instance is used. Errors are printed to the console and not rethrown.
        /// </summary>
        public void KeystoneALFSessionEvent(IBrokerageService _brokerageService, string page, string eventName, string action, string subPage, EventIdentifiers eventIdentifiers)
        {
            try
            {

                SessionRequest sessionRequest = new SessionRequest()
                {
                    deviceName = Device.RuntimePlatform == "iOS" ? "iOS" : "Android",
                    sessionId = AppConfiguration.SessionId,
                    userName = (AppConfiguration.User == null || "NONE".Equals(AppConfiguration.User.name)) || !AppConfiguration.User.name.Contains("@") ? "" : AppConfiguration.User.name,
                    partnerIdentifier = string.IsNullOrEmpty(AppConfiguration.CarrierCode) ? "2-2-GUEST" : AppConfiguration.CarrierCode,
                    phoneNumber = string.IsNullOrEmpty(AppConfiguration.DriverPhoneNumber) ? AppConfiguration.TrackALoadPhoneNumber : AppConfiguration.DriverPhoneNumber,
                    partnerName = string.IsNullOrEmpty(AppConfiguration.CarrierName) ? string.Empty : AppConfiguration.CarrierName,
                    language = DependencyService.Get<ICredentialsService>().Language,
                    gpsStatus = DependencyService.Get<IDeviceSettingsService>().CheckLocationSettings(),
                    pushNotificationStatus = DependencyService.Get<INotificationsInterface>().registeredForNotifications(),
                    layer = "FE",
                    page = page,
                    subPage = subPage,
                    action = action,
                    eventName = eventName,
                    versionNumber = DependencyService.Get<IDeviceSettingsService>().CheckVersionNumber(),
                    truckPlateNumber = AppConfiguration.LicensePlateNumber == null ? "" : AppConfiguration.LicensePlateNumber,
                    eventIdentifiers = eventIdentifiers
                };
                _brokerageService.KeystoneSessionEvent(sessionRequest);
            }
            catch (Exception e)
            {
                string message = e.Message;
                Console.WriteLine("Message: " + message + " , StackStrace : " + e.StackTrace);
            }


        }

        #endregion .private methods
    }
}
