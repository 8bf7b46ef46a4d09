/*
 * Backs the sign-up page. Its commands move forward to the confirmation page or go back. It also
 * goes back when a "SIGNUP_GOBACK" message arrives from the confirmation page. Each navigation
 * first sets LoadSearchResultsPageViewModel.IsFirst to true.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;

namespace Briralix.DriverMobile.ViewModels
{
    public class SignUpPageViewModel : BindableBase
    {
        private INavigationService _navigationService;
        public ICommand SignUpGOBackCommand { get; set; }
        public string SignUpPageUrl { get; set; } = string.Empty;

        #region MessagingCenterMessages

        #region Messages

        public class SignUpMessage
        {
            public SignUpMessage()
            {
            }
        }

        #endregion

        #endregion
        public SignUpPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            SignUpGOBackCommand = new Command(OnSignUpGOBackCommand);
            // Subscribed per instance with this object as subscriber. The handler runs the same
            // go-back as the button, so returning from the confirmation page also leaves this
            // page.
            MessagingCenter.Subscribe<SignUpMessage>(this, "SIGNUP_GOBACK", (sender) =>
            {
                OnSignUpGOBackCommand();
            });
            CheckBackButtonVisibility();
            SetData();
        }

        private void SetData()
        {
            if (!string.IsNullOrEmpty(""))
            {
                if (AppConfiguration.SessionId is null)
                {
                    SignUpPageUrl = "";
                }
                else
                {
                    SignUpPageUrl = AppConfiguration.SessionId;
                }

                OnPropertyChanged("SignUpPageUrl");
            }
        }

        public async void OnSignUpSubmitCommand()
        {
            LoadSearchResultsPageViewModel.IsFirst = true;
            // The confirmation page's view model writes the local sign-up record when it is
            // constructed.
            await _navigationService.NavigateAsync("SignUpConfirmationPage");
        }
        public async void OnSignUpGOBackCommand()
        {
            LoadSearchResultsPageViewModel.IsFirst = true;
            // Tags the return with ComingFrom set to SignUpPage and a BACK_BUTTON entry for the
            // previous page to read.
            await _navigationService.GoBackAsync(new NavigationParameters { { "ComingFrom", "SignUpPage" }, { "BACK_BUTTON", "BACK_BUTTON" } });
        }
    }
}
