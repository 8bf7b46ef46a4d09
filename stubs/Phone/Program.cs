// The phone stand-in: does what Android does when the app is launched (creates MainActivity and
// calls OnCreate and OnResume), then prints the page on top after each command and takes
// commands on standard input (see Commands.Help). It works with piped input and ends on `quit`
// or the end of input.
using System;
using System.Globalization;
using System.Threading;
using Briralix.DriverMobile.Droid;
using Xamarin.Forms.Platform.Android;

namespace Phone
{
    public static class Program
    {
        /// <summary>How long the UI loop must stay quiet before the page is printed.</summary>
        static readonly TimeSpan Settle = TimeSpan.FromMilliseconds(400);

        public static int Main()
        {
            // The device's language, as Android hands it to the app.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture =
                new CultureInfo(Environment.GetEnvironmentVariable("BRIRALIX_LOCALE") ?? "en-US");
            // The device's network: off (`network off`), the app's HTTP calls fail.
            System.Net.Http.HttpClient.DefaultProxy = new Network();
            var quit = new CancellationTokenSource();
            var lastActivity = DateTime.UtcNow;
            MainLoop.Idle += () => lastActivity = DateTime.UtcNow;

            var reader = new Thread(() =>
            {
                WaitQuiet(() => lastActivity);
                Console.WriteLine(OnLoop(ScreenPrinter.Print));
                string line;
                while (!quit.IsCancellationRequested && (line = Console.ReadLine()) != null)
                {
                    var command = line.Trim();
                    if (command.Length == 0)
                        continue;
                    Console.WriteLine("> " + command);
                    if (command == "quit")
                        break;
                    var answer = OnLoop(() => Commands.Run(command));
                    if (answer.Length > 0)
                        Console.WriteLine(answer);
                    WaitQuiet(() => lastActivity);
                    Console.WriteLine(OnLoop(ScreenPrinter.Print));
                }
                MainLoop.Post(quit.Cancel);
            }) { IsBackground = true };
            reader.Start();

            MainLoop.Run(() => new MainActivity().Launch(), quit.Token);
            return 0;
        }

        /// <summary>Runs the work on the UI loop and waits for its answer.</summary>
        static string OnLoop(Func<string> work)
        {
            string answer = null;
            using (var done = new ManualResetEventSlim())
            {
                MainLoop.Post(() => { try { answer = work(); } finally { done.Set(); } });
                done.Wait();
            }
            return answer;
        }

        /// <summary>Waits until nothing has run on the UI loop for the settle time (at most ten seconds).</summary>
        static void WaitQuiet(Func<DateTime> lastActivity)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            Thread.Sleep(Settle);
            while (DateTime.UtcNow - lastActivity() < Settle && DateTime.UtcNow < deadline)
                Thread.Sleep(50);
        }
    }
}
