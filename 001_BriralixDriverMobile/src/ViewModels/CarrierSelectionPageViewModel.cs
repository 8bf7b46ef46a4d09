/*
 * Lets the driver pick one carrier from the stored carrier names. The picked index selects both
 * the name and the matching id, which are saved as the current carrier before LoginProvider routes
 * on to home. An index outside the list shows the error message and red outline instead, and any
 * new pick clears them. IsSelectTapped stops a second tap from starting another route while one is
 * under way.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A user of more than one carrier picks the carrier to work for; it becomes the current
    /// carrier and the driver goes on to the location notice or the home tabs.
    /// </summary>
    public class CarrierSelectionPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private int _selectedCarrierIndex;

        public string AvailableOrganizationsText => Translate("Available_Organizations_Text");
        public string CarrierText => Translate("Carrier_Text");
        public string SelectCarrierText => Translate("Select_Text");
        public string RequiredInformationText => Translate("requiresava8714");
        /// <summary>
        /// A copy taken when the view model is built, or an empty list when no names are stored, so
        /// later changes to Carriers.CarrierNameList do not show here.
        /// </summary>
        public List<string> CarriersList { get; } = new List<string>(Carriers.CarrierNameList ?? new List<string>());
        public bool CarrierErrorMessageIsVisible { get; set; }
        public string CarrierOutlineColor { get; set; } = DEFAULT_BORDER_COLOR;
        public bool IsSelectTapped { get; set; } = true;
        public ICommand SelectCarrierClicked { get; }

        /// <summary>
        /// The first carrier is picked to begin with.
        /// </summary>
        public int SelectedCarrierIndex
        {
            get => _selectedCarrierIndex;
            // Any new pick, even the same index again, clears the error state that OnSelectCarrier
            // may have shown.
            set
            {
                _selectedCarrierIndex = value;
                CarrierErrorMessageIsVisible = false;
                CarrierOutlineColor = DEFAULT_BORDER_COLOR;
                RaisePropertyChanged(nameof(SelectedCarrierIndex));
                RaisePropertyChanged(nameof(CarrierErrorMessageIsVisible));
                RaisePropertyChanged(nameof(CarrierOutlineColor));
            }
        }

        public CarrierSelectionPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            SelectCarrierClicked = new Command(OnSelectCarrier);
        }

        private async void OnSelectCarrier()
        {
            // With three carriers, -1 (nothing picked) or 3 fails this check, and an empty list
            // fails every index.
            if (SelectedCarrierIndex < 0 || SelectedCarrierIndex >= CarriersList.Count)
            {
                CarrierErrorMessageIsVisible = true;
                CarrierOutlineColor = ERROR_COLOR;
                RaisePropertyChanged(nameof(CarrierErrorMessageIsVisible));
                RaisePropertyChanged(nameof(CarrierOutlineColor));
                return;
            }
            if (!IsSelectTapped)
            {
                return;
            }
            IsSelectTapped = false;
            RaisePropertyChanged(nameof(IsSelectTapped));
            // CarrierIdList must hold each carrier's id at the same position as its name in
            // CarrierNameList.
            AppConfiguration.CarrierCode = Carriers.CarrierIdList[SelectedCarrierIndex];
            AppConfiguration.CarrierName = Carriers.CarrierNameList[SelectedCarrierIndex];
            await LoginProvider.RouteToHome(_navigationService);
            // Select can be tapped again only after routing has finished.
            IsSelectTapped = true;
            RaisePropertyChanged(nameof(IsSelectTapped));
        }
    }
}
