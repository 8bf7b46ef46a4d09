/*
 * Backs a paperwork alert with two commands: one asks a shared utility to open an external app
 * under a fixed key, and the other pops back to the previous page.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
       public class SubmitPaperworkAlertPageViewModel : BindableBase
    {
        INavigationService _navigationService;
        public ICommand OpenAppStoreCommand { get; set; }
        public ICommand SubmitPaperworkCancelCommand { get; set; }
        public SubmitPaperworkAlertPageViewModel(INavigationService navigationService)
        {
            OpenAppStoreCommand = new Command(OnOpenAppStoreCommandClicked);
            SubmitPaperworkCancelCommand = new Command(OnSubmitPaperworkCancelClicked);
            _navigationService = navigationService;
        }
        /// <summary>
        /// Declared async but awaits nothing, so it runs synchronously on the command's thread.
        /// </summary>
        public async void OnOpenAppStoreCommandClicked()
        {
            Utilities.Utilities.OpenAppropriateApp("transflo");
        }
        public async void OnSubmitPaperworkCancelClicked()
        {
            await _navigationService.GoBackAsync();
        }
    }
}
