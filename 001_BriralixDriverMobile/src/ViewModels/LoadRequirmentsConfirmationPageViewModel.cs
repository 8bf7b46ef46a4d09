using System.Collections.Generic;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A load's requirements ("LOAD_SEARCH_RESULTS"), for the driver to confirm before booking:
    /// both answers go back with "PageName" LoadRequirmentsConfirmationPage (so the load search
    /// does not run its arrival checks again), confirming adds "RequirementsConfirmed".
    /// </summary>
    public class LoadRequirmentsConfirmationPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private LoadSearchResult _load;

        public ICommand CloseCommand { get; }
        public ICommand ConfirmCommand { get; }

        public string DisplayNumber => _load?.displayNumber;

        /// <summary>The same rows as the load's details show.</summary>
        public List<LoadDetailsPageViewModel.LoadRequirement> Requirements => LoadDetailsPageViewModel.RequirementsOf(_load);

        public LoadRequirmentsConfirmationPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "PageName", "LoadRequirmentsConfirmationPage" } }));
            ConfirmCommand = new Command(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "PageName", "LoadRequirmentsConfirmationPage" }, { "RequirementsConfirmed", true } }));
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
                OnPropertyChanged(nameof(DisplayNumber));
                OnPropertyChanged(nameof(Requirements));
            }
        }
    }
}
