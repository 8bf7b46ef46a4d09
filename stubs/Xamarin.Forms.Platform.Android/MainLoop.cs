// Stand-in for the Android main (UI) thread that Xamarin.Forms.Platform.Android runs on: one
// loop that runs posted actions, timers and awaited continuations in order on the thread that
// pumps it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public static class MainLoop
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static int loopThreadId;

        /// <summary>Raised on the loop each time it has run everything posted to it.</summary>
        public static event Action Idle;

        public static bool IsLoopThread => loopThreadId == 0 || loopThreadId == Thread.CurrentThread.ManagedThreadId;

        public static void Post(Action action) => queue.Add(action);

        /// <summary>
        /// Makes the calling thread the UI thread and runs what is posted until cancelled.
        /// </summary>
        public static void Run(Action start, CancellationToken cancellationToken)
        {
            Enter();
            Post(start);
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    RunOne(queue.Take(cancellationToken));
                    if (queue.Count == 0)
                        Idle?.Invoke();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Pumps the loop on the calling thread until the condition holds or the time is up; for a
        /// caller (a test) that drives the app without a thread of its own.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            Enter();
            var deadline = DateTime.UtcNow + timeout;
            while (!condition())
            {
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return false;
                if (queue.TryTake(out var action, left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50)))
                    RunOne(action);
                else
                    Idle?.Invoke();
            }
            return true;
        }

        private static void Enter()
        {
            loopThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new LoopContext());
        }

        private static void RunOne(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[ui] unhandled: " + ex);
            }
        }

        private sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsLoopThread) d(state);
                else
                {
                    using (var done = new ManualResetEventSlim())
                    {
                        MainLoop.Post(() => { try { d(state); } finally { done.Set(); } });
                        done.Wait();
                    }
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
