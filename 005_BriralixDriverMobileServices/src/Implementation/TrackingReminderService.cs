/*
 * Runs tracking reminders every sixty seconds on a background task controlled by static state
 * shared by all instances. Start sets the static flag and reuses or replaces the cancellation
 * token source, Stop cancels and releases it, and Restart chains the two with a short pause. The
 * loop ends when the token is cancelled or a reminder pass fails, and the flag is cleared either
 * way.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Services.Implementation
{
    public class TrackingReminderService : ITrackingReminderService
    {
        public static bool inProcessTrackingReminderService = false;
        private static CancellationTokenSource _cancellationTokenSource;

        public TrackingReminderService()
        {
        }

        public bool Isrunning()
        {
            return inProcessTrackingReminderService;
        }

        public void Start()
        {
            Console.WriteLine("TrackingReminderService Started");
            try
            {
                // The flag is the guard here and is set before the task is queued, so a second
                // Start returns until the loop ends or Stop clears the flag.
                if (inProcessTrackingReminderService)
                {
                    return;
                }

                inProcessTrackingReminderService = true;


                // A source that is missing or already cancelled, as after Stop or a failed pass,
                // is replaced; a source that is not cancelled is reused.
                if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                var cancellationToken = _cancellationTokenSource.Token;

                // Start Task - As using await into very first line asynchronously without 
                // return any value - looks like a Void method. Fire and forget.
                Task.Run(async () => {
                    try
                    {
                        while (!cancellationToken.IsCancellationRequested)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // Each pass blocks until the reminder tasks finish and then waits
                            // sixty seconds; cancelling during the wait ends the loop through
                            // TaskCanceledException.
                            TrackingReminderTask.InitTask().ExecuteTasks(_cancellationTokenSource.Token).Wait();
                            await Task.Delay(TimeSpan.FromSeconds(60), cancellationToken);
                        }
                    }
                    catch (TaskCanceledException guidtaskEx)
                    {
                        Console.WriteLine("TaskCanceledException : " + guidtaskEx.StackTrace);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception : " + ex.StackTrace);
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
                        // The token source is not disposed here; after a failure the next Start
                        // replaces the already-cancelled source with a new one.
                        inProcessTrackingReminderService = false;
                    }                         

                 }, _cancellationTokenSource.Token);

            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in TrackingReminderService - Start() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Exceptions from Cancel or Dispose are swallowed, and the flag is cleared in finally so
        /// it never blocks a following Start.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }

            }catch(Exception){}
            finally{
                inProcessTrackingReminderService = false;
            }

            Console.WriteLine("TrackingReminderService Stopped");
        }

        /// <summary>
        /// Start sits in finally, so the service starts again even if stopping or the 100 ms pause
        /// throws; a service that was not running is simply started.
        /// </summary>
        public async Task Restart()
        {
            Console.WriteLine("TrackingReminderService Restart !");
            try
            {
                if (Isrunning())
                {
                    Stop();
                }

                await Task.Delay(100);

            }catch(Exception ex){
                Console.WriteLine(ex.StackTrace);
            }
            finally{
                Start();
            }
        }
    }
}
