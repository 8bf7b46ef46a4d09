/*
 * Runs the auto-start-moves background loop on a thread-pool task, with its state shared across
 * instances through static fields. Start sets a static running flag and a shared cancellation
 * token source, then queues the loop. The loop first deregisters the session's device token when
 * the first stored account belongs to the session, then registers the current push token, then
 * repeats AutoStartMoveTask every eight minutes. Stop and Abort cancel and release the token
 * source, which ends the loop at its next wait; Isrunning reports the static flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Auth;

namespace Briralix.DriverMobile.Services.Implementation
{
    public class TaskManagerAutoStartMovesService : ITaskManagerAutoStartMove
    {
        public static bool inProcessTaskManagerService = false;
        private static CancellationTokenSource _cancellationTokenSource;

        public void Start()
        {
            try
            {
                // Guards against a second loop; the flag is set here, before the loop is queued,
                // so a quick second Start call sees it.
                if (inProcessTaskManagerService)
                {
                    return;
                }
                inProcessTaskManagerService = true;
               
                // An existing source is reused; a new one is created only when none exists.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                // Captured locally so the loop's finally can tell whether the shared field still
                // holds this loop's own source.
                var cancellationTokenSource = _cancellationTokenSource;
                var cancellationToken = cancellationTokenSource.Token;

                Task.Run(async () =>
                {
                    try
                    {
                        ISessionService sessionService = DependencyService.Get<ISessionService>();
                        Task<System.Collections.Generic.IEnumerable<Account>> token = sessionService.GetAccountsAsync();
                        // Blocks on the account lookup; the clean-up below runs only when at least
                        // one account exists and the first one's user name equals the session id.
                        if (token != null && token.Result != null && token.Result.FirstOrDefault() != null)
                        {
                            if(token.Result.FirstOrDefault().Username == AppConfiguration.SessionId) {
                                // The token is sent with a leading underscore and marked inactive,
                                // and then the stored device token for the session id is deleted.
                                await DependencyService.Get<IBrokerageService>().UpsertDeviceRegistrationForPushNotification(new UpsertDeviceRegistrationRequest()
                                   {
                                       userName = AppConfiguration.SessionId,
                                       deviceCode = "_" + AppConfiguration.DevicePushRegistrationToken,
                                       isActive = false //state it inactive
                                   });
                               sessionService.DeleteDeviceToken(AppConfiguration.SessionId);
                            }
                        }
                   
                        // Register Device Token: In case user is not logged in during app start but login in thru autostartmove.
                        RegistrationServices.RegisterDeviceTokenForPushNotification();

                        while (!cancellationToken.IsCancellationRequested)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // Re-set on each pass so Isrunning reports true while the loop is
                            // alive.
                            inProcessTaskManagerService = true;

                            // Each pass blocks until the auto-start task finishes, passing it the
                            // current shared source, before the eight-minute delay. Cancelling the
                            // token during the delay throws TaskCanceledException, which ends the
                            // loop quietly.
                            Task AutoStartMoveTaskExecute = AutoStartMoveTask.InitTaskManager().ExecuteTask(_cancellationTokenSource);
                            AutoStartMoveTaskExecute.Wait();
                            await Task.Delay(TimeSpan.FromMinutes(8), cancellationToken);
                        }
                    }
                    catch (TaskCanceledException ex)
                    {
                        var message = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure cancels the shared source so that work holding its
                        // token also stops; if Abort has already disposed it, the
                        // ObjectDisposedException is only written to the console.
                        try
                        {
                            if (_cancellationTokenSource != null)
                            {
                                _cancellationTokenSource.Cancel();
                            }
                        }
                        catch (ObjectDisposedException disposedEx)
                        {
                            Console.WriteLine("ObjectDisposedException : " + disposedEx.StackTrace);
                        }
                    }
                    finally
                    {
                        // Disposing and nulling here lets the next Start create a fresh source; a
                        // Stop that already ran leaves it null, and a later Start's source is left alone.
                        if (_cancellationTokenSource == cancellationTokenSource)
                        {
                            _cancellationTokenSource.Dispose();
                            _cancellationTokenSource = null;
                            inProcessTaskManagerService = false;
                        }
                    }

                }, _cancellationTokenSource.Token);

            }
            catch (Exception ex)
            {
                var message = ex.Message;
                inProcessTaskManagerService = false;
            }
        }


        public bool Isrunning()
        {
            return inProcessTaskManagerService;
        }


        public void Stop()
        {
            Abort();
        }


        /// <summary>
        /// Static so it can be called without an instance. It clears the flag even when no source
        /// exists or Cancel throws, and nulling the field makes the loop's finally leave the shared
        /// state alone.
        /// </summary>
        public static void Abort()
        {
            try
            {
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }
            }
            catch (Exception ex)
            {
                var mesage = ex.Message;
            }
            inProcessTaskManagerService = false;
        }

    }
}
