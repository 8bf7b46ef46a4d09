using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A round trip's load ("LOAD_SEARCH_RESULTS", on the tab "CurrentSelectedTab") whose
    /// requirements the driver confirms before it is picked: both answers go back to the board
    /// with "PageName" LoadRequirmentsConfirmationPage (so it does not run its arrival checks
    /// again), the load ("SelectedRoundTripLoads") and whether it was confirmed ("IsLoadConfirmed").
    /// </summary>
    public class LoadRequirmentsConfirmationPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private LoadSearchResult _load;
        private string _tab;

        public ICommand CloseCommand { get; }
        public ICommand ConfirmCommand { get; }

        public string DisplayNumber => _load?.displayNumber;

        /// <summary>The same rows as the load's details show.</summary>
        public List<LoadDetailsPageViewModel.LoadRequirement> Requirements => LoadDetailsPageViewModel.RequirementsOf(_load);

        public LoadRequirmentsConfirmationPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(async () => await Answer(false));
            ConfirmCommand = new Command(async () => await Answer(true));
        }

        private Task<INavigationResult> Answer(bool confirmed)
        {
            return _navigationService.GoBackAsync(new NavigationParameters { { "PageName", "LoadRequirmentsConfirmationPage" }, { "IsRoundTrip", true }, { "BACK_BUTTON", true },
                { "IsLoadConfirmed", confirmed }, { "SelectedRoundTripLoads", _load }, { "CurrentSelectedTab", _tab } });
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("LOAD_SEARCH_RESULTS"))
            {
                _load = parameters.GetValue<LoadSearchResult>("LOAD_SEARCH_RESULTS");
                _tab = parameters.GetValue<string>("CurrentSelectedTab");
                OnPropertyChanged(nameof(DisplayNumber));
                OnPropertyChanged(nameof(Requirements));
            }
        }
    }
}
