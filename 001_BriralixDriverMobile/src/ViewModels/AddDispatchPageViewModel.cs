/*
 * Lists the carrier's drivers for a load and sends the picked one on with the load's own
 * navigation parameters. Arriving with "Dispatch Buy Now" stores those parameters and the
 * dispatch, raises the header texts and loads the drivers. Arriving with "IsDispatchAdded" means
 * the assignment page came back done, so the same parameters are passed one page further back.
 * Select makes the pick exclusive, and both IsDriverSelected and OnDispatch read each row's
 * Selected flag. OnDispatch relies on the earlier arrival having stored the load parameters, since
 * it copies them into the next page's set.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Dispatch of a load: the carrier's drivers to pick one from; the pick goes on to
    /// AssignMoveToDriverPage, and once the driver is assigned both pages go back to the load with
    /// "IsDispatchAdded", "Dispatch Buy Now" (the dispatch) and "Drivername".
    /// </summary>
    public class AddDispatchPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>A driver's row: the name, bold and checked when picked.</summary>
        public class DriverItem : Prism.Mvvm.BindableBase
        {
            private bool selected;
            public DriverResult Driver { get; set; }
            public string Title => (Driver.firstName + " " + Driver.lastName).Trim();
            public bool Selected
            {
                get { return selected; }
                // RememberMeImageSource and FontWeight have no fields of their own, so raising
                // them here is what redraws the checkbox and the bold name; without these calls
                // the row would keep its old look.
                set { SetProperty(ref selected, value); RaisePropertyChanged(nameof(RememberMeImageSource)); RaisePropertyChanged(nameof(FontWeight)); }
            }
            public string RememberMeImageSource => Selected ? "checkbox_selected.png" : "checkbox_unselected.png";
            public FontAttributes FontWeight => Selected ? FontAttributes.Bold : FontAttributes.None;
        }

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// The parameters the page was opened with; OnDispatch copies every entry so the assignment
        /// page sees the load as this page did.
        /// </summary>
        private NavigationParameters loadParameters;

        public DispatchDetailModel Dispatch { get; private set; }
        public ObservableCollection<DriverItem> Drivers { get; } = new ObservableCollection<DriverItem>();
        /// <summary>
        /// With no dispatch yet, the null check falls to the adding title.
        /// </summary>
        public string TitleText => Dispatch?.IsEditDispatch == true ? "EDIT DRIVER DISPATCH" : "ADD DRIVER DISPATCH";
        public string OrderText => "Load #" + Dispatch?.OrderId;
        public string PickUpTime => Dispatch?.PickUpTime;
        public string DispatchText { get; } = "NEXT";
        /// <summary>
        /// Computed from the rows, so it is raised by hand after Select and LoadDrivers.
        /// </summary>
        public bool IsDriverSelected => Drivers.Any(d => d.Selected);

        public ICommand ListViewCommand { get; }
        public ICommand DispatchCommand { get; }
        public ICommand GoBackCommand { get; }

        public AddDispatchPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            ListViewCommand = new Command<DriverItem>(Select);
            DispatchCommand = new Command(async () => await OnDispatch());
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        public void Select(DriverItem item)
        {
            foreach (var driver in Drivers)
            {
                // Rows are compared by reference, so only the tapped row ends true and the
                // previous pick is cleared; a null item clears every row.
                driver.Selected = driver == item;
            }
            OnPropertyChanged(nameof(IsDriverSelected));
        }

        /// <summary>Opens the assignment of the picked driver, with the load's parameters.</summary>
        public async Task OnDispatch()
        {
            var picked = Drivers.FirstOrDefault(d => d.Selected);
            if (picked == null)
            {
                return;
            }
            var parameters = new NavigationParameters();
            // A fresh set is filled entry by entry and then gets SelectedDriver, so the stored set
            // is left as it was.
            foreach (var parameter in loadParameters)
            {
                parameters.Add(parameter.Key, parameter.Value);
            }
            parameters.Add("SelectedDriver", picked.Driver);
            await _navigationService.NavigateAsync("AssignMoveToDriverPage", parameters);
        }

        /// <summary>The carrier's drivers, the load's driver picked (by id, else by the full or user name the caller knows).</summary>
        public async Task LoadDrivers()
        {
            // Only page 1 of up to 100 drivers is asked for; a null answer or null items leaves
            // the list empty.
            var drivers = await _brokerageService.GetDriverDetails(AppConfiguration.CarrierCode, 1, 100);
            Drivers.Clear();
            foreach (var driver in drivers?.items ?? Enumerable.Empty<DriverResult>())
            {
                var item = new DriverItem { Driver = driver };
                // A row is picked when its driverId equals the dispatch's SelectedDriverid; when
                // that id is 0, the dispatch's Name is matched against the row's trimmed "first
                // last" title or its user name. For example, id 0 with Name "Ann Lee" picks the
                // row titled "Ann Lee". If names repeat, several rows can end picked, and
                // OnDispatch then takes the first.
                item.Selected = (Dispatch != null && Dispatch.SelectedDriverid == driver.driverId) || (Dispatch?.SelectedDriverid == 0 && !string.IsNullOrEmpty(Dispatch?.Name) && (Dispatch.Name == item.Title || Dispatch.Name == driver.userName));
                Drivers.Add(item);
            }
            OnPropertyChanged(nameof(IsDriverSelected));
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // This check comes before the "Dispatch Buy Now" one because the returning parameters
            // go straight on to the load page and must not reload the drivers.
            if (parameters.ContainsKey("IsDispatchAdded"))
            {
                await _navigationService.GoBackAsync(parameters);
                return;
            }
            if (parameters.ContainsKey("Dispatch Buy Now"))
            {
                loadParameters = parameters;
                Dispatch = parameters.GetValue<DispatchDetailModel>("Dispatch Buy Now");
                OnPropertyChanged(nameof(TitleText));
                OnPropertyChanged(nameof(OrderText));
                OnPropertyChanged(nameof(PickUpTime));
                CheckGPSTracking();
                await LoadDrivers();
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters) { }
    }
}
