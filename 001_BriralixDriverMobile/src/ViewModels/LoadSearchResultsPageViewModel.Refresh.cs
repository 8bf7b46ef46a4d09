/*
 * Drives the load search results page as it is navigated to, becomes the active tab, or is
 * refreshed. OnNavigatedTo reads the navigation parameters to set one-way or round-trip state:
 * which outbound or inbound load is picked, which tab is highlighted, and which filters come from
 * the shared LoadSearchQueryParameters dictionary. It then handles voice commands, saved searches
 * and the return from buying a load. OnRefreshCommand writes the page number into that same
 * dictionary, fetches loads, labels each result's select button for the current tab, lifts the
 * picked load to the top and hands the list to PopulateSearchResults. The tab state
 * (CurrentSelectedtab, box widths and colours) should be set before a refresh, because the refresh
 * reads it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using static Briralix.DriverMobile.Services.Implementation.BrokerageService;
using Briralix.DriverMobile.Services.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Implementation;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.UI.Views.Options;
using System.Diagnostics;
using Briralix.DriverMobile.Extensions;
using Microsoft.AppCenter.Crashes;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Prism;
using Prism.Navigation;
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using Briralix.DriverMobile.APIAIVoiceAssistant.Implementation;
using Briralix.DriverMobile.APIAIVoiceAssistant.Interface;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class LoadSearchResultsPageViewModel : BindableBase, INavigationAware, IActiveAware
    {
        /// <summary>
        /// Orders the results list can be sorted in.
        /// </summary>
        public enum SortSelected
        {
            PickupTime, Deadhead, Shortest_Distance, Longest_Distance
        }
        /// <summary>
        /// Called each time the page is shown. The whole body sits in one try, so any exception
        /// raised here, before or after an await, lands in the catch below, which hides the loading
        /// overlay and reports the error.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                // Back from the search form (its loads), the home preferences (the default search
                // to run) or the guest's e-mail pop-ups, their answer is read as on arriving
                // (OnNavigatingTo).
                if (parameters != null && new[] { "LOAD_SEARCH_RESULTS", "performDefaultSearch", "RequestEmailPopUpPage", "EmailConfirmationPopUpPage", "DriveForUsPage" }.Any(parameters.ContainsKey))
                {
                    OnNavigatingTo(parameters);
                }
                // A missing or empty parameter set is a plain arrival, so the loading overlay is
                // shown. The call is posted to the main thread because it touches the UI.
                if (parameters == null || parameters?.Count == 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    });
                }

                // Round-trip arrival. When IsLoadConfirmed is present, it tells whether a load was
                // chosen on the tab named by CurrentSelectedTab, and SelectedRoundTripLoads
                // carries that load. Missing keys fall back to an empty tab name and a null load.
                if (parameters != null && parameters.ContainsKey("IsRoundTrip") && parameters.GetValue<bool>("IsRoundTrip"))
                {
                    if (parameters.ContainsKey("IsLoadConfirmed"))
                    {
                        var value = parameters.ContainsKey("CurrentSelectedTab") ? parameters.GetValue<string>("CurrentSelectedTab") : string.Empty;
                        var previousvalue = parameters.GetValue<bool>("IsLoadConfirmed");
                        var selectedLoad = parameters.ContainsKey("SelectedRoundTripLoads") ? parameters.GetValue<LoadSearchResultPresentationModel> ("SelectedRoundTripLoads") : null;
                        // On a confirmed pick, the identifier of the load it replaces is saved
                        // first. When nothing was picked on that tab yet, the new load's own
                        // identifier is saved instead.
                        if (previousvalue)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                            });
                            if (value == "inbound")
                            {
                                if (SelectedInboundLoad != null)
                                {
                                    previousSelectedInboundLoadIdentifier = SelectedInboundLoad?.loadIdentifier;
                                }
                                else
                                {
                                    previousSelectedInboundLoadIdentifier = selectedLoad?.loadIdentifier;
                                }
                                SelectedInboundLoad = selectedLoad;
                                SelectedInboundOrder = selectedLoad?.displayNumber;
                            }
                            else
                            {
                                // An outbound pick made while an outbound load already exists
                                // drops the inbound pick and puts the inbound tab text back to its
                                // prompt, so the pair starts over from the new outbound load.
                                if (SelectedOutboundLoad != null)
                                {
                                    SelectedInboundLoad = null;
                                    InboundTabText = "Select Inbound";
                                    OnPropertyChanged(nameof(InboundTabText));
                                    OnPropertyChanged(nameof(SelectedInboundLoad));
                                }

                                if (SelectedOutboundLoad != null)
                                {
                                    previousSelectedOutboundLoadIdentifier = SelectedOutboundLoad?.loadIdentifier;
                                }
                                else
                                {
                                    previousSelectedOutboundLoadIdentifier = selectedLoad?.loadIdentifier;
                                }
                                SelectedOutboundLoad = selectedLoad;
                                SelectedOutboundOrder = selectedLoad?.displayNumber;
                            }
                            ChangeListItemSelection(value);
                            // With the inbound load picked too, the summary books both.
                            if (value == "inbound" && SelectedOutboundLoad != null)
                            {
                                await _navigationService.NavigateAsync("RoundTripSummaryPage", new NavigationParameters { { "RoundTripSummaryPage", new List<LoadSearchResultPresentationModel> { SelectedOutboundLoad, SelectedInboundLoad } } });
                            }
                        }
                        else
                        {
                            // Not confirmed: the current picks are only recorded as the previous
                            // ones, and the selections themselves stay as they are.
                            previousSelectedOutboundLoadIdentifier = SelectedOutboundLoad?.loadIdentifier;
                            previousSelectedInboundLoadIdentifier = SelectedInboundLoad?.loadIdentifier;
                        }
                    }

                    // A fresh round-trip arrival (not a back navigation) turns round-trip mode on
                    // from the parameter and resets the round-trip values. A back navigation keeps
                    // them.
                    if (!parameters.ContainsKey("BACK_BUTTON"))
                    {
                        IsRoundTrip = parameters.GetValue<bool>("IsRoundTrip");
                        ResetRoundTripValues();
                    }
                    // Back navigation re-runs the search for the tab to show. After a confirmed
                    // pick that is the tab already stored in CurrentSelectedtab; otherwise it is
                    // the tab named in the parameters, or an empty name.
                    if (parameters.ContainsKey(BACK_BUTTON))
                    {
                        // After a load's confirmation the tab is the one its selection moved to.
                        var currentSelectedtab = parameters.ContainsKey("IsLoadConfirmed") ? CurrentSelectedtab : parameters.ContainsKey("CurrentSelectedTab") ? parameters.GetValue<string>("CurrentSelectedTab") : string.Empty;
                        // A box width of 3 marks the highlighted tab. When the requested tab is
                        // already highlighted, its current query is reused. Otherwise the inbound
                        // query is rebuilt before refreshing. Example: going back to "inbound"
                        // while the outbound box has width 3 takes the else branch.
                        if ((currentSelectedtab == "outbound" && OutboundBoxWidth == 3) || currentSelectedtab == "inbound" && InboundBoxWidth == 3)
                        {
                            CurrentSelectedtab = currentSelectedtab;
                            OnRefreshCommand(false);
                        }
                        else
                        {
                            CurrentSelectedtab = currentSelectedtab;
                            CreateInboundSearchQueryParams();
                            OnRefreshCommand(false);
                        }
                        CheckIfLoadsAvailable();

                        // Restyles the tabs. The chosen one gets width 3 and the blue colour, the
                        // other gets width 1 and light grey. OnRefreshCommand reads these same
                        // widths and colours to choose the page counter, the item tab and the
                        // no-loads text.
                        if (CurrentSelectedtab == "inbound")
                        {
                            
                            InboundBoxWidth = 3;
                            InboundBoxColor = Color.FromHex("#0091EA");
                            OutboundBoxColor = Color.LightGray;
                            OutboundBoxWidth = 1;
                        }
                        else
                        {
                            
                            InboundBoxWidth = 1;
                            InboundBoxColor = Color.LightGray;
                            OutboundBoxColor = Color.FromHex("#0091EA");
                            OutboundBoxWidth = 3;

                        }

                    }

                    // Pickup range and equipment are copied from the query only on a fresh
                    // arrival, so a back navigation keeps the values already shown.
                    if (LoadSearchQueryParameters.ContainsKey("pickupDateEarly") && !parameters.ContainsKey("BACK_BUTTON"))
                    {
                        SelectedOutboundPickupRange = (RangeFilterRequest<string>)LoadSearchQueryParameters["pickupDateEarly"];
                    }
                    if (LoadSearchQueryParameters.ContainsKey("deliveryDateEarly"))
                    {
                        // The return range is copied into SelectedReturnRange and then removed
                        // from the query dictionary, so the next fetch runs without a delivery
                        // window.
                        SelectedReturnRange = (RangeFilterRequest<string>)LoadSearchQueryParameters["deliveryDateEarly"];
                        LoadSearchQueryParameters.Remove("deliveryDateEarly");
                    }
                    // With no equipment filter in the query, the label shows a translated text and
                    // the selection carried from the search page is cleared.
                    if (!LoadSearchQueryParameters.ContainsKey("EQUIPMENT") && !parameters.ContainsKey("BACK_BUTTON"))
                    {
                        SelectedOutboundEquipment = Translate("allEquipmen5259");
                        SelectedEquipmentsFromSearch = null;
                    }
                    // Only a string array is taken as the equipment selection. A value of any
                    // other type under that key is ignored here.
                    if (LoadSearchQueryParameters.ContainsKey("EQUIPMENT") && !parameters.ContainsKey("BACK_BUTTON") && LoadSearchQueryParameters["EQUIPMENT"].GetType() == typeof(string[]))
                    {
                        SelectedEquipmentsFromSearch = (string[])LoadSearchQueryParameters["EQUIPMENT"];
                    }
                    if (LoadSearchQueryParameters.ContainsKey("WEIGHT"))
                    {
                        SelectOutboundMaxWeight = LoadSearchQueryParameters["WEIGHT"].ToString();
                    }
                    if (LoadSearchQueryParameters.ContainsKey("EQUIPMENT_CATEGORIES"))
                    {
                        isEquipmentSelected = true;
                    }
                }
                if (parameters != null)
                {
                    // Any non-empty arrival without IsRoundTrip switches to one-way mode. The
                    // round-trip values are reset unless this is a back navigation.
                    if (parameters?.Count > 0 && !parameters.ContainsKey("IsRoundTrip"))
                    {
                        IsRoundTrip = false;
                        if (!parameters.ContainsKey("BACK_BUTTON"))
                        {
                            ResetRoundTripValues();
                        }
                    }
                }

                // A spoken command is logged and parsed into a navigable intent. When the intent's
                // parameter stored under its own page name is non-empty, the command is carried
                // out. Otherwise the overlay is hidden, the voice-busy flag is released and the
                // page goes back. Any exception from parsing or the cast is swallowed, and the
                // rest of this method still runs.
                if (parameters != null && parameters.ContainsKey("ListeningToVoice") && parameters.ContainsKey("VoiceComments"))
                {
                    string details = parameters.GetValue<string>("VoiceComments");
                    try
                    {
                        AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Voice Command", details, "speak", null);
                        IVoiceAssistant voiceAssistant = new VoiceAssistant();
                        var navigableIntent = (NavigableIntent)voiceAssistant.GetIntent(details);

                        if (!string.IsNullOrEmpty(navigableIntent.parameters.GetValue<string>(navigableIntent.PageName)))
                        {
                            ProcessVoiceCommand(navigableIntent);
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                                AppConfiguration.VoiceCommandIsBusy = false;

                                NavigationService.GoBackAsync();
                            });
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                // PageName is kept for OnIsActiveChanged, which skips its checks after returning
                // from the load pages it names.
                if (parameters.ContainsKey("PageName"))
                {
                    PageName = parameters.GetValue<string>("PageName");
                    // Back from buying a load: the server has taken it off the board.
                    if ("LoadboardBuyNowPage".Equals(PageName))
                    {
                        await OnRefreshCommand(false);
                    }
                }
                // Returning from the rating page only turns the rating prompt off. Every other
                // arrival of a signed-in user reloads the saved searches.
                if (parameters.ContainsKey("RateYourExperiencePage"))
                {
                    AppConfiguration.ShowRateYourExperience = false;
                }
                if (!AppConfiguration.User.isGuest && !parameters.ContainsKey("RateYourExperiencePage"))
                {
                    await GetSaveSearchList();
                }

                if (parameters.ContainsKey("savesearchfilterID"))
                {
                    // Remembers which saved search filter the results belong to.
                    currentSelectedSavedSearchFilterID = parameters.GetValue<int>("savesearchfilterID");
                }
                if (parameters.ContainsKey("PostedTrucksPage"))
                {
                    // Coming back from posted trucks only needs the overlay hidden.
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                }

            }
            catch (Exception ex)
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                _brokerageService.SendLogs("Crash in LoadSearchResultsPageViewModel OnNavigatedTo" + ex.Message);
                var Error = new Dictionary<string, string>
                {
                        { "StackTrace", ex.StackTrace },
                        { "Error", ex.Message },
                        { "Exception", ex.InnerException?.ToString() }
                };
                // Crash reporting is enabled before the handled error is tracked with its stack
                // trace, message and inner exception.
                Crashes.SetEnabledAsync(true);
                Crashes.TrackError(ex, Error);
            }
        }

        /// <summary>
        /// Runs when the page becomes or stops being the active tab. Listeners are notified first,
        /// whichever way it changed.
        /// </summary>
        public async void OnIsActiveChanged()
        {
            //Notify listeners
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            if (_isActive)
            {
                // Becoming active clears the recommended-loads flag.
                AppConfiguration.IsRecommedndedLoads = false;
            }
            //check loads available on newly selected tab if IsRoundTrip is true
            if (_isActive && !IsReload && !"LoadSearchPage".Equals(PageName) && !"LoadDetailsPage".Equals(PageName) && !"LoadRequirmentsConfirmationPage".Equals(PageName)
                       && !"LoadBoardPlaceBidPage".Equals(PageName) && !"LoadboardBuyNowPage".Equals(PageName) && !CanRefreshList && !IsClusterView)
            {
                // The checks below run only for a plain activation. They are skipped during a
                // reload, a pending list refresh or the cluster view, and right after returning
                // from one of the named load pages while PageName still holds it.
                CheckPermissions();
                CheckHomeLocationAvailable();
                if (AppConfiguration.IsRoundTripFeatureVisible)
                {
                    try
                    {
                        // When the first-time round-trip pop-up is not shown, loads are checked
                        // and the e-mail request pop-up opens. Errors in this step are ignored, so
                        // the rest of the activation still runs.
                        bool showFirstTimeRTPopup = await CheckIfFirstTime();

                        if (!showFirstTimeRTPopup)
                        {
                            await CheckIfLoadsAvailable();
                            NavigationParameters navgationParams = new NavigationParameters();
                            navgationParams.Add("RequestEmailPopUpPage", "");
                            await _navigationService.NavigateAsync("RequestEmailPopUpPage", navgationParams);
                        }
                    }
                    catch (Exception e)
                    {
                        string testException = e.Message;
                    }
                }

                // PageName is cleared so the next activation is not taken for another return from
                // the same page.
                PageName = string.Empty;
                IsVoiceCommandVisible = await IsVoiceCommandOn();
                OnPropertyChanged(nameof(IsVoiceCommandVisible));
                navigateFromSignUp = false;
            }
        }

        /// <summary>
        /// Re-runs the search from LoadSearchQueryParameters and rebuilds the list. Passing true (a
        /// user refresh) in round-trip mode also rebuilds the inbound query and shows the overlay.
        /// On both normal exits, offline or after loading, the overlay is hidden at the end.
        /// </summary>
        public async Task OnRefreshCommand(bool isrefresh)
        {
            if (IsRoundTrip && isrefresh)
            {
                CreateInboundSearchQueryParams();
                CheckIfLoadsAvailable();
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                });
            }
            // Offline: an alert is shown when a main page exists, the overlay hide is queued, and
            // nothing is fetched.
            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                if (Application.Current.MainPage != null)
                    Application.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                // Queued after the round trip's show above, so it is hidden last.
                Device.BeginInvokeOnMainThread(() => DependencyService.Get<ILoadingPageService>().HideLoadingPage());
                return;
            }
            else
            {
                if (!AppConfiguration.User.isGuest)
                {
                    // Signed-in users get their saved and recent searches reloaded before each
                    // fetch; guests skip both.
                    await GetSaveSearchList();
                    await GetRecentSearches();
                }
                // With no query yet, the defaults are built. Otherwise the old page number is
                // removed, so the key holds exactly one value, and re-added from the right
                // counter. One-way mode uses CurrentPage. In round-trip mode, an outbound box of
                // width 3 selects CurrentOutboundPage, and anything else selects
                // CurrentInboundPage.
                if (LoadSearchQueryParameters == null || LoadSearchQueryParameters.Count == 0)
                {
                    CreateDefaultQueryParameters();
                }
                else
                {
                    if (LoadSearchQueryParameters.ContainsKey("PAGENO"))
                    {
                        LoadSearchQueryParameters.Remove("PAGENO");
                    }
 
                    if (!IsRoundTrip)
                    {
                        LoadSearchQueryParameters.Add("PAGENO", CurrentPage);
                    }
                    else if (OutboundBoxWidth == 3)
                    {
                        LoadSearchQueryParameters.Add("PAGENO", CurrentOutboundPage);
                    }
                    else
                    {
                        LoadSearchQueryParameters.Add("PAGENO", CurrentInboundPage);
                    }
                }
            }
            if (LoadSearchQueryParameters != null)
            {
                //Removing deliveryDateEarly is we are no querying the return posted window
                if (IsRoundTrip && CurrentSelectedtab == "outbound")
                {
                    // On the outbound tab, a return range with no maximum means no delivery
                    // window, so that key is dropped from the query before fetching.
                    var returnPostedTime = SelectedReturnRange;
                    if (returnPostedTime.Maximum == null)
                    {
                        if (LoadSearchQueryParameters.ContainsKey("deliveryDateEarly"))
                        {
                            LoadSearchQueryParameters.Remove("deliveryDateEarly");
                        }
                    }
                }
                await SortList(SelectedSortOption);
                availableLoads = await GetAvailableLoads();
                

                // The list resets to the all-loads tab, and the refresh time is stamped in the
                // invariant culture so its format does not depend on the device language.
                selectedTab = "AllLoads";
                LastRefreshed = $"Updated: {DateTime.Now.ToString(dateTimeDisplayFormat, CultureInfo.InvariantCulture)}";

                if (availableLoads != null && DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                {
                    // The inactive-carrier banner shows only for a non-guest, list-view user whose
                    // result reports the carrier as not active, and only when the app setting
                    // allows it.
                    NotActiveCarrier = (!availableLoads.IsActive && AppConfiguration.DisplayNotActiveCarrierBanner && !IsGuestMode && !MapViewVisible);
                    OnPropertyChanged(nameof(NotActiveCarrier));
                }

                if (availableLoads != null && availableLoads.items != null && availableLoads.items.Count != 0)
                {
                    // The total count comes from the server's totalItemCount, not from the number
                    // of items on this page.
                    TotalItemsCount = availableLoads.totalItemCount;
                    //Hide only when there is loads available
                    InsuranceExpiredErrorVisible = false;
                    OnPropertyChanged(nameof(InsuranceExpiredErrorVisible));
                }
                else
                {
                    // Empty or missing results: the count is zeroed and the sort drop-down and
                    // banner are hidden.
                    TotalItemsCount = 0;
                    IsSortDropDownVisible = false;
                    OnPropertyChanged(nameof(IsSortDropDownVisible));
                    NotActiveCarrier = false;
                    // Only a null result, not an empty list, switches round-trip mode into the
                    // no-loads state. That state shows the insurance request pop-up, and the loads
                    // request pop-up too when the user has loadboard access.
                    if (availableLoads == null)
                    {
                        if (IsRoundTrip)
                        {
                            IsNoAvailableLoads = true;
                            
                            ShowRequestInsurancePopupPermanently();
                            InsuranceExpiredErrorVisible = false;
                            NoLoadsMode = true;
                            if (HasLoadboardAccess)
                            {
                                ShowRequestLoadsPopupPermanantly();
                            }
                        }
                    }
                }

                OnPropertyChanged(nameof(NotActiveCarrier));
                // A pending round-trip failure report is sent once with this result and then
                // cleared.
                if (SendKeyStone)
                {
                    SendKeyStoneForRTFailure(availableLoads);
                    SendKeyStone = false;
                }

                //update outBoundBGcolor,outBoundText for selected loads 
                if (availableLoads != null && availableLoads.items != null)
                {

                    // Each item gets the outbound pick and its button's text, icon and colours,
                    // matched by displayNumber. Outbound wording applies when the outbound tab is
                    // current or the outbound tab text still reads its prompt; inbound wording
                    // applies otherwise. The picked load shows as selected with a check icon, and
                    // the rest show the blue "select" button.
                    foreach (LoadSearchResult current in availableLoads.items)
                    {
                        current.outboundLoad = SelectedOutboundLoad;
                        if (OutboundTabText == "Select Outbound" || CurrentSelectedtab == "outbound")
                        {
                            if (current.displayNumber == SelectedOutboundLoad?.displayNumber)
                            {
                                current.outBoundText = "OUTBOUND SELECTED";
                                current.outBoundImgSource = "check_icon.png";
                                current.outBoundBgColor = Color.FromHex("#F0F0F0");
                                current.buttonTextColor = Color.Black;
                            }
                            else
                            {
                                current.outBoundText = "SELECT OUTBOUND";
                                current.outBoundImgSource = string.Empty;
                                current.outBoundBgColor = Color.FromHex("#0091EA");
                                current.buttonTextColor = Color.White;
                            }
                        }
                        else
                        {
                            if (current.displayNumber == SelectedInboundLoad?.displayNumber)
                            {
                                current.outBoundText = "INBOUND SELECTED";
                                current.outBoundImgSource = "check_icon.png";
                                current.outBoundBgColor = Color.FromHex("#F0F0F0");
                                current.buttonTextColor = Color.Black;
                            }
                            else
                            {
                                current.outBoundText = "SELECT INBOUND";
                                current.outBoundImgSource = string.Empty;
                                current.outBoundBgColor = Color.FromHex("#0091EA");
                                current.buttonTextColor = Color.White;
                            }
                        }
                        // The item's tab follows the outbound box colour, so a light-grey outbound
                        // box tags every item as inbound.
                        if (OutboundBoxColor == Color.FromHex("#0091EA"))
                        {
                            current.selectedtab = "outbound";
                        }
                        else
                        {
                            current.selectedtab = "inbound";
                        }
                    }

                    // The display number to lift is the one picked on the current tab, or null
                    // when nothing is picked there.
                    string comparedisplayno = string.Empty;
                    if (CurrentSelectedtab == "outbound")
                    {
                        comparedisplayno = SelectedOutboundLoad?.displayNumber;
                    }
                    else
                    {
                        comparedisplayno = SelectedInboundLoad?.displayNumber;
                    }


                    //Take the load from list based on outbound come to first in the list
                    if (IsRoundTrip)
                    {
                        var matchLoad = availableLoads.items.FirstOrDefault(x => x.displayNumber == comparedisplayno);
                        if (matchLoad != null)
                        {
                            if (matchLoad?.displayNumber != String.Empty)
                            {
                                var onlyselectedload = new List<LoadSearchResult>();
                                onlyselectedload.Add(matchLoad);
                                onlyselectedload = onlyselectedload.Concat(availableLoads.items.Where(x => x.displayNumber != comparedisplayno)).ToList();
                                availableLoads.items = onlyselectedload;
                            }
                        }
                    }


                    // The list is handed over together with the saved search name, only when the
                    // result has items.
                    await PopulateSearchResults(availableLoads.items, SavedSearchName);
                }
                // The no-loads wording follows the current tab name first and then the highlighted
                // colour. It is only set in round-trip mode, so one-way mode keeps the previous
                // NoLoadsText.
                if ((CurrentSelectedtab == "outbound" || OutboundBoxColor == Color.FromHex("#0091EA")))
                {
                    if (IsRoundTrip)
                    {
                        NoLoadsText = "We couldn't find any Outbound Loads ";
                    }
                }
                else if (CurrentSelectedtab == "inbound" || InboundBoxColor == Color.FromHex("#0091EA"))
                {
                    if (IsRoundTrip)
                    {
                        NoLoadsText = "We couldn't find any Inbound Loads ";
                    }
                }
            }
            // Runs whether loads came back or not, then any pending deep link is handled before
            // the overlay is hidden.
            DisplayComponentsBasedOnLoadAvailability();
            await HandleDeepLink();
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
    }
}
