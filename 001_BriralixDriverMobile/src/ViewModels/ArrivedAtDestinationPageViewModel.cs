/*
 * Connects the arrived-at-destination screen to the shared check-call base class. The Yes command
 * runs the base's OnConfirm. The date and time properties read and write the base's CheckCallDate
 * and CheckCallTime. The overrides give the base the property names, the check-call name and text,
 * and a factory for the task it sends.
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
    /// <summary>The arrived-at-destination check call (an ArrivedAtDestinationTask).</summary>
    public class ArrivedAtDestinationPageViewModel : CheckCallPageViewModel
    {
        public ArrivedAtDestinationPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService, pageDialogService, brokerageService)
        {
            // The command's async lambda waits for OnConfirm in the base class; the command itself
            // returns at once.
            ArrivedDestinationYesCommand = new Command(async () => await OnConfirm());
        }

        public ICommand ArrivedDestinationYesCommand { get; }
        public string ArrivedAtDestinationText => Translate("ArrivedAtDestination_Arrived_At_Destination_Text");

        /// <summary>The eBOL section stays hidden: no eBOL signing page exists.</summary>
        public bool IsEsignEBOLVisible => false;

        /// <summary>
        /// These properties only pass values through, so the page bindings and the base share one
        /// stored date and time; DatePropertyName and TimePropertyName below give the base these
        /// names.
        /// </summary>
        public DateTime ArrivedDestinationDate { get => CheckCallDate; set => CheckCallDate = value; }
        public TimeSpan ArrivedDestinationTime { get => CheckCallTime; set => CheckCallTime = value; }

        protected override string DatePropertyName => nameof(ArrivedDestinationDate);
        protected override string TimePropertyName => nameof(ArrivedDestinationTime);
        protected override string CheckCallName => "ARRIVED_AT_DESTINATION";
        protected override string CheckCallText => ArrivedAtDestinationText;

        /// <summary>
        /// The same time and stop number go into both the task and its ArrivalsRequest, with
        /// LoadIdentifier as the work order and empty comments, so the two copies cannot differ;
        /// the stop number comes from the caller.
        /// </summary>
        protected override TaskDefinition CreateTask(DateTime time, int stopNumber) => new ArrivedAtDestinationTask
        {
            LoadIdentifier = LoadIdentifier,
            Move = Move,
            stopNumber = stopNumber,
            arrivedAtDestinationTime = time,
            comments = "",
            ArrivalsRequest = new ArrivalsRequest { workOrderIdentifier = LoadIdentifier, stopNumber = stopNumber, arrivalTime = time, comments = "" },
        };
    }
}
