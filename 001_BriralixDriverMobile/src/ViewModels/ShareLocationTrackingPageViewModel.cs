/*
 * Backs a page where the driver picks how often location tracking updates are shared: one of five
 * fixed intervals, or no updates. The option list is built from SelectedTime. A tapped option or
 * an incoming "Timeselect" navigation parameter changes SelectedTime, and the list is then rebuilt
 * so the matching entry is flagged. A tapped option is also saved as the tracking-time preference
 * in seconds and announced with a "GeoPingIntervals" message. Closing goes back with the label
 * under the "time" key.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Services.BackgroundServices;

#endregion

namespace Briralix.DriverMobile.ViewModels
{
    public class ShareLocationTrackingPageViewModel : BindableBase, INavigatedAware
    {
        private INavigationService _navigationService;
        /// <summary>
        /// Backing field for DisplayedTrackTimeList; PopulateListView replaces the whole list
        /// rather than editing it in place.
        /// </summary>
        private List<TimeTrackingPresentationModel> _DisplayedTrackTimeList;

        public ShareLocationTrackingPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            SelectTrackTimeCommand = new Command<TimeTrackingPresentationModel>(OnTimeSelected);
            NavigateBackCommand = new Command(OnClose);
            GoBackCommand = new Command(OnClose);
            NavigationTitle = TrackTimePageTitle;
            BackButtonVisible = true;
            CheckGPSTracking();
            PopulateListView();
        }

        #region INotifyPropertyChangedImplementation

        public string TrackTimePageTitle => Translate("Share_Tracking_Updates_Text");
        public string TrackingReqText => Translate("Tracking_Required_ForAll_Loads_Text");
        public string TrackingReqDesc => Translate("ShareTrackingUpdate_DonotSend_Awareness_Text");
        public string Option_DoNotSendUpdates => Translate("Share_Tracking_DoNot_Send_Updates_Text");
        /// <summary>
        /// Display label of the chosen option. PopulateListView matches entries against it by
        /// substring, and while it is empty none of the five interval entries is flagged.
        /// </summary>
        public string SelectedTime { get; set; } = "";
        /// <summary>
        /// Seconds between updates for the chosen option, or -1 for the do-not-send option.
        /// </summary>
        public double SelectedGeoPingSeconds { get; set; }

        public ICommand NavigateBackCommand { get; set; }
        public ICommand GoBackCommand { get; set; }
        public ICommand SelectTrackTimeCommand { get; set; }

        #endregion

        #region UIOperations

        public async void OnTimeSelected(TimeTrackingPresentationModel timeSelected)
        {
            // Builds the label from the seconds. For example, TrackingSeconds 1200 gives 1200 /
            // 60d = 20, producing the translated every text, 20, and the translated minutes text.
            // The do-not-send option keeps its own text.
            SelectedTime = timeSelected.Timeinterval.Equals(Option_DoNotSendUpdates)
           ? Option_DoNotSendUpdates : (Translate("Every_Text") + " " + timeSelected.TrackingSeconds / 60d) + " " + Translate("Minutes_Text");
            SelectedGeoPingSeconds = timeSelected.TrackingSeconds;
            // Rebuilt after SelectedTime changes so that the tapped entry comes out flagged.
            PopulateListView();
            OnPropertyChanged("Selected");
            OnPropertyChanged("SelectedTime");
            OnPropertyChanged("SelectedGeoPingSeconds");
            await DatabaseInstance.SignUpDatabase.SaveTrackingTimePreference(SelectedGeoPingSeconds);
            // Sent only after the preference save has completed.
            MessagingCenter.Send(new ShareLocation(), "GeoPingIntervals");
        }

        public List<TimeTrackingPresentationModel> DisplayedTrackTimeList
        {
            get => _DisplayedTrackTimeList;
            set
            {
                _DisplayedTrackTimeList = value;
                OnPropertyChanged("TrackTimePageTitle");
                OnPropertyChanged("DisplayedTrackTimeList");
            }
        }

        public async void OnClose()
        {
            // Hands the current label to the previous page; it is empty if nothing was picked or
            // passed in.
            await _navigationService.GoBackAsync(new NavigationParameters { { "time", SelectedTime } });
        }

        private void PopulateListView()
        {
            var ListResults = new List<TimeTrackingPresentationModel>();
            // Intervals are stored in seconds (10 * 60 = 600). An entry is flagged as selected
            // when SelectedTime contains its minute figure.
            ListResults.Add(new TimeTrackingPresentationModel(Translate("Every_Text") + " 10 " +  Translate("Minutes_Text"), 10 * 60, SelectedTime.Contains("10")));
            ListResults.Add(new TimeTrackingPresentationModel(Translate("Every_Text") + " 20 " + Translate("Minutes_Text"), 20 * 60, SelectedTime.Contains("20")));
            ListResults.Add(new TimeTrackingPresentationModel(Translate("Every_Text") + " 30 " + Translate("Minutes_Text"), 30 * 60, SelectedTime.Contains("30")));
            ListResults.Add(new TimeTrackingPresentationModel(Translate("Every_Text") + " 45 " + Translate("Minutes_Text"), 45 * 60, SelectedTime.Contains("45")));
            ListResults.Add(new TimeTrackingPresentationModel(Translate("Every_Text") + " 60 " + Translate("Minutes_Text"), 60 * 60, SelectedTime.Contains("60")));
            // The do-not-send entry carries -1 seconds and is flagged only on an exact match with
            // its translated text.
            ListResults.Add(new TimeTrackingPresentationModel(Option_DoNotSendUpdates, -1, Translate("Share_Tracking_DoNot_Send_Updates_Text").Equals(SelectedTime)));
            DisplayedTrackTimeList = ListResults;
            OnPropertyChanged("DisplayedTrackTimeList");
        }

        #endregion

        #region INavigatedAwareImplementation

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Restores a previously chosen label without saving it or sending a message.
            if (parameters.ContainsKey("Timeselect"))
            {
                SelectedTime = parameters.GetValue<string>("Timeselect");
                OnPropertyChanged("SelectedTime");
                PopulateListView();
            }
           
        }

        #endregion

        #region MessagingCenterMessages

        #region Messages

        public class ShareLocation
        {
            public ShareLocation()
            {
            }
        }

        #endregion

        #endregion
    }
}
