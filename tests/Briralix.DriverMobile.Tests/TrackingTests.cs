/*
 * Exercises tracking as a signed-in driver against the brokerage server the class fixture runs:
 * geo pings reaching dispatched loads, offline check calls replayed once online, pickup geofence
 * entries opening arrival check calls, load tracking from the launch screen, and driver breaks
 * with their expiry. xUnit builds a new instance for each test, so the constructor resets the
 * static AppConfiguration values and DependencyService registrations that outlive a test. Tests
 * set the device's position and network by writing device.json. Server and history effects arrive
 * in the background, so most tests poll with short delays up to a bound instead of asserting once.
 * Tests that open pages or popups run their bodies on the shared UI loop through OnUiLoop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Helpers;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Plugin.Geofence;
using Plugin.Geolocator;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// Tracking as the signed-in driver jdriver, against the stand-in server: geo pings, the
    /// offline replay of check calls, geofences, the driver status and its expiry.
    /// </summary>
    public class TrackingTests : IClassFixture<BrokerageServerFixture>
    {
        // Nashville, the pickup of the dispatched load L-100002.
        const double NashvilleLatitude = 36.1627, NashvilleLongitude = -86.7816;

        public TrackingTests()
        {
            TestDevice.Start();
            TestDevice.Online = true;
            AppConfiguration.User = LocalDatabaseTests.Driver;
            AppConfiguration.LicensePlateNumber = "TRK-101";
            AppConfiguration.CarrierCode = "2-2-C100";
            // Cleared so no city or state from an earlier test is carried into this one.
            AppConfiguration.CurrentCity = null;
            AppConfiguration.CurrentState = null;
            // Location on and ghost mode off are the baseline; one test sets the opposite to check
            // that the login command reverses it.
            AppConfiguration.IsLocationEnabled = true;
            AppConfiguration.IsGhostModeEnabled = false;
            // This auto-start service has empty Start and Stop and reports not running, so nothing
            // extra starts after online tasks.
            DependencyService.Register<ITaskManagerAutoStartMove, NoAutoStartMove>();
            DependencyService.Register<IEssentialsGeoLocationService, EssentialsGeoLocationService>();
            DependencyService.Register<IGeolocatorService, Geolocator>();
        }

        /// <summary>
        /// Overwrites the whole file, so it sets the network (online by default) along with the
        /// position. Invariant formatting keeps 36.1627 from being written as 36,1627 under a
        /// comma-decimal culture, which would break the JSON.
        /// </summary>
        internal static void DeviceAt(double latitude, double longitude, bool online = true)
        {
            File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, "device.json"),
                FormattableString.Invariant($"{{ \"latitude\": {latitude}, \"longitude\": {longitude}, \"online\": {(online ? "true" : "false")} }}"));
        }

        /// <summary>
        /// Sets both the dictionary entry and the list of active ids, to the one load.
        /// </summary>
        internal static void ActiveMove(string loadId)
        {
            AppConfiguration.ApplicationDictionary["activeMoveId"] = loadId;
            AppConfiguration.ActiveMoveIds = new List<string> { loadId };
        }

        /// <summary>
        /// Asks the server for the carrier's assigned loads filtered to one id; Single throws if
        /// none or several come back.
        /// </summary>
        static async Task<MoveDetail> OnServer(IBrokerageService service, string loadId)
            => (await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", loadId)).Single();

        [Fact]
        public async Task A_geo_ping_goes_to_each_dispatched_load_with_the_device_position()
        {
            var service = await TestSignIn.AsDriver();
            DeviceAt(NashvilleLatitude, NashvilleLongitude);
            ActiveMove("L-100002");

            ((IGPSTrackingService)new GPSTrackingService()).SendGeoPingForTheActiveLoads();

            MoveDetail pinged = null;
            // Up to 100 reads 50 ms apart, about five seconds, until the server shows a recent
            // trip event.
            for (int i = 0; i < 100 && pinged?.recentTripEvent == null; i++)
            {
                await Task.Delay(50);
                pinged = await OnServer(service, "L-100002");
            }
            Assert.NotNull(pinged.recentTripEvent);
            // The server keeps the exact latitude written to device.json.
            Assert.Equal(NashvilleLatitude, pinged.Latitude);
            // The ping's history entry is placed by the device's position.
            List<Data.DataModels.TrackingHistoryDataBaseModel> history = null;
            // The != true test treats the null history before the first read as not found yet.
            for (int i = 0; i < 100 && history?.Any(h => h.OrderNumber == "L-100002" && h.TrackingEvent == "GEOPING") != true; i++)
            {
                await Task.Delay(50);
                history = await DatabaseInstance.TrackingHistoryDatabase.GetTrackingHistoryData();
            }
            Assert.Contains(history, h => h.OrderNumber == "L-100002" && h.TrackingEvent == "GEOPING" && h.City == "Nashville");
        }

        [Fact]
        public async Task A_check_call_made_offline_reaches_the_server_once_online()
        {
            var service = await TestSignIn.AsDriver();
            // The offline task manager registered here is the one whose replay starts later in the
            // test.
            DependencyService.Register<ITaskManagerService, TaskManagerOfflineService>();
            await TaskRunner.ProcessTask(new GetAssignedMovesTask(), false);
            MoveDetail move = null;
            // The fetched moves can reach the local database after ProcessTask returns, so the
            // load is read up to 50 times, 20 ms apart, until it appears.
            for (int i = 0; i < 50 && move == null; i++)
            {
                move = (await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync("L-100002")).FirstOrDefault();
                if (move == null) await Task.Delay(20);
            }
            Assert.NotNull(move);

            TestDevice.Online = false;
            // The expected server value converts this time from the machine's zone, so it depends
            // on where the test runs. On a UTC machine under Eastern Standard Time (UTC−5), 09:30
            // is expected as 04:30.
            var arrival = new DateTime(2026, 12, 13, 9, 30, 0);
            await TaskRunner.ProcessTask(new ArrivedAtDestinationTask
            {
                LoadIdentifier = "L-100002",
                Move = move,
                stopNumber = 2,
                arrivedAtDestinationTime = arrival,
                comments = "offline at the dock",
            });
            // services[1] is stop 2; while offline the server still has no actual arrival for it.
            Assert.Null((await OnServer(service, "L-100002")).services[1].actualArrival);

            TestDevice.Online = true;
            // A sync loop left waiting by an earlier test would keep this one from starting.
            TaskManagerOfflineService.Abort();
            // The next task done online starts the replay of what is pending.
            await TaskRunner.ProcessTask(new GetAssignedMovesTask(), false);

            MoveDetail onServer = null;
            // Polls about five seconds for the replayed arrival to land on the server.
            for (int i = 0; i < 100 && onServer?.services[1].actualArrival == null; i++)
            {
                await Task.Delay(50);
                onServer = await OnServer(service, "L-100002");
            }
            // In the stop's local time (Atlanta, EST).
            Assert.StartsWith(TimeZoneInfo.ConvertTime(arrival, TimeZoneInfo.FindSystemTimeZoneById("America/New_York")).ToString("yyyy-MM-ddTHH:mm"), onServer.services[1].actualArrival);
        }

        [Fact]
        public async Task Entering_a_pickup_geofence_asks_for_its_arrival_check_call()
        {
            await TestSignIn.AsDriver();
            // TrySetResult is used because later entries can fire again after the first one
            // completes the source, and SetResult would throw on the second.
            var opened = new TaskCompletionSource<Dictionary<string, object>>();
            // A dedicated receiver object lets the finally block remove exactly this subscription.
            var receiver = new object();
            // The entry asks for the load's details, with which the arrival check call is opened
            // ("Navigate To Modal", handled by the app).
            MessagingCenter.Subscribe<NavigationMessage, Dictionary<string, object>>(receiver, "Get Load Details", (_, p) =>
            {
                // Only entry transitions count; other transitions on the same region are ignored.
                if (p["RegionId"].ToString().EndsWith("|Entered"))
                    opened.TrySetResult(p);
            });
            try
            {
                ServicesHelper.StartLocationTrackingService(null);
                // The geofence navigation listens with this test's signed-in service.
                GeofenceNavigation.StopListeningForGeofenceNavigation();
                await CrossGeolocator.Current.StopListeningAsync();
                DeviceAt(NashvilleLatitude, NashvilleLongitude);
                ActiveMove("L-100002");

                // A move under way watches its stops, and listens to the device's position.
                ((IGPSTrackingService)new GPSTrackingService()).StartGeoPingWithInterval(600);
                // The device leaves the pickup and comes back to it, as the geolocator passes the
                // positions on (an earlier move may have left it inside the region).
                for (int i = 0; i < 50 && !opened.Task.IsCompleted; i++)
                {
                    // Moving out to 0,0 and back each round makes an entry fire even if the region
                    // already counts the device as inside.
                    CrossGeofence.GeofenceListener.OnLocationChanged(new GeofenceLocation { Latitude = 0, Longitude = 0 });
                    CrossGeofence.GeofenceListener.OnLocationChanged(new GeofenceLocation { Latitude = NashvilleLatitude, Longitude = NashvilleLongitude });
                    // Each round waits at most 200 ms, so the 50 rounds give up after about ten
                    // seconds.
                    await Task.WhenAny(opened.Task, Task.Delay(200));
                }
                Assert.True(opened.Task.IsCompleted, "no check call was opened");
                // The region id is the load, the stop number and the transition joined by '|'.
                Assert.Equal("L-100002|1|Entered", opened.Task.Result["RegionId"]);
            }
            finally
            {
                // Removes the subscription so later tests' messages cannot reach this finished
                // source, and stops the geolocator left listening by the move.
                MessagingCenter.Unsubscribe<NavigationMessage, Dictionary<string, object>>(receiver, "Get Load Details");
                await CrossGeolocator.Current.StopListeningAsync();
            }
        }

        [Fact]
        public void A_pickup_geofence_entry_opens_the_stops_arrival_check_call() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            // Until returns silently when it times out, so the assertions after it are what fail
            // the test.
            await TestDevice.Until(() => Screen.TopPage is LaunchingPage);
            var service = await TestSignIn.AsDriver();
            // Stopping first leaves a single listener, bound to this test's service.
            GeofenceNavigation.StopListeningForGeofenceNavigation();
            GeofenceNavigation.ListenForGeofenceNavigation(service);

            // The region id names the load and its first stop, the pickup, with no transition
            // suffix.
            new EventFirer().FireEntranceEvent("L-100002|1");

            await TestDevice.Until(() => Screen.TopPage is ArrivedAtOriginPage);
            Assert.IsType<ArrivedAtOriginPage>(Screen.TopPage);
        });

        [Fact]
        public void A_driver_going_to_sign_in_shares_the_location_and_leaves_ghost_mode() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            await TestDevice.Until(() => Screen.TopPage is LaunchingPage);
            AppConfiguration.IsGhostModeEnabled = true;
            AppConfiguration.IsLocationEnabled = false;

            ((LaunchingPageViewModel)Screen.TopPage.BindingContext).LoginCommand.Execute(null);

            // Checked right after Execute, so the command must change these flags before any
            // awaited work.
            Assert.False(AppConfiguration.IsGhostModeEnabled);
            Assert.True(AppConfiguration.IsLocationEnabled);
            // The GPS banner then shows tracking rather than ghost mode.
            var banner = new LocationTrackingPageViewModel(null);
            Assert.NotEqual(CommonUtilities.GpsBannerStatus.GhostMode, banner.CurrentGPSBannerStatus);
        });

        [Fact]
        public void A_load_tracked_by_the_phone_typed_on_the_launch_screen_opens_My_Loads_with_that_phones_loads() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            var launch = (LaunchingPageViewModel)Screen.TopPage.BindingContext;
            // The phone typed here must reach the Track a Load page unchanged.
            launch.Phone = "6145550101";
            try
            {
                launch.TrackLoadCommand.Execute(null);
                MainLoop.RunUntil(() => Screen.TopPage is TrackALoadPage, TimeSpan.FromSeconds(20));
                var track = (TrackALoadPageViewModel)Screen.TopPage.BindingContext;
                Assert.Equal("6145550101", track.PhoneNumber);

                // Entered without the L- prefix; the load still comes back as L-100002.
                track.LoadNumber = "100002";
                track.TrackCommand.Execute(null);

                // Waits for My Loads with at least one active move, since the page fills after
                // navigating.
                MainLoop.RunUntil(() => Screen.TopPage?.BindingContext is AssignedLoadsPageViewModel loads && loads.ActiveMoves.Count > 0, TimeSpan.FromSeconds(20));
                var myLoads = Assert.IsType<AssignedLoadsPageViewModel>(Screen.TopPage.BindingContext);
                Assert.Equal("6145550101", AppConfiguration.TrackALoadPhoneNumber);
                // Single requires exactly one active move for that phone.
                Assert.Equal("L-100002", myLoads.ActiveMoves.Single().loadIdentifier);
            }
            finally
            {
                // Tracking by phone changes the global phone and user, so both are put back even
                // when an assertion fails.
                AppConfiguration.TrackALoadPhoneNumber = string.Empty;
                AppConfiguration.User = LocalDatabaseTests.Driver;
            }
        });

        [Fact]
        public async Task A_break_set_on_the_driver_status_page_is_saved_with_its_length_and_reason()
        {
            await TestSignIn.AsDriver();
            DeviceAt(NashvilleLatitude, NashvilleLongitude);
            // No move under way: the status row is then kept under no order, apart from the pings.
            AppConfiguration.ApplicationDictionary.Remove("activeMoveId");
            AppConfiguration.ActiveMoveIds = new List<string>();
            var viewModel = new DriverStatusPageViewModel(null, null);
            viewModel.SelectStatusCommand.Execute(DriverStatusPageViewModel.ON_BREAK);
            // Interval index 1 is saved below as 30 × 60 = 1800 seconds, and the expiry must fall
            // within one minute of now plus 30 minutes.
            viewModel.SelectedBreakIntervalIndex = 1;
            viewModel.Reason = DriverStatusPageViewModel.BreakReasons[1];

            await viewModel.SendDriverStatus();

            var saved = (await DatabaseInstance.SignUpDatabase.GetTrackingInfo()).Value;
            Assert.Equal(CommonUtilities.GpsBannerStatus.TrackingOnBreak, saved.LastUpdatedTrackingStatus);
            Assert.Equal(30 * 60, saved.LastKnownBreakIntervalTimeInSeconds);
            Assert.Equal(DriverStatusPageViewModel.BreakReasons[1], saved.LastEnteredComment);
            Assert.InRange(saved.TrackingReminderExpiryUtc.Value, DateTime.UtcNow.AddMinutes(29), DateTime.UtcNow.AddMinutes(31));
            // The break row records the position from device.json.
            Assert.Equal(NashvilleLatitude, saved.LastKnownTrackingLattitude);
            // The history row is written in the background; pings of a timer started earlier may
            // come after it, so the whole history is searched.
            List<Data.DataModels.TrackingHistoryDataBaseModel> history = null;
            // Polls about five seconds for the background history row carrying the reason.
            for (int i = 0; i < 100 && history?.Any(h => h.Status?.Contains(DriverStatusPageViewModel.BreakReasons[1]) == true) != true; i++)
            {
                await Task.Delay(50);
                history = await DatabaseInstance.TrackingHistoryDatabase.GetTrackingHistoryData();
            }
            Assert.Contains(history, h => h.Status?.Contains(DriverStatusPageViewModel.BreakReasons[1]) == true);
        }

        [Fact]
        public void No_geo_ping_goes_out_while_the_driver_is_on_the_break_set_on_the_driver_status_page() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsDriver();
            DeviceAt(NashvilleLatitude, NashvilleLongitude);
            ActiveMove("L-100002");
            var viewModel = new DriverStatusPageViewModel(null, null);
            viewModel.SelectStatusCommand.Execute(DriverStatusPageViewModel.ON_BREAK);
            await viewModel.SendDriverStatus();
            // The server's last trip event after the break is set, compared again after the timer
            // has run.
            var lastPing = (await OnServer(service, "L-100002")).recentTripEvent;

            // The geo-ping timer's ticks stop at the saved break.
            ((IGPSTrackingService)new GPSTrackingService()).StartGeoPingWithInterval(0.05);
            // With a 0.05 interval the timer has many chances to tick in 1.5 seconds; the trip
            // event must still be unchanged.
            await Task.Delay(1500);

            Assert.Equal(lastPing, (await OnServer(service, "L-100002")).recentTripEvent);
        });

        [Fact]
        public void When_a_break_runs_out_tracking_goes_on_as_driving_and_the_tracking_popup_opens() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            await TestSignIn.AsDriver();
            DeviceAt(NashvilleLatitude, NashvilleLongitude);
            // A 15-minute break whose expiry was one second ago, so the next reminder check treats
            // it as run out.
            await DatabaseInstance.SignUpDatabase.SaveTrackingInfo(new TrackingInfo
            {
                LastUpdatedTrackingStatus = CommonUtilities.GpsBannerStatus.TrackingOnBreak,
                LastKnownBreakIntervalTimeInSeconds = 15 * 60,
                TrackingReminderExpiryUtc = DateTime.UtcNow.AddSeconds(-1),
            });
            // A static flag shared across tests, so it is reset before the check and again at the
            // end.
            AppConfiguration.IsTrackingReminderOpen = false;

            // One run of the reminder check, as its service does every minute.
            await TrackingReminderTask.InitTask().ExecuteTasks(default);

            // Until does not fail on timeout; the IsType assertion after it does.
            await TestDevice.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is TrackingPopupPage);
            var popup = Assert.IsType<TrackingPopupPage>(PopupNavigation.Instance.PopupStack.Last());
            var viewModel = Assert.IsType<TrackingPopupPageViewModel>(popup.BindingContext);
            Assert.True(viewModel.IsBreakExpiry);
            // The 15 × 60 second interval appears in the message as 15 min.
            Assert.EndsWith("15 min", viewModel.MessageText);
            var saved = (await DatabaseInstance.SignUpDatabase.GetTrackingInfo()).Value;
            // On expiry the saved status goes back to driving and the expiry is cleared.
            Assert.Equal(CommonUtilities.GpsBannerStatus.Driving, saved.LastUpdatedTrackingStatus);
            Assert.Null(saved.TrackingReminderExpiryUtc);
            // Closes the popup so later UI tests start with an empty popup stack.
            await PopupNavigation.Instance.PopAllAsync();
            AppConfiguration.IsTrackingReminderOpen = false;
        });
    }
}
