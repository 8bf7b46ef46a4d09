/*
 * Backs a live chat page that shows a web page. The chat address is built from the signed-in
 * driver's configuration values. While the page is in use, the Android keyboard is set to resize
 * the window, and it is set back to panning when the page is left. Going back sends a marker
 * parameter, and IsActive changes are reported through IsActiveChanged.
 */
using Prism;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    public class LiveChatPageViewModel : BindableBase, INavigationAware, IActiveAware
    {
        INavigationService _navigationService;
        private bool _isActive;
        public ICommand GoBackCommand { get; set; }
        public string LiveChatUrl { get; set; }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // The event is raised on every set, even when the new value equals the old one.
                _isActive = value;
                RaiseIsActiveChanged();
            }
        }
        /// <summary>
        /// Built once per instance from AppConfiguration when the view model is created, so later
        /// changes to those values only show up in a new instance.
        /// </summary>
        public string LIVECHAT_URL = "https://livechat.example/Briralix.DriverMobile.Apiv2/WebPage/livechat.html?UserName=" + AppConfiguration.DriverUsername + "&Email=" + AppConfiguration.User.name + "&PartnerName=" + AppConfiguration.CarrierName;
        public LiveChatPageViewModel(IBrokerageService brokerageService, INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            LiveChatUrl = LIVECHAT_URL;
            GoBackCommand = new Command(GoBackCommandAsync);
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize); //Update the Keyboard to resize the webview

        }



        public async void GoBackCommandAsync()
        {
            // The previous page receives a BACK_BUTTON entry among its navigation parameters on
            // return.
            var param = new NavigationParameters()
           {
                { "BACK_BUTTON", "BACK_BUTTON" }
           };
            await _navigationService.GoBackAsync(param);
        }

        private void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler IsActiveChanged;

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Reassigns the same string built at construction, and raises no property change.
            LiveChatUrl = LIVECHAT_URL;
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Undoes the Resize mode set in the constructor, so on other pages the keyboard pans
            // the window instead of shrinking it.
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            
        }
    }
}
