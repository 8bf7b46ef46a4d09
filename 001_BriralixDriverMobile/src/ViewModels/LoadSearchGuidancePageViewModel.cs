/*
 * Backs the one-time guidance overlay drawn over the load board. Its filter-bar properties are
 * fixed values that match the board's bar with no filters set: anywhere to anywhere, no pickup
 * date, all equipment and the drop-down shown. Search taps on that bar are turned off, so the bar
 * is only a picture. Continue stores the visited flag in the sign-up database and then goes back.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.BackgroundServices;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The guidance shown once over the load board: the filter bar lit up and what it does.
    /// Continue records it as shown and closes it (the back button does not).
    /// </summary>
    public class LoadSearchGuidancePageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public LoadSearchGuidancePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            ContinueCommand = new Command(async () =>
            {
                // The save is awaited before the page is left, so the flag is stored by the time
                // the board underneath resumes.
                await DatabaseInstance.SignUpDatabase.SaveLoadSearchGuidanceVisitedFlag(true);
                await _navigationService.GoBackAsync();
            });
        }

        public ICommand ContinueCommand { get; }

        public bool DisplayFilter => true;
        /// <summary>
        /// Turned off so tapping the pictured search bar does nothing while the guidance is shown.
        /// </summary>
        public bool IsSearchClickEnabled => false;
        public bool IsDropDownVisibleVisible => true;
        public string DropDownIconName => "resource://Briralix.DriverMobile.Resources.down_chevron.svg";
        public string PickupCityStateFilterText => Translate("anywhere");
        public string DeliverCityStateFilterText => Translate("anywhere");
        public string PickupFilterDate => string.Empty;
        public string EquipmentTypes => Translate("allEquipmen5259");
        public string NewText => Translate("new");
        public string SimplyText => Translate("simplyTapTheSearchBar");
        public string SelectText => Translate("selectOriginDestination");
        public string AndText => Translate("andEquipmentToFindLoads");
        public string DismissText => Translate("Dismiss_Text");
    }
}
