/*
 * Presents the load offers matched to the current carrier and lets the driver open one, request
 * more loads or speak a voice command. Setting IsActive to true raises IsActiveChanged, updates
 * the voice button and runs OnRefreshCommandAsync. That refresh fetches matches, turns each into a
 * presentation card and switches between the loads and no-loads sections. For voice,
 * OnVoiceCommand checks the microphone permission and opens ListeningToVoicePage. OnNavigatedTo
 * acts on spoken text that arrives with the ListeningToVoice and VoiceComments parameters,
 * resolving it to an intent and acting on it or offering a retry. Most bound values are
 * auto-properties whose change notices are raised by hand after each update.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using Briralix.DriverMobile.Utilities;
using Xamarin.Forms;
using System.Windows.Input;
using Briralix.DriverMobile.Services.Contracts;
using static Briralix.DriverMobile.Services.Implementation.BrokerageService;
using Briralix.DriverMobile.APIAIVoiceAssistant.Implementation;
using Briralix.DriverMobile.APIAIVoiceAssistant.Interface;
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Xamarin.Essentials;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Services.Dto;
using Prism;

namespace Briralix.DriverMobile.ViewModels
{
    public class MyOffersPageViewModel : BindableBase, INavigationAware, IActiveAware
    {
        INavigationService _navigationService;
        IBrokerageService _brokerageService;

        List<PresentationModels.LoadSearchResultPresentationModel> _DisplayedSearchResults;
        private bool _isRefreshing;

        /// <summary>
        /// Holds the latest response from GetMyMatches. Each refresh replaces it, and a null
        /// response is stored as null.
        /// </summary>
        private LoadsSearchData MyMatches { get; set; } = new LoadsSearchData();
        public int BidBuyHeight { get; set; } = 34;
        public ICommand GoToLoadDetails { get; set; }
        public ICommand RefreshCommand { get; set; }
        public ICommand PullToRefreshCommand { get; set; }
        public bool LoadsSectionVisible { get; set; } = true;
        public bool NoLoadsSectionVisible { get; set; }
        public bool IsPullToRefreshEnabled { get; set; } = true; 
        /// <summary>
        /// PopulateSearchResults rebuilds this as a new list on every call, and
        /// DisplayedSearchResults then points at that same list.
        /// </summary>
        public List<PresentationModels.LoadSearchResultPresentationModel> SearchResults { get; set; } = new List<PresentationModels.LoadSearchResultPresentationModel>();
        public string OffersTitle { get; set; } = "New Loads For You";
        public string NoLoadsDescription1 { get; set; } = "Hundreds of loads";
        public string NoLoadsDescription2 { get; set; } = "are added every hour";
        public string NoLoadsDescription3 { get; set; } = "We'll send the right match to you!";
        /// <summary>
        /// Translated once, when the view model is built, and never refreshed here.
        /// </summary>
        public string RequestLoadsText { get; set; } = Translate("LoadAvailabilityRequestDetails_Request_Loads_Text").ToUpper();
        public ICommand RequestLoadsCommand { get; set; }
        public ICommand VoiceCommand { get; set; }
        public bool IsVoiceCommandVisible { get; set; }

        /// <summary>
        /// Plain setter with no change notice; PopulateSearchResults raises DisplayedSearchResults
        /// itself after assigning.
        /// </summary>
        public List<PresentationModels.LoadSearchResultPresentationModel> DisplayedSearchResults
        {
            get
            {
                return _DisplayedSearchResults;
            }
            set
            {
                _DisplayedSearchResults = value;
            }
        }

        bool _isActive;

        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Every set, even to the same value, calls RaiseIsActiveChanged, so setting true twice
        /// refreshes twice.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                _isActive = value;
                RaiseIsActiveChanged();
            }
        }

        public MyOffersPageViewModel(INavigationService navigationService,
            IBrokerageService brokerageService,
            IPageDialogService pageDialogService)
            : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            this.pageDialogService = pageDialogService;

            PullToRefreshCommand = new Command(OnPullToRefresh);
            GoToLoadDetails = new Command<LoadSearchResult>(OnGoToLoadDetails);
            // Runs the same refresh as pull-to-refresh but leaves IsRefreshing untouched.
            RefreshCommand = new Command(async () => await OnRefreshCommandAsync());
            RequestLoadsCommand = new Command(OnRequestLoadsCommand);
            VoiceCommand = new Command(OnVoiceCommand);
            // Repeats the initializer value and announces it, so the bound height is applied from
            // the start.
            BidBuyHeight = 34;
            OnPropertyChanged("BidBuyHeight");
        }

        /// <summary>
        /// Each activation change shows the voice button as the driver's voice setting says. Only
        /// activation starts a refresh, and that refresh is not awaited, so this returns before
        /// loading finishes.
        /// </summary>
        protected async void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            IsVoiceCommandVisible = await IsVoiceCommandOn();
            OnPropertyChanged("IsVoiceCommandVisible");

            if (_isActive)
            {
                OnRefreshCommandAsync();
            }
        }        

        public async void OnRequestLoadsCommand()
        {
            await _navigationService.NavigateAsync("LoadAvailabilityRequestDetailsPage");
        }

        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }

            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// IsRefreshing stays true for the whole awaited refresh, so the pull indicator stops only
        /// after the matches are shown or the empty state is set.
        /// </summary>
        public async void OnPullToRefresh()
        {
            IsRefreshing = true;

            await OnRefreshCommandAsync();

            IsRefreshing = false;
        }

        public async Task OnRefreshCommandAsync()
        {
            // Paired with HideLoadingPage at the end, so the loading page covers the fetch, the
            // list rebuild and the GPS check.
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

            string partnerId = AppConfiguration.CarrierCode;

            // Matches are requested by carrier code alone.
            var myMatchRequest = new MyMatchesRequest
            {
                partnerIdentifier = AppConfiguration.CarrierCode
            };
            MyMatches = await _brokerageService.GetMyMatches(myMatchRequest);
            // A null response, null items or an empty list all lead to the no-loads state. That
            // state keeps the old SearchResults but hides their section.
            if (MyMatches != null && MyMatches.items != null && MyMatches.items.Count != 0)
            {
                PopulateSearchResults(MyMatches.items);
            }
            else
            {
                OffersTitle = "Load Offers";

                NoLoadsSectionVisible = true;
                LoadsSectionVisible = false;

                OnPropertyChanged("OffersTitle");
                OnPropertyChanged("LoadsSectionVisible");
                OnPropertyChanged("NoLoadsSectionVisible");
            }

            // To AllowGPSTracking or Pause GPS
            CheckGPSTracking();

            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

        /// <summary>
        /// A null list empties SearchResults but raises no notices and leaves the title and
        /// sections as they were. An empty list still switches to the loads section, with no cards.
        /// </summary>
        public void PopulateSearchResults(List<LoadSearchResult> myMatches)
        {
            SearchResults = new List<PresentationModels.LoadSearchResultPresentationModel>();
            if (myMatches != null)
            {
                foreach (LoadSearchResult loadSearchResult in myMatches)
                {
                    // Each card is given the device, dialog, navigation, credentials and brokerage
                    // services and the source name "MyOffers".
                    PresentationModels.LoadSearchResultPresentationModel loadSearchResultPresentationModel = new PresentationModels.LoadSearchResultPresentationModel(DependencyService.Get<IDeviceService>(), pageDialogService, loadSearchResult, _navigationService, "MyOffers", DependencyService.Get<ICredentialsService>(), _brokerageService);

                    // The card's bid button waits for its owner to enable it (LoadBoardBidding).
                    loadSearchResultPresentationModel.IsEnableBidClick = true;
                    SearchResults.Add(loadSearchResultPresentationModel);
                }

                OffersTitle = "New Loads For You";
                LoadsSectionVisible = true;
                NoLoadsSectionVisible = false;

                DisplayedSearchResults = SearchResults;

                OnPropertyChanged("OffersTitle");
                OnPropertyChanged("LoadsSectionVisible");
                OnPropertyChanged("NoLoadsSectionVisible");
                OnPropertyChanged("DisplayedSearchResults");
            }
        }

        public async void OnGoToLoadDetails(LoadSearchResult searchResult)
        {
            // Offline, the driver gets an error alert, and neither navigation nor the analytics
            // event happens.
            if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                NavigationParameters parameters = new NavigationParameters
            {
                { "LOAD_SEARCH_RESULTS", searchResult }
            };

                // The event carries the load's displayNumber as its order number and is sent
                // before navigation starts.
                EventIdentifiers eventIdentifiers = new EventIdentifiers
                {
                    orderNumber = searchResult.displayNumber
                };

                AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "MyOffers", "Available Loads Details", "View", "List", eventIdentifiers);

                await _navigationService.NavigateAsync("LoadDetailsPage", parameters);
            }
            else
            {
                await pageDialogService.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Both keys must be present. ListeningToVoice is only checked for presence, and its
            // value is never read.
            if (parameters != null && parameters.ContainsKey("ListeningToVoice") && parameters.ContainsKey("VoiceComments"))
            {
                var comment = parameters.GetValue<string>("VoiceComments");
                try
                {
                    AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Voice Command", comment, "speak", null);

                    IVoiceAssistant assistant = new VoiceAssistant();
                    // The cast expects GetIntent to return a NavigableIntent. If it does not, or
                    // any step below throws, the empty catch ends handling and the page stays as
                    // it is.
                    NavigableIntent intent = (NavigableIntent)assistant.GetIntent(comment);

                    // The intent's parameters are looked up by its own PageName. An empty or
                    // missing value means the phrase was not understood.
                    if (!string.IsNullOrEmpty(intent.parameters.GetValue<string>(intent.PageName)))
                    {
                        ProcessVoiceCommand(intent);
                    }
                    else
                    {
                        // The alert is shown on the main thread, and only when a main page exists.
                        // Choosing "Try again?" restarts the listening flow through
                        // OnVoiceCommand.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (Application.Current.MainPage != null)
                            {
                                bool response = await Application.Current.MainPage.DisplayAlert(Translate("error"), "Did not get that.", "Try again?", Translate("Dismiss_Text"));
                                if (response)
                                {
                                    OnVoiceCommand();
                                }
                            }

                        });
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
           
        }

        public void OnVoiceCommand()
        {
            // The work is queued to the main thread, so this returns before the permission check
            // runs.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var permissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Microphone>();
                    // Any status but Granted hands off to RequestMicrophonePermission and stops
                    // here. The branch below therefore runs only when permission was already held.
                    if (permissionStatus != PermissionStatus.Granted)
                    {
                        RequestMicrophonePermission();
                        return;
                    }

                    if (permissionStatus == PermissionStatus.Granted)
                    {
                        NavigationParameters param = new NavigationParameters
                        {
                            { "VoiceCommand", true }
                        };
                        // On this path the tap is logged only when permission was already granted,
                        // just before the listening page opens.
                        AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "My Offer", "Voice", "tap", null);
                        await _navigationService.NavigateAsync("ListeningToVoicePage", param);
                    }
                }
                catch (Exception ex)
                {

                }
            });
        }

        /// <summary>
        /// Asks the platform for microphone access. A denial shows the permission alert. A grant
        /// logs the same tap event and opens ListeningToVoicePage exactly as OnVoiceCommand does.
        /// </summary>
        protected async void RequestMicrophonePermission()
        {
            var permissionStatus = await Permissions.RequestAsync<Permissions.Microphone>();
            if (permissionStatus != PermissionStatus.Granted)
            {
                await DisplayMicrophonePermissionAlert(pageDialogService);
            }
            else if (permissionStatus == PermissionStatus.Granted)
            {
                NavigationParameters param = new NavigationParameters
                {
                    { "VoiceCommand", true }
                };
                AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "My Offer", "Voice", "tap", null);
                await _navigationService.NavigateAsync("ListeningToVoicePage", param);
            }
        }

        public class NavigateToOffers
        {
            public NavigateToOffers()
            {

            }
        }
    }
}
