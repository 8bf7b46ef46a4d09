/*
 * Swaps a web view and a loading spinner while web content loads: each navigation start hides the
 * view and runs the spinner, and each finished navigation reverses this.
 */
using Xamarin.Forms;
using Prism.Ioc;
using Prism.Navigation;
using Prism;
using Prism.Services;
using Prism.Common;
using Prism.Events;
using Prism.Behaviors;

namespace Briralix.DriverMobile.Views
{
    public partial class LiveChatPage : ContentPage
    {
        public LiveChatPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Ignores e.Result, so a failed or timed-out load also reveals the web view.
        /// </summary>
        void webview_Navigated(object sender, WebNavigatedEventArgs e)
    {
			webview.IsVisible = true;
            progress.IsVisible = false;
            progress.IsRunning = false;
		}

		void webview_Navigating(object sender, WebNavigatingEventArgs e)
		{
            webview.IsVisible = false;
            progress.IsVisible = true;
            progress.IsRunning = true;
        }
    }
}
