/*
 * Shows a fixed message unless a "Description" parameter replaces it before the page appears.
 * Close and sign-in both just go back. The e-mail command opens a mailto link built from EmailID
 * through the device service.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Says the load's rate confirmation could not be opened ("Description" when the caller passes
    /// one) and offers the support e-mail.
    /// </summary>
    public class RateConErrorPopupViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Kept when the caller passes no "Description".
        /// </summary>
        public string Description { get; set; } = "The rate confirmation could not be opened at this time.";
        public string EmailID { get; } = "support@carrier.example";
        public int ImageHeightRequest { get; set; } = 150;
        public Color StackBackgroundColor { get; set; } = Color.White;
        public bool SignUpButtonVisibility { get; set; }
        public string SignUpText { get; set; }

        public ICommand CloseCommand { get; }
        public ICommand OpenEmail { get; }
        public ICommand SignInCommand { get; }

        public RateConErrorPopupViewModel(INavigationService navigationService, IDeviceService deviceService) : base(navigationService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            OpenEmail = new Command(() => _deviceService.OpenUri(new Uri("mailto:" + EmailID)));
            // The same command instance, so the sign-in button behaves exactly like close.
            SignInCommand = CloseCommand;
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }

        public void OnNavigatedTo(NavigationParameters parameters) { }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Description"))
            {
                Description = parameters.GetValue<string>("Description");
                // Raised by hand because Description is a plain auto-property.
                OnPropertyChanged(nameof(Description));
            }
        }
    }
}
