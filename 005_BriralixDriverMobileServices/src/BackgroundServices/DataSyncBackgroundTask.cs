/*
 * Pushes driver actions recorded while offline to the server, then requests a fresh download of
 * all data once nothing is left pending. InitTaskManager returns one shared instance, and its
 * ExecuteDataSync refuses to start while a previous pass on that instance is still running. A pass
 * stops early when the network is unreachable. Otherwise it sends a start-move task for each
 * pending move, followed by arrival and departure tasks for each pickup and delivery stop, all
 * through TaskRunner with a few retries each. The caller's CancellationTokenSource is cancelled
 * whenever the pending queue turns out to be empty, telling the caller that no offline work
 * remains.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;

namespace Briralix.DriverMobile.Services.BackgroundServices
{
    /// <summary>
    /// Holds a single running flag per object, so it only guards passes run on the same object;
    /// InitTaskManager hands out one shared object so that all callers share that flag.
    /// </summary>
    public class DataSyncBackgroundTask
    {
        /// <summary>
        /// Set for the length of a pass and cleared in the finally block, so a second call made
        /// while a pass is running returns false at once instead of sending the same pending
        /// actions again.
        /// </summary>
        private volatile bool _isExecutingTask;

        private static DataSyncBackgroundTask Current { get; set; }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same instance on every
        /// later call.
        /// </summary>
        public static DataSyncBackgroundTask InitTaskManager()
        {
            if (Current == null)
            {
                Current = new DataSyncBackgroundTask();
            }

            return Current;
        }

        /// <summary>
        /// Returns true only when the first database query finds no pending moves. Every other path
        /// returns false: a call while a pass is already running, an unreachable network, an
        /// exception, and a full sync that ends with the fresh download. The token source may be
        /// null; when it is not, it is cancelled in the empty case and after a sync that leaves
        /// nothing pending.
        /// </summary>
        public async Task<bool> ExecuteDataSync(CancellationTokenSource cancellationTokenSource)
        {
            bool TaskCancelled = false;

            // A pass is already running, so this call returns false without touching the token.
            if (_isExecutingTask)
                return TaskCancelled;

            _isExecutingTask = true;

            try
            {
                // Without a network the pending actions stay queued in the database and are picked
                // up by a later pass.
                var isNetworkReachable = DependencyService.Get<IDeviceSettingsService>().isNetworkReachable();

                if (!isNetworkReachable)
                    return TaskCancelled;

                // Pending moves are read only for the user in AppConfiguration.User.
                var pendingMoves = await DatabaseInstance.MoveDetailsDatabase.GetAllAssignedMovesPendingSync(AppConfiguration.User);

                // Nothing is queued, so the caller's token is cancelled and true is returned,
                // which signals that no offline work remains.
                if (pendingMoves.Count == 0)
                {
                    if (cancellationTokenSource != null)
                        cancellationTokenSource.Cancel();
                    TaskCancelled = true;
                    return TaskCancelled;
                }

                foreach (MoveDetail move in pendingMoves)
                {
                    // The start of the move is sent before any of its stop events.
                    if (move.startPending)
                    {
                        StarMoveTask starMoveTask = new StarMoveTask { LoadIdentifier = move.loadIdentifier, CompleteMoveDetails = move, MoveDetailsPosition = move };

                        // Retries until a send reports TaskExecutionStatus true or ExecutionTimes
                        // goes past 2. If the counter starts at 0, it goes 1, 2, 3, giving at most
                        // three attempts. Each task below uses the same loop.
                        while (starMoveTask.ExecutionTimes <= 2)
                        {
                            starMoveTask.ExecutionTimes++;
                            if ((await TaskRunner.ProcessTaskOnlineAsync(starMoveTask, false)).TaskExecutionStatus)
                                break;
                        }
                    }

                    // For each stop, arrival is checked before departure, so a stop that was both
                    // reached and left offline sends its arrival first. serviceType is matched
                    // case-insensitively against "pickup" and "delivery"; stops of any other type
                    // send nothing.
                    foreach (var service in move.services)
                    {
                        if (service.arrivedAtStopPendingOffline && "pickup".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                        {
                            ArrivalsRequest arrivalsRequest = new ArrivalsRequest
                            {
                                workOrderIdentifier = move.loadIdentifier,
                                stopNumber = service.sequence,
                                arrivalTime = service.actualArrivalTimeOffline,
                                comments = service.commentsArrivalOffline,
                            };

                            ArrivedAtOriginTask arrivedAtOrigin = new ArrivedAtOriginTask
                            {
                                TaskType = TaskType.ARRIVED_AT_ORIGIN,
                                ArrivalsRequest = arrivalsRequest,
                                LoadIdentifier = move.loadIdentifier,
                                Move = move,
                                stopNumber = service.sequence,
                                arrivedAtOriginlTime = service.actualArrivalTimeOffline
                            };

                            while (arrivedAtOrigin.ExecutionTimes <= 2)
                            {
                                arrivedAtOrigin.ExecutionTimes++;
                                if ((await TaskRunner.ProcessTaskOnlineAsync(arrivedAtOrigin, false)).TaskExecutionStatus)
                                    break;
                            }
                            // The pending flag is cleared after the retry loop whether or not any
                            // attempt succeeded.
                            service.arrivedAtStopPendingOffline = false;
                        }

                        if (service.departedStopPendingOffline && "pickup".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                        {
                            // A pickup departure also carries the bill of lading number, quantity
                            // and weight captured offline, which the delivery departure request
                            // does not carry.
                            PickUpDeparturesRequest pickUpDepartures = new PickUpDeparturesRequest
                            {
                                workOrderIdentifier = move.loadIdentifier,
                                stopNumber = service.sequence,
                                departureTime = service.actualDepartureTimeOffline,
                                nextStopEtaTime = service.departedOriginETAOffline,
                                comments = service.commentsDepartureOffline,
                                billOfLadingNumber = service.billOfLadingNumberOffline,
                                quantity = service.quantityOffline,
                                weight = service.weightOffline
                            };

                            DepartedAtOriginTask departedAtOrigin = new DepartedAtOriginTask
                            {
                                TaskType = TaskType.DEPARTED_AT_ORIGIN,
                                PickUpDeparturesRequest = pickUpDepartures,
                                Move = move,
                                LoadIdentifier = move.loadIdentifier,
                                stopNumber = service.sequence,
                                billOfLadingNumber = service.billOfLadingNumberOffline,
                                departedOriginlTime = service.actualDepartureTimeOffline,
                                departedOriginETA = service.departedOriginETAOffline
                            };

                            while (departedAtOrigin.ExecutionTimes <= 2)
                            {
                                departedAtOrigin.ExecutionTimes++;
                                if ((await TaskRunner.ProcessTaskOnlineAsync(departedAtOrigin, false)).TaskExecutionStatus)
                                    break;
                            }
                            service.departedStopPendingOffline = false;
                        }

                        // A delivery arrival reuses ArrivalsRequest but sends it as an
                        // ARRIVED_AT_DESTINATION task rather than as an origin arrival.
                        if (service.arrivedAtStopPendingOffline && "delivery".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                        {
                            ArrivalsRequest arrivalsRequest = new ArrivalsRequest
                            {
                                workOrderIdentifier = move.loadIdentifier,
                                stopNumber = service.sequence,
                                arrivalTime = service.actualArrivalTimeOffline,
                                comments = service.commentsArrivalOffline,
                            };

                            ArrivedAtDestinationTask arrivedAtDestination = new ArrivedAtDestinationTask
                            {
                                TaskType = TaskType.ARRIVED_AT_DESTINATION,
                                ArrivalsRequest = arrivalsRequest,
                                LoadIdentifier = move.loadIdentifier,
                                stopNumber = service.sequence,
                                Move = move,
                                arrivedAtDestinationTime = service.actualArrivalTimeOffline
                            };

                            while (arrivedAtDestination.ExecutionTimes <= 2)
                            {
                                arrivedAtDestination.ExecutionTimes++;
                                if ((await TaskRunner.ProcessTaskOnlineAsync(arrivedAtDestination, false)).TaskExecutionStatus)
                                    break;
                            }
                            service.arrivedAtStopPendingOffline = false;
                        }

                        if (service.departedStopPendingOffline && "delivery".Equals(service.serviceType, StringComparison.OrdinalIgnoreCase))
                        {
                            // A delivery departure takes its next-stop ETA from
                            // departedDestinationETAOffline, whereas a pickup departure takes it
                            // from departedOriginETAOffline.
                            DepartedDestinationRequest departedDestinationRequest = new DepartedDestinationRequest
                            {
                                workOrderIdentifier = move.loadIdentifier,
                                stopNumber = service.sequence,
                                departureTime = service.actualDepartureTimeOffline,
                                nextStopEtaTime = service.departedDestinationETAOffline,
                                comments = service.commentsDepartureOffline,
                            };

                            DepartedAtDestinationTask departedAtDestinationTask = new DepartedAtDestinationTask
                            {
                                TaskType = TaskType.DEPARTED_AT_DESTINATION,
                                DepartedDestinationRequest = departedDestinationRequest,
                                LoadIdentifier = move.loadIdentifier,
                                stopNumber = service.sequence,
                                Move = move,
                                departedDestinationTime = service.actualDepartureTimeOffline,
                                departedDestinationETA = service.departedDestinationETAOffline,
                                comments = service.commentsDepartureOffline
                            };

                            while (departedAtDestinationTask.ExecutionTimes <= 2)
                            {
                                departedAtDestinationTask.ExecutionTimes++;
                                if ((await TaskRunner.ProcessTaskOnlineAsync(departedAtDestinationTask, false)).TaskExecutionStatus)
                                    break;
                            }
                            service.departedStopPendingOffline = false;
                        }
                    }
                }

                //Check if there is data to sync
                var allMoves = await DatabaseInstance.MoveDetailsDatabase.GetAllAssignedMovesPendingSync(AppConfiguration.User);

                // The queue is re-read after sending. If it is now empty, a fresh download of all
                // data is requested and the caller's token is cancelled. If anything is still
                // pending, nothing more happens until the next pass, and false is returned.
                if (allMoves.Count == 0)
                {
                    await TaskRunner.FetchAllDataFreshFromServer(null);
                    if (cancellationTokenSource != null)
                        cancellationTokenSource.Cancel();
                }
            }
            catch (Exception exception)
            {
                // Any exception ends the pass with no further action. The method then returns
                // false, and the finally block still clears the running flag.
                _ = exception.Message;
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns, so a
                // finished or failed pass never blocks the next one.
                _isExecutingTask = false;
            }

            return TaskCancelled;
        }
    }
}
