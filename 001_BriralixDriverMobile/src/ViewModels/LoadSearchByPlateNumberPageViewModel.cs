/*
 * Looks up the driver's loads by the truck's plate number before sign-in goes on. OnViewMoves
 * trims the typed plate and rejects an empty one. Otherwise it disables the button and shows the
 * loading page while the brokerage service searches by plate and carrier code. An empty answer
 * goes through ShowError, which sets the message, shows it and turns the entry's border to the
 * error color. A plate with loads is written to AppConfiguration and the sign-up database, and
 * LoginProvider then picks the next page. The properties are plain auto-properties, so every
 * change is announced with an explicit RaisePropertyChanged.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The truck's plate number, which the driver's loads are looked up by: a plate with loads of
    /// the current carrier becomes the session's plate, is kept, and the sign-in goes on; an empty
    /// plate, or one with no loads, shows a message.
    /// </summary>
    public class LoadSearchByPlateNumberPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;

        public string CarrierNameText => AppConfiguration.CarrierName;
        public string TruckPlateLabel => Translate("Truck_Plate_Text");
        public string TruckPlateEntryPlaceholderText => Translate("Truck_Plate_Placeholder_Text");
        public string ViewMovesButtonText => Translate("View_Moves_Text");
        /// <summary>
        /// Prefilled with the plate AppConfiguration already holds, which a successful lookup in
        /// OnViewMoves sets.
        /// </summary>
        public string TruckPlateEntryText { get; set; } = AppConfiguration.LicensePlateNumber;
        public string TruckPlateBorderColor { get; set; } = DEFAULT_BORDER_COLOR;
        public string ErrorText { get; set; }
        public bool IsErrorVisible { get; set; }
        public bool IsEnabledViewMovesButton { get; set; } = true;
        public ICommand ViewMovesCommand { get; }

        public LoadSearchByPlateNumberPageViewModel(INavigationService navigationService, IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            ViewMovesCommand = new Command(OnViewMoves);
        }

        /// <summary>
        /// Hides any shown error as well as setting the border. Both values are announced by hand
        /// because the properties do not notify on their own.
        /// </summary>
        public void ChangeBorderColorForLicensePlateEntry(string color)
        {
            TruckPlateBorderColor = color;
            IsErrorVisible = false;
            RaisePropertyChanged(nameof(TruckPlateBorderColor));
            RaisePropertyChanged(nameof(IsErrorVisible));
        }

        /// <summary>
        /// The key is translated, so the message follows the app's language.
        /// </summary>
        private void ShowError(string key)
        {
            ErrorText = Translate(key);
            IsErrorVisible = true;
            TruckPlateBorderColor = ERROR_COLOR;
            RaisePropertyChanged(nameof(ErrorText));
            RaisePropertyChanged(nameof(IsErrorVisible));
            RaisePropertyChanged(nameof(TruckPlateBorderColor));
        }

        private async void OnViewMoves()
        {
            // Trimming makes a whitespace-only entry count as empty. The null-conditional keeps a
            // null entry from throwing.
            var plate = TruckPlateEntryText?.Trim();
            if (string.IsNullOrEmpty(plate))
            {
                ShowError("requiresava8714");
                return;
            }
            // The button stays disabled while the lookup runs, so a second tap cannot start
            // another lookup at the same time.
            IsEnabledViewMovesButton = false;
            RaisePropertyChanged(nameof(IsEnabledViewMovesButton));
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // The plate is already trimmed and the carrier code comes from the session; the first
            // argument is passed empty.
            var loads = await _brokerageService.GetAssignedLoadsAndDetails(string.Empty, plate, AppConfiguration.CarrierCode);
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            IsEnabledViewMovesButton = true;
            RaisePropertyChanged(nameof(IsEnabledViewMovesButton));
            // A null answer and an empty list are both treated as "not found", and the entered
            // plate is not kept.
            if (loads == null || loads.Count == 0)
            {
                ShowError("Load_Not_Found_Text");
                return;
            }
            // The plate becomes the session's plate only after loads were found for it.
            AppConfiguration.LicensePlateNumber = plate;
            // Kept for the user: each fetch of the moves reads it back (TaskRunner).
            await Services.BackgroundServices.DatabaseInstance.SignUpDatabase.SaveLicensePlateAsync(plate);
            // Sign-in continues only after the plate has been saved, because the save is awaited
            // first.
            await LoginProvider.RouteAfterPlate(_navigationService);
        }
    }
}
