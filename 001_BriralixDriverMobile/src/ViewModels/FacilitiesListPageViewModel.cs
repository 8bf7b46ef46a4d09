using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The facilities' wait times of a city: the driver types the city and its state, and each
    /// wait time the server has comes back as a row (the wait in hours and minutes, and how it
    /// compares with the average).
    /// </summary>
    public class FacilitiesListPageViewModel : BindableBase
    {
        private readonly IBrokerageService _brokerageService;

        public string CityText => Translate("City_Text");
        public string StateText => Translate("State_Text");
        public string SearchText => Translate("Search_Text");
        public string City { get; set; }
        public string State { get; set; }
        public string ErrorText { get; private set; }
        public ObservableCollection<FacilityWaitTimeRow> WaitTimes { get; } = new ObservableCollection<FacilityWaitTimeRow>();
        public ICommand SearchCommand { get; }

        public FacilitiesListPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _brokerageService = brokerageService;
            SearchCommand = new Command(OnSearch);
        }

        private async void OnSearch()
        {
            WaitTimes.Clear();
            ErrorText = null;
            if (string.IsNullOrWhiteSpace(City) || string.IsNullOrWhiteSpace(State))
                ErrorText = Translate("requiresava8933");
            else if (await ShouldProceedIfNoInternet())
                foreach (var waitTime in await _brokerageService.GetFacilitiesWaitTime(City.Trim(), State.Trim()))
                    WaitTimes.Add(new FacilityWaitTimeRow(waitTime));
            RaisePropertyChanged(nameof(ErrorText));
        }

        /// <summary>One wait time as shown: "City, ST", "2h 15m" (the server gives minutes), the comparison.</summary>
        public class FacilityWaitTimeRow
        {
            public FacilityWaitTimeRow(FacilitiesWaitTime waitTime)
            {
                Place = waitTime.city + ", " + waitTime.state;
                var minutes = int.TryParse(waitTime.waitTimes, out var value) ? value : 0;
                Wait = string.Format("{0}h {1}m", minutes / 60, minutes % 60);
                Comparison = waitTime.waitTimesvsAverage;
            }

            public string Place { get; }
            public string Wait { get; }
            public string Comparison { get; }
        }
    }
}
