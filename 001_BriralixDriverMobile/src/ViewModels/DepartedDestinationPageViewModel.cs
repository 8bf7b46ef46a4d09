/*
 * Specialises the shared check-call page for leaving a destination stop. Its date and time
 * properties read and write the base's CheckCallDate and CheckCallTime, and the name overrides
 * report these wrapper names to the base. It supplies the check-call name and text, and builds a
 * DepartedAtDestinationTask that carries the load identifier, stop number and departure time both
 * on the task and in its DepartedDestinationRequest. Confirming runs the base OnConfirm, and
 * navigation also brings the delivery points to list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The departed-destination check call (a DepartedAtDestinationTask); on the last stop it
    /// completes the load. The delivery points My Loads hands over are listed under it.
    /// </summary>
    public class DepartedDestinationPageViewModel : CheckCallPageViewModel
    {
        public DepartedDestinationPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService, pageDialogService, brokerageService)
        {
            DepartedDestinationYesCommand = new Command(async () => await OnConfirm());
        }

        public ICommand DepartedDestinationYesCommand { get; }
        public string DepartedDestinationText => Translate("DepartedDestination_DepartedDestinationText");
        public string DepartedFromText => StopAddress;
        public ObservableCollection<MoveServicesPresentationModel> DeliveryPointsList { get; private set; }

        /// <summary>
        /// The wrappers hold no state of their own, so the page's bindings and the base class
        /// always see the same date and time.
        /// </summary>
        public DateTime DepartedDestinationDate { get => CheckCallDate; set => CheckCallDate = value; }
        public TimeSpan DepartedDestinationTime { get => CheckCallTime; set => CheckCallTime = value; }

        protected override string DatePropertyName => nameof(DepartedDestinationDate);
        protected override string TimePropertyName => nameof(DepartedDestinationTime);
        protected override string CheckCallName => "DEPARTED_AT_DESTINATION";
        protected override string CheckCallText => DepartedDestinationText;

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // The base runs first; then the page's own parameters are read, and DepartedFromText
            // is announced again because it reads the base's StopAddress.
            base.OnNavigatedTo(parameters);
            // If the key is missing or there are no parameters, the list becomes null.
            DeliveryPointsList = parameters?.GetValue<ObservableCollection<MoveServicesPresentationModel>>("DeliveryPointsList");
            RaisePropertyChanged(nameof(DepartedFromText));
            RaisePropertyChanged(nameof(DeliveryPointsList));
        }

        /// <summary>
        /// The request repeats the task's values: LoadIdentifier becomes workOrderIdentifier and
        /// the time becomes departureTime, with empty comments in both.
        /// </summary>
        protected override TaskDefinition CreateTask(DateTime time, int stopNumber) => new DepartedAtDestinationTask
        {
            LoadIdentifier = LoadIdentifier,
            Move = Move,
            stopNumber = stopNumber,
            departedDestinationTime = time,
            comments = "",
            DepartedDestinationRequest = new DepartedDestinationRequest { workOrderIdentifier = LoadIdentifier, stopNumber = stopNumber, departureTime = time, comments = "" },
        };
    }
}
