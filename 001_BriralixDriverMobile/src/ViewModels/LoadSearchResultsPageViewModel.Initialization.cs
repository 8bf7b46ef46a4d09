/*
 * Prepares the load search results page by asking for location permission in a platform-specific
 * way, running the first search, deciding whether the map shows the user's position and, for
 * signed-in users with loadboard access, loading rewards terms acceptance and a rewards expiry
 * notice. A separate method decides whether to open the load search guidance page from the GPS
 * banner status and flags on the stored "RewardsNotify" sign-up record. The permissionPrompted
 * field and the "loc_permission_displayed" preference keep the permission prompt from repeating. A
 * loading overlay is shown at the start of both flows and hidden when they end.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Common.Helpers;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class LoadSearchResultsPageViewModel : BindableBase, INavigationAware, IActiveAware
    {
        async Task ShowLoadSearchGuidance()
        {
            var isLoadSearchGuidanceShown = await IsLoadSearchGuidanceShown();
            if (!isLoadSearchGuidanceShown)
            {
                var signUPConfirmationRecord = await DatabaseInstance.SignUpDatabase.CheckNotificationStatus("RewardsNotify");
                // When live chat is not visible the banner counts as dismissed. Otherwise both
                // LiveChatGuidanceShown and LiveChatDismissed must be true on the record, so a
                // missing record, or one of another type, gives false.
                bool isGpsBannerDismissed = AppConfiguration.IsLiveChatVisible ? (signUPConfirmationRecord as SignUpConfirmationRecord)?.LiveChatGuidanceShown == true && ((SignUpConfirmationRecord)signUPConfirmationRecord)?.LiveChatDismissed == true : true;
                var isGpsGuidanceShown = await IsGpsGuidanceShown();
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                // Since GhostMode differs from ContinuousGPSTracking, this branch is taken for any
                // status other than ContinuousGPSTracking, provided the banner counts as
                // dismissed.
                if ((CurrentGPSBannerStatus == CommonUtilities.GpsBannerStatus.GhostMode || CurrentGPSBannerStatus != CommonUtilities.GpsBannerStatus.ContinuousGPSTracking) && isGpsBannerDismissed)
                {
                    await _navigationService.NavigateAsync("LoadSearchGuidancePage");
                }
                else if (CurrentGPSBannerStatus == CommonUtilities.GpsBannerStatus.ContinuousGPSTracking && isGpsGuidanceShown && isGpsBannerDismissed && ((SignUpConfirmationRecord)signUPConfirmationRecord)?.GPSGuidanceDismissed == true)
                {
                    // Under continuous tracking the guidance opens only after the GPS guidance has
                    // also been shown and its GPSGuidanceDismissed flag is true on the record.
                    await _navigationService.NavigateAsync("LoadSearchGuidancePage");
                }
            }
            // Hiding runs even when guidance was already shown and the overlay was never opened in
            // this method.
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

        async Task InitializePage()
        {
            try
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                PermissionStatus locationPermissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

                // The iOS prompt runs at most once per view model instance, only while device
                // location is on and permission is not yet granted.
                if (Device.RuntimePlatform == Device.iOS && DependencyService.Get<IDeviceSettingsService>().IsDeviceLocationEnabled() && !permissionPrompted && locationPermissionStatus != PermissionStatus.Granted)
                {
                    permissionPrompted = true;
                    if (DeviceInfo.VersionString.Contains("14"))
                    {
                        // This loop runs only on iOS version strings containing "14". It awaits a
                        // permission request and polls once a second until the status leaves
                        // Unknown. The polled result is stored, so the map decision below uses it.
                        while ((locationPermissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>()) == PermissionStatus.Unknown)
                        {
                            // Checks the status again before each new request so the loop can stop
                            // as soon as the user grants access.
                            if (await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted)
                            {
                                break;
                            }
                            locationPermissionStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                            await Task.Delay(1000);
                        }
                    }
                    else
                    {
                        locationPermissionStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    }
                }

                // On Android the persisted preference limits the prompt to once across launches,
                // in addition to the per-instance permissionPrompted guard.
                if (Device.RuntimePlatform == Device.Android && DependencyService.Get<IDeviceSettingsService>().IsDeviceLocationEnabled()
                    && !Preferences.Get("loc_permission_displayed", false) && !permissionPrompted && locationPermissionStatus != PermissionStatus.Granted)
                {
                    permissionPrompted = true;
                    Preferences.Set("loc_permission_displayed", true);
                    locationPermissionStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                }

                if (!AppConfiguration.User.isGuest)
                {
                    CheckGPSTracking();
                    if (App.NavigateToLoadboardForDeepLink)
                    {
                        // The deep-link flag is cleared before the search is awaited, so a later
                        // initialization runs the default search instead of repeating the
                        // posted-truck search.
                        App.NavigateToLoadboardForDeepLink = false;
                        await PerformSearchForPostedTruck(App.PostedTruckIdFromDeepLink);
                        App.PostedTruckIdFromDeepLink = string.Empty;
                    }
                    else
                    {
                        await PerformDefaultSearch();
                    }
                }
                else
                {
                    await PerformDefaultSearchForGuest();
                }

                // If permission is granted but ghost mode is on, location is off or the policy is
                // not accepted, neither branch runs and IsShowingUser keeps its current value.
                if (locationPermissionStatus != PermissionStatus.Granted)
                {
                    customMap.IsShowingUser = false;
                }
                else if (locationPermissionStatus == PermissionStatus.Granted && !AppConfiguration.IsGhostModeEnabled && AppConfiguration.IsLocationEnabled && AppConfiguration.IsPolicyAccepted)
                {
                    customMap.IsShowingUser = true;
                    DependencyService.Get<IDeviceSettingsService>().StartMonitoringSignificantLocationUpdates();
                }

                if (!AppConfiguration.User.isGuest)
                {
                    // The terms check runs once, until FirstTimeCarrierLoyaltyCheckDone is set. A
                    // null result leaves the rewards flag unchanged, and a null
                    // HasAcceptedTermsAndConditions sets it to false.
                    if (!AppConfiguration.HasAcceptedTermsAndConditions && !AppConfiguration.FirstTimeCarrierLoyaltyCheckDone && HasLoadboardAccess)
                    {
                        var result = await _carrierLoyaltyService.GetTermsAndConditionsAcceptance(CommonUtilities.DeviceId, AppConfiguration.CarrierCode);
                        if (result != null)
                        {
                            AppConfiguration.HasAcceptedTermsAndConditionsCarrierRewards = result.HasAcceptedTermsAndConditions.HasValue ? result.HasAcceptedTermsAndConditions.Value : false;
                        }
                        AppConfiguration.FirstTimeCarrierLoyaltyCheckDone = true;
                    }
                    if (HasLoadboardAccess)
                    {
                        var recordSignUpConfirmation = await DatabaseInstance.SignUpDatabase.CheckNotificationStatus("RewardsNotify");
                        // The expiry notice is fetched only when no "RewardsNotify" record exists
                        // and no notice has been shown yet.
                        if (recordSignUpConfirmation == null && !AppConfiguration.IsNotificationShown)
                        {
                            var loyaltyBonusExpiry = await _brokerageService.GetRewardsExpiryStatus(AppConfiguration.CarrierCode);
                            if (loyaltyBonusExpiry != null)
                            {
                                var expiryMonth = loyaltyBonusExpiry.expiryMonth;
                                var expiryYear = loyaltyBonusExpiry.expiryYear;
                                this.ExpiryAmount = string.Format("${0} ", loyaltyBonusExpiry.amountToExpire);
                                this.OfYourRewardsText = string.Format("of your Rewards ");
                                // The month abbreviation comes from the first of the expiry month,
                                // so month 3 gives "Mar". The day is the last day of that month. A
                                // month outside 1–12 makes the DateTime constructor throw, and the
                                // catch below handles it.
                                this.ExpiryDate = $"expire on {new DateTime(expiryYear, expiryMonth, 1).ToString("MMM", CultureInfo.InvariantCulture)} {CommonUtilities.LastDayOfMonth(expiryMonth, expiryYear)}, {expiryYear}";
                                this.ShowNotification = true;
                                // These three properties are set through plain assignments, so
                                // change notifications are raised here by hand for the bindings.
                                OnPropertyChanged("ExpiryAmount");
                                OnPropertyChanged("OfYourRewardsText");
                                OnPropertyChanged("ExpiryDate");
                            }
                            // The flag is set even when the expiry lookup returns null, so the
                            // lookup is not retried.
                            AppConfiguration.IsNotificationShown = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends initialization without an error being shown, and the
                // remaining steps are skipped. The overlay is hidden here and hidden again in
                // finally.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
            finally
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();

            }
        }

        async Task<BrokerageService.LoadsSearchData> FetchAvailableLoads()
        {
            // Guest mode and round trip come from the view model's own state, and the carrier code
            // comes from the app configuration.
            return await _brokerageService.GetAvailableLoads(LoadSearchQueryParameters, AppConfiguration.CarrierCode, IsGuestMode, false, IsRoundTrip);
        }
    }
}
