using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// What the four check-call pages (arrived at and departed from origin and destination) share:
    /// the picked date and time with the future-time rule, the load and stop handed over by My
    /// Loads, and recording the check call as a task through TaskRunner (which sends it to the
    /// server and keeps it in the local database, pending while offline).
    /// </summary>
    public abstract class CheckCallPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>The check-call message shown in red under the date and time.</summary>
        public const string FUTURE_TIME_MESSAGE_KEY = "Checkcalls_Future_Time_Text";

        protected readonly INavigationService _navigationService;
        protected readonly IBrokerageService _brokerageService;
        private DateTime checkCallDate = DateTime.Today;
        private TimeSpan checkCallTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
        private bool isFutureTimeErrorVisible;
        private string checkcallsMessageText;
        private bool isSubmitting;

        protected CheckCallPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            dialogService = pageDialogService;
            GoBackCommand = new Command(OnGoBackCommand);
        }

        public ICommand GoBackCommand { get; }

        public string LoadIdentifier { get; set; }
        public MoveDetail Move { get; set; }
        public MoveServicesPresentationModel Stop { get; set; }
        public string ConfirmText => Translate("Confirm_Text").ToUpper();
        public bool EnableTimeFields { get; set; } = true;
        public bool isLoading { get; set; } = true;

        /// <summary>The stop's address, as the page's "at" line shows it.</summary>
        public string StopAddress { get; private set; }

        protected DateTime CheckCallDate
        {
            get => checkCallDate;
            set { checkCallDate = value; RaisePropertyChanged(DatePropertyName); }
        }

        protected TimeSpan CheckCallTime
        {
            get => checkCallTime;
            set { checkCallTime = value; RaisePropertyChanged(TimePropertyName); }
        }

        /// <summary>The names the page binds its date and time pickers to.</summary>
        protected abstract string DatePropertyName { get; }
        protected abstract string TimePropertyName { get; }

        /// <summary>The picked check-call time, as a local time.</summary>
        public DateTime CheckCallDateTime => CheckCallDate.Date + CheckCallTime;

        public bool IsFutureTimeErrorVisible
        {
            get => isFutureTimeErrorVisible;
            set
            {
                if (SetProperty(ref isFutureTimeErrorVisible, value))
                {
                    RaisePropertyChanged(nameof(DateBoxBorderColor));
                    RaisePropertyChanged(nameof(TimeBoxBorderColor));
                }
            }
        }

        public string CheckcallsMessageText
        {
            get => checkcallsMessageText;
            set => SetProperty(ref checkcallsMessageText, value);
        }

        public Color DateBoxBorderColor => FieldBorder(IsFutureTimeErrorVisible);
        public Color TimeBoxBorderColor => FieldBorder(IsFutureTimeErrorVisible);

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            // The result pop-up closed: back to the page below with the check call made.
            if (parameters != null && parameters.ContainsKey("BACK_BUTTON"))
            {
                _navigationService.GoBackAsync(new NavigationParameters { { "checkcall", new CheckCallMessage { WorkOrderIdentifier = LoadIdentifier, Sequence = Stop?.Sequence ?? 1 } }, { "ordercode", LoadIdentifier } });
                return;
            }
            if (parameters == null || parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }
            LoadIdentifier = parameters.GetValue<string>("loadId");
            Move = parameters.GetValue<MoveDetail>("MoveDetail");
            Stop = parameters.GetValue<MoveServicesPresentationModel>("MoveServicesPresentationModel");
            StopAddress = Stop != null ? Stop.AddressLine.Trim() + ", " + Stop.CityCountryZipLine : "";
        }

        /// <summary>
        /// The future-time rule: a check-call time later than now shows the red message and the red
        /// borders, and is not recorded. Returns whether the picked time may be recorded.
        /// </summary>
        public bool TimeValidation()
        {
            IsFutureTimeErrorVisible = CheckCallDateTime > DateTime.Now;
            CheckcallsMessageText = IsFutureTimeErrorVisible ? Translate(FUTURE_TIME_MESSAGE_KEY) : "";
            return !IsFutureTimeErrorVisible;
        }

        /// <summary>The check call's task for the picked time and this stop.</summary>
        protected abstract TaskDefinition CreateTask(DateTime time, int stopNumber);

        /// <summary>The check call's name, as the server's log shows it.</summary>
        protected abstract string CheckCallName { get; }

        /// <summary>The check call's text, as its result pop-up shows it.</summary>
        protected abstract string CheckCallText { get; }

        /// <summary>Records the check call through TaskRunner and shows its result pop-up.</summary>
        public async Task OnConfirm()
        {
            if (isSubmitting || !TimeValidation())
            {
                return;
            }
            isSubmitting = true;
            try
            {
                var task = CreateTask(CheckCallDateTime, Stop?.Sequence ?? 1);
                var result = await TaskRunner.ProcessTask(task, false);
                bool recorded = result?.TaskExecutionStatus ?? false;
                await _brokerageService.SendLogs(CheckCallName + " " + LoadIdentifier + " recorded: " + recorded);
                await _navigationService.NavigateAsync("CheckCallsPopUpPage", new NavigationParameters { { "CheckcallResult", recorded }, { "checkcallmessage", CheckCallText }, { "checkcallmessage1", Translate("Server_Error_Description_Text") } });
            }
            finally
            {
                isSubmitting = false;
            }
        }

        public async void OnGoBackCommand()
        {
            await _navigationService.GoBackAsync();
        }
    }
}
