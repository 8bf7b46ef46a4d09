/*
 * Shows the stops between the first and the last of a multi-stop load as a list. OnNavatedTo takes
 * the stops passed under "stopRequirements" and orders them by number. It then fills each stop's
 * display text, drops the first and last stop, sizes the list and sets the count label. Display
 * state lives in bound properties, each raising its own change notice. WaitTimes and
 * WaitTimesvsAverage are plain properties, and FetchFacilitiesWaitTime raises their notices itself
 * once both are set. CloseCommand returns to the previous page.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    //Class for handling Navigation This object will be provided to the INavigationAware implementation in the target of navigation.    
    public class MultiStopPageViewModel : BindableBase, INavigationAware
    {
        #region Declaration  
        private INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private readonly ICredentialsService _credentialsService;

        private List<LoadStop> _stopList;
        private string _stopCount;

        private bool _isWaitTime;
        /// <summary>
        /// Starting list height, used until OnNavigatedTo sets 100 per stop, capped at 900.
        /// </summary>
        private double _listheight = 300;
        private readonly ITaskManagerAutoStartMove _taskManagerAutoStart;
        private bool _activityIndicator;

        #endregion

        #region Properties
        public ICommand CloseCommand { get; set; }

        public List<LoadStop> StopList
        {
            get
            {
                return _stopList;
            }
            set
            {
                _stopList = value;
                OnPropertyChanged("StopList");
            }
        }
        public double ListHeight
        {
            get
            {
                return _listheight;
            }
            set
            {
                _listheight = value;
                OnPropertyChanged("ListHeight");
            }
        }
        public string StopCount
        {
            get
            {
                return _stopCount;
            }
            set
            {
                _stopCount = value;
                OnPropertyChanged("StopCount");
            }
        }
        public bool IsWaitTime
        {
            get
            {
                return _isWaitTime;
            }
            set
            {
                _isWaitTime = value;
                OnPropertyChanged("IsWaitTime");
            }
        }

        public bool ActivityIndicator
        {
            get
            {
                return _activityIndicator;
            }
            set
            {
                _activityIndicator = value;
                OnPropertyChanged("ActivityIndicator");
            }
        }

        public string WaitTimes { get; set; }
        public string WaitTimesvsAverage { get; set; }
        public bool HasLoadBoardAccess { get; set; }
        #endregion

        public MultiStopPageViewModel(INavigationService navigationService,
            IBrokerageService brokerageService,
            IPageDialogService pageDialogService,
            ITaskManagerAutoStartMove taskManagerAutoStart,
            ICredentialsService credentialsService)
            : base(navigationService)
        {

            _navigationService = navigationService;
            _brokerageService = brokerageService;
            this.pageDialogService = pageDialogService;
            _taskManagerAutoStart = taskManagerAutoStart;
            _credentialsService = credentialsService;

            // Starts non-null, so the bound list has something to show before navigation supplies
            // stops.
            StopList = new List<LoadStop>();
            CloseCommand = new Command(OnCloseCommand);
        }

        private async void OnCloseCommand(object obj)
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("BACK_BUTTON", "BACK_BUTTON");
            param.Add("savesearchname", AppConfiguration.ActiveSavedSearchName);
            await _navigationService.GoBackAsync();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Reads only the first record returned for the city and state, and treats its waitTimes as
        /// minutes: "135" gives 2h 15m, a null string converts to 0 and gives 0h 0m, and
        /// non-numeric text throws. The three rated categories set the label "Avg Wait Time:". "No
        /// Wait Time Data Available" clears both texts. Any other category leaves the label as it
        /// was. A null result or no records clears both texts.
        /// </summary>
        private async Task FetchFacilitiesWaitTime(string city, string state)
        {
            var waittime = await _brokerageService.GetFacilitiesWaitTime(city, state);
            if (waittime != null && waittime?.Count > 0)
            {
                string waitingTime = waittime.Select(a => a.waitTimes).First();
                int hours = Convert.ToInt32(waitingTime) / 60;
                int minutes = Convert.ToInt32(waitingTime) % 60;
                WaitTimes = string.Format("{0}h {1}m", hours, minutes);

                string waitingTimevsAverage = waittime.Select(a => a.waitTimesvsAverage).First();
                if (waitingTimevsAverage == "Average Wait Times" || waitingTimevsAverage == "High Wait Times" || waitingTimevsAverage == "Low Wait Times")
                {
                    WaitTimesvsAverage = "Avg Wait Time:";
                }

                if (waitingTimevsAverage == "No Wait Time Data Available")
                {
                    WaitTimesvsAverage = string.Empty;
                    WaitTimes = string.Empty;
                }

            }
            else
            {
                WaitTimes = string.Empty;
                WaitTimesvsAverage = string.Empty;
            }

            // Both are auto-properties, so their bindings refresh only through these explicit
            // notices.
            OnPropertyChanged("WaitTimesvsAverage");
            OnPropertyChanged("WaitTimes");
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters != null && parameters.ContainsKey("stopRequirements"))
            {
                // Stops are sorted by number before labelling, so header indexes follow stop order
                // rather than the order received.
                var stopList = parameters.GetValue<List<LoadStop>>("stopRequirements").OrderBy(s => s.number).ToList();
                if (stopList != null && stopList.Count > 0)
                {
                    // Case is ignored in this permission match, and the result also feeds the
                    // appointment check below.
                    HasLoadBoardAccess = _credentialsService.Permissions.Contains("loadboard_view", StringComparison.OrdinalIgnoreCase);
                    OnPropertyChanged("HasLoadBoardAccess");

                    // Index for the header text. It counts from 0, so five stops get headers 0 to
                    // 4, and after the ends are removed the shown stops read 1 to 3.
                    int cnt = 0;
                    foreach (var stop in stopList)
                    {
                        // A stop whose type matches the translated pickup5355 text, ignoring case,
                        // is labelled with that text. Any other type, including null, gets the
                        // dELIVERY885 text.
                        string stopType = Translate("pickup5355").ToLower() == stop?.type?.ToLower() ? Translate("pickup5355").ToUpper() : Translate("dELIVERY885").ToUpper();

                        stop.cityText = stop.cityName + ", " + stop.countryName;
                        stop.headerText = $"{Translate("MoveDetails_Stop_Text").ToUpper()} {cnt} • {stopType}";

                        // Validation for scheduled appointment time or a date range
                        bool IsAppointment = CommonUtilities.CheckAppointmentValidation(stop?.scheduledArrivalEarly?.ToString(), stop?.scheduledArrivalLate?.ToString(), HasLoadBoardAccess);
                        stop.appointmentPickupText = IsAppointment ? Translate("calltoconfi2904") : "";
                        // An appointment shows only the formatted early date followed by a
                        // separator. Otherwise both the early and the late value go to
                        // SetPickupDateTime.
                        stop.datetimeText = IsAppointment ? $"{CommonUtilities.DateFormat(stop?.scheduledArrivalEarly?.ToString())} • " : CommonUtilities.SetPickupDateTime(stop?.scheduledArrivalEarly?.ToString(), stop?.scheduledArrivalLate?.ToString());

                        cnt++;
                    }
                    // The last stop and then the first are dropped, leaving only those in between:
                    // 5 stops leave 3, 2 leave 0 and 1 leaves 0.
                    if (stopList?.Count > 0)
                        stopList.RemoveAt(stopList.Count - 1);
                    if (stopList?.Count > 0)
                        stopList.RemoveAt(0);

                    // Sets the listview height as per number of stops, showing at most 9 stops without scrolling.
                    if (stopList?.Count >= 10)
                    {
                        ListHeight = 900;
                    }
                    else
                    {
                        // Example: 3 remaining stops give 300, and none gives 0.
                        ListHeight = 100 * stopList.Count();
                    }

                    StopList = new List<LoadStop>(stopList);
                    // Zero or one remaining stop uses the MoveDetails_Stop_Text key, and more use
                    // sTOPSsTOPS1307. Three stops read "3 " plus that text in upper case.
                    StopCount = stopList.Count() <= 1 ? $"{stopList.Count()} {Translate("MoveDetails_Stop_Text").ToUpper()}" : $"{stopList.Count()} {Translate("sTOPSsTOPS1307").ToUpper()}";

                    ActivityIndicator = true;
                }
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
