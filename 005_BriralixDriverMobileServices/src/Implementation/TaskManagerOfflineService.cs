/*
 * Drives the offline data sync on a background task whose lifetime is tied to one static
 * cancellation token source. Start creates the source and queues the loop, while Abort and Stop
 * cancel, dispose and clear it. The loop's finally clears the source only if it is still the same
 * one. The static flag is set while the loop runs and cleared whenever the loop ends, whatever the
 * cause.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Runs the offline data sync every 10 minutes until cancelled; Start does nothing while a
    /// loop already holds the token source.
    /// </summary>
    public class TaskManagerOfflineService : ITaskManagerService
    {
        public static bool inProcessTaskManagerService = false;
        private static CancellationTokenSource _cancellationTokenSource;

        public void Start()
        {
            try
            {
                // The source itself is the guard: while a loop or an unreleased source holds it, a
                // second Start returns at once without starting another loop.
                if (_cancellationTokenSource != null)
                {
                    return;
                }
                _cancellationTokenSource = new CancellationTokenSource();

                var tokenSource = _cancellationTokenSource;
                var cancellationToken = tokenSource.Token;

                Task.Run(async () =>
                {
                    try
                    {
                        while (!cancellationToken.IsCancellationRequested)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // Set inside the loop, so Isrunning reads false between Start and the
                            // first pass.
                            inProcessTaskManagerService = true;
                            // The current shared source is handed to the sync task, and each pass
                            // waits for that task to finish before the delay. A cancellation
                            // during the delay surfaces as TaskCanceledException and ends the loop
                            // quietly.
                            Task dataSyncTask = DataSyncBackgroundTask.InitTaskManager()
                                                                      .ExecuteDataSync(_cancellationTokenSource);
                            dataSyncTask.Wait();
                            await Task.Delay(TimeSpan.FromMinutes(10), cancellationToken);
                        }
                    }
                    catch (TaskCanceledException ex)
                    {
                        var message = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        // Other failures cancel the shared source; an ObjectDisposedException from
                        // a source already disposed by Abort is only logged.
                        try
                        {
                            if (_cancellationTokenSource != null)
                            {
                                _cancellationTokenSource.Cancel();
                            }
                        }
                        catch (ObjectDisposedException disposedEx)
                        {
                            Console.WriteLine("ObjectDisposedException : "+ disposedEx.StackTrace);
                        }
                    }
                    finally
                    {
                        // Only the loop's own source is disposed and cleared, so a source created
                        // by a later Start is not touched.
                        if (_cancellationTokenSource == tokenSource)
                        {
                            _cancellationTokenSource.Dispose();
                            _cancellationTokenSource = null;
                        }

                        inProcessTaskManagerService = false;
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
