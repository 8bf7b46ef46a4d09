using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Tracking a load without signing in: the driver's phone number and the load's number find
    /// the load assigned to that phone, which is then shown; the phone number is kept as the
    /// tracking phone of this session.
    /// </summary>
    public class TrackALoadPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;

        public string PhoneNumberText => Translate("Phone_Number_Text");
        public string LoadNumberText => Translate("Load_Number_Text");
        public string TrackText => Translate("trackaLoadw2066");
        public string PhoneNumber { get; set; }
        public string LoadNumber { get; set; }
        public string ErrorText { get; set; }
        public bool IsErrorVisible { get; set; }
        public ObservableCollection<TrackedLoad> Loads { get; } = new ObservableCollection<TrackedLoad>();
        public ICommand TrackCommand { get; }
        public ICommand GoBackCommand { get; }
        public ICommand PhoneChangedCommand { get; }

        public TrackALoadPageViewModel(INavigationService navigationService, IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            TrackCommand = new Command(OnTrack);
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            PhoneChangedCommand = new Command(() =>
            {
                PhoneNumber = ValidationUtil.ValidatePhoneNumber(PhoneNumber);
                RaisePropertyChanged(nameof(PhoneNumber));
            });
        }

        private void ShowError(string key)
        {
            ErrorText = key == null ? null : Translate(key);
            IsErrorVisible = key != null;
            RaisePropertyChanged(nameof(ErrorText));
            RaisePropertyChanged(nameof(IsErrorVisible));
        }

        private async void OnTrack()
        {
            Loads.Clear();
            if (string.IsNullOrWhiteSpace(PhoneNumber) || string.IsNullOrWhiteSpace(LoadNumber))
            {
                ShowError("requiresava8933");
                return;
            }
            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                ShowError("Network_Error_Message_Text");
                return;
            }
            ShowError(null);
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            var loads = await _brokerageService.GetAssignedLoadsAndDetailsByPhoneNumber(PhoneNumber, 1, 100, LoadNumber.Trim());
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            if (loads == null || loads.Count == 0)
            {
                ShowError("Load_Not_Found_Text");
                return;
            }
            AppConfiguration.TrackALoadPhoneNumber = PhoneNumber;
            foreach (var load in loads)
            {
                Loads.Add(new TrackedLoad
                {
                    Title = $"{load.displayNumber} {load.status}",
                    Route = $"{load.pickupCity}, {load.pickupState} - {load.deliveryCity}, {load.deliveryState}",
                });
            }
        }

        /// <summary>A found load as its row shows it.</summary>
        public class TrackedLoad
        {
            public string Title { get; set; }
            public string Route { get; set; }
        }
    }
}
