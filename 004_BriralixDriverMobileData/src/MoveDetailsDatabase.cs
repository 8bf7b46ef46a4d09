/*
 * Keeps the driver's move records (MoveDetail rows with their child data) in a keyed SQLite
 * database and offers lookups, an insert-or-update save, check-call event updates and several
 * cleanup deletes. Every instance shares one static async connection, which the constructor opens
 * and every other method uses directly, so a constructor must have run before any call, and a
 * later construction replaces the connection for all instances. Most lookups filter by driver name
 * and by the license plate currently held in AppConfiguration, and return null when the query
 * throws. UpdateCheckCallsTimeStamp loads a move, applies one event's times and pending flags to
 * the move and its stops (FetchStopsList widens one stop to its consolidated group), then writes
 * it back. Failures in several methods are reported by sending a LoggerMessage through
 * MessagingCenter under the "LogMsg" key.
 */
using Prism.Logging;
using SQLite;
using SQLiteNetExtensions.Extensions;
using SQLiteNetExtensionsAsync.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.Data
{
    public class MoveDetailsDatabase
    {
        /// <summary>
        /// Static, so it serializes SaveItemIfExistsAsync across all instances: one call's
        /// existence check and its insert or update both finish before another call's check starts.
        /// </summary>
        static object _lock = new object();
        /// <summary>
        /// Lets only one constructor at a time replace the shared connection and increment the
        /// connection counter.
        /// </summary>
        static object _lockConstructor = new object();
        /// <summary>
        /// Shared by every instance and set by the most recent constructor; no method checks it for
        /// null, so it must be assigned before any query runs.
        /// </summary>
        static SQLiteAsyncConnection database;

        /// <summary>
        /// Opens the connection with the given path and key, then blocks on table creation so that
        /// queries issued right after construction find the MoveDetail table.
        /// </summary>
        public MoveDetailsDatabase(string newCipheredDbPath)
        {
            lock (_lockConstructor)
            {
                try
                {
                    // storeDateTimeAsTicks makes sqlite-net store DateTime columns as tick counts,
                    // so DateTime fields such as insertTimestamp round-trip without string
                    // parsing.
                    database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, storeDateTimeAsTicks: true,
                        key: "DB_PASSWORD_PLACEHOLDER"));
                    // Create the tables if they don't exist

                    database.CreateTableAsync<MoveDetail>().Wait();
                    // Incremented only after both opening and table creation succeed; the value is
                    // included in the log messages sent below.
                    AppConfiguration.CountDBConnection++;
                }
                catch (Exception ex)
                {
                    // The exception is logged, not rethrown, so the caller still gets an instance
                    // even when the connection or table could not be set up.
                    MessagingCenter.Send<LoggerMessage>(new LoggerMessage {LogMessage = $@" MoveDetailsDatabase:Constructor {ex.Message} {ex.StackTrace} countDBConnection= {AppConfiguration.CountDBConnection}" }, "LogMsg");
                }
            }
        }

        /// <summary>
        /// Returns the driver's moves on the currently configured plate with their children loaded:
        /// an empty list when nothing matches, and null when the query throws.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAssignedMovesForAUserAsync(string driverName)
        {
            try
            {
                // sqlite-net turns the predicate into SQL; AppConfiguration.LicensePlateNumber is
                // read once, as a value, when the query is built.
                return await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == driverName && i.licensePlateNumber == AppConfiguration.LicensePlateNumber);
            }
            catch (Exception ex)
            {
                MessagingCenter.Send<LoggerMessage>(new LoggerMessage { LogMessage = $@" MoveDetailsDatabase:GetAssignedMovesForAUserAsync {ex.Message} {ex.StackTrace} countDBConnection = {AppConfiguration.CountDBConnection} : {DateTime.Now.ToString()}" }, "LogMsg");
            }
            // Reached only after an exception, so callers can tell a failed query (null) from one
            // that found no rows (empty list).
            return null;
        }

        /// <summary>
        /// Matches on loadIdentifier alone, without driver or plate filters, so a row for that
        /// identifier is found whichever driver or truck saved it; UpdateCheckCallsTimeStamp uses
        /// the first element of the result.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAssignedMovesAsync(string loadId, string driverName = "")
        {
            try
            {
                return await database.GetAllWithChildrenAsync<MoveDetail>(i => i.loadIdentifier == loadId);
            }
            catch (Exception ex)
            {
                // The exception text goes into a local only; nothing is logged and the method
                // returns null.
                var message = ex.Message;
            }
            return null;
        }
        /// <summary>
        /// Returns the driver's moves on the current plate that have at least one of the five
        /// per-event pending flags set. A null driver throws while the query is built and yields
        /// null.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAllAssignedMovesPendingSync(BriralixUser driver)
        {
            try
            {
                var moveDetails = await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == driver.name
                    && i.licensePlateNumber == AppConfiguration.LicensePlateNumber
                    && (i.startPending || i.arrivedAtOriginPending || i.departedOriginPending || i.arrivedAtDestinationPending || i.departedDestinationPending));
                // Orders the results by Timestamp, oldest first. List.Sort is not stable, so moves
                // with equal timestamps may come back in either order.
                moveDetails.Sort((x, y) => x.Timestamp.CompareTo(y.Timestamp));
                return moveDetails;
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
            return null;
        }
        /// <summary>
        /// Accepted moves of the current user and plate that have a pickupWindowStart and none of
        /// the start, departedOrigin, arrivedAtDestination or departedDestination pending flags.
        /// arrivedAtOriginPending is not part of the filter, so a move with only that flag set
        /// still matches.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAllAssignedMovesNearStartWindowSync()
        {
            try
            {
                // AppConfiguration.User must be set; a null user throws inside the try and the
                // method returns null.
                return await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == AppConfiguration.User.name && i.licensePlateNumber == AppConfiguration.LicensePlateNumber
                    && (i.status.Equals("Accepted") && null != i.pickupWindowStart && !i.startPending && !i.departedOriginPending && !i.arrivedAtDestinationPending && !i.departedDestinationPending));
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
            return null;
        }
        /// <summary>
        /// Dispatched moves of the current user and plate, with children loaded. The filter is the
        /// same as the one in GetMovesInProgress.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAllAssignedMovesInProgressSync()
        {
            try
            {
                return await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == AppConfiguration.User.name && i.licensePlateNumber == AppConfiguration.LicensePlateNumber
                            && i.status.Equals("Dispatched"));
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
            return null;
        }

        /// <summary>
        /// Returns both Dispatched and Accepted moves of the current user and plate in a single
        /// query.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAllAssignedMovesInProgressAndNearStartMoveSync()
        {
            try
            {
                return await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == AppConfiguration.User.name && i.licensePlateNumber == AppConfiguration.LicensePlateNumber
                            && (i.status.Equals("Dispatched") || i.status.Equals("Accepted")));
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
            return null;
        }
        /// <summary>
        /// Pending moves for one loadIdentifier on the current plate, with no driver filter, sorted
        /// oldest first.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAnAssignedMoveIfPendingSync(string loadIdentifier)
        {
            try
            {
                List<MoveDetail> moveDetails = await database.GetAllWithChildrenAsync<MoveDetail>(
                        i => i.loadIdentifier == loadIdentifier && i.licensePlateNumber == AppConfiguration.LicensePlateNumber
                        && (i.startPending ||
                            i.arrivedAtOriginPending ||
                            i.departedOriginPending ||
                            i.arrivedAtDestinationPending ||
                            i.departedDestinationPending));
                // Sorting is skipped for an empty list; the empty list is still returned, not
                // null.
                if (moveDetails.Count > 0)
                    moveDetails.Sort((x, y) => x.Timestamp.CompareTo(y.Timestamp));
                return moveDetails;
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Moves for one loadIdentifier whose AnyCheckCallPendingTMSapproval flag is set, with no
        /// driver or plate filter, sorted oldest first by Timestamp.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetAnAssignedMoveWithLocalMoveCheckCallActionsSync(string loadIdentifier)
        {
            try
            {
                var moveDetails = await database.GetAllWithChildrenAsync<MoveDetail>(i => i.loadIdentifier == loadIdentifier
                         && i.AnyCheckCallPendingTMSapproval);
                moveDetails.Sort((x, y) => x.Timestamp.CompareTo(y.Timestamp));
                return moveDetails;
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
            return null;
        }
        /// <summary>
        /// Saves the item as an insert or an update, depending on whether any row with the same
        /// loadIdentifier exists. It returns 0 on every path, including for a null item, so the
        /// result does not tell success from failure. Await cannot appear inside a lock statement,
        /// so the async steps are blocked on with Result and GetResult while the lock is held.
        /// </summary>
        public async System.Threading.Tasks.Task<int> SaveItemIfExistsAsync(MoveDetail item, BriralixUser user)
        {
            try
            {
                if (item == null)
                    return 0;
                var lstDataExist = 0;
                lock (_lock)
                {
                    // The count covers rows of every driver and plate: a row for this identifier
                    // saved by another driver still sends the item down the update path.
                    var query = database.Table<MoveDetail>().Where(i => i.loadIdentifier == item.loadIdentifier).ToListAsync();
                    if (query != null)
                        lstDataExist = query.Result.Count;

                    // For example, with one stored row for the identifier the count is 1 and the
                    // update keeps the item's driverName unless it is blank or "NONE"; with no row
                    // the count is 0 and the insert stamps the new user's name. Both helpers catch
                    // and log their own exceptions, so those failures never reach the catch below.
                    if (lstDataExist != 0)
                        System.Threading.Tasks.Task.Run(() => UpdateExistingItemAsync(item, user)).GetAwaiter().GetResult();
                    else
                        System.Threading.Tasks.Task.Run(() => InsertNewItemAsync(item, user)).GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                String msg = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Update path of SaveItemIfExistsAsync. It always moves the item onto the current plate
        /// but leaves insertTimestamp and lastUpdateTimestamp as the item carries them.
        /// </summary>
        async System.Threading.Tasks.Task UpdateExistingItemAsync(MoveDetail item, BriralixUser briralixUser)
        {
            try
            {
                if (item == null)
                    return;
                item.licensePlateNumber = AppConfiguration.LicensePlateNumber;
                // A driver name is filled in only when missing or set to the literal "NONE"; any
                // other name on the item is kept.
                if (string.IsNullOrWhiteSpace(item.driverName) || item.driverName.Equals("NONE"))
                    item.driverName = briralixUser.name;
                // UpdateWithChildrenAsync from SQLiteNetExtensions writes the item and its
                // relationships.
                await database.UpdateWithChildrenAsync(item);
            }
            catch (Exception ex)
            {
                MessagingCenter.Send<LoggerMessage>(new LoggerMessage { LogMessage = $@" MoveDetailsDatabase:UpdateExistingItemAsync {ex.Message} {ex.StackTrace} countDBConnection= {AppConfiguration.CountDBConnection}" }, "LogMsg");
            }
        }

        /// <summary>
        /// Insert path of SaveItemIfExistsAsync. Unlike the update path, it stamps both timestamps
        /// with local time and sets the driver to the given user's name whatever the item held.
        /// </summary>
        async System.Threading.Tasks.Task InsertNewItemAsync(MoveDetail item, BriralixUser briralixUser)
        {
            try
            {
                //insert new record
                item.insertTimestamp = DateTime.Now;
                item.lastUpdateTimestamp = DateTime.Now;
                item.driverName = briralixUser.name;
                item.licensePlateNumber = AppConfiguration.LicensePlateNumber;
                // A null user makes the line above throw first, so no row is inserted and the
                // exception is logged instead.
                await database.InsertWithChildrenAsync(item);
            }
            catch (Exception ex)
            {
                var logginMeg = new LoggerMessage
                {
                    LogMessage = 
                        $@" MoveDetailsDatabase:InsertNewItemAsync {ex.Message} {ex.StackTrace} countDBConnection= {AppConfiguration.CountDBConnection}: {DateTime.Now.ToString()}"
                };
                // Logged, not rethrown, so SaveItemIfExistsAsync still returns normally.
                MessagingCenter.Send<LoggerMessage>(logginMeg, "LogMsg");
            }
        }
        /// <summary>
        /// Applies one check-call event to the stored move. It fetches the move by loadIdentifier,
        /// returns without writing when none exists, sets the event's times, comments and pending
        /// flags on the move and on every stop in the affected consolidated group, and then writes
        /// the move back. transactionPending is written to the flags of the event's own stops. An
        /// unrecognized moveEvent still updates lastUpdateTimestamp, driver and plate. The task
        /// must be of the type that matches the event, or the cast throws.
        /// </summary>
        public async System.Threading.Tasks.Task UpdateCheckCallsTimeStamp(TaskDefinition moveTask, String moveEvent, bool transactionPending = true)
        {
            try
            {
                var MoveTasks = await GetAssignedMovesAsync(moveTask.LoadIdentifier);
                MoveDetail MoveTask = null;
                if (MoveTasks != null && MoveTasks.Count > 0)
                    MoveTask = MoveTasks[0];
                if (MoveTask == null)
                    return;
                switch (moveEvent)
                {
                    case "START_MOVE":
                        // For a start event the stored row only proves the move exists: it is
                        // replaced by the CompleteMoveDetails object carried by the task, and that
                        // object is the one updated and written.
                        MoveTask = ((StarMoveTask)moveTask).CompleteMoveDetails;
                        MoveTask.startPending = transactionPending;
                        MoveTask.AnyCheckCallPendingTMSapproval = true;
                        // Status rule: "Complete" when departedDestinationPending is set or the
                        // status is already "Complete", otherwise "Dispatched". For example, an
                        // Accepted move becomes Dispatched.
                        MoveTask.status = MoveTask.departedDestinationPending || MoveTask.status.Equals("Complete") ? "Complete" : "Dispatched";
                        break;
                    case "ARRIVED_AT_ORIGIN":
                        ArrivedAtOriginTask arrivedAtOriginTask = (ArrivedAtOriginTask)moveTask;
                        MoveTask.arrivedAtOriginlTime = arrivedAtOriginTask.arrivedAtOriginlTime;
                        MoveTask.pickupActualArrival = arrivedAtOriginTask.arrivedAtOriginlTime.ToString("yyyy-MM-ddTHH:mm:ss");
                        MoveTask.arrivedAtOriginPending = transactionPending;
                        MoveTask.AnyCheckCallPendingTMSapproval = true;
                        // Keeps the move-level flag set while any other Pickup stop still has an
                        // offline arrival pending. For example, with Pickup stops 1 and 2 and stop
                        // 2 pending, an event for stop 1 with transactionPending false still
                        // leaves arrivedAtOriginPending true.
                        foreach (var service in MoveTask.services)
                        {
                            if (service.sequence != arrivedAtOriginTask.stopNumber && service.arrivedAtStopPendingOffline && "Pickup".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                            {
                                MoveTask.arrivedAtOriginPending = true;
                            }
                        }
                        MoveTask.status = MoveTask.departedDestinationPending || MoveTask.status.Equals("Complete") ? "Complete" : "Dispatched";
                        List<int> arrivedStopList = new List<int>();
                        // Returns the sequences of all stops consolidated with the event's stop,
                        // or an empty list when it belongs to no group.
                        arrivedStopList = FetchStopsList(MoveTask, "arrivedAtOriginTask", arrivedAtOriginTask);

                        // With no consolidated group, only the event's own stop is updated.
                        if (arrivedStopList == null || arrivedStopList?.Count == 0)
                        {
                            arrivedStopList.Add(arrivedAtOriginTask.stopNumber);
                        }

                        foreach (var item in arrivedStopList)
                        {
                            // Stop numbers are used as 1-based positions in services, so stop 3
                            // updates services[2]. A number larger than the count is skipped.
                            if (MoveTask.services != null && MoveTask.services.Count >= item)
                            {
                                MoveTask.services[item - 1].arrivedAtStopPendingOffline = transactionPending;
                                // The time is stored twice: as a string without a time zone
                                // offset, and as a DateTime in the offline field.
                                MoveTask.services[item - 1].actualArrival = arrivedAtOriginTask.arrivedAtOriginlTime.ToString("yyyy-MM-ddTHH:mm:ss");
                                MoveTask.services[item - 1].actualArrivalTimeOffline = arrivedAtOriginTask.arrivedAtOriginlTime;
                                MoveTask.services[item - 1].commentsArrivalOffline = arrivedAtOriginTask.arrivedAtOriginComments;
                                // With no network the stop is marked as having a check call still
                                // to send. When the network is reachable, the flag keeps the value
                                // it already had.
                                if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                                {
                                    MoveTask.services[item - 1].isArrivalCheckCallPending = true;
                                }
                                else
                                {
                                    MoveTask.services[item - 1].isArrivalCheckCallPending = (bool)MoveTask.services[item - 1]?.isArrivalCheckCallPending;
                                }
                            }
                        }
                        break;
                    case "DEPARTED_AT_ORIGIN":
                        // Departure from origin also records the bill of lading number on the
                        // move, and the ETA, quantity and weight on each affected stop.
                        DepartedAtOriginTask departedAtOriginTask = (DepartedAtOriginTask)moveTask;
                        MoveTask.pickupActualDeparture = departedAtOriginTask.departedOriginlTime.ToString("yyyy-MM-ddTHH:mm:ss");
                        MoveTask.billOfLadingNumber = departedAtOriginTask.billOfLadingNumber;
                        MoveTask.departedOriginPending = transactionPending;
                        MoveTask.AnyCheckCallPendingTMSapproval = true;
                        foreach (var service in MoveTask.services)
                        {
                            // Like the arrival case, but it looks at the departure flags of the
                            // other Pickup stops.
                            if (service.sequence != departedAtOriginTask.stopNumber && service.departedStopPendingOffline && "Pickup".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                            {
                                MoveTask.departedOriginPending = true;
                            }
                        }
                        MoveTask.status = MoveTask.departedDestinationPending || MoveTask.status.Equals("Complete") ? "Complete" : "Dispatched";
                        List<int> departedStopList = new List<int>();
                        departedStopList = FetchStopsList(MoveTask, "departedAtOriginTask", departedAtOriginTask);
                        // A stop that is not consolidated falls back to the event's own stop
                        // number.
                        if (departedStopList == null || departedStopList?.Count == 0)
                        {
                            departedStopList.Add(departedAtOriginTask.stopNumber);
                        }
                        Console.WriteLine(departedStopList);
                        foreach (var item in departedStopList)
                        {
                            if (MoveTask.services != null && MoveTask.services.Count >= item)
                            {
                                MoveTask.services[item - 1].departedOriginETAOffline = departedAtOriginTask.departedOriginETA;
                                MoveTask.services[item - 1].quantityOffline = departedAtOriginTask.quantity;
                                MoveTask.services[item - 1].weightOffline = departedAtOriginTask.weight;
                                MoveTask.services[item - 1].departedStopPendingOffline = transactionPending;
                                MoveTask.services[item - 1].actualDeparture = departedAtOriginTask.departedOriginlTime.ToString("yyyy-MM-ddTHH:mm:ss");
                                MoveTask.services[item - 1].actualDepartureTimeOffline = departedAtOriginTask.departedOriginlTime;
                                MoveTask.services[item - 1].commentsDepartureOffline = departedAtOriginTask.comments;
                                if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                                {
                                    MoveTask.services[item - 1].isDepartureCheckCallPending = true;
                                }
                                else
                                {
                                    MoveTask.services[item - 1].isDepartureCheckCallPending = (bool)MoveTask.services[item - 1]?.isDepartureCheckCallPending;
                                }
                            }
                        }
                        // Creates the list on first use, so the Add below works for moves that had
                        // no reference numbers.
                        if (MoveTask.referenceNumbers == null)
                        {
                            MoveTask.referenceNumbers = new List<Reference>();
                        }
                        // A new entry is added on every departure event, so repeated events for
                        // the same move add repeated bill-of-lading references.
                        MoveTask.referenceNumbers.Add(new Reference
                        {
                            referenceNumberType = "BILL OF LADING NUMBER",
                            referenceNumber = departedAtOriginTask.billOfLadingNumber,
                            isPickupNumber = "true"
                        });

                        break;
                    case "ARRIVED_AT_DESTINATION":
                        // Destination arrival follows the origin arrival steps, but it looks at
                        // Delivery stops instead of Pickup stops.
                        ArrivedAtDestinationTask arrivedAtDestinationTask = (ArrivedAtDestinationTask)moveTask;
                        MoveTask.deliveryActualArrival = arrivedAtDestinationTask.arrivedAtDestinationTime.ToString("yyyy-MM-ddTHH:mm:ss");
                        MoveTask.arrivedAtDestinationPending = transactionPending;
                        MoveTask.AnyCheckCallPendingTMSapproval = true;
                        foreach (var service in MoveTask.services)
                        {
                            // Keeps arrivedAtDestinationPending set while another Delivery stop
                            // still has an offline arrival pending.
                            if (service.sequence != arrivedAtDestinationTask.stopNumber && service.arrivedAtStopPendingOffline && "Delivery".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                            {
                                MoveTask.arrivedAtDestinationPending = true;
                            }
                        }
                        MoveTask.status = MoveTask.departedDestinationPending || MoveTask.status.Equals("Complete") ? "Complete" : "Dispatched";
                        List<int> arrivedAtDestStopList = new List<int>();
                        arrivedAtDestStopList = FetchStopsList(MoveTask, "arrivedAtDestinationTask", arrivedAtDestinationTask);

                        if (arrivedAtDestStopList == null || arrivedAtDestStopList?.Count == 0)
                        {
                            arrivedAtDestStopList.Add(arrivedAtDestinationTask.stopNumber);
                        }
                        Console.WriteLine(arrivedAtDestStopList);
                        foreach (var item in arrivedAtDestStopList)
                        {

                            // Same 1-based stop-to-index rule as the other events; an out-of-range
                            // stop number is skipped.
                            if (MoveTask.services != null && MoveTask.services.Count >= item)
                            {
                                MoveTask.services[item - 1].commentsArrivalOffline = arrivedAtDestinationTask.comments;
                                MoveTask.services[item - 1].arrivedAtStopPendingOffline = transactionPending;
                                MoveTask.services[item - 1].actualArrival = arrivedAtDestinationTask.arrivedAtDestinationTime.ToString("yyyy-MM-ddTHH:mm:ss");
                                MoveTask.services[item - 1].actualArrivalTimeOffline = arrivedAtDestinationTask.arrivedAtDestinationTime;
                                if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                                {
                                    MoveTask.services[item - 1].isArrivalCheckCallPending = true;
                                }
                                else
                                {
                                    MoveTask.services[item - 1].isArrivalCheckCallPending = (bool)MoveTask.services[item - 1]?.isArrivalCheckCallPending;
                                }
                            }
                        }
                        break;
                    case "DEPARTED_AT_DESTINATION":
                        // Destination departure sets the status by position instead of by the
                        // usual rule, and it can turn a Complete move back to Dispatched.
                        DepartedAtDestinationTask departedAtDestinationTask = (DepartedAtDestinationTask)moveTask;
                        MoveTask.deliveryActualDeparture = departedAtDestinationTask.departedDestinationTime.ToString("yyyy-MM-ddTHH:mm:ss");
                        MoveTask.departedDestinationPending = transactionPending;
                        MoveTask.AnyCheckCallPendingTMSapproval = true;
                        foreach (var service in MoveTask.services)
                        {
                            if (service.sequence != departedAtDestinationTask.stopNumber && service.departedStopPendingOffline && "Delivery".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                            {
                                MoveTask.departedDestinationPending = true;
                            }
                        }
                        List<int> departedDestStopList = new List<int>();
                        departedDestStopList = FetchStopsList(MoveTask, "departedAtDestinationTask", departedAtDestinationTask);
                        if (departedDestStopList == null || departedDestStopList?.Count == 0)
                        {
                            departedDestStopList.Add(departedAtDestinationTask.stopNumber);
                        }
                        Console.WriteLine(departedDestStopList);
                        // "Complete" when the departing stop is the last one, or when its
                        // consolidated group contains the last sequence. For example, with three
                        // stops, a departure at stop 2 consolidated with stop 3 gives the list
                        // [2,3], which contains 3, so the move becomes Complete.
                        if (departedAtDestinationTask.stopNumber == MoveTask.services.Count || departedDestStopList.Contains(MoveTask.services.Count))
                        {
                            MoveTask.status = "Complete";
                        }
                        else
                        {
                            MoveTask.status = "Dispatched";
                        }
                        foreach (var item in departedDestStopList)
                        {
                            if (MoveTask.services != null && MoveTask.services.Count >= item)
                            {
                                // Each affected stop gets the destination ETA, its departure times
                                // in string and DateTime form, the comments and the pending flag.
                                MoveTask.services[item - 1].departedDestinationETAOffline = departedAtDestinationTask.departedDestinationETA;
                                MoveTask.services[item - 1].departedStopPendingOffline = transactionPending;
                                MoveTask.services[item - 1].actualDeparture = departedAtDestinationTask.departedDestinationTime.ToString("yyyy-MM-ddTHH:mm:ss");
                                MoveTask.services[item - 1].actualDepartureTimeOffline = departedAtDestinationTask.departedDestinationTime;
                                MoveTask.services[item - 1].commentsDepartureOffline = departedAtDestinationTask.comments;
                                if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                                {
                                    MoveTask.services[item - 1].isDepartureCheckCallPending = true;
                                }
                                else
                                {
                                    MoveTask.services[item - 1].isDepartureCheckCallPending = (bool)MoveTask.services[item - 1]?.isDepartureCheckCallPending;
                                }
                            }
                        }


                        break;

                    default:
                        break;
                }
                // Shared by every event. It stamps the update time, takes the driver from the
                // task, not from the stored row, and moves the record onto the current plate
                // before writing it with its children.
                MoveTask.lastUpdateTimestamp = DateTime.Now;
                MoveTask.driverName = moveTask.DriverName;
                MoveTask.licensePlateNumber = AppConfiguration.LicensePlateNumber;
                await database.UpdateWithChildrenAsync(MoveTask);
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                // Unlike the other methods here, this one rethrows, so a failed write or a wrong
                // task type reaches the caller.
                throw;
            }
        }

        /// <summary>
        /// Finds the stops consolidated with an event's stop. It takes the loadStopId of
        /// services[stopNumber - 1], finds the consolidatedServices entries with that loadStopId,
        /// and uses the mappingId of the first one. If that id is positive, it returns, in services
        /// order, the sequence of every stop whose loadStopId has a consolidated entry with that
        /// same id. Otherwise it returns an empty list. For example, with stops 1, 2 and 3 on
        /// loadStopIds A, B and C and entries (A,5) and (B,5), an event at stop 2 returns [1,2].
        /// </summary>
        private List<Int32> FetchStopsList(MoveDetail moveDetail, string taskType, object obj)
        {
            List<int> stoplist = new List<int>();
            List<ConsolidatedService> consolidatedServices = new List<ConsolidatedService>();
            // Stays -1 for an unknown taskType, which leads to an empty result.
            int mappingid = -1;
            switch (taskType)
            {
                case "arrivedAtOriginTask":
                    ArrivedAtOriginTask arrivedAtOriginTask = obj as ArrivedAtOriginTask;
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[arrivedAtOriginTask.stopNumber - 1].loadStopId);
                    // No matching entry, or null consolidatedServices, gives 0, which also leads
                    // to an empty result.
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                case "departedAtOriginTask":
                    DepartedAtOriginTask departedAtOriginTask = obj as DepartedAtOriginTask;
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[departedAtOriginTask.stopNumber - 1].loadStopId);
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                case "arrivedAtDestinationTask":
                    ArrivedAtDestinationTask arrivedAtDestinationTask = obj as ArrivedAtDestinationTask;
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[arrivedAtDestinationTask.stopNumber - 1].loadStopId);
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                case "departedAtDestinationTask":
                    DepartedAtDestinationTask departedAtDestinationTask = obj as DepartedAtDestinationTask;
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[departedAtDestinationTask.stopNumber - 1].loadStopId);
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                default:
                    break;
            }
            // Maps each service either to itself or to null, keeping one slot per service; the
            // null slots are removed below.
            var stops = mappingid > 0 ? moveDetail.services.Select(x =>
            {
                if (moveDetail.consolidatedServices.Any(s2 => s2.loadStopId == x.loadStopId && s2.mappingId == mappingid))
                    return x;
                else
                    return null;
            }).ToList() : null;
            if (consolidatedServices != null && consolidatedServices?.Count > 0)
            {
                // A positive mappingId can only come from a non-empty match, so the null slots are
                // always removed before the sequences are collected.
                stops = stops != null ? stops?.ToList()?.FindAll(st => st != null) : null;
            }
            if (mappingid > 0)
            {
                stops?.ForEach(x => { stoplist.Add(x.sequence); });
            }

            return stoplist;
        }

        /// <summary>
        /// Deletes the row for one loadIdentifier only when all five event flags and
        /// AnyCheckCallPendingTMSapproval are 0. sqlite-net stores bool as 0 or 1, so rows with
        /// pending work are left alone. Errors are ignored without any log.
        /// </summary>
        public async System.Threading.Tasks.Task DeleteItemWithNoPendingAsync(MoveDetail item)
        {
            try
            {
                await database.ExecuteAsync("DELETE FROM MoveDetail WHERE loadIdentifier = ?"
                    + " AND startPending = 0 AND arrivedAtOriginPending = 0 AND departedOriginPending = 0 AND arrivedAtDestinationPending = 0 AND departedDestinationPending= 0 "
                    + "AND AnyCheckCallPendingTMSapproval = 0", item.loadIdentifier);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same guard as DeleteItemWithNoPendingAsync, applied to every row of one driver on any
        /// plate.
        /// </summary>
        public async System.Threading.Tasks.Task DeleteAllNonPendingItemsAsync(string drivername)
        {
            try
            {
                await database.ExecuteAsync("DELETE FROM MoveDetail WHERE driverName = ?"
                    + " AND startPending = 0 AND arrivedAtOriginPending = 0 AND departedOriginPending = 0 AND arrivedAtDestinationPending = 0 AND departedDestinationPending= 0 "
                    + "AND AnyCheckCallPendingTMSapproval = 0", drivername);
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }
        /// <summary>
        /// Removes the "IR_" preference keys of this user's moves that have no start, arrival or
        /// departedDestination pending flags and no AnyCheckCallPendingTMSapproval flag set
        /// (departedOriginPending is not checked). The keys are removed only when no newly received
        /// load is unmatched. The method is synchronous: it blocks on the query result.
        /// </summary>
        public void ClearExistingPreferances(LoadsList loadsList)
        {

            try
            {
                string drivername = AppConfiguration.User.name;
                var deletedItems = database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == drivername
                    && !i.startPending && !i.arrivedAtOriginPending && !i.departedDestinationPending && !i.arrivedAtDestinationPending && !i.AnyCheckCallPendingTMSapproval);
                List<MoveDetail> listOfDeletedItems = deletedItems?.Result;
                List<MoveDetail> listOfRetrivedItems = loadsList?.ToList();
                if (listOfDeletedItems?.Count > 0)
                {
                    // Keeps the moves whose displayNumber appears once across the local and
                    // received lists. For example, local {A,B} and received {B,C} leave A and C,
                    // while local {A,B} and received {B} leave only A.
                    var uniqueItems = listOfDeletedItems
                .Concat(listOfRetrivedItems)
                .GroupBy(x => x.displayNumber)
                .Where(x => x.Count() == 1)
                .Select(x => x.FirstOrDefault())?.ToList();
                    // Keys are cleared only when every unmatched move is one of the local ones. In
                    // the first example above, C comes from the received list, so nothing is
                    // removed; in the second, A's keys are removed. A null loadsList makes Concat
                    // throw, and that exception is logged.
                    if (uniqueItems != null && uniqueItems.All(x => listOfDeletedItems.Contains(x)) && uniqueItems?.Count > 0)
                    {
                        // clear the preferances of all moves selected and in progress
                        foreach (var item in uniqueItems)
                        {

                            if (Preferences.ContainsKey("IR_" + item.displayNumber))
                            {
                                Preferences.Remove("IR_" + item.displayNumber);
                                // The per-stop keys are named with the display number and the stop
                                // sequence, and they are removed only when the move's base key
                                // existed.
                                item.services.ForEach(x =>
                                {
                                    if (Preferences.ContainsKey($"IR_{item.displayNumber}-{x.sequence}"))
                                        Preferences.Remove($"IR_{item.displayNumber}-{x.sequence}");
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var logginMeg = new LoggerMessage
                {
                    LogMessage = 
                    $@" MoveDetailsDatabase:ClearExistingPreferances {ex.Message} {ex.StackTrace} countDBConnection = {AppConfiguration.CountDBConnection} : {DateTime.Now.ToString()}"
                };
                MessagingCenter.Send<LoggerMessage>(logginMeg, "LogMsg");
            }
        }

        /// <summary>
        /// Deletes every row on any other plate, for all drivers, whatever its pending flags. In
        /// SQL, NULL != value is not true, so rows with a null plate are kept.
        /// </summary>
        public async System.Threading.Tasks.Task DeleteAllItemsNotOfThisLicencePlateNumberAsync(string licencePlateNumber)
        {
            try
            {
                await database.ExecuteAsync("DELETE FROM MoveDetail WHERE licensePlateNumber != ? ", licencePlateNumber);
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }

        /// <summary>
        /// Deletes the driver's moves whose loadIdentifier is not in loads, pending or not. An
        /// empty list deletes all of that driver's moves; a null list throws and deletes nothing.
        /// </summary>
        public async System.Threading.Tasks.Task DeleteNonExistingItemsAsync(string drivername, List<String> loads)
        {
            try
            {
                List<MoveDetail> deletedItems = await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == drivername && !loads.Contains(i.loadIdentifier));
                foreach (var item in deletedItems)
                {
                    await database.DeleteAsync(item);
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }

        /// <summary>
        /// Deletes the driver's moves whose last stop departed more than 30 days ago, along with
        /// their "pod_" and "IR_" preference keys. Any exception ends the whole loop, so moves
        /// after the failing one are not looked at in that call.
        /// </summary>
        public async System.Threading.Tasks.Task DeleteOldItemsAsync(string drivername)
        {
            try
            {
                List<MoveDetail> moves = await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == drivername);
                foreach (var move in moves)
                {
                    // The last entry in services decides the age; a move whose last stop has no
                    // departure time is kept.
                    var actualDepartureDate = move.services[move.services.Count - 1].actualDeparture;

                    if (!string.IsNullOrEmpty(actualDepartureDate))
                    {
                        // Strings written by UpdateCheckCallsTimeStamp carry no offset. The
                        // invariant-culture parse reads them as written, and DateTime keeps that
                        // clock time for the comparison with local now.
                        DateTime dateTime = DateTimeOffset.Parse(actualDepartureDate, System.Globalization.CultureInfo.InvariantCulture).DateTime;
                        // For example, a last departure 31 days ago is older than now minus 30
                        // days and is deleted; one 29 days ago is kept.
                        if (dateTime.AddDays(30) < DateTime.Now)
                        {
                            // The move is logged before its row is deleted.
                            MessagingCenter.Send<LoggerMessage>(new LoggerMessage { LogMessage = " MoveDetailsDatabase:DeleteOldItems OrderId:" + move.displayNumber + " UserNam:" + drivername }, "LogMsg");
                            await database.DeleteAsync(move);
                            string fileName = "pod_" + move.displayNumber;
                            if (Preferences.ContainsKey(fileName))
                            {
                                Preferences.Remove(fileName);
                            }

                            string file = "IR_" + move.displayNumber;
                            if (Preferences.ContainsKey(file))
                            {
                                // The per-stop keys go first and the base key last, and only when
                                // the base key exists.
                                move.services.ForEach(x =>
                                {
                                    if (Preferences.ContainsKey($"IR_{move.displayNumber}-{x.sequence}"))
                                        Preferences.Remove($"IR_{move.displayNumber}-{x.sequence}");
                                });
                                Preferences.Remove(file);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }

        /// <summary>
        /// Same filter as GetAllAssignedMovesInProgressSync: Dispatched moves of the current user
        /// and plate.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetMovesInProgress()
        {
            try
            {
                return await database.GetAllWithChildrenAsync<MoveDetail>(i => i.driverName == AppConfiguration.User.name && i.licensePlateNumber == AppConfiguration.LicensePlateNumber
                            && i.status.Equals("Dispatched"));
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
            return null;
        }

        /// <summary>
        /// Looks up by loadIdentifier only, like GetAssignedMovesAsync, but it logs the exception
        /// before returning null.
        /// </summary>
        public async System.Threading.Tasks.Task<List<MoveDetail>> GetMovesBasedOnOrderNumber(string LoadIdentifier)
        {
            try
            {
                return await database.GetAllWithChildrenAsync<MoveDetail>(i => i.loadIdentifier == LoadIdentifier);
            }
            catch (Exception ex)
            {
                MessagingCenter.Send<LoggerMessage>(new LoggerMessage { LogMessage = $@" MoveDetailsDatabase:GetAssignedMovesForAUserAsync {ex.Message} {ex.StackTrace} countDBConnection = {AppConfiguration.CountDBConnection} : {DateTime.Now.ToString()}" }, "LogMsg");
            }
            return null;
        }
    }
}
