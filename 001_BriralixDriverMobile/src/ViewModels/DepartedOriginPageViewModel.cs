/*
 * Specialises the shared check-call page for leaving the origin stop. Its date and time properties
 * read and write the base's CheckCallDate and CheckCallTime under page-specific names, which the
 * overrides report to the base. It builds a DepartedAtOriginTask whose PickUpDeparturesRequest
 * repeats the load identifier, stop number and time. Navigation also supplies the next stop's
 * text, and confirming runs the base OnConfirm.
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
    /// <summary>The departed-origin check call (a DepartedAtOriginTask), naming the next stop.</summary>
    public class DepartedOriginPageViewModel : CheckCallPageViewModel
    {
        public DepartedOriginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService, pageDialogService, brokerageService)
        {
            DepartedOriginYesCommand = new Command(async () => await OnConfirm());
        }

        public ICommand DepartedOriginYesCommand { get; }
        public string DepartedOriginText => Translate("DepartedOrigin_Departed_Origin_Text");
        public string DepartedFromText => StopAddress;
        /// <summary>
        /// A plain auto-property with no change notice of its own, so OnNavigatedTo raises it by
        /// hand after setting it.
        /// </summary>
        public string NextStop { get; private set; }

        public DateTime DepartedOriginDate { get => CheckCallDate; set => CheckCallDate = value; }
        public TimeSpan DepartedOriginTime { get => CheckCallTime; set => CheckCallTime = value; }

        protected override string DatePropertyName => nameof(DepartedOriginDate);
        protected override string TimePropertyName => nameof(DepartedOriginTime);
        protected override string CheckCallName => "DEPARTED_AT_ORIGIN";
        protected override string CheckCallText => DepartedOriginText;

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // The base handles its parameters first; then NextStop is read, and DepartedFromText
            // is announced again because it reads the base's StopAddress.
            base.OnNavigatedTo(parameters);
            NextStop = parameters?.GetValue<string>("NextStop");
            RaisePropertyChanged(nameof(DepartedFromText));
            RaisePropertyChanged(nameof(NextStop));
        }

        /// <summary>
        /// The same time goes into the task's departedOriginlTime and into the request's
        /// departureTime, and both comments are empty.
        /// </summary>
        protected override TaskDefinition CreateTask(DateTime time, int stopNumber) => new DepartedAtOriginTask
        {
            LoadIdentifier = LoadIdentifier,
            Move = Move,
            stopNumber = stopNumber,
            departedOriginlTime = time,
            comments = "",
            PickUpDeparturesRequest = new PickUpDeparturesRequest { workOrderIdentifier = LoadIdentifier, stopNumber = stopNumber, departureTime = time, comments = "" },
        };
    }
}
