/*
 * Lets the driver pick one of three statuses, each with its own inputs: a break length and reason,
 * or a delay reason, with a free-text description only when the last reason is picked. On
 * navigation it restores a saved break or delay from the stored tracking info and then loads the
 * history. SendDriverStatus turns the choice into a GpsBannerStatus, a reminder interval, a
 * comment key and a description, saves them, and hands them to TrackingHelper and TaskRunner
 * before going back. The radio images, colours and visibility flags are computed from
 * SelectedStatus, so every change goes through SelectStatus, which raises all of them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Helper;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using TrackingHistoryItem = Briralix.DriverMobile.Data.DataModels.TrackingHistory;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The driver's status while tracked: driving, on a break (how long and why) or delayed (why).
    /// Update saves it as the tracking info, sends it with the position to the active moves, adds
    /// it to the tracking history and restarts the reminder that fires when the break or delay
    /// ends. The history below lists what was recorded, newest first.
    /// </summary>
    public class DriverStatusPageViewModel : BindableBase, INavigatedAware
    {
        /// <summary>
        /// The three values SelectedStatus takes; views pass them as command parameters to
        /// SelectStatus.
        /// </summary>
        public const string DRIVING = "Driving";
        public const string ON_BREAK = "OnBreak";
        public const string DELAYED = "Delayed";
        private const string RADIO_SELECTED = "radio_selected_blue";
        private const string RADIO_UNSELECTED = "radio_unselected_blue";
        /// <summary>
        /// The label colour of the chosen status; the other two labels use the grey below.
        /// </summary>
        private static readonly Color SelectedTextColor = Color.FromHex("#333333");
        private static readonly Color UnselectedTextColor = Color.FromHex("#9F9F9F");

        /// <summary>The break reasons offered; the last one asks for a description.</summary>
        public static readonly string[] BreakReasons = { "breakReasonRest_Text", "breakReasonFuel_Text", "breakReasonMeal_Text", "other_Text" };

        /// <summary>The delay reasons offered; the last one asks for a description.</summary>
        public static readonly string[] DelayReasons = { "delayReasonTraffic_Text", "delayReasonWeather_Text", "delayReasonBreakdown_Text", "other_Text" };

        /// <summary>
        /// Holds every record, newest first, while TrackingHistory holds only the entries currently
        /// shown.
        /// </summary>
        private List<TrackingHistoryItem> allHistory = new List<TrackingHistoryItem>();

        public DriverStatusPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            dialogService = pageDialogService;
            SelectStatusCommand = new Command<string>(SelectStatus);
            ShowReasons = new Command(async () => await OnShowReasons());
            TextChangedCommand = new Command<string>(_ => { });
            FocusedCommand = new Command<string>(SelectStatus);
            ShowHistoryCommand = new Command(OnShowHistory);
            SendDriverStatusCommand = new Command(async () => await SendDriverStatus());
            CloseCommand = new Command(async () => await NavigationService.GoBackAsync());
            // Starts as Driving so the radios and colours are consistent before navigation
            // restores any saved status.
            SelectStatus(DRIVING);
        }

        public string TitleBarText => Translate("driverStatus_Title_Text");
        public string DrivingText => Translate("driving2734");
        public string OnBreakText => Translate("onBreak_Text");
        public string DelayedText => Translate("delayed_Text");
        public string HowLongText => Translate("howLongBreak_Text");
        public string ReasonText => Translate("reason_Text");
        public string ReasonText1 => Translate("optional_Text");
        public string OnBreakPlaceHolderText => Translate("describeBreak_Text");
        public string DelayDescriptionPlaceHolderText => Translate("describeDelay_Text");
        public string UpdateText => Translate("update8478");

        public ICommand SelectStatusCommand { get; }
        public ICommand ShowReasons { get; }
        public ICommand TextChangedCommand { get; }
        public ICommand FocusedCommand { get; }
        public ICommand ShowHistoryCommand { get; }
        public ICommand SendDriverStatusCommand { get; }
        public ICommand CloseCommand { get; }

        private string selectedStatus;
        /// <summary>DRIVING, ON_BREAK or DELAYED.</summary>
        public string SelectedStatus
        {
            get { return selectedStatus; }
            set { SetProperty(ref selectedStatus, value); }
        }

        public string DrivingRadioImage => SelectedStatus == DRIVING ? RADIO_SELECTED : RADIO_UNSELECTED;
        public string OnBreakRadioImage => SelectedStatus == ON_BREAK ? RADIO_SELECTED : RADIO_UNSELECTED;
        public string DelayedRadioImage => SelectedStatus == DELAYED ? RADIO_SELECTED : RADIO_UNSELECTED;
        public Color DrivingTextColor => SelectedStatus == DRIVING ? SelectedTextColor : UnselectedTextColor;
        public Color OnBreakTextColor => SelectedStatus == ON_BREAK ? SelectedTextColor : UnselectedTextColor;
        public Color DelayedTextColor => SelectedStatus == DELAYED ? SelectedTextColor : UnselectedTextColor;
        public bool IsOnBreakActive => SelectedStatus == ON_BREAK;
        public bool IsDelayActive => SelectedStatus == DELAYED;
        /// <summary>
        /// Only the last break reason ("other_Text") opens the description field, and only while On
        /// break is chosen.
        /// </summary>
        public bool IsOnOtherActive => IsOnBreakActive && Reason == BreakReasons.Last();
        public bool IsOnDelayOtherActive => IsDelayActive && DelayReason == DelayReasons.Last();

        /// <summary>The break lengths offered, shortest first.</summary>
        public List<string> BreakIntervalDisplayValues { get; } = TrackingHelper.BreakIntervals.Select(interval => interval.DisplayText).ToList();

        /// <summary>
        /// Indexes both BreakIntervalDisplayValues and TrackingHelper.BreakIntervals, which are
        /// built in the same order.
        /// </summary>
        private int selectedBreakIntervalIndex;
        public int SelectedBreakIntervalIndex
        {
            get { return selectedBreakIntervalIndex; }
            set { SetProperty(ref selectedBreakIntervalIndex, value); }
        }

        private string reason = BreakReasons[0];
        /// <summary>The break reason chosen (a translation key).</summary>
        public string Reason
        {
            get { return reason; }
            // The description field's visibility depends on the reason, so it is raised here as
            // well as the reason itself.
            set { SetProperty(ref reason, value); RaisePropertyChanged(nameof(IsOnOtherActive)); }
        }

        private string delayReason = DelayReasons[0];
        /// <summary>The delay reason chosen (a translation key).</summary>
        public string DelayReason
        {
            get { return delayReason; }
            set { SetProperty(ref delayReason, value); RaisePropertyChanged(nameof(IsOnDelayOtherActive)); }
        }

        private string onBreakDescription;
        public string OnBreakDescription
        {
            get { return onBreakDescription; }
            set { SetProperty(ref onBreakDescription, value); }
        }

        private string delayDescription;
        public string DelayDescription
        {
            get { return delayDescription; }
            set { SetProperty(ref delayDescription, value); }
        }

        private ObservableCollection<TrackingHistoryItem> trackingHistory = new ObservableCollection<TrackingHistoryItem>();
        public ObservableCollection<TrackingHistoryItem> TrackingHistory
        {
            get { return trackingHistory; }
            set { SetProperty(ref trackingHistory, value); }
        }

        private bool isHistoryExpanded;

        /// <summary>The show/hide link shows while there is more than the latest entry.</summary>
        public bool IsShowHistoryVisible => allHistory.Count > 1;
        /// <summary>
        /// Flips the show/hide arrow by half a turn while the history is expanded.
        /// </summary>
        public double ImageRotation => isHistoryExpanded ? 180 : 0;
        public string ShowHideHistoryText => Translate(isHistoryExpanded ? "hideHistory_Text" : "showHistory_Text");

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            CheckGPSTracking();
            var trackingInfo = await SignUpDatabase.GetTrackingInfo();
            // Only a saved break or delay is restored; any other status keeps the constructor's
            // Driving.
            if (trackingInfo?.LastUpdatedTrackingStatus == CommonUtilities.GpsBannerStatus.TrackingOnBreak)
            {
                SelectStatus(ON_BREAK);
                // FindIndex gives -1 when the saved seconds match no offered length; Math.Max
                // turns that into 0, the shortest length.
                var index = TrackingHelper.BreakIntervals.ToList().FindIndex(interval => interval.IntervalInSeconds == trackingInfo.Value.LastKnownBreakIntervalTimeInSeconds);
                SelectedBreakIntervalIndex = Math.Max(index, 0);
                // The saved comment is used only if it is still one of the break keys; otherwise
                // the first reason is chosen.
                Reason = BreakReasons.Contains(trackingInfo.Value.LastEnteredComment) ? trackingInfo.Value.LastEnteredComment : BreakReasons[0];
                OnBreakDescription = trackingInfo.Value.LastOtherDescription;
            }
            else if (trackingInfo?.LastUpdatedTrackingStatus == CommonUtilities.GpsBannerStatus.TrackingDelayed)
            {
                SelectStatus(DELAYED);
                DelayReason = DelayReasons.Contains(trackingInfo.Value.LastEnteredComment) ? trackingInfo.Value.LastEnteredComment : DelayReasons[0];
                DelayDescription = trackingInfo.Value.LastOtherDescription;
            }
            // The history loads after the status is restored, whatever that status was.
            await LoadTrackingHistory();
        }

        public void SelectStatus(string status)
        {
            SelectedStatus = status;
            // These properties are computed from SelectedStatus, and SetProperty announces only
            // SelectedStatus itself, so each of them is raised here.
            foreach (var name in new[] { nameof(DrivingRadioImage), nameof(OnBreakRadioImage), nameof(DelayedRadioImage), nameof(DrivingTextColor), nameof(OnBreakTextColor), nameof(DelayedTextColor), nameof(IsOnBreakActive), nameof(IsDelayActive), nameof(IsOnOtherActive), nameof(IsOnDelayOtherActive) })
                RaisePropertyChanged(name);
        }

        /// <summary>The reasons of the chosen status as an action sheet.</summary>
        private async Task OnShowReasons()
        {
            // Any status other than Delayed, Driving included, offers the break reasons.
            var reasons = SelectedStatus == DELAYED ? DelayReasons : BreakReasons;
            var chosen = await dialogService.DisplayActionSheetAsync(ReasonText, Translate("cancel_Text"), null, reasons.Select(Translate).ToArray());
            // The sheet returns translated text, so it is matched back to its key. Cancelling or
            // dismissing matches no key and leaves the reason unchanged.
            var key = reasons.FirstOrDefault(r => Translate(r) == chosen);
            if (key == null)
                return;
            if (SelectedStatus == DELAYED)
                DelayReason = key;
            else
                Reason = key;
        }

        private void OnShowHistory()
        {
            isHistoryExpanded = !isHistoryExpanded;
            ShowHistory();
        }

        /// <summary>
        /// Saves the status chosen, sends it to the active moves with the device's position,
        /// records it in the tracking history and restarts the reminder; then closes the page.
        /// </summary>
        public async Task SendDriverStatus()
        {
            // These defaults describe Driving: no interval, no comment, no description.
            var status = CommonUtilities.GpsBannerStatus.Driving;
            long intervalSeconds = 0;
            string comment = null;
            string description = null;
            var displayText = DrivingText;
            if (SelectedStatus == ON_BREAK)
            {
                status = CommonUtilities.GpsBannerStatus.TrackingOnBreak;
                // A negative index falls back to the first break length instead of reading outside
                // the array.
                intervalSeconds = TrackingHelper.BreakIntervals[Math.Max(SelectedBreakIntervalIndex, 0)].IntervalInSeconds;
                comment = Reason;
                description = IsOnOtherActive ? OnBreakDescription : null;
                displayText = OnBreakText;
            }
            else if (SelectedStatus == DELAYED)
            {
                status = CommonUtilities.GpsBannerStatus.TrackingDelayed;
                // A delay is asked about again after the shortest break length.
                intervalSeconds = TrackingHelper.BreakIntervals[0].IntervalInSeconds;
                comment = DelayReason;
                description = IsOnDelayOtherActive ? DelayDescription : null;
                displayText = DelayedText;
            }

            // The position may be null; the latitude and longitude saved and sent are then null
            // too.
            var location = await DependencyService.Get<IEssentialsGeoLocationService>().GetLocation();
            // A new TrackingInfo is used when none is stored yet.
            var trackingInfo = await SignUpDatabase.GetTrackingInfo() ?? new TrackingInfo();
            trackingInfo.LastUpdatedTrackingStatus = status;
            trackingInfo.LastKnownTrackingTimeByDriveUtc = DateTime.UtcNow;
            trackingInfo.LastKnownTrackingLattitude = location?.Latitude;
            trackingInfo.LastKnownTrackingLongitude = location?.Longitude;
            // Driving has a zero interval, so the expiry is cleared; a break or delay gets now
            // plus its interval.
            trackingInfo.TrackingReminderExpiryUtc = intervalSeconds > 0 ? DateTime.UtcNow.AddSeconds(intervalSeconds) : (DateTime?)null;
            // The break length is saved only for a break, so OnNavigatedTo restores it for breaks
            // alone.
            trackingInfo.LastKnownBreakIntervalTimeInSeconds = SelectedStatus == ON_BREAK ? intervalSeconds : (long?)null;
            trackingInfo.LastEnteredComment = comment;
            trackingInfo.LastOtherDescription = description;
            await SignUpDatabase.SaveTrackingInfo(trackingInfo);

            // The comment key is translated and appended after a colon; Driving has no comment, so
            // only DrivingText is used.
            var statusText = string.IsNullOrEmpty(comment) ? displayText : displayText + ": " + Translate(comment);
            await TrackingHelper.SendUpdatedTrackingStatus(status, intervalSeconds, location, description, statusText);
            // Recorded under DRIVERSTAUSUPDATE, which HistoryImage maps to the clock icon, against
            // the first active move id or an empty one.
            await TaskRunner.SaveTrackingHistory(string.Empty,
                location?.Latitude.ToString(CultureInfo.InvariantCulture), location?.Longitude.ToString(CultureInfo.InvariantCulture),
                AppConfiguration.CurrentCity, AppConfiguration.CurrentState,
                AppConfiguration.ActiveMoveIds.FirstOrDefault() ?? string.Empty, statusText, TrackingHistoryEnum.DRIVERSTAUSUPDATE.ToString());

            // The reminder is restarted only when a platform implementation is registered;
            // otherwise DependencyService returns null and the step is skipped.
            var reminder = DependencyService.Get<ITrackingReminderService>();
            if (reminder != null)
                await reminder.Restart();
            // The geo-ping timer is started again only when the driver is back to driving.
            if (status == CommonUtilities.GpsBannerStatus.Driving)
                TrackingHelper.StartGeoPingTimer();

            CheckGPSTracking();
            // The history is reloaded before leaving, so it already includes the entry just saved.
            await LoadTrackingHistory();
            if (NavigationService != null)
                await NavigationService.GoBackAsync();
        }

        /// <summary>The driver's tracking history, newest first.</summary>
        public async Task LoadTrackingHistory()
        {
            var records = await DatabaseInstance.TrackingHistoryDatabase.GetTrackingHistoryData() ?? new List<TrackingHistoryDataBaseModel>();
            // Location joins only the non-empty city and state with ", ". Time is the abbreviated
            // month, the day and a 12-hour time with AM/PM in invariant culture, followed by the
            // record's zone text.
            allHistory = records.OrderByDescending(record => record.UTCTime).Select(record => new TrackingHistoryItem
            {
                Location = string.Join(", ", new[] { record.City, record.State }.Where(s => !string.IsNullOrEmpty(s))),
                Time = record.Time.ToString("MMM dd, hh:mm tt", CultureInfo.InvariantCulture) + " " + record.TimeZone,
                DriverStatus = string.IsNullOrEmpty(record.Status) ? Translate(record.TrackingEvent) : record.Status,
                ImageSource = HistoryImage(record.TrackingEvent),
            }).ToList();
            ShowHistory();
        }

        private void ShowHistory()
        {
            // Collapsed shows only the newest entry. For example, with three records, the expanded
            // view shows a connector line under the first two and the link under the third; the
            // collapsed view shows one entry with the link and no line.
            var shown = isHistoryExpanded ? allHistory : allHistory.Take(1).ToList();
            for (int i = 0; i < shown.Count; i++)
            {
                shown[i].IsLineVisible = i < shown.Count - 1;
                // The show/hide link goes under the last entry shown.
                shown[i].IsShowHistoryVisible = i == shown.Count - 1 && IsShowHistoryVisible;
            }
            // A new collection is assigned each time, so SetProperty tells the list about the
            // swap.
            TrackingHistory = new ObservableCollection<TrackingHistoryItem>(shown);
            RaisePropertyChanged(nameof(IsShowHistoryVisible));
            RaisePropertyChanged(nameof(ImageRotation));
            RaisePropertyChanged(nameof(ShowHideHistoryText));
        }

        private static string HistoryImage(string trackingEvent)
        {
            // Driver status updates show a clock; every other tracking event shows a location pin.
            return trackingEvent == TrackingHistoryEnum.DRIVERSTAUSUPDATE.ToString()
                ? "resource://Briralix.DriverMobile.Resources.clock_black.svg"
                : "resource://Briralix.DriverMobile.Resources.location_blue.svg";
        }
    }
}
