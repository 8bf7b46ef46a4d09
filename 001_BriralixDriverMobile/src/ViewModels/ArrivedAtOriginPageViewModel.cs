/*
 * Connects the arrived-at-origin screen to the shared check-call base class. Its Yes command runs
 * the base's OnConfirm. The date and time properties read and write the base's CheckCallDate and
 * CheckCallTime, and the overrides give the base the property names, check-call name, text and
 * task factory. It also shows the stop address, which it refreshes after the base has handled
 * navigation.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>The arrived-at-origin check call (an ArrivedAtOriginTask).</summary>
    public class ArrivedAtOriginPageViewModel : CheckCallPageViewModel
    {
        public ArrivedAtOriginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService, pageDialogService, brokerageService)
        {
            ArrivedOriginYesCommand = new Command(async () => await OnConfirm());
        }

        public ICommand ArrivedOriginYesCommand { get; }
        public string ArrivedOriginText => Translate("ArrivedAtOrigin_Arrived_At_Origin_Text");
        /// <summary>
        /// This value comes from StopAddress and raises no change notice of its own, so
        /// OnNavigatedTo below raises it.
        /// </summary>
        public string ArrivedAtText => StopAddress;

        public DateTime ArrivedOriginDate { get => CheckCallDate; set => CheckCallDate = value; }
        public TimeSpan ArrivedOriginTime { get => CheckCallTime; set => CheckCallTime = value; }

        protected override string DatePropertyName => nameof(ArrivedOriginDate);
        protected override string TimePropertyName => nameof(ArrivedOriginTime);
        protected override string CheckCallName => "ARRIVED_AT_ORIGIN";
        protected override string CheckCallText => ArrivedOriginText;

        /// <summary>
        /// The base runs first, so StopAddress has its new value when ArrivedAtText is raised; in
        /// the other order the page would show the old address.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            RaisePropertyChanged(nameof(ArrivedAtText));
        }

        /// <summary>
        /// The origin task uses its own field names (arrivedAtOriginlTime,
        /// arrivedAtOriginComments). Its ArrivalsRequest gets the same time, stop and work order,
        /// so the task and the request agree.
        /// </summary>
        protected override TaskDefinition CreateTask(DateTime time, int stopNumber) => new ArrivedAtOriginTask
        {
            LoadIdentifier = LoadIdentifier,
            Move = Move,
            stopNumber = stopNumber,
            arrivedAtOriginlTime = time,
            arrivedAtOriginComments = "",
            ArrivalsRequest = new ArrivalsRequest { workOrderIdentifier = LoadIdentifier, stopNumber = stopNumber, arrivalTime = time, comments = "" },
        };
    }
}
