using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Tells the driver that the break is over (tracking goes on as driving; App has saved that)
    /// or that the delay's time is up, and offers the driver status page. The tracking reminder
    /// stays quiet while this is open.
    /// </summary>
    public class TrackingPopupPageViewModel : BindableBase, INavigatedAware
    {
        public TrackingPopupPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            CloseCommand = new Command(async () => await Close());
            UpdateStatusCommand = new Command(async () => await UpdateStatus());
        }

        public ICommand CloseCommand { get; }
        public ICommand UpdateStatusCommand { get; }

        public string OkText => Translate("btnOk");
        public string UpdateStatusText => Translate("updateStatus_Text");

        private bool isBreakExpiry;
        public bool IsBreakExpiry
        {
            get { return isBreakExpiry; }
            set { SetProperty(ref isBreakExpiry, value); }
        }

        private string titleText;
        public string TitleText
        {
            get { return titleText; }
            set { SetProperty(ref titleText, value); }
        }

        private string messageText;
        public string MessageText
        {
            get { return messageText; }
            set { SetProperty(ref messageText, value); }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            AppConfiguration.IsTrackingReminderOpen = true;
            IsBreakExpiry = parameters.ContainsKey("TrackingOnBreakExpiry");
            if (IsBreakExpiry)
            {
                TitleText = Translate("breakOver_Text");
                // The break length the driver chose, after the message.
                MessageText = Translate("breakOverMessage_Text") + " " + parameters.GetValue<string>("TrackingOnBreakInterval");
            }
            else
            {
                TitleText = Translate("stillDelayed_Text");
                MessageText = Translate("stillDelayedMessage_Text");
            }
        }

        private async Task Close()
        {
            await Reminded();
            await NavigationService.GoBackAsync();
        }

        private async Task UpdateStatus()
        {
            await Reminded();
            await NavigationService.GoBackAsync();
            await NavigationService.NavigateAsync("DriverStatusPage");
        }

        /// <summary>
        /// The driver has seen the reminder: a delay is not asked about again until the status is
        /// updated (App has already cleared the reminder of a break).
        /// </summary>
        private async Task Reminded()
        {
            AppConfiguration.IsTrackingReminderOpen = false;
            if (!IsBreakExpiry)
            {
                var trackingInfo = await SignUpDatabase.GetTrackingInfo();
                if (trackingInfo != null)
                {
                    var info = trackingInfo.Value;
                    info.TrackingReminderExpiryUtc = null;
                    await SignUpDatabase.SaveTrackingInfo(info);
                }
            }
        }
    }
}
