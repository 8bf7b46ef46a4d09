/*
 * Drives the round-trip load search results screen: it switches between outbound and inbound
 * selection, restyles the tab headers and the per-result buttons in availableLoads.items, and
 * reacts to the parameters passed when the page is navigated to. ChangeListItemSelection flags the
 * chosen load in each tab, can move that load to the head of the list, and hands the list to
 * PopulateSearchResults. ResetRoundTripValues clears both picks and returns the tabs to their
 * starting look. OnNavigatingTo decides from the navigation parameters whether to run a default
 * search, rebuild filters from LOAD_SEARCH_QUERY_PARAMETERS, show results supplied by the caller,
 * or only set timers, saved-search state and the location prompt. The three share
 * SelectedOutboundOrder, SelectedInboundOrder, IsRoundTrip, availableLoads and
 * LoadSearchQueryParameters, so state set during navigation shapes later tab switches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using Prism;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using static Briralix.DriverMobile.Services.Implementation.BrokerageService;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class LoadSearchResultsPageViewModel: BindableBase, INavigationAware, IActiveAware
    {
        /// <summary>
        /// Restyles the list for the tab named by selectedTab, where "outbound" picks the outbound
        /// branch and any other value, including null, is treated as inbound. Each branch updates
        /// the header boxes, flags the chosen result, and usually ends in PopulateSearchResults
        /// with the reordered or current list.
        /// </summary>
        private void ChangeListItemSelection(string selectedTab)
        {
            // Showing the loading page is queued onto the main thread, so the method goes on
            // without waiting for it to appear.
            Device.BeginInvokeOnMainThread(() =>
            {
                Xamarin.Forms.DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            });

            // The match is exact and case-sensitive, so "Outbound" or "OUTBOUND" would run the
            // inbound branch.
            if (selectedTab == "outbound")
            {
                // text flips the current button label: if SelectedOutboundLoad reads "Outbound
                // Selected" in any casing it becomes "SELECT OUTBOUND", otherwise "OUTBOUND
                // SELECTED". It is used only in the inbound re-ordering block below, and
                // SelectedOutboundLoad with its OutboundButtonText must be non-null here or
                // ToUpper throws.
                var text = "";

                if (SelectedOutboundLoad.OutboundButtonText.ToUpper() == "OUTBOUND SELECTED")
                {
                    text = "SELECT OUTBOUND";
                }
                else
                {
                    text = "OUTBOUND SELECTED";
                }


                // On the first outbound pick the order number is copied from SelectedOutboundLoad;
                // after the flag is cleared further down, SelectedOutboundOrder keeps whatever
                // value it already holds.
                if (AppConfiguration.IsOutboundSelectionFirstTime)
                {
                    SelectedOutboundOrder = SelectedOutboundLoad.displayNumber;
                }

                // Focus moves to the inbound tab: the outbound box narrows to width 1 and turns
                // light gray, while the inbound box widens to 3 and is enabled.
                InboundBoxColor = Color.FromHex(BUTTON_BG_COLOR);
                InboundEnabled = true;
                OutboundTextColor = Color.Black;
                InboundTextColor = Color.Black;
                OutboundTabText = "Outbound Selected";
                OutboundBoxColor = Color.LightGray;
                OutboundBoxWidth = 1;
                InboundBoxWidth = 3;

             
                // Only an empty string counts as no outbound pick here; a null
                // SelectedOutboundOrder, such as the one ResetRoundTripValues leaves, falls to the
                // else branch and shows "Outbound Selected".
                if (SelectedOutboundOrder == string.Empty)
                {
                    InboundTabText = "Select Inbound";
                    InboundTextColor = Color.Gray;
                    OutboundTabText = "Select Outbound";
                }
                else
                {
                    OutboundTabText = "Outbound Selected";
                }

                // Finds the result for the current outbound load and lowers its outboundCount by
                // one. With no inbound picks and at least one outbound pick its button also goes
                // back to the unselected look, for example inboundCount 0 and outboundCount 1 give
                // outboundCount 0 and "SELECT OUTBOUND".
                var earlierRshipment = availableLoads?.items?.FirstOrDefault(q => q.displayNumber == SelectedOutboundLoad.displayNumber);

                if (earlierRshipment != null)
                {
                    // The current tab becomes "inbound" only when the outbound load is found among
                    // the loaded items.
                    CurrentSelectedtab = "inbound";
                    if (earlierRshipment?.inboundCount == 0 && earlierRshipment?.outboundCount > 0)
                    {
                        earlierRshipment.outboundCount = earlierRshipment.outboundCount - 1;
                        earlierRshipment.outBoundText = "SELECT OUTBOUND";
                        earlierRshipment.outBoundBgColor = Color.FromHex(AppResources.ColorWhiteBackground);
                        earlierRshipment.outBoundImagePath = "Triangle_outbound.png";
                    }
                    else
                    {
                        earlierRshipment.outboundCount = earlierRshipment.outboundCount - 1;
                    }
                }

                // Every result still labelled as the selected outbound load is reset to the
                // unselected style, so after the next step only results whose displayNumber equals
                // SelectedOutboundOrder carry that label.
                availableLoads?.items?.Where(x => x.outBoundText == AppResources.ButtonTextOutbound)?.ToList()?.ForEach(x =>
                {
                    x.outBoundText = AppResources.ButtonTextSelectOutbound;
                    x.outBoundBgColor = Color.FromHex(AppResources.ColorWhiteBackground);
                    x.outBoundImagePath = "Triangle_outbound.png";
                    x.buttonTextColor = Color.FromHex(AppResources.DarkGrayMobileColor);
                    x.outBoundButtonColor = Color.FromHex(AppResources.ColorRedPrimary);
                    x.outBoundCountButtonColor = Color.FromHex(AppResources.ColorPink);
                    x.outboundImgSource = "Triangle_outbound.png";

                });

                // Marks and counts the chosen outbound result. Together with the decrement above,
                // reselecting the same load leaves its count unchanged: outboundCount 1 drops to
                // 0, then returns to 1 here.
                availableLoads?.items?.Where(x => x.displayNumber == SelectedOutboundOrder)?.ToList()?.ForEach(x =>
                {
                    x.outboundCount = x.outboundCount + 1;
                    x.outBoundText = AppResources.ButtonTextOutbound;
                    x.outBoundImagePath = AppResources.CheckPurpleImagePath;
                    x.outBoundBgColor = Color.FromHex(AppResources.ColorLightPurple);
                    x.outBoundCountButtonColor = Color.FromHex(AppResources.ColorLightPurple);
                    x.buttonTextColor = Color.FromHex(AppResources.DarkGrayMobileColor);
                    x.outboundImgSource = AppResources.CheckPurpleImagePath;
                });

                SendKeyStone = true;
                OnRefreshCommand(true);

                //Inbound re-ordering

                if (!string.IsNullOrEmpty(SelectedInboundLoad?.displayNumber))
                {
                    // Reached only when an inbound load already has a display number; without one,
                    // the outbound branch leaves the list order as it is and does not call
                    // PopulateSearchResults itself.
                    InboundTextColor = Color.Black;

                    if (!string.IsNullOrEmpty(SelectedInboundLoad?.displayNumber))
                    {
                        InboundTabText = "Inbound Selected";
                    }
                    else
                    {
                        InboundTabText = "Select Inbound";
                    }

                    // Results matching the inbound order take the flipped label computed at the
                    // top of the method, with the check icon and a light gray background.
                    availableLoads?.items?.Where(x => x.displayNumber == SelectedInboundOrder)?.ToList()?.ForEach(x =>
                    {
                        x.outBoundText = text;
                        x.outBoundImgSource = "check_icon.png";
                        x.outBoundBgColor = Color.FromHex("#F0F0F0");
                    });


                    // Moves the outbound pick to the head of the list and keeps the rest in their
                    // order, so [A, B, C] with B selected becomes [B, A, C]. Any other results
                    // sharing B's displayNumber are dropped, because the Where excludes every one
                    // of them.
                    var slelctedSearchResult = availableLoads?.items?.FirstOrDefault(x => x.displayNumber == SelectedOutboundOrder);
                    if (slelctedSearchResult != null)
                    {

                        if (slelctedSearchResult?.displayNumber != string.Empty)
                        {
                            var selectedSet = new List<LoadSearchResult>();
                            selectedSet.Add(slelctedSearchResult);

                            selectedSet = selectedSet.Concat(availableLoads?.items?.Where(x => x.displayNumber != SelectedOutboundOrder))?.ToList();
                            availableLoads.items = selectedSet;

                            // The early return skips the line that clears
                            // AppConfiguration.IsOutboundSelectionFirstTime, so on this path that
                            // flag stays as it was.
                            PopulateSearchResults(availableLoads?.items);
                            return;

                        }
                    }

                    // Reached when no result matches SelectedOutboundOrder; the list is
                    // repopulated in its current order.
                    PopulateSearchResults(availableLoads?.items);
                }

                // From now on outbound picks no longer copy displayNumber into
                // SelectedOutboundOrder, according to the check near the top of this branch.
                AppConfiguration.IsOutboundSelectionFirstTime = false;

            }
            else //Inbound
            {
                // A non-empty inbound order requires SelectedInboundLoad to be set, since its
                // members are read and written below without null checks.
                if (!string.IsNullOrEmpty(SelectedInboundOrder))
                {
                    InboundTabText = "Inbound Selected";

                    availableLoads?.items?.Where(x => x.displayNumber == SelectedInboundLoad.displayNumber)?.ToList()?.ForEach(x =>
                    {
                        x.inboundBtnText = AppResources.ButtonTextInbound;
                        x.inboundBtnImgPath = AppResources.CheckResultsImagePath;
                        x.inboundBtnColor = Color.FromHex(AppResources.ColorLightPurple);
                        x.inboundCountBtnColor = Color.FromHex(AppResources.ColorLightPurple);
                        // The shown count is derived as inboundCount + 1 rather than incremented
                        // in place, so repeated calls give the same value: inboundCount 2 shows 3
                        // each time.
                        x.inboundCountNumber = x.inboundCount + 1;
                        x.buttonTextColor = Color.FromHex(AppResources.DarkGrayMobileColor);
                    });

                    SelectedInboundLoad.inboundBtnText = AppResources.ButtonTextInbound;
                    SelectedInboundLoad.inboundBtnImgPath = AppResources.CheckResultsImagePath;
                    SelectedInboundLoad.inboundBtnColor = Color.FromHex(AppResources.ColorLightPurple);
                    SelectedInboundLoad.inboundCountBtnColor = Color.FromHex(AppResources.ColorLightPurple);
                    SelectedInboundLoad.inboundCountNumber = SelectedInboundLoad.inboundCount + 1;
                    SelectedInboundLoad.buttonTextColor = Color.FromHex(AppResources.DarkGrayMobileColor);
                }
                else
                {
                    InboundTabText = "Select Inbound";
                }

                // Keeps the inbound tab visually active, with outbound narrow and gray at width 1
                // and inbound wide at width 3.
                OutboundBoxColor = Color.LightGray;
                OutboundBoxWidth = 1;
                InboundBoxWidth = 3;


                if (!string.IsNullOrEmpty(SelectedInboundOrder))
                {
                    // Both restyling passes run only with a non-empty inbound order: every other
                    // result is prompted with "SELECT INBOUND", and the chosen one gets the
                    // selected purple look.
                    availableLoads?.items?.Where(x => x.displayNumber != SelectedInboundOrder)?.ToList()?.ForEach(x =>
                    {
                        x.outBoundText = "SELECT INBOUND";
                        x.outBoundBgColor = Color.FromHex("#805FC9");
                        x.outBoundButtonColor = Color.FromHex(AppResources.ColorRedPrimary);
                        x.outBoundImagePath = "Triangle_outbound.png";
                        x.outBoundImgSource = AppResources.TriangleOutboundImagePath;
                        x.buttonTextColor = Color.FromHex(AppResources.DarkGrayMobileColor);

                    });

                    availableLoads?.items?.Where(x => x.displayNumber == SelectedInboundOrder)?.ToList()?.ForEach(x =>
                    {
                        x.outBoundText = AppResources.ButtonTextInbound;
                        x.outBoundImagePath = AppResources.CheckPurpleImagePath;
                        x.outBoundBgColor = Color.FromHex(AppResources.ColorLightPurple);
                        x.outBoundCountButtonColor = Color.FromHex(AppResources.ColorLightPurple);
                        x.buttonTextColor = Color.FromHex(AppResources.DarkGrayMobileColor);
                    });
                }
                // Same head-of-list reordering as the outbound branch, keyed on
                // SelectedInboundOrder, so [A, B, C] with inbound B becomes [B, A, C].
                var slelctedSearchResult = availableLoads?.items?.FirstOrDefault(x => x.displayNumber == SelectedInboundOrder);
                if (slelctedSearchResult != null)
                {

                    if (slelctedSearchResult?.displayNumber != string.Empty)
                    {
                        var selectedSet = new List<LoadSearchResult>();
                        selectedSet.Add(slelctedSearchResult);

                        selectedSet = selectedSet.Concat(availableLoads?.items?.Where(x => x.displayNumber != SelectedInboundOrder))?.ToList();
                        availableLoads.items = selectedSet;



                        PopulateSearchResults(availableLoads?.items);
                        return;

                    }
                }
                // No matching result, so the list is repopulated without reordering.
                PopulateSearchResults(availableLoads?.items);
            }
        }

        /// <summary>
        /// Returns the round-trip screen to its starting state: both picks and order numbers are
        /// cleared, the outbound tab is active (button color, width 3) and the inbound tab inactive
        /// (gray, width 1), and both page counters go back to 1. UpdatePageTitle runs last so the
        /// title reflects the cleared values. The order numbers become null, not empty.
        /// </summary>
        private void ResetRoundTripValues()
        {
            SelectedOutboundLoad = null;
            SelectedInboundLoad = null;
            CurrentSelectedtab = string.Empty;
            SelectedOutboundLoad = null;
            SelectedInboundOrder = null;
            SelectedOutboundOrder = null;
            OutboundTabText = "Select Outbound";
            InboundTabText = "Select Inbound";
            OutboundTextColor = Color.Black;
            OutboundBoxColor = Color.FromHex(BUTTON_BG_COLOR);
            OutboundBoxWidth = 3;
            InboundTextColor = Color.Gray;
            InboundBoxColor = Color.LightGray;
            InboundBoxWidth = 1;
            CurrentOutboundPage = 1;
            CurrentInboundPage = 1;
            UpdatePageTitle();
        }

        /// <summary>
        /// Prism runs this before the page appears. Because it is async void its caller cannot see
        /// failures, so the outer try catches everything and reports it.
        /// </summary>
        public async virtual void OnNavigatingTo(NavigationParameters parameters)
        {
            try
            {
                // Opened from the posted trucks page (VIEW LOADS): back returns there.
                if (parameters?.ContainsKey(nameof(AppParameterKey.PostedTrucksPage)) == true)
                {
                    // This only ever sets IsFromPostedTrucks to true; nothing in this method
                    // clears it.
                    IsFromPostedTrucks = true;
                }
                // The voice-command setting is awaited and the change is raised by hand so the
                // binding refreshes.
                IsVoiceCommandVisible = await IsVoiceCommandOn();
                OnPropertyChanged(nameof(IsVoiceCommandVisible));

                // IsRoundTrip is updated only on forward navigation; a BACK_BUTTON return keeps
                // the mode the page already had.
                if (parameters != null && parameters.ContainsKey("IsRoundTrip") && !parameters.ContainsKey("BACK_BUTTON"))
                {
                    IsRoundTrip = parameters.GetValue<bool>("IsRoundTrip");
                }

                if (parameters.ContainsKey("USerSearchedAllEquipment"))
                {
                    UserSearchedAllEquipments = parameters.GetValue<bool>("USerSearchedAllEquipment");
                }

                // A passed sort option is applied before any of the search handling below.
                if (parameters.ContainsKey("SORT_OPTION"))
                {
                    SelectedSortOption = parameters.GetValue<string>("SORT_OPTION");
                    await SortList(SelectedSortOption);

                }

                // Returns from the email request, email confirmation or drive-for-us pages allow
                // list refresh and skip the whole search branch in the else below.
                if (parameters.ContainsKey("RequestEmailPopUpPage") || parameters.ContainsKey("EmailConfirmationPopUpPage") || parameters.ContainsKey("DriveForUsPage"))
                {
                    CanRefreshList = true;
                    if (parameters.ContainsKey("EmailConfirmationPopUpPage") || parameters.ContainsKey("DriveForUsPage"))
                    {
                        StopTimerRE = false;
                        if (parameters.ContainsKey("EmailConfirmationPopUpPage"))
                        {
                            emailIdSent = true;
                        }

                        // One-shot 120-second timer: returning false stops Device.StartTimer after
                        // its first tick, and the tick clears StopTimer.
                        Device.StartTimer(TimeSpan.FromSeconds(120), () =>
                        {
                            if (StopTimer)
                            {
                                Device.BeginInvokeOnMainThread(() => { });
                            }
                            StopTimer = false;
                            return false;
                        });
                    }

                    if (parameters.ContainsKey("DriveForUsPage"))
                    {
                        // emailIdSent is a field, so an email confirmed on an earlier navigation
                        // still keeps StopTimerRE false here.
                        StopTimerRE = !emailIdSent;
                        navigateFromSignUp = true;
                        popUpShown = true;
                        // An empty DriveForUsPage value sends the user on to SignUpPage.
                        if (parameters.GetValue<string>("DriveForUsPage").Equals(""))
                        {
                            await _navigationService.NavigateAsync("SignUpPage", null, true, true);
                        }
                    }
                }
                else
                {
                    CanRefreshList = false;
                    // The location prompt is considered only when more than 30 seconds have passed
                    // since the previous navigation. LastNavigatedTime is updated every time, so
                    // two navigations 20 seconds apart skip the check.
                    var timeSinceLastNavigation = DateTime.Now.Subtract(LastNavigatedTime);
                    LastNavigatedTime = DateTime.Now;
                    if (timeSinceLastNavigation.TotalSeconds > 30)
                    {
                        var isGuestUser = AppConfiguration.User == null || AppConfiguration.User.isGuest;
                        // The prompt also needs no earlier prompt from this page, no parameters, a
                        // page that is not appearing for the first time, a signed-in non-guest
                        // user, no "not now" choice for this page, and no location page already
                        // open.
                        if (!IsLocationCheckInsideMarked && (parameters == null || parameters.Count == 0) && !IsAppearingFirstTime && !isGuestUser
                            && !LocationServicePageViewModel.notNowListPages.Contains("LoadSearchResultsPage") && !LocationServicePageViewModel.IsPageOpen)
                        {
                            var deviceSettingsService = Xamarin.Forms.DependencyService.Get<IDeviceSettingsService>();
                            if (deviceSettingsService.isNetworkReachable() && !deviceSettingsService.CheckLocationSettings())
                            {
                                // Both flags are set before navigating, so this page does not
                                // prompt again and the shared IsPageOpen check stops a second
                                // location page from opening.
                                IsLocationCheckInsideMarked = true;
                                var locationParameters = new NavigationParameters { { "PageName", "LoadSearchResultsPage" } };
                                LocationServicePageViewModel.IsPageOpen = true;
                                await _navigationService.NavigateAsync("LocationServicePage", locationParameters);
                            }
                        }
                    }

                    if (AppConfiguration.User != null && !AppConfiguration.User.isGuest)
                    {
                        CheckGPSTracking();
                    }

                    try
                    {
                        // A New navigation, or null parameters, that did not come from posted
                        // trucks returns here, before any search work. If this check throws, the
                        // error is only printed and execution goes on.
                        if (!parameters.ContainsKey(nameof(AppParameterKey.PostedTrucksPage)) && (parameters == null ||
                            NavigationMode.New.Equals(parameters.GetNavigationMode()))) return;

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.StackTrace);
                    }


                    // With no stored query the page starts at page 1 with the default filters and
                    // runs the default search.
                    if (LoadSearchQueryParameters == null)
                    {
                        CurrentPage = 1;
                        PopulateSearchFilters();
                        await PerformDefaultSearch();
                    }
                    else
                    {
                        // BackRwdsTnM forwards to CarrierRewardsPage with the driver name, while
                        // ComingFrom only hides the loading page and changes nothing else.
                        if (parameters != null && parameters.ContainsKey("BackRwdsTnM")) await _navigationService.NavigateAsync("CarrierRewardsPage", new NavigationParameters { { "DriverName", AppConfiguration.DriverUsername } });
                        else if (parameters != null && parameters.ContainsKey("ComingFrom"))
                        {
                            Xamarin.Forms.DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        }
                        else
                        {
                            if (parameters.ContainsKey("EquipmentList"))
                            {
                                Equipments = parameters.GetValue<List<string>>("EquipmentList");
                                OnPropertyChanged(nameof(Equipments));
                            }
                            if (parameters.ContainsKey("EquipmentFilterList"))
                            {
                                EquipmentResponseList = parameters.GetValue<List<EquipmentListPresentationModel>>("EquipmentFilterList");
                                OnPropertyChanged(nameof(EquipmentResponseList));
                            }
                            if (parameters.ContainsKey("FirstTimeFilterSearch"))
                                IsFirstTimeFilterSearch = parameters.GetValue<bool>("FirstTimeFilterSearch");

                            if (parameters.ContainsKey("PageName"))
                                PageName = parameters.GetValue<string>("PageName");
                            // Added this to get the search values back if the user navigates back from add/edit shipment page
                            if (!parameters.ContainsKey("BACK_BUTTON") && !parameters.ContainsKey("RateYourExperiencePage"))
                            {
                                // Any forward arrival that is not from RateYourExperiencePage
                                // starts a fresh result set: page 1, no remembered outbound or
                                // inbound pick, and an empty return range.
                                CurrentPage = 1;
                                previousSelectedOutboundLoadIdentifier = null;
                                previousSelectedInboundLoadIdentifier = null;
                                SelectedReturnRange = new RangeFilterRequest<string>();

                                // performDefaultSearch wins over any passed query, and the return
                                // means none of the result handling below runs.
                                if (parameters.ContainsKey("performDefaultSearch"))
                                {
                                    await PerformDefaultSearch();
                                    return;
                                }
                                else
                                {
                                    if (parameters.ContainsKey("LOAD_SEARCH_QUERY_PARAMETERS"))
                                        LoadSearchQueryParameters = parameters.GetValue<Dictionary<string, object>>("LOAD_SEARCH_QUERY_PARAMETERS");

                                    if (LoadSearchQueryParameters != null)
                                    {
                                        if (IsRoundTrip)
                                        {
                                            // Round trips take the return range from
                                            // deliveryDateEarly. The explicit cast throws if the
                                            // stored value has another type, and the outer catch
                                            // handles that.
                                            if (LoadSearchQueryParameters.ContainsKey("deliveryDateEarly"))
                                                SelectedReturnRange = (RangeFilterRequest<string>)LoadSearchQueryParameters["deliveryDateEarly"];

                                            if(LoadSearchQueryParameters.ContainsKey("EQUIPMENT_CATEGORIES"))                                            
                                                isEquipmentSelected = true;                                            

                                            if (!parameters.ContainsKey("BACK_BUTTON"))
                                            {
                                                if (IsRoundTrip && LoadSearchQueryParameters.ContainsKey("pickupDateEarly"))
                                                    OutboundPickupRange = (RangeFilterRequest<string>)LoadSearchQueryParameters["pickupDateEarly"];

                                                // OutboundDestibation is set only when both city and
                                                // state keys exist, and only the city is kept.
                                                if (LoadSearchQueryParameters.ContainsKey("DESTINATION_CITY") && LoadSearchQueryParameters.ContainsKey("DESTINATION_STATE"))
                                                    OutboundDestibation = LoadSearchQueryParameters["DESTINATION_CITY"].ToString();
                                            }

                                        }

                                        UpdateSearchFilter(LoadSearchQueryParameters);


                                        // Arrivals from pages other than HomePreferencesPage,
                                        // ActionSheetPage or posted trucks record the query as a
                                        // recent search and clear any active saved search.
                                        if (parameters.ContainsKey("PageName") &&
                                            !"HomePreferencesPage".Equals(parameters.GetValue<string>("PageName")) &&
                                            !"ActionSheetPage".Equals(parameters.GetValue<string>("PageName")) && !parameters.ContainsKey("PostedTrucksPage"))
                                        {
                                            UpdateRecentSearch(LoadSearchQueryParameters);
                                            var savedSearch = string.Empty;
                                            AppConfiguration.ActiveSavedSearchName = savedSearch;
                                            SavedSearchName = savedSearch;
                                            IsSavedSearchAvailable = false;
                                            currentSelectedSavedSearchModel = null;
                                        }

                                        UpdatePickerValues();
                                        IsGuestMode = parameters.GetValue<bool>("GuestMode");
                                        MessagingCenter.Send(this, "itemRefreshed");
                                    }

                                    // The result count defaults to 0 when the caller passes none.
                                    TotalItemsCount = parameters.ContainsKey("LOADS_COUNT") ? parameters.GetValue<int>("LOADS_COUNT") : 0;

                                    IsFirstTimeFilterSearch = parameters.ContainsKey("FirstTimeFilterSearch") ? parameters.GetValue<bool>("FirstTimeFilterSearch") : false;

                                    if (availableLoads != null)
                                    {
                                        // Items are replaced by the passed results, or null when
                                        // none are passed. This happens only if availableLoads
                                        // already exists; otherwise nothing is populated here.
                                        availableLoads.items = parameters.ContainsKey("LOAD_SEARCH_RESULTS") ? parameters.GetValue<List<LoadSearchResult>>("LOAD_SEARCH_RESULTS") : null;
                                        availableLoads.totalItemCount = TotalItemsCount;

                                        if (parameters.ContainsKey("savesearchname"))
                                        {
                                            var name = parameters.GetValue<string>("savesearchname");
                                            AppConfiguration.ActiveSavedSearchName = name;
                                            SavedSearchName = name;
                                            if (!string.IsNullOrEmpty(SavedSearchName))
                                            {
                                                IsSavedSearchAvailable = true;
                                            }
                                        }

                                        await PopulateSearchResults(availableLoads.items, SavedSearchName);
                                    }

                                    // The refresh stamp and the load-dependent components update
                                    // only when at least one load was reported, and the stamp is
                                    // formatted with the invariant culture.
                                    if (TotalItemsCount != 0)
                                    {
                                        LastRefreshed = "Updated: " + DateTime.Now.ToString(dateTimeDisplayFormat, CultureInfo.InvariantCulture);
                                        DisplayComponentsBasedOnLoadAvailability();
                                    }

                                    if (parameters.ContainsKey("PostedTrucksPage"))
                                    {
                                        selectedTab = string.Empty;
                                        OnToggleLoadsTab("AllLoads", false);
                                    }
                                }
                            }
                            if (parameters.ContainsKey("BACK_BUTTON") && !parameters.ContainsKey("RateYourExperiencePage") && !IsClusterView)
                            {
                                // On a BACK_BUTTON return the stored query's PAGENO becomes
                                // CurrentPage. Removing the key first matters because
                                // Dictionary.Add throws ArgumentException on an existing key.
                                LoadSearchQueryParameters.Remove("PAGENO");
                                LoadSearchQueryParameters.Add("PAGENO", CurrentPage);
                            }

                            // A passed savesearchname becomes the active saved search. Otherwise
                            // the saved search is cleared unless currentsearch is passed as false
                            // or the user came from HomePreferencesPage.
                            if (parameters.ContainsKey("savesearchname"))
                            {
                                var name = parameters.GetValue<string>("savesearchname");
                                AppConfiguration.ActiveSavedSearchName = name;
                                SavedSearchName = name;
                                if (!string.IsNullOrEmpty(SavedSearchName))
                                {
                                    IsSavedSearchAvailable = true;
                                }
                            }
                            else
                            if (!parameters.ContainsKey("currentsearch") || parameters.GetValue<bool>("currentsearch"))
                            {
                                //if its coming from Edit Preference don't remove the selected saved search name.
                                if (!parameters.ContainsKey("PageName") || !"HomePreferencesPage".Equals(parameters.GetValue<string>("PageName")))
                                {
                                    // Clears the active saved-search name in both AppConfiguration
                                    // and this view model, and drops the selected saved-search
                                    // model.
                                    var name = string.Empty;
                                    AppConfiguration.ActiveSavedSearchName = name;
                                    SavedSearchName = name;
                                    currentSelectedSavedSearchModel = null;
                                    IsSavedSearchAvailable = false;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure anywhere in navigation handling hides the loading page, sends a log
                // line, and reports the exception with its stack trace, message and inner
                // exception to App Center Crashes. The navigation itself is not retried.
                Xamarin.Forms.DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                _brokerageService.SendLogs("Crash in LoadSearchResultsPageViewModel OnNavigatedTo" + ex.Message);

                var properties = new Dictionary<string, string>
                            {
                                { "StackTrace", ex.StackTrace },
                                { "Error", ex.Message },
                                { "Exception", ex.InnerException?.ToString()}
                            };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, properties);

            }
        }
    }
}
