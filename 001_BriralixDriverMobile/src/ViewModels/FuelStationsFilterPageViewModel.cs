/*
 * Holds one on/off filter for a fuel station list shown as a popup, read on arrival from the
 * navigation parameter "IsTAFilterApplied" and passed back under the same key when applied. Every
 * assignment to the flag, whether from navigation, reset or binding, raises change notification
 * and then recomputes ResetColor. Cancel navigates back without passing any parameters.
 */
using Prism.Mvvm;
using Prism.Navigation;
using System.Windows.Input;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class FuelStationsFilterPageViewModel : BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        public ICommand CancelCommand { get; set; }
        public ICommand ResetFilterCommand { get; set; }
        public ICommand ApplyFilterCommand { get; set; }
        public ICommand TAFilterCommand { get; set; }
        private bool _isTAFilterApplied;
        public bool IsTAFilterApplied
        {
            get { return _isTAFilterApplied; }
            set
            {
                _isTAFilterApplied = value;
                OnPropertyChanged(nameof(IsTAFilterApplied));
                // Runs after the notification on every set, so ResetColor also follows values that
                // come from OnNavigatingTo and reset.
                UpdateResetColor();
            }
        }
        public FuelStationsFilterPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CancelCommand = new Command(OnCancelCommand);
            ResetFilterCommand = new Command(OnResetFilterCommand);
            ApplyFilterCommand = new Command(OnApplyFilterCommand);
            TAFilterCommand = new Command(OnTAFilterCommand);
        }

        private void OnTAFilterCommand()
        {
        }

        private void OnApplyFilterCommand()
        {
            var navigationParams = new NavigationParameters
            {
                { "IsTAFilterApplied", IsTAFilterApplied }
            };
            // The returned task is discarded, so the command returns before navigation completes
            // and any failure is not observed here.
            _ = _navigationService.GoBackAsync(navigationParams);
        }

        private void OnResetFilterCommand()
        {
            IsTAFilterApplied = false;
        }

        private void UpdateResetColor()
        {
            // With the flag true the button takes BUTTON_BG_COLOR; with false it takes the fixed
            // #9E9E9E.
            ResetColor = IsTAFilterApplied ? Color.FromHex(BUTTON_BG_COLOR) : Color.FromHex("#9E9E9E");
            OnPropertyChanged(nameof(ResetColor));
        }

        private void OnCancelCommand()
        {
            _navigationService.GoBackAsync();
        }
        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // If the key is absent or not a bool, the flag keeps its current value and ResetColor
            // is not recomputed.
            if (parameters.TryGetValue<bool>("IsTAFilterApplied", out var isFilterApplied))
            {
                IsTAFilterApplied = isFilterApplied;
            }

        }

    }
}
