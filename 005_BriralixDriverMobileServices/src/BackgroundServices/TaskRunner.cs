/*
 * Sends driver check-call and load tasks to the backend or records them in the local move
 * database, choosing between the two by network reachability, and merges fresh server moves with
 * moves already stored on the device. ProcessTask is the entry point: with a reachable network it
 * runs ProcessTaskOnlineAsync and may start background task managers; otherwise, when offline mode
 * is enabled, ProcessTaskOfflineAsync only stamps the task as pending. Online stop cases post
 * single or consolidated check calls, stamp the outcome, then re-enter ProcessTask with a
 * ZenteVexDetailsTask to refresh the load. Server moves pass through
 * PreserveLocalMoveActionsAndMergeWebserviceTMSData and then
 * PreserveOfflineChangesAndMergeWebserviceData, in that order, so that locally recorded actions
 * survive a refresh. All shared state lives in AppConfiguration, DatabaseInstance and services
 * resolved from DependencyService, not in fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TimeZoneConverter;
using GeoTimeZone;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Xamarin.Essentials;

namespace Briralix.DriverMobile.Services.BackgroundServices
{
    /// <summary>
    /// Holds no instance state; every member is static, and the members coordinate only through
    /// AppConfiguration, DatabaseInstance and services resolved from DependencyService on each
    /// call.
    /// </summary>
    public class TaskRunner
    {
        /// <summary>
        /// Returns the online result when the network is reachable. Returns the offline result when
        /// it is not and AppConfiguration.OfflineModeEnabled is set. Returns null when neither
        /// applies, or when any exception is thrown inside, including from the nested ProcessTask
        /// calls the online stop cases make. Callers must therefore read null as "not processed"
        /// rather than as a failed check call.
        /// </summary>
        public static async Task<TaskResult> ProcessTask(TaskDefinition task, bool dataBaseUpdateOnly = true)
        {
            try
            {
                TaskResult returnTaskResult = null;
                // Resolved on every call and used without a null check, so an unregistered service
                // throws and the catch below turns that into a null result.
                IDeviceSettingsService deviceSettingsService = DependencyService.Get<IDeviceSettingsService>();

                // Only reachability picks the path. A reachable network with a failing backend
                // still takes the online branch, where a failed call is stamped as pending rather
                // than retried here.
                if (deviceSettingsService.isNetworkReachable())
                {
                    returnTaskResult = await ProcessTaskOnlineAsync(task, dataBaseUpdateOnly);

                    // After an online task, moves still marked pending sync for the current user
                    // start the task manager so they are replayed. It is not started when it is
                    // already running, when the service is missing, or when the pending query
                    // returns zero rows.
                    if (AppConfiguration.OfflineModeEnabled)
                    {
                        ITaskManagerService taskManagerService = DependencyService.Get<ITaskManagerService>();
                        if (taskManagerService != null && !taskManagerService.Isrunning())
                        {
                            if ((await DatabaseInstance.MoveDetailsDatabase.GetAllAssignedMovesPendingSync(AppConfiguration.User)).Count > 0)
                            {
                                taskManagerService.Start();
                            }
                        }
                    }

                    // Started after every online task whatever its outcome, even when
                    // ProcessTaskOnlineAsync reported failure, and used without a null check.
                    ITaskManagerAutoStartMove taskStarMoveTaskManagerService = DependencyService.Get<ITaskManagerAutoStartMove>();
                    taskStarMoveTaskManagerService.Start();
                }
                else if (AppConfiguration.OfflineModeEnabled)
                {
                    // Offline handling only writes to the local database and reports success;
                    // nothing is sent until a later online pass.
                    returnTaskResult = await ProcessTaskOfflineAsync(task);
                }

                return returnTaskResult;
            }
            catch(Exception)
            {
            }

            // Reached only when an exception was swallowed by the empty catch above.
            return null;
        }

        /// <summary>
        /// With dataBaseUpdateOnly true (the default), no backend check call is made. The move
        /// database is stamped with the task marked pending, and TaskExecutionStatus is set true
        /// for stop events but stays false for START_MOVE. With false, the backend is called and
        /// the stamp is marked pending only when the call fails. GET_ASSIGNED_MOVES and
        /// GET_LOAD_DETAILS always report true. Unknown task types return an empty TaskResult with
        /// status false.
        /// </summary>
        public static async Task<TaskResult> ProcessTaskOnlineAsync(TaskDefinition task, bool dataBaseUpdateOnly = true)
        {
            IBrokerageService brokerageService = DependencyService.Get<IBrokerageService>();
            TaskResult returnTaskResult = new TaskResult();
            // Stays false unless a backend call actually runs and succeeds. Because of this, the
            // stamping condition in each stop case yields pending = true whenever no call was
            // made.
            bool isServiceCall = false;
            var stopNumbersList = new List<int>();
            // Read for every task type using task.LoadIdentifier. The stop cases use its first row
            // only when the task carries no Move of its own.
            var moveDetails = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(task.LoadIdentifier);

            switch (task.TaskType)
            {
                case TaskType.START_MOVE:

                    StarMoveTask starMoveTask = (StarMoveTask)task;
                    //Assigned moves are to be stored in database before Start Checkcall is sent or Geo ping alert print.
                    if (dataBaseUpdateOnly)
                    {
                        // The first stored row for the load, when one exists, becomes
                        // CompleteMoveDetails, so the stamp is written against the stored move
                        // rather than the caller's copy.
                        List<MoveDetail> moveDetailDb = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(starMoveTask.LoadIdentifier);
                        if (moveDetailDb.Count != 0)
                        {
                            starMoveTask.CompleteMoveDetails = moveDetailDb[0];
                        }
                        // Last argument true records the start as pending sync.
                        // TaskExecutionStatus is left false in this branch.
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(starMoveTask, "START_MOVE", true);
                    }
                    else
                    {
                        // CompleteMoveDetails must already be set here, because its pickupAddress
                        // is read directly. A null value throws, and the enclosing ProcessTask
                        // then returns null.
                        var locationPin = await DependencyService.Get<IGPSTrackingService>().LogGeoPing(starMoveTask.LoadIdentifier, starMoveTask.CompleteMoveDetails.pickupAddress);
                        // A non-null pin counts as a successful start. A null pin falls to the
                        // else branch, which stamps the start as pending and leaves
                        // TaskExecutionStatus false.
                        if(locationPin != null)
                        {
                            // The geo ping timer is started before the stored row is read, so it
                            // runs whether or not the load is in the database.
                            await StartGeoPingTimer(starMoveTask);

                            List<MoveDetail> moveDetailDb = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(starMoveTask.LoadIdentifier);
                            if (moveDetailDb.Count != 0)
                            {
                                // Overlays the task's MoveDetailsPosition on the stored row.
                                // Without a stored row, CompleteMoveDetails keeps whatever value
                                // the caller supplied.
                                MoveDetail AssignedMovedetailDb = StarMoveTask.MergeMoveDetailsPostion(starMoveTask.MoveDetailsPosition, moveDetailDb[0]);
                                starMoveTask.CompleteMoveDetails = AssignedMovedetailDb;
                            }
                            // False records the start as accepted by the backend, not pending.
                            await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(starMoveTask, "START_MOVE", false);
                            returnTaskResult.TaskExecutionStatus = true;
                        }
                        else
                        {
                            await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(starMoveTask, "START_MOVE", true);
                        }
                    }
                    break;
                case TaskType.ARRIVED_AT_ORIGIN:
                    var arrivedAtOriginTask = (ArrivedAtOriginTask)task;
                    // Falls back to the first stored row for the load. A Move must be available
                    // from one of these two sources, because the down-sync call after stamping
                    // reads Move.loadIdentifier.
                    if(arrivedAtOriginTask.Move == null)
                        arrivedAtOriginTask.Move = moveDetails != null && moveDetails.Any() ? moveDetails[0] : null;
                    // Returns the sequence numbers of every stop sharing this stop's consolidation
                    // mapping, or an empty list when the stop is not consolidated. For example,
                    // [1, 3] means stops 1 and 3 are checked in together.
                    stopNumbersList = FetchStopsList(arrivedAtOriginTask.Move, "arrivedAtOriginTask", arrivedAtOriginTask);
                    var consolidatedArriveList = new List<ArrivalsRequest>();
                    if (!dataBaseUpdateOnly)
                    {
                        // For a consolidated group, every stop gets the same arrival time,
                        // comments and work order and differs only by stopNumber. With [1, 3], for
                        // example, two ArrivalsRequest entries go out in a single
                        // ConsolidatedArrivals call.
                        if (stopNumbersList != null && stopNumbersList?.Count > 0)
                        {
                            foreach (int x in stopNumbersList)
                            {
                                ArrivalsRequest request = new ArrivalsRequest()
                                {
                                    arrivalTime = arrivedAtOriginTask.ArrivalsRequest.arrivalTime,
                                    comments = arrivedAtOriginTask.ArrivalsRequest.comments,
                                    stopNumber = x,
                                    workOrderIdentifier = arrivedAtOriginTask.ArrivalsRequest.workOrderIdentifier
                                };
                                consolidatedArriveList.Add(request);
                            }
                            isServiceCall = await brokerageService.ConsolidatedArrivals(new ConsolidatedCheckCallArrival() { CheckCallDetails = consolidatedArriveList });
                        }
                        else
                        { 
                            // An empty stop list means the stop is not consolidated, so the task's
                            // own request is sent unchanged.
                            isServiceCall = await brokerageService.Arrivals(arrivedAtOriginTask.ArrivalsRequest);
                        }
                    }
                    // The bitwise | on two bools gives the same result as ||. Database-only runs
                    // are stamped pending (isServiceCall is false) but still report success. A
                    // successful call is stamped not pending.
                    if(dataBaseUpdateOnly | isServiceCall)
                    {
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(arrivedAtOriginTask,"ARRIVED_AT_ORIGIN", !isServiceCall);
                        returnTaskResult.TaskExecutionStatus = true;
                    }
                    else
                    {
                        // A failed backend call still leaves a pending stamp for later sync, and
                        // TaskExecutionStatus stays false so the caller sees the failure.
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(arrivedAtOriginTask, "ARRIVED_AT_ORIGIN", true);
                    }

                    //down sync the complete move details
                    await ProcessTask(new ZenteVexDetailsTask() { WorkOrderIdentifier = arrivedAtOriginTask.Move.loadIdentifier, FetchFromBackend = true });

                    // The ZenteVexDetailsTask passed to ProcessTask just above runs after the
                    // stamp, whatever the call's result. The GET_LOAD_DETAILS case below is the
                    // one that casts to that type. Its result is discarded, and any exception
                    // inside it is absorbed by that nested ProcessTask rather than reaching this
                    // method.
                    break;
                case TaskType.DEPARTED_AT_ORIGIN:

                    // Same flow as arrival at origin, but with the pickup departure endpoints and
                    // request type.
                    var departedAtOriginTask = (DepartedAtOriginTask)task;
                    var consolidatedDeptList = new List<PickUpDeparturesRequest>();
                    if(departedAtOriginTask.Move == null)
                        departedAtOriginTask.Move = moveDetails != null && moveDetails.Any() ? moveDetails[0] : null;
                    // As with arrival, a Move must be resolvable, because the down-sync below
                    // reads Move.loadIdentifier.
                    stopNumbersList = FetchStopsList(departedAtOriginTask.Move, "departedAtOriginTask", departedAtOriginTask);
                    if (!dataBaseUpdateOnly)
                    {
                        // Each consolidated stop receives the full set of departure fields: time,
                        // comments, work order, next-stop ETA, bill of lading, quantity,
                        // temperature and weight. Only stopNumber differs between them.
                        if (stopNumbersList != null && stopNumbersList?.Count > 0)
                        {
                            foreach (int x in stopNumbersList)
                            {
                                PickUpDeparturesRequest request = new PickUpDeparturesRequest()
                                {
                                    departureTime = departedAtOriginTask.PickUpDeparturesRequest.departureTime,
                                    comments = departedAtOriginTask.PickUpDeparturesRequest.comments,
                                    stopNumber = x,
                                    workOrderIdentifier = departedAtOriginTask.PickUpDeparturesRequest.workOrderIdentifier,
                                    nextStopEtaTime = departedAtOriginTask.PickUpDeparturesRequest.nextStopEtaTime,
                                    billOfLadingNumber = departedAtOriginTask.PickUpDeparturesRequest.billOfLadingNumber,
                                    quantity = departedAtOriginTask.PickUpDeparturesRequest.quantity,
                                    temperature = departedAtOriginTask.PickUpDeparturesRequest.temperature,
                                    weight = departedAtOriginTask.PickUpDeparturesRequest.weight
                                };
                                consolidatedDeptList.Add(request);
                            }
                            isServiceCall = await brokerageService.PickupConsolidatedDepartures(new ConsolidatedCheckCallPickUp() { CheckCallDetails = consolidatedDeptList });
                        }
                        else
                        {
                            isServiceCall = await brokerageService.PickupDeparture(departedAtOriginTask.PickUpDeparturesRequest);
                        }
                    }
                    // Same stamping rule as arrival at origin: database-only or success is
                    // reported true, and only a successful call is stamped not pending.
                    if (dataBaseUpdateOnly | isServiceCall)
                    {
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(departedAtOriginTask,"DEPARTED_AT_ORIGIN", !isServiceCall);
                        returnTaskResult.TaskExecutionStatus = true;
                    }
                    else
                    {
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(departedAtOriginTask, "DEPARTED_AT_ORIGIN", true);
                    }

                    //down sync the complete move details
                    await ProcessTask(new ZenteVexDetailsTask() { WorkOrderIdentifier = departedAtOriginTask.Move.loadIdentifier, FetchFromBackend = true });

                    // Origin cases key the refresh by Move.loadIdentifier.
                    break;

                case TaskType.ARRIVED_AT_DESTINATION:

                    var arrivedAtDestinationTask = (ArrivedAtDestinationTask)task;
                    if (arrivedAtDestinationTask.Move == null)
                        arrivedAtDestinationTask.Move = moveDetails != null && moveDetails.Any() ? moveDetails[0] : null;
                    // Alias of the task's Move, so changes to one are visible through the other.
                    var processedMoveDetailsDestinationArrival = arrivedAtDestinationTask.Move;
                    var consolidatedDestinationArrivalList = new List<ArrivalsRequest>();
                    // Handles a null Move: FetchStopsList then returns an empty list and the
                    // single request is used.
                    stopNumbersList = FetchStopsList(processedMoveDetailsDestinationArrival, "arrivedAtDestinationTask", arrivedAtDestinationTask);
                    if (!dataBaseUpdateOnly)
                    {
                        if (stopNumbersList != null && stopNumbersList?.Count > 0)
                        {
                            foreach (int x in stopNumbersList)
                            {
                                // Built from the destination request but posted through the same
                                // ConsolidatedArrivals endpoint as the origin arrival.
                                ArrivalsRequest request = new ArrivalsRequest()
                                {
                                    arrivalTime = arrivedAtDestinationTask.ArrivalsRequest.arrivalTime,
                                    comments = arrivedAtDestinationTask.ArrivalsRequest.comments,
                                    stopNumber = x,
                                    workOrderIdentifier = arrivedAtDestinationTask.ArrivalsRequest.workOrderIdentifier,
                                };
                                consolidatedDestinationArrivalList.Add(request);
                            }
                            isServiceCall = await brokerageService.ConsolidatedArrivals(new ConsolidatedCheckCallArrival() { CheckCallDetails = consolidatedDestinationArrivalList });
                        }
                        else
                        {
                            isServiceCall = await brokerageService.Arrivals(arrivedAtDestinationTask.ArrivalsRequest);
                        }
                    }
                    // Same stamping rule as the origin cases.
                    if (dataBaseUpdateOnly | isServiceCall)
                    {
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(arrivedAtDestinationTask, "ARRIVED_AT_DESTINATION", !isServiceCall);
                        returnTaskResult.TaskExecutionStatus = true;
                    }
                    else
                    {
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(arrivedAtDestinationTask, "ARRIVED_AT_DESTINATION", true);
                    }

                    //down sync the complete move details
                    await ProcessTask(new ZenteVexDetailsTask() { WorkOrderIdentifier = arrivedAtDestinationTask.ArrivalsRequest.workOrderIdentifier, FetchFromBackend = true });

                    // Destination cases key the refresh by the request's workOrderIdentifier
                    // instead of Move.loadIdentifier, so a missing Move does not stop this
                    // refresh.
                    break;

                case TaskType.DEPARTED_AT_DESTINATION:

                    var departedAtDestinationTask = (DepartedAtDestinationTask)task;
                    if (departedAtDestinationTask.Move == null)
                        departedAtDestinationTask.Move = moveDetails != null && moveDetails.Any() ? moveDetails[0] : null;
                    var processedMoveDetailsDestinationDeparture = departedAtDestinationTask.Move;
                    var consolidatedDestinationDepartureList = new List<DepartedDestinationRequest>();
                    // Builds the consolidated group exactly as for the other stop events.
                    stopNumbersList = FetchStopsList(processedMoveDetailsDestinationDeparture, "departedAtDestinationTask", departedAtDestinationTask);
                    if (!dataBaseUpdateOnly)
                    {
                        if (stopNumbersList != null && stopNumbersList?.Count > 0)
                        {
                            foreach (int x in stopNumbersList)
                            {
                                // Destination departures carry only time, comments, work order and
                                // next-stop ETA; no load quantities are sent.
                                DepartedDestinationRequest request = new DepartedDestinationRequest()
                                {
                                    departureTime = departedAtDestinationTask.DepartedDestinationRequest.departureTime,
                                    comments = departedAtDestinationTask.DepartedDestinationRequest.comments,
                                    stopNumber = x,
                                    workOrderIdentifier = departedAtDestinationTask.DepartedDestinationRequest.workOrderIdentifier,
                                    nextStopEtaTime = departedAtDestinationTask.DepartedDestinationRequest.nextStopEtaTime,
                                };
                                consolidatedDestinationDepartureList.Add(request);
                            }
                            // Uses ConsolidatedDepartures, which is a different endpoint from
                            // PickupConsolidatedDepartures used at the origin.
                            isServiceCall = await brokerageService.ConsolidatedDepartures(new ConsolidatedCheckCallDept() { CheckCallDetails = consolidatedDestinationDepartureList });
                        }
                        else
                        {
                            isServiceCall = await brokerageService.DepartedDestination(departedAtDestinationTask.DepartedDestinationRequest);
                        }
                    }
                    if (dataBaseUpdateOnly | isServiceCall)
                    {
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(departedAtDestinationTask, "DEPARTED_AT_DESTINATION", !isServiceCall);
                        returnTaskResult.TaskExecutionStatus = true;
                    }
                    else
                    {
                        await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(departedAtDestinationTask, "DEPARTED_AT_DESTINATION", true);
                    }

                    //down sync the complete move details
                    await ProcessTask(new ZenteVexDetailsTask() { WorkOrderIdentifier = departedAtDestinationTask.DepartedDestinationRequest.workOrderIdentifier, FetchFromBackend = true });

                    break;

                case TaskType.GET_ASSIGNED_MOVES:
                    var getAssignedMovesTask = (GetAssignedMovesTask)task;
                    List<MoveDetail> getAssignedMovedetails = null;
                    // With dataBaseUpdateOnly, the task's own MoveDetails are merged and stored
                    // without a server fetch. Otherwise null is passed, which makes
                    // FetchAllDataFreshFromServer download the assigned loads. A null or empty
                    // MoveDetails list also triggers the download, since that method treats both
                    // cases alike.
                    if (dataBaseUpdateOnly)
                    {
                        getAssignedMovedetails = getAssignedMovesTask.MoveDetails;
                    }
                    // ReturnData is a List<MoveDetail>, or null when the download returned
                    // nothing. Status is set true either way.
                    returnTaskResult.ReturnData = await FetchAllDataFreshFromServer(getAssignedMovedetails);
                    returnTaskResult.TaskExecutionStatus = true;
                    break;

                case TaskType.GET_LOAD_DETAILS:
                    var zenteVexDetailsTask = (ZenteVexDetailsTask)task;
                    // Queries by carrier code and work order, with empty driver name and plate,
                    // and takes the first returned move.
                    MoveDetail AssignedMovedetails = (await brokerageService.GetAssignedLoadsAndDetails("", "", AppConfiguration.CarrierCode, zenteVexDetailsTask.WorkOrderIdentifier)).FirstOrDefault();
                    // When the server returns no move, the stored copy is used. If none is stored,
                    // ReturnData stays null while TaskExecutionStatus is still set true.
                    if (AssignedMovedetails == null)
                    {
                        List<MoveDetail> loadDetail = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(zenteVexDetailsTask.WorkOrderIdentifier);
                        if (loadDetail != null && loadDetail.Count > 0)
                        {
                            returnTaskResult.ReturnData = loadDetail[0];

                        }
                    }
                    else
                    {
                        // The two merges run in this order: local move actions first, where a null
                        // response makes the stored row supply the validation and country fields,
                        // then pending offline changes. The second merge saves the merged move.
                        AssignedMovedetails.driverName = AppConfiguration.User.name;
                        AssignedMovedetails = await PreserveLocalMoveActionsAndMergeWebserviceTMSData(AssignedMovedetails, null);
                        AssignedMovedetails = await PreserveOfflineChangesAndMergeWebserviceData(AssignedMovedetails);
                        returnTaskResult.ReturnData = AssignedMovedetails;

                    }
                    returnTaskResult.TaskExecutionStatus = true;
                    break;
                default:
                    break;
            }
            return returnTaskResult;
        }

        /// <summary>
        /// obj must be the task type named by taskType, because the as-casts yield null otherwise.
        /// Example: services A (sequence 1, loadStopId 10), B (2, 20) and C (3, 30), with
        /// consolidatedServices {10, mapping 5} and {30, mapping 5}. For stopNumber 1, the matches
        /// are [{10, 5}], so mappingid is 5. The services map to [A, null, C], which filters to [A,
        /// C], and the result is [1, 3].
        /// </summary>
        private static List<int> FetchStopsList(MoveDetail moveDetail, string taskType, object obj)
        {
            var stoplist = new List<int>();
            List<ConsolidatedService> consolidatedServices = new List<ConsolidatedService> ();
            var mappingid = -1;
            // An unrecognised taskType leaves mappingid at -1, which produces an empty list.
            switch (taskType)
            {
                case "arrivedAtOriginTask":
                    var arrivedAtOriginTask = obj as ArrivedAtOriginTask;
                    // stopNumber is 1-based into services. Whenever consolidatedServices is
                    // non-empty, the lambda indexes services, so stopNumber must lie within
                    // 1..services.Count or the indexer throws. A null moveDetail or a null
                    // consolidatedServices list yields null here, and mappingid becomes 0.
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[arrivedAtOriginTask.stopNumber - 1].loadStopId);
                    // The first matching entry's mappingId identifies the group. No match gives 0,
                    // and so does a stored mappingId of 0.
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                case "departedAtOriginTask":
                    var departedAtOriginTask = obj as DepartedAtOriginTask;
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[departedAtOriginTask.stopNumber - 1].loadStopId);
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                case "arrivedAtDestinationTask":
                    var arrivedAtDestinationTask = obj as ArrivedAtDestinationTask;
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[arrivedAtDestinationTask.stopNumber - 1].loadStopId);
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                case "departedAtDestinationTask":
                    var departedAtDestinationTask = obj as DepartedAtDestinationTask;
                    consolidatedServices = moveDetail?.consolidatedServices?.FindAll(x => x.loadStopId == moveDetail.services[departedAtDestinationTask.stopNumber - 1].loadStopId);
                    mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? 0 : consolidatedServices[0].mappingId;
                    break;
                default:
                    break;
            }
            // For a positive mappingid, each service maps to itself when a consolidated entry with
            // its loadStopId carries the same mappingId, and to null otherwise. This keeps service
            // order, so the sequences come out in service order.
            var consolidatedLoads = mappingid > 0 ? moveDetail.services.Select(x => moveDetail.consolidatedServices.Any(s2 => s2.loadStopId == x.loadStopId && s2.mappingId == mappingid) ? x : null).ToList() : null;
            // A positive mappingid implies consolidatedServices was non-empty, so the null
            // placeholders are always removed before sequences are read.
            if(consolidatedServices != null && consolidatedServices?.Count > 0)
            consolidatedLoads = consolidatedLoads !=null ? consolidatedLoads?.ToList()?.FindAll(st => st != null): null;
            // Sequence values are collected, not list positions. A mappingid of zero or less
            // leaves the list empty, and callers then send the single request.
            if (mappingid > 0)
                consolidatedLoads?.ForEach(x => stoplist.Add(x.sequence));

            return stoplist;
        }

        /// <summary>
        /// Records the active move and starts periodic geo pings. It must run only after the GPS
        /// tracking service is registered, since that service is used without a null check.
        /// </summary>
        private static async Task StartGeoPingTimer(StarMoveTask starMoveTask)
        {
            //Add Id for starting GeoLocation Ping Timer
            if (AppConfiguration.ApplicationDictionary.ContainsKey("activeMoveId"))
            {
                // Replaces any previous active move, so only one load id is held under this key.
                AppConfiguration.ApplicationDictionary["activeMoveId"] = starMoveTask.LoadIdentifier;
            }
            else
            {
                AppConfiguration.ApplicationDictionary.Add("activeMoveId", starMoveTask.LoadIdentifier);
            }
            var record = await DatabaseInstance.SignUpDatabase.GetUserPreferences();
            if (record != null)
            {
                // Any non-zero interval, negative ones included because of Math.Abs, is passed
                // through unchanged. Stored preferences with an interval of zero start no timer at
                // all.
                if (Math.Abs(record.PreferredGeoPingInterval) > 0)
                {
                    DependencyService.Get<IGPSTrackingService>().StartGeoPingWithInterval(record.PreferredGeoPingInterval);
                }
            }
            else
            {
                // With no stored preferences, a fixed interval of 600 is used.
                DependencyService.Get<IGPSTrackingService>().StartGeoPingWithInterval(600d);
            }
        }

        /// <summary>
        /// Nothing leaves the device here. Stop events and starts are stamped as pending for a
        /// later online sync, and only GET_ASSIGNED_MOVES returns data.
        /// </summary>
        public static async Task<TaskResult> ProcessTaskOfflineAsync(TaskDefinition task)
        {
            TaskResult returnTaskResult = new TaskResult();
           
            // Set before the switch, so every task type, including GET_LOAD_DETAILS and unknown
            // types that fall to default, reports success.
            returnTaskResult.TaskExecutionStatus = true;

            switch (task.TaskType)
            {
                case TaskType.START_MOVE:

                    StarMoveTask starMoveTask = (StarMoveTask)task;

                    //Assigned moves are to be stored in database before Start Checkcall is sent or Geo ping alert print.
                    List<MoveDetail> moveDetailDb = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(starMoveTask.LoadIdentifier);
                    // The first stored row for the load, if any, is attached so the pending stamp
                    // refers to the stored move.
                    if (moveDetailDb.Count != 0)
                    {
                        starMoveTask.CompleteMoveDetails = moveDetailDb[0];
                    }
                    
                    await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(starMoveTask, "START_MOVE",true);
                    break;

                case TaskType.ARRIVED_AT_ORIGIN:

                    var arrivedAtOriginTask = (ArrivedAtOriginTask)task;
                    // The current user's name is written onto the task before it is stored as
                    // pending; the other offline stop cases below do the same.
                    arrivedAtOriginTask.DriverName = AppConfiguration.User.name;
                    //save the task status as pending for sync when back online 
                    await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(arrivedAtOriginTask,"ARRIVED_AT_ORIGIN",true);
                    break;

                case TaskType.DEPARTED_AT_ORIGIN:

                    var departedAtOriginTask = (DepartedAtOriginTask)task;
                    departedAtOriginTask.DriverName = AppConfiguration.User.name;
                    //save the task status as pending for sync when back online 
                    await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(departedAtOriginTask, "DEPARTED_AT_ORIGIN",true);

                    break;

                case TaskType.ARRIVED_AT_DESTINATION:

                    var arrivedAtDestinationTask = (ArrivedAtDestinationTask)task;
                    arrivedAtDestinationTask.DriverName = AppConfiguration.User.name;
                    //save the task status as pending for sync when back online 
                    await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(arrivedAtDestinationTask, "ARRIVED_AT_DESTINATION",true);
                    break;

                case TaskType.DEPARTED_AT_DESTINATION:

                    var departedAtDestinationTask = (DepartedAtDestinationTask)task;
                    departedAtDestinationTask.DriverName = AppConfiguration.User.name;
                    //save the task status as pending for sync when back online 
                    await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(departedAtDestinationTask, "DEPARTED_AT_DESTINATION",true);
                    break;

                case TaskType.GET_ASSIGNED_MOVES:
                    // Reads stored moves for the current user name; no server data is involved.
                    returnTaskResult.ReturnData = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesForAUserAsync(AppConfiguration.User.name);
                    break;
                default:
                    break;
            }

            return returnTaskResult;
        }

        /// <summary>
        /// A null or empty list triggers a download of the user's assigned loads. A supplied list
        /// is merged and stored as given. Returns null only when the download returns null. In
        /// every other case it returns the merged list produced by
        /// UpdateListOfMoveDetailsInDatabase.
        /// </summary>
        public static async Task<List<MoveDetail>> FetchAllDataFreshFromServer(List<MoveDetail> moveDetails = null)
        {
            IBrokerageService brokerageService = DependencyService.Get<IBrokerageService>();

            if (moveDetails == null || moveDetails.Count == 0)
            {
                LoadsList loadsListResult = null;

                try
                {
                    // The stored plate overrides AppConfiguration.LicensePlateNumber only when
                    // non-empty. Any failure reading preferences is caught and discarded, leaving
                    // the previous plate in use for the query below.
                    SignUpConfirmationRecord record = await DatabaseInstance.SignUpDatabase.GetUserPreferences();
                    if (record != null)
                    {
                        if (!string.IsNullOrEmpty(record.LicensePlateNumber))
                        {
                            AppConfiguration.LicensePlateNumber = record.LicensePlateNumber;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var exception = ex.Message;
                }

                loadsListResult = null;
                // A configured TrackALoadPhoneNumber switches the lookup to the phone-number
                // query, called with arguments 1 and 100. Otherwise loads are queried by user
                // name, plate and carrier code with an empty work order identifier.
                if (string.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
                {
                    loadsListResult = await brokerageService.GetAssignedLoadsAndDetails(AppConfiguration.User.name, AppConfiguration.LicensePlateNumber, AppConfiguration.CarrierCode,"");
                }
                else
                {
                    loadsListResult = await brokerageService.GetAssignedLoadsAndDetailsByPhoneNumber(AppConfiguration.TrackALoadPhoneNumber, 1, 100);
                }


                if (loadsListResult != null)
                {
                    // Runs only on a non-null download, before any moves are merged into the
                    // database.
                    DatabaseInstance.MoveDetailsDatabase.ClearExistingPreferances(loadsListResult);
                }

                if (loadsListResult == null)
                {
                    return null;
                }

                // Materialises the downloaded LoadsList into a List<MoveDetail> for the merge.
                moveDetails = loadsListResult.ToList();
            }

            return await UpdateListOfMoveDetailsInDatabase(moveDetails, brokerageService);
        }

        /// <summary>
        /// moveDetails must be non-null, because the loop below runs before the later null check.
        /// Returns one merged move per input, in input order.
        /// </summary>
        public static async Task<List<MoveDetail>> UpdateListOfMoveDetailsInDatabase(List<MoveDetail> moveDetails, IBrokerageService brokerageService)
        {
            List<string> loadidentifierList = new List<string>();
            Dictionary<string,MoveDetail> loadidentifierDeltaInAssignedMovesResponse = new Dictionary<string, MoveDetail>();
            foreach (MoveDetail detail in moveDetails)
            {
                // Dictionary.Add throws on a duplicate or null loadIdentifier, so the list must
                // hold distinct, non-null identifiers.
                loadidentifierDeltaInAssignedMovesResponse.Add(detail.loadIdentifier, detail);
                loadidentifierList.Add(detail.loadIdentifier);
            }

            // Store cleanup through DeleteAllNonPendingItemsAsync and then
            // DeleteNonExistingItemsAsync runs only when the network is reachable, and before any
            // merged move is saved. Offline, existing stored rows are left as they are.
            if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                await DatabaseInstance.MoveDetailsDatabase.DeleteAllNonPendingItemsAsync(AppConfiguration.User.name);
                await DatabaseInstance.MoveDetailsDatabase.DeleteNonExistingItemsAsync(AppConfiguration.User.name, loadidentifierList);
            }

            //now update all the actuals to database and return it as response
            List<MoveDetail> consolidatedMoveDetails = new List<MoveDetail>();
            if (moveDetails != null && moveDetails.Count != 0)
            {
                foreach (MoveDetail item in moveDetails)
                {
                    // Each dictionary entry is the item itself, so the first merge always takes
                    // its non-null response branch. Its result then feeds the offline merge, which
                    // saves it.
                    consolidatedMoveDetails.Add(await PreserveOfflineChangesAndMergeWebserviceData(await PreserveLocalMoveActionsAndMergeWebserviceTMSData(item, loadidentifierDeltaInAssignedMovesResponse[item.loadIdentifier])));
                }
            }
            return consolidatedMoveDetails;
        }

        /// <summary>
        /// Preserver the local move operations like start move and update the local sql with latest backend move index
        /// This also updates the check call timestamp and move data to the sql lite as this is used to
        /// determine the pending sync items in sql lite
        /// 1) Query the local db to retrieve if it exists
        ///     a) if not save item and return backend moveDetail as response
        ///     b) if exists , then check if there are any pending 'Start' sync and replay them in updated backend move
        ///        else just save the new backend sql to local sql and return new backend Move details as response
        /// </summary>
        /// <param name="newMoveDetail"></param>
        /// <returns>returns the forwarded bakend move details of that move copied with local offline pending details for 'STAR_MOVE'</returns>
        public static async Task<MoveDetail> PreserveLocalMoveActionsAndMergeWebserviceTMSData(MoveDetail newMoveDetail, MoveDetail AssignedMoveResponse)
        {
            // The incoming server status is captured now, because the service loop below can
            // overwrite status before the final Complete check.
            string load_status = newMoveDetail.status;
            newMoveDetail.driverName = AppConfiguration.User.name;//NOTE: always overwrite the driver name it just might be outdated.
            List<MoveDetail> localOfflineMoveDetailsList = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(newMoveDetail.loadIdentifier);

            // With no response object, validation, loyalty, driver list and country values come
            // from the stored row. With a response, the time zone codes are copied as well. When
            // neither is available, the server values stay.
            if (AssignedMoveResponse == null && localOfflineMoveDetailsList!=null && localOfflineMoveDetailsList.Count != 0)
            {
                newMoveDetail.IsValidationRequired = localOfflineMoveDetailsList[0].IsValidationRequired;
                newMoveDetail.IsValidationComplete = localOfflineMoveDetailsList[0].IsValidationComplete;
                newMoveDetail.HasLoyaltyRedemption = localOfflineMoveDetailsList[0].HasLoyaltyRedemption;
                newMoveDetail.driverUsernames = localOfflineMoveDetailsList[0].driverUsernames;
                newMoveDetail.pickupCountry = localOfflineMoveDetailsList[0].pickupCountry;
                newMoveDetail.deliveryCountry = localOfflineMoveDetailsList[0].deliveryCountry;
            }
            else if (AssignedMoveResponse != null)
            {
                newMoveDetail.IsValidationRequired = AssignedMoveResponse.IsValidationRequired;
                newMoveDetail.IsValidationComplete = AssignedMoveResponse.IsValidationComplete;
                newMoveDetail.HasLoyaltyRedemption = AssignedMoveResponse.HasLoyaltyRedemption;
                newMoveDetail.driverUsernames = AssignedMoveResponse.driverUsernames;
                newMoveDetail.pickupTimeZoneCode = AssignedMoveResponse.pickupTimeZoneCode;
                newMoveDetail.deliveryTimeZoneCode = AssignedMoveResponse.deliveryTimeZoneCode;
                newMoveDetail.pickupCountry = AssignedMoveResponse.pickupCountry;
                newMoveDetail.deliveryCountry = AssignedMoveResponse.deliveryCountry;
            }
           
            // A load not yet stored is saved as received and returned without any merging.
            if (localOfflineMoveDetailsList == null || localOfflineMoveDetailsList.Count == 0)
            {
                await DatabaseInstance.MoveDetailsDatabase.SaveItemIfExistsAsync(newMoveDetail,AppConfiguration.User);
                return newMoveDetail;
            }

            MoveDetail SqlMoveDetail = localOfflineMoveDetailsList[0];

            // driverName was just set from the current user, so this fallback applies only when
            // that user name is empty.
            if (string.IsNullOrWhiteSpace(newMoveDetail.driverName))
            {
                newMoveDetail.driverName = SqlMoveDetail.driverName;
            }

            // A stored row with no check call awaiting approval returns the server data unchanged
            // and does not save it here. In both callers, the offline merge that follows does the
            // save.
            if(!SqlMoveDetail.AnyCheckCallPendingTMSapproval)
            {
                return newMoveDetail;
            }

            // Example: server Accepted and stored Dispatched keeps the flag true; any other pair
            // clears it. The service loop below can set it again.
            if (newMoveDetail.status == "Accepted" && SqlMoveDetail.status == "Dispatched")
            {
                newMoveDetail.AnyCheckCallPendingTMSapproval = true;
            }
            else
            {
                newMoveDetail.AnyCheckCallPendingTMSapproval = false;
            }

            // When the server still says Accepted, the stored status wins, and startPending is
            // carried over only when it is true.
            if ("Accepted".Equals(newMoveDetail.status))
            {
                newMoveDetail.status = SqlMoveDetail.status;
                if (SqlMoveDetail.startPending)
                {
                    newMoveDetail.startPending = SqlMoveDetail.startPending;
                }
            }

            // Services are paired by position and only when both lists have the same count.
            // Differing counts skip the per-stop merge entirely.
            if (newMoveDetail.services!=null && SqlMoveDetail.services!=null && newMoveDetail.services.Count == SqlMoveDetail.services.Count)
            {
                int index = 0;
                foreach (MoveService moveService in SqlMoveDetail.services)
                {
                    // A locally recorded arrival that the server does not yet have is copied over,
                    // marks a check call pending approval, and sets status to Dispatched.
                    if (moveService.actualArrival != null && newMoveDetail.services[index].actualArrival == null)
                    {
                        newMoveDetail.services[index].actualArrival = moveService.actualArrival;
                        newMoveDetail.services[index].actualArrivalTimeOffline = moveService.actualArrivalTimeOffline;
                        newMoveDetail.AnyCheckCallPendingTMSapproval = true;
                        newMoveDetail.services[index].isArrivalCheckCallPending = moveService.isArrivalCheckCallPending;
                        newMoveDetail.status = "Dispatched";
                    }

                    if (moveService.actualDeparture != null && newMoveDetail.services[index].actualDeparture == null)
                    {
                        newMoveDetail.services[index].actualDeparture = moveService.actualDeparture;
                        newMoveDetail.services[index].actualDepartureTimeOffline = moveService.actualDepartureTimeOffline;
                        newMoveDetail.AnyCheckCallPendingTMSapproval = true;
                        newMoveDetail.services[index].isDepartureCheckCallPending = moveService.isDepartureCheckCallPending;
                        newMoveDetail.status = "Dispatched";
                        // serviceType must be non-null because of ToLower. Example: with pickup at
                        // sequence 1 and delivery at sequence 2 (Count 2), a local departure
                        // missing from the server sets Complete at the delivery, but only
                        // Dispatched at the pickup.
                        if (moveService.serviceType.ToLower().Equals("delivery") && moveService.sequence == newMoveDetail.services.Count)
                        {
                            newMoveDetail.status = "Complete";
                        }
                    }
                    index++;

                    // Uses the status captured on entry, so a server Complete on the last delivery
                    // overrides any Dispatched set by an earlier stop in this loop.
                    if (load_status == "Complete" && moveService.serviceType.ToLower().Equals("delivery") && moveService.sequence == newMoveDetail.services.Count)
                    {
                        newMoveDetail.status = "Complete";
                    }

                }
            }
            return newMoveDetail;
        }

        /// <summary>
        /// Only stored rows marked pending sync are merged. The result is always saved before it is
        /// returned, whether or not a pending row exists.
        /// </summary>
        public static async Task<MoveDetail> PreserveOfflineChangesAndMergeWebserviceData(MoveDetail newMoveDetail)
        {
            // Fills the driver name only when the server left it empty.
            if (string.IsNullOrEmpty(newMoveDetail.driverName))
                newMoveDetail.driverName = AppConfiguration.User.name;


            // Returns only the stored row for this load if it is pending sync; other stored rows
            // are ignored by this merge.
            List<MoveDetail> localOfflineMoveDetailsList = await DatabaseInstance.MoveDetailsDatabase.GetAnAssignedMoveIfPendingSync(newMoveDetail.loadIdentifier);
            if (localOfflineMoveDetailsList == null || localOfflineMoveDetailsList.Count == 0)
            {
                //save this move incase of startmove has already been saved in pending sync database
                await DatabaseInstance.MoveDetailsDatabase.SaveItemIfExistsAsync(newMoveDetail, AppConfiguration.User);
                // No pending row means the server copy is saved and returned as is.
                return newMoveDetail;
            }

            //now local SQL has offline pending items, replace the response we got from server(newMoveDetail) with current pending items
            MoveDetail SqlMoveDetail = localOfflineMoveDetailsList[0];

            //replace the reponse of move details with current pending items, if any details like start move or stop arrival/departure or move complete had been completed;
            newMoveDetail.driverName = SqlMoveDetail.driverName;

            // startPending is carried over only when true, so a server value of true is never
            // cleared here.
            if (SqlMoveDetail.startPending)
            {
                newMoveDetail.startPending = SqlMoveDetail.startPending;
            }

            // Each move-level pending flag brings its own fields plus the stored status and
            // timestamp. Every block copies the same stored status, so status ends as the stored
            // one whenever any flag is set.
            if (SqlMoveDetail.arrivedAtOriginPending)
            {
                newMoveDetail.arrivedAtOriginlTime = SqlMoveDetail.arrivedAtOriginlTime;
                newMoveDetail.pickupActualArrival = SqlMoveDetail.pickupActualArrival;
                newMoveDetail.arrivedAtOriginPending = SqlMoveDetail.arrivedAtOriginPending;
                newMoveDetail.pickupActualArrival = SqlMoveDetail.pickupActualArrival;
                newMoveDetail.status = SqlMoveDetail.status;
                newMoveDetail.lastUpdateTimestamp = SqlMoveDetail.lastUpdateTimestamp;
            }

            // A pending origin departure also restores the stored bill of lading and reference
            // numbers.
            if (SqlMoveDetail.departedOriginPending)
            {
                newMoveDetail.pickupActualDeparture = SqlMoveDetail.pickupActualDeparture;
                newMoveDetail.billOfLadingNumber = SqlMoveDetail.billOfLadingNumber;
                newMoveDetail.referenceNumbers = SqlMoveDetail.referenceNumbers;
                newMoveDetail.departedOriginPending = SqlMoveDetail.departedOriginPending;
                newMoveDetail.status = SqlMoveDetail.status;
                newMoveDetail.lastUpdateTimestamp = SqlMoveDetail.lastUpdateTimestamp;
            }

            if (SqlMoveDetail.arrivedAtDestinationPending)
            {
                newMoveDetail.deliveryActualArrival = SqlMoveDetail.deliveryActualArrival;
                newMoveDetail.arrivedAtDestinationPending = SqlMoveDetail.arrivedAtDestinationPending;
                newMoveDetail.status = SqlMoveDetail.status;
                newMoveDetail.lastUpdateTimestamp = SqlMoveDetail.lastUpdateTimestamp;
            }
            if (SqlMoveDetail.departedDestinationPending)
            {
                newMoveDetail.deliveryActualDeparture = SqlMoveDetail.deliveryActualDeparture;
                newMoveDetail.departedDestinationPending = SqlMoveDetail.departedDestinationPending;
                newMoveDetail.status = SqlMoveDetail.status;
                newMoveDetail.lastUpdateTimestamp = SqlMoveDetail.lastUpdateTimestamp;
            }

            // Same positional pairing rule as the TMS merge: both service lists must be non-null
            // and of equal count.
            if (newMoveDetail.services != null && SqlMoveDetail.services != null && newMoveDetail.services.Count == SqlMoveDetail.services.Count)
            {
                int index = 0;
                foreach (MoveService moveService in SqlMoveDetail.services)
                {
                    // Sequence is always taken from the stored stop, even when nothing at that
                    // stop is pending.
                    newMoveDetail.services[index].sequence = moveService.sequence;
                    // A stop with a pending arrival raises the matching move-level flag: pickup
                    // sets arrivedAtOriginPending and delivery sets arrivedAtDestinationPending.
                    // Other service types copy only the stop-level fields.
                    if (moveService.arrivedAtStopPendingOffline)
                    {
                        if (moveService.serviceType.ToLower().Equals("pickup"))
                        {
                            newMoveDetail.arrivedAtOriginPending = true;
                        }
                        else if (moveService.serviceType.ToLower().Equals("delivery"))
                        {
                            newMoveDetail.arrivedAtDestinationPending = true;
                        }
                        newMoveDetail.services[index].arrivedAtStopPendingOffline = moveService.arrivedAtStopPendingOffline;
                        newMoveDetail.services[index].actualArrivalTimeOffline = moveService.actualArrivalTimeOffline;
                        newMoveDetail.services[index].actualArrival = moveService.actualArrival;
                        newMoveDetail.services[index].commentsArrivalOffline = moveService.commentsArrivalOffline;
                    }

                    // A stop with a pending departure mirrors that rule for the departure flags,
                    // then restores all offline departure fields for that stop.
                    if (moveService.departedStopPendingOffline)
                    {
                        if (moveService.serviceType.ToLower().Equals("delivery"))
                        {
                            newMoveDetail.departedDestinationPending = true;
                        }
                        else if (moveService.serviceType.ToLower().Equals("pickup"))
                        {
                            newMoveDetail.departedOriginPending = true;
                        }
                        newMoveDetail.services[index].departedStopPendingOffline = moveService.departedStopPendingOffline;
                        newMoveDetail.services[index].actualDepartureTimeOffline = moveService.actualDepartureTimeOffline;
                        newMoveDetail.services[index].actualDeparture = moveService.actualDeparture;
                        newMoveDetail.services[index].departedOriginETAOffline = moveService.departedOriginETAOffline;
                        newMoveDetail.services[index].commentsDepartureOffline = moveService.commentsDepartureOffline;
                        newMoveDetail.services[index].billOfLadingNumberOffline = moveService.billOfLadingNumberOffline;
                        newMoveDetail.services[index].quantityOffline = moveService.quantityOffline;
                        newMoveDetail.services[index].weightOffline = moveService.weightOffline;
                        // Reference numbers for the whole move are taken from the stored row
                        // whenever any stop departure is pending.
                        newMoveDetail.referenceNumbers = SqlMoveDetail.referenceNumbers;
                    }
                    index++;
                }
            }

            // Saved after the merge, so the stored row and the returned move match.
            await DatabaseInstance.MoveDetailsDatabase.SaveItemIfExistsAsync(newMoveDetail,AppConfiguration.User);
            return newMoveDetail;
        }
        #region member functions

        /// <summary>
        /// save geo ses record of tracking history to local sqlite
        /// </summary>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="loadId"></param>
        /// <param name="status"></param>
        /// <param name="eventname"></param>
        /// <param name="isFromThirdParty"></param>
        /// <returns></returns>
        public static async Task SaveTrackingHistory(string timezone, string latitude, string longitude, string city, string state, string loadId, string status, string eventname, bool isFromThirdParty =false)
        { 
            // Third-party events return at once and write no row.
            if (isFromThirdParty)
            {
                // Third party logging SKIP here
                return;
            }
            // Defaults used when no zone is resolved: an empty zone name and the current UTC time
            // as the location time.
            string TzTimeLocationwise = string.Empty;
            DateTime TimeAsPerLocation = DateTime.UtcNow;
            DateTime dtnow = DateTime.UtcNow;
            IBrokerageService brokerageService = DependencyService.Get<IBrokerageService>();

            var deviceModel = DeviceInfo.Model;
            var deviceVersion = DeviceInfo.VersionString;
            try
            {
                // Both coordinate strings must be non-null to use them. They are parsed with the
                // invariant culture, so the decimal separator is a point regardless of device
                // locale.
                if (latitude != null && longitude != null)
                {
                    // GeoTimeZone resolves the coordinates to a zone id string exposed through
                    // Result.
                    var currentTimeZone = GeoTimeZone.TimeZoneLookup.GetTimeZone(
                        Convert.ToDouble(latitude, CultureInfo.InvariantCulture),
                        Convert.ToDouble(longitude, CultureInfo.InvariantCulture)).Result;
                    brokerageService.SendLogs("Saving Tracking History2 : Event Type:" + eventname + ",Timezone:" + currentTimeZone + ",lat/lon:" + latitude + "/" + longitude + ",DeviceModel:" + deviceModel + ",DeviceVersionString:" + deviceVersion);

                    // Keeps the text before the first space or hyphen; a result such as
                    // Europe/Berlin passes through unchanged.
                    var targetZoneId = currentTimeZone.Split(new char[] { ' ', '-' }).FirstOrDefault().ToString();
                    // TZConvert returns the platform TimeZoneInfo for the id. An id it cannot map
                    // throws, the catch below logs it, and no row is saved.
                    TimeZoneInfo estZone = TZConvert.GetTimeZoneInfo(targetZoneId);
                    brokerageService.SendLogs(string.Format("Saving Tracking History2b : Event Type:{0},estzone:{1}", eventname, estZone));

                    TzTimeLocationwise = estZone.StandardName;
                    brokerageService.SendLogs(string.Format("Saving Tracking History2c : Event Type:{0},estzone.SDName:{1},Utctime:{2},timezone:{3}",
                        eventname, estZone.StandardName, dtnow, targetZoneId));
                    // dtnow has UTC kind, so the conversion runs from UTC into the resolved zone.
                    TimeAsPerLocation = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(dtnow, targetZoneId);
                    brokerageService.SendLogs(string.Format("Saving Tracking History2z : Event Type:{0},timeAsPerLocation:{1},Utctime:{2},timezone:{3},city:{4},state:{5}",
                        eventname, TimeAsPerLocation, dtnow, targetZoneId, city, state));

                    // Reverse geocoding runs only when city or state is missing and the network is
                    // reachable. Supplied values are kept, and only the missing ones are filled.
                    if ((string.IsNullOrEmpty(city) || string.IsNullOrEmpty(state)) && DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                    {
                        AddressCompletion addressCompletion = await brokerageService.GetAddressCompletion(Convert.ToDouble(latitude, CultureInfo.InvariantCulture), Convert.ToDouble(longitude, CultureInfo.InvariantCulture));
                        brokerageService.SendLogs(string.Format("Saving Tracking History2d : Event Type:{0},lat/lon:{1}/{2},Address:{3}/{4}",
                            eventname, latitude, longitude, addressCompletion?.latitude, addressCompletion?.longitude));

                        city = !string.IsNullOrEmpty(city) ? city : addressCompletion?.city;
                        if (!string.IsNullOrEmpty(addressCompletion?.state) && string.IsNullOrEmpty(state))
                        {
                            state = addressCompletion?.state;
                        }
                    }
                }
                else
                {
                    // Without coordinates, the device location is needed, and that requires
                    // network. When the network is unreachable, the method returns without saving.
                    if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                    {
                        var nativeLocation = await DependencyService.Get<Common.Contracts.IEssentialsGeoLocationService>().GetLocation();
                        brokerageService.SendLogs(string.Format("Saving Tracking History3 : Event Type:{0},currentlocation:{1},DeviceModel:{2},DeviceVersionString:{3}",
                            eventname, nativeLocation, deviceModel, deviceVersion));

                        if (nativeLocation != null)
                        {
                            AddressCompletion addressCompletion = await brokerageService.GetAddressCompletion(Convert.ToDouble(nativeLocation.Latitude), Convert.ToDouble(nativeLocation.Longitude));
                            brokerageService.SendLogs(string.Format("Saving Tracking History3b : Event Type:{0},lat/lon:{1}/{2},Address:{3}/{4}",
                                eventname, latitude, longitude, addressCompletion?.latitude, addressCompletion?.longitude));
                            // Here the city is replaced by the geocoded one even when that is
                            // null. The state is replaced only by a non-empty geocoded value.
                            city = addressCompletion?.city;
                            if (!string.IsNullOrEmpty(addressCompletion?.state))
                            {
                                state = addressCompletion?.state;
                            }

                            var currentTimeZone = GeoTimeZone.TimeZoneLookup.GetTimeZone(
                        Convert.ToDouble(nativeLocation.Latitude, CultureInfo.InvariantCulture),
                        Convert.ToDouble(nativeLocation.Longitude, CultureInfo.InvariantCulture)).Result;
                            brokerageService.SendLogs("Saving Tracking History3c : Event Type:" + eventname + ",timezone:" + currentTimeZone);

                            var targetZoneId = currentTimeZone.Split(new char[] { ' ', '-' }).FirstOrDefault().ToString();
                            TimeZoneInfo estZone = TZConvert.GetTimeZoneInfo(targetZoneId);
                            brokerageService.SendLogs(string.Format("Saving Tracking History3d : Event Type:{0},estzone:{1},timezone:{2}",
                                eventname, estZone, targetZoneId));

                            TzTimeLocationwise = estZone.StandardName;
                            // Zone and time are resolved here only when a device location was
                            // obtained. Otherwise the UTC defaults remain.
                            TimeAsPerLocation = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(dtnow, targetZoneId);
                        }
                    }
                    else
                    {
                        return;
                    }

                }

                // Only an empty string falls back to the configured current city; a null city is
                // stored as null. The state check below follows the same rule.
                if (city == string.Empty)
                {
                    city = AppConfiguration.CurrentCity;
                }

                if (state == string.Empty)
                {
                    state = AppConfiguration.CurrentState;
                }

                // Time holds the location-local time and UTCTime the raw UTC. OrderTimeKey joins
                // loadId and the local time formatted with the current culture, for example "L1-"
                // followed by that formatted time.
                TrackingHistoryDataBaseModel TrackingHistory = new TrackingHistoryDataBaseModel
                {
                    DriverName = AppConfiguration.User.name,
                    OrderNumber = loadId,
                    City = city,
                    State = state,
                    Status = status,
                    Time = TimeAsPerLocation,
                    TimeZone = TzTimeLocationwise,
                    OrderTimeKey = loadId + "-" + TimeAsPerLocation.ToString(),
                    TrackingEvent = eventname,
                    UTCTime = dtnow
                };
                await DatabaseInstance.TrackingHistoryDatabase.SaveItemAsync(TrackingHistory);
            }
            catch (Exception ex)
            {
                // Any exception is logged through SendLogs and not rethrown, so callers cannot
                // tell whether a row was saved.
                brokerageService.SendLogs("Issue while Saving Tracking History : Event Type" + eventname + "Exception Details:-" + ex.Message + "-" + ex.StackTrace);
            }
        }
        #endregion
    }
}
