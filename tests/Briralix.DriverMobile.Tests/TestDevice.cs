using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Briralix.DriverMobile.Droid;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The phone the tests run on: the Android platform stand-in's Forms.Init, the Droid project's
    /// platform services, a data folder of the tests' own, and the device's network switch.
    /// </summary>
    public static class TestDevice
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "briralix-tests-" + Guid.NewGuid().ToString("N"));
        static bool started;

        public static void Start()
        {
            if (started) return;
            started = true;
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("BRIRALIX_DATA_DIR", DataFolder);
            // The Droid assembly holds the platform services DependencyService finds.
            _ = typeof(MainActivity).Assembly;
            Xamarin.Forms.Forms.Init(null, null);
            // The phone's UI thread, for all the tests: what one test leaves on it runs there, not in the next test.
            var running = new ManualResetEventSlim();
            new Thread(() => MainLoop.Run(running.Set, CancellationToken.None)) { IsBackground = true, Name = "UI loop" }.Start();
            running.Wait();
        }

        /// <summary>
        /// Runs a test's body on the phone's UI loop, as the app's own code runs, until it ends.
        /// </summary>
        public static void OnUiLoop(Func<Task> body)
        {
            Start();
            var task = new TaskCompletionSource<Task>();
            MainLoop.Post(() => task.SetResult(body()));
            Assert.True(task.Task.Wait(TimeSpan.FromSeconds(30)) && task.Task.Result.Wait(TimeSpan.FromSeconds(30)), "the UI loop did not finish the test");
            task.Task.Result.GetAwaiter().GetResult();
        }

        /// <summary>Waits, on the UI loop, until the condition holds (at most twenty seconds).</summary>
        public static async Task Until(Func<bool> condition)
        {
            for (var waited = 0; !condition() && waited < 20000; waited += 50)
                await Task.Delay(50);
        }

        /// <summary>What the device reports as its network, as the phone's `network on|off` sets it.</summary>
        public static bool Online
        {
            set => File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, "device.json"), "{ \"online\": " + (value ? "true" : "false") + " }");
        }
    }
}
