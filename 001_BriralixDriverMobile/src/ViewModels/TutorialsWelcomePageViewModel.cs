/*
 * Backs the tutorial welcome page with fixed display strings and two commands. StartTutorial
 * navigates to "TutorialsPage", and GoTOLoadBoard skips the tutorial and goes to the main tabbed
 * page, making the same Android location-disclosure check as the tutorial page. The constructor
 * also stores the logged-in preference. TutorialScreenModel, the item type listed by
 * TutorialsPageViewModel, is declared here too.
 */
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Prism.Services;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;

namespace Briralix.DriverMobile.ViewModels
{
    public class TutorialsWelcomePageViewModel : BindableBase, INavigationAware
    {
        #region Variables

        INavigationService _navigationService;
     
        /// <summary>
        /// Fixed, read-only labels for the page's bindings.
        /// </summary>
        public string WelcomeText => "Welcome!";
        public string LoadsText => "Find and book loads instantly";
        public string MovesText => "Track your assigned loads";
        public string AccountText => "Set your account preferences";
        public string NothnaksText => "NO THANKS";
        public string StartText => "START TUTORIAL";

        #endregion

        #region Command

        public ICommand StartTutorial { get; set; }

        public ICommand GoTOLoadBoard { get; set; }

        #endregion

        /// <summary>
        ///  Sets up the tutorial and load board commands and stores the logged-in preference.
        /// </summary>
        public TutorialsWelcomePageViewModel(INavigationService navigationService)
        {
            this._navigationService = navigationService;

            StartTutorial = new Command(GoToTutorialScreenAsync);
            GoTOLoadBoard = new Command(OnGoToLoadBoardAsync);
            // Saves logged-in as true without awaiting, so construction finishes before the save
            // completes.
            OnChangeLoggedStatus(true);
        }


        public async void OnChangeLoggedStatus(bool loggedStstus)
        {
            await DatabaseInstance.SignUpDatabase.SaveLoggedInPreference(loggedStstus);
        }

        public async void GoToTutorialScreenAsync()
        {
            await _navigationService.NavigateAsync("TutorialsPage");
        }

        /// <summary>
        /// On Android, a false disclosure status routes to "BackgroundLocationDisclosurePage" and
        /// returns; "BrokerageTabbedPage" is reached directly only when the status is true or on
        /// other platforms.
        /// </summary>
        public async void OnGoToLoadBoardAsync()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                var locationDisclosureCompleted = await DatabaseInstance.SignUpDatabase.GetLocationDisclosureStatus();

                if (!locationDisclosureCompleted)
                {
                    await _navigationService.NavigateAsync("BackgroundLocationDisclosurePage");
                    return;
                }
            }

            await _navigationService.NavigateAsync("BrokerageTabbedPage");
        }

        /// <summary>
        /// Navigation callbacks are empty; this page reads no navigation parameters.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }

    /// <summary>
    /// One tutorial screen: an ImageSrc and two flags. Callers pass IsNotLast as the opposite of
    /// IsLast, but the class itself does not enforce this.
    /// </summary>
    public class TutorialScreenModel
    {
        public string ImageSrc { get; set; }
        public bool IsLast { get; set; }
        public bool IsNotLast { get; set; }

        /// <summary>
        /// Copies the three arguments into the properties as given, with no checks.
        /// </summary>
        public TutorialScreenModel(string _ImageSrc, bool _IsLast, bool _IsNotLast)
        {
            ImageSrc = _ImageSrc;
            IsLast = _IsLast;
            IsNotLast = _IsNotLast;
        }
    }

}
