/*
 * Builds the tutorial screen list according to whether the signed-in credentials carry the
 * "loadboard_view" permission, and decides where the final button leads. The constructor stores
 * the logged-in preference and then picks either five or three image screens, each set followed by
 * one closing entry. OnNavigatedTo then sets the closing entry's ImageSrc text and records whether
 * the page was opened from settings. OnGoTOLoadboardAsync reads that flag to choose between going
 * back and moving on to the main tabbed page.
 */
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;


namespace Briralix.DriverMobile.ViewModels
{
    public class TutorialsPageViewModel : BindableBase, INavigationAware
    {
        #region Variables.

        private INavigationService _navigationService;

        public ICommand GoToLoadBoard { get; set; }

        /// <summary>
        /// Set to true only in OnNavigatedTo when the "SettingsPage" parameter key is present; once
        /// true, the final button goes back instead of forward.
        /// </summary>
        private bool isSettingPage = false;

        /// <summary>
        /// Result of the permission check made in the constructor; it selects which tutorial set is
        /// built.
        /// </summary>
        private bool HasLoadboardAccesss { get; set; }

        private ObservableCollection<TutorialScreenModel> _ImageList;

        public ObservableCollection<TutorialScreenModel> ImageList
        {
            get { return _ImageList; }
            set { this._ImageList = value; this.OnPropertyChanged("ImageList"); }
        }
        #endregion



        #region Constructor.

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public TutorialsPageViewModel(INavigationService navigationService)
        {
            this._navigationService = navigationService;

            GoToLoadBoard = new Command(OnGoTOLoadboardAsync);

            // Saves logged-in as true; the call is not awaited, so the constructor carries on
            // before the save finishes.
            OnChangeLoggedStatus(true);

            // Case-insensitive check for "loadboard_view" in the credentials' permissions.
            HasLoadboardAccesss = DependencyService.Get
                                        <ICredentialsService>().Permissions.
                                        Contains("loadboard_view", System.StringComparison.OrdinalIgnoreCase);

            ImageList = new ObservableCollection<TutorialScreenModel>();

            // With access the list holds 6 entries, without it 4; in both sets only the final
            // entry has IsLast true and IsNotLast false, and OnNavigatedTo relies on that entry
            // being last.
            if (HasLoadboardAccesss)
            {
                ImageList.Add(new TutorialScreenModel("Tutorial_Recommendations", false, true));
                ImageList.Add(new TutorialScreenModel("Tutorial_Searching", false, true));
                ImageList.Add(new TutorialScreenModel("Tutorial_Bids", false, true));
                ImageList.Add(new TutorialScreenModel("Tutorial_Tracking", false, true));
                ImageList.Add(new TutorialScreenModel("Tutorial_Preferences", false, true));
                ImageList.Add(new TutorialScreenModel("", true, false));
            }
            else
            {
                ImageList.Add(new TutorialScreenModel("basic_driver_tutorialpage_one", false, true));
                ImageList.Add(new TutorialScreenModel("basic_driver_tutorialpage_two", false, true));
                ImageList.Add(new TutorialScreenModel("basic_driver_tutorialpage_three", false, true));
                ImageList.Add(new TutorialScreenModel("", true, false));
            }
        }

        public async void OnChangeLoggedStatus(bool loggedStstus)
        {
            await DatabaseInstance.SignUpDatabase.SaveLoggedInPreference(loggedStstus);
        }

        /// <summary>
        /// Bound to GoToLoadBoard; isSettingPage must already be set by OnNavigatedTo for the back
        /// route to be taken.
        /// </summary>
        public async void OnGoTOLoadboardAsync()
        {
            if (isSettingPage)
            {
                await _navigationService.GoBackAsync();
            }
            else
            {
                // On Android, a stored disclosure status of false sends the user to the disclosure
                // page and returns, so the tabbed page is skipped on that tap.
                if (Device.RuntimePlatform == Device.Android)
                {
                    var locationDisclosureCompleted= await DatabaseInstance.SignUpDatabase.GetLocationDisclosureStatus();

                    if (!locationDisclosureCompleted)
                    {
                        await _navigationService.NavigateAsync("BackgroundLocationDisclosurePage");
                        return;
                    }
                }

                await _navigationService.NavigateAsync("BrokerageTabbedPage");
            }
        }
        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Only the presence of the key is checked; its value is ignored.
            if (parameters != null && parameters.ContainsKey("SettingsPage") == true)
            {
                // Count - 1 is the closing entry added last in the constructor; the list always
                // holds entries here because both constructor branches add them.
                ImageList[ImageList.Count - 1].ImageSrc = "YOUR LOAD.";
                isSettingPage = true;
            }
            else
            {
                ImageList[ImageList.Count - 1].ImageSrc = "OUR FIRST LOAD.";
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        #endregion
    }

}
