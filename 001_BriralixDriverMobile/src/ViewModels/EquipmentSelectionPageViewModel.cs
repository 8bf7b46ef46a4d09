/*
 * Lists the server's equipment categories for the driver to pick one. Each time the page is
 * navigated to, the rows are rebuilt from the server, and the row whose description equals the
 * passed-in "SelectedEquipment" is marked. Tapping a row goes back with its description and code,
 * while GoBackCommand goes back with no parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// One equipment of the server's categories, picked as the driver's preferred equipment
    /// (from HomePreferencesPage): the choice goes back as "SelectedEquipment" (its description)
    /// and "SelectedEquipmentCode"; the one passed in "SelectedEquipment" shows as chosen.
    /// </summary>
    public class EquipmentSelectionPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>A row of the list.</summary>
        public class EquipmentItem
        {
            public string Code { get; set; }
            public string EquipmentDescription { get; set; }
            public bool Selected { get; set; }
            /// <summary>
            /// Selected raises no change, so a row's look is fixed when the list is built.
            /// </summary>
            public string RememberMeImageSource => Selected ? "checkbox_selected.png" : "checkbox_unselected.png";
            public FontAttributes FontWeight => Selected ? FontAttributes.Bold : FontAttributes.None;
        }

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private List<EquipmentItem> _displayedEquipmentsListResults = new List<EquipmentItem>();

        public string EquipmentSelectionPageTitle => Translate("Select_Equipment_Text");
        public ICommand SelectEquipmentCommand { get; }
        public ICommand GoBackCommand { get; }

        public List<EquipmentItem> DisplayedEquipmentsListResults
        {
            get { return _displayedEquipmentsListResults; }
            // Replacing the whole list raises the change the view needs; editing the List in place
            // would not.
            set { SetProperty(ref _displayedEquipmentsListResults, value); }
        }

        public EquipmentSelectionPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            NavigationTitle = EquipmentSelectionPageTitle;
            // The tapped row arrives as the command parameter.
            SelectEquipmentCommand = new Command<EquipmentItem>(async item => await OnEquipmentSelected(item));
            GoBackCommand = new Command(OnClose);
        }

        private async Task OnEquipmentSelected(EquipmentItem item)
        {
            // A missing parameter leaves the page open and sends nothing back.
            if (item == null)
            {
                return;
            }
            // The description goes back under the same key this page reads on arrival, so
            // reopening the page marks the same row.
            await _navigationService.GoBackAsync(new NavigationParameters
            {
                { "SelectedEquipment", item.EquipmentDescription },
                { "SelectedEquipmentCode", item.Code }
            });
        }

        public async void OnClose()
        {
            await _navigationService.GoBackAsync();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Rows are matched by description, not code; if several rows share a description, each
            // of them shows as chosen.
            var chosen = parameters.ContainsKey("SelectedEquipment") ? parameters.GetValue<string>("SelectedEquipment") : null;
            var categories = await _brokerageService.GetEquipmentCategories();
            // Until the server replies the list stays as it was, which is empty on the first
            // visit.
            DisplayedEquipmentsListResults = categories.Select(c => new EquipmentItem { Code = c.Code, EquipmentDescription = c.Description, Selected = c.Description == chosen }).ToList();
        }
    }
}
