/*
 * Starts the app through MainActivity on the test UI loop and waits until the launch page is the
 * top page on the headless screen, then checks that page and its view model.
 */
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class AppStartTests
    {
        [Fact]
        public void The_app_starts_through_MainActivity_on_the_launch_screen() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            await TestDevice.Until(() => Screen.TopPage is LaunchingPage);

            var page = Assert.IsType<LaunchingPage>(Screen.TopPage);
            Assert.IsType<LaunchingPageViewModel>(page.BindingContext);
        });
    }
}
