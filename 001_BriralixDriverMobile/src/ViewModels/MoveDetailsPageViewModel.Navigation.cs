/*
 * Handles arrival on the move details page by reading Prism navigation parameters and updating the
 * view model's bindable state, then loading rate confirmation access and the reload count.
 * OnNavigatedTo checks each known parameter key in turn; some keys set flags and raise change
 * notifications, while others open the camera, submit a POD or navigate onward. A notification
 * arrival fetches or receives a MoveDetail, fills the page, may divert to a GPS tracking page, and
 * then opens the stop page named by "ModalToDisplay". A MoveDetail or check call arrival instead
 * passes the detail to HandleZenteVexDetail, using a locally stored assigned move first when IsNA
 * is false. Any exception inside the try hides the loading page and skips the remaining steps.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Briralix.DriverMobile.APIAIVoiceAssistant;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Views;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel : BindableBase, Prism.Navigation.INavigationAware, Prism.Navigation.INavigatedAware, Prism.Navigation.INavigatingAware
    {
        /// <summary>
        /// Because this is async void, Prism cannot await it: navigation completes while everything
        /// after the first await is still running, and exceptions are only handled by the try block
        /// below.
        /// </summary>
        public async void OnNavigatedTo(Prism.Navigation.NavigationParameters parameters)
        {
            // The flag reset is queued on the thread pool and not awaited, so it may finish after
            // later steps have run.
            _ = Task.Run(() =>
            {
                DatabaseInstance.UpdateDownloadTimeAfterGetEquipmentDetails = false;
            });

            // The map section is visible on iOS and hidden on every other platform, and the change
            // is raised explicitly by name.
            IsViewMapSectionVisible = Device.RuntimePlatform == "iOS";
            OnPropertyChanged("IsViewMapSectionVisible");

            try
            {

                // The POD blob save runs on a pool thread but is awaited, so no later parameter is
                // handled until the save completes.
                if (parameters.ContainsKey("Podimagelist"))
                {
                    await Task.Run(async () =>
                    {
                        await SavePodBlobObject();
                    });
                }

                if (parameters.ContainsKey("innertab"))
                {
                    ActiveText = parameters.GetValue<string>("innertab");
                    // due to ripple ux / api changes, backend returns completed instead of delivered.
                    ActiveText = ActiveText == "Completed" ? "Delivered" : ActiveText;
                }

                // OpenCameraAsync is not awaited here, so the camera flow starts while handling
                // continues. It reads the display number and trip id from PresentationModel, which
                // must already be set.
                if (parameters.ContainsKey("EbolUploadOption"))
                {
                    var docType = parameters.GetValue<string>("EbolUploadOption");
                    var previousPage = parameters.GetValue<string>("PageName");
                    var Upload_Source = parameters.GetValue<string>("Upload_Source");
                    OpenCameraAsync(Upload_Source, PresentationModel.displayNumber, PresentationModel.tripId, SelectedLoadIdentifier, null, docType, previousPage);
                }

                if (parameters.ContainsKey("PODRetake"))
                {
                    await OpenCameraAsync("Pod", PresentationModel.displayNumber, PresentationModel.tripId, SelectedLoadIdentifier, PresentationModel);
                }

                if (parameters.ContainsKey("PODSUMBIT"))
                {
                    CallSumbitPOD();
                }

                if (parameters.ContainsKey("IsStartMovePerformed"))
                {
                    IsStartMovePerformed = parameters.GetValue<bool>("IsStartMovePerformed");
                }

                // The POD preview opens modally without being awaited, and only the display number
                // is passed to it.
                if (parameters.ContainsKey("EbolSubmitOption"))
                {
                    var naviParams = new NavigationParameters
                    {
                        {
                            "DisplayNumber", PresentationModel.displayNumber
                        }
                    };
                    _ = _navigationService.NavigateAsync("PODPreviewPage", naviParams, useModalNavigation: true, animated: true);
                }

                if (parameters.ContainsKey("maintab"))
                {
                    // Enum.Parse throws on any string that is not a MyLoadsCategoryTab name; the
                    // catch then skips every later step.
                    SelectedMyLoadsCategoryTab = (MyLoadsCategoryTab)Enum.Parse(typeof(MyLoadsCategoryTab), parameters.GetValue<string>("maintab"));
                    OnPropertyChanged(nameof(SelectedMyLoadsCategoryTab));
                }

                if (parameters.ContainsKey("Drivername"))
                {
                    DriverUserName = parameters.GetValue<string>("Drivername");
                    // A missing driver name is shown as "-".
                    DriverUserName = DriverUserName != null ? DriverUserName : "-";
                    OnPropertyChanged(nameof(DriverUserName));
                }


                if (parameters.ContainsKey("IsValidationRequired"))
                {
                    IsValidationRequired = parameters.GetValue<bool>("IsValidationRequired");
                    OnPropertyChanged(nameof(IsValidationRequired));
                    // overwritte on fields depending on the Validation Required
                    HasFinancialAccess = !IsValidationRequired && HasFinancialAccess && HasLoadboardAccesss;
                    OnPropertyChanged(nameof(HasFinancialAccess));
                }

                if (parameters.ContainsKey("innertab"))
                {
                    // The raw tab string is parsed here, not the "Delivered" form stored in
                    // ActiveText, and a name that is not a MyLoadsStatusTab makes Enum.Parse
                    // throw.
                    selectedLoadsStatusTab = (MyLoadsStatusTab)Enum.Parse(typeof(MyLoadsStatusTab), parameters.GetValue<string>("innertab"));
                }

                if (parameters.ContainsKey("maintab"))
                {
                    // The field is set without a change notification and is used later to choose
                    // the truck-load branches.
                    selectedLoadCategoryTab = (MyLoadsCategoryTab)Enum.Parse(typeof(MyLoadsCategoryTab), parameters.GetValue<string>("maintab"));
                    if (parameters.ContainsKey("MoveDetail"))
                    {
                        // A stored fleet detail takes precedence over the parameter. A null detail
                        // also yields true, because a null status never equals START_LOAD.
                        var MoveDetailforupdate = MoveDetailsForFleetUser is null ? parameters.GetValue<MoveDetail>("MoveDetail") : MoveDetailsForFleetUser;
                        IsStartMovePerformed = MoveDetailforupdate?.status != Common.Helpers.Constants.START_LOAD;
                    }

                    // For example, on the TruckLoads category the Upcoming tab always shows
                    // dispatch, while any other tab shows it only when the move has not started.
                    CanVisibleDispatch = (selectedLoadsStatusTab == MyLoadsStatusTab.Upcoming || IsStartMovePerformed == false) && selectedLoadCategoryTab == MyLoadsCategoryTab.TruckLoads;
                    OnPropertyChanged(nameof(CanVisibleDispatch));
                }

                if (parameters.ContainsKey("IsLoadProcessingWithinBusinessTimings"))
                {
                    IsLessThenThresholdTime = parameters.GetValue<bool>("IsLoadProcessingWithinBusinessTimings");
                }

                if (parameters.ContainsKey("DispatchValidationIcon"))
                {
                    DispatchValidationIcon = parameters.GetValue<string>("DispatchValidationIcon");
                    OnPropertyChanged(nameof(DispatchValidationIcon));
                }

                if (parameters.ContainsKey("isDeliveryDiscrepancyReported"))
                {
                    // Only the presence of the key matters; its value is ignored.
                    DelivaryDiscrepancyReported = true;
                }

                if (parameters.ContainsKey("IsDispatchAdded"))
                {
                    IsDispatchDetailsAdded = parameters.GetValue<bool>("IsDispatchAdded");
                    IsDispatchDetailsNotAdded = !IsDispatchDetailsAdded;
                    DispatchDetailsText = IsDispatchDetailsAdded ? "EDIT DRIVER DISPATCH" : "ADD DRIVER DISPATCH";
                    OnPropertyChanged(nameof(IsDispatchDetailsAdded));
                    OnPropertyChanged(nameof(IsDispatchDetailsNotAdded));
                    OnPropertyChanged(nameof(DispatchDetailsText));
                }

                if (parameters.ContainsKey("isIberianLoad"))
                {
                    isIberianLoad = parameters.GetValue<bool>("isIberianLoad");
                }

                if (parameters.ContainsKey("isBOLRequiredLoad"))
                {
                    isBOLRequiredLoad = parameters.GetValue<bool>("isBOLRequiredLoad");
                }
                // Set only when the MoveDetail or check call branch handles a non-null detail; it
                // suppresses the CallLoadDetails refresh further down.
                bool isModalOpenedForFleetUserFlow = false;
                if (parameters.ContainsKey("NotificationTrigger") && parameters.GetValue<bool>("NotificationTrigger"))
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    MoveDetail moveDetail;
                    if (parameters.ContainsKey("loadId"))
                    {
                        SelectedLoadIdentifier = parameters.GetValue<string>("loadId");
                        // With a loadId, the detail is fetched through TaskRunner with
                        // FetchFromBackend set to true, and ReturnData is then cast to MoveDetail.
                        var taskResult = await TaskRunner.ProcessTask(new ZenteVexDetailsTask
                        {
                            WorkOrderIdentifier = SelectedLoadIdentifier,
                            FetchFromBackend = true
                        }, true);
                        moveDetail = (Services.Dto.Loads.MoveDetail)taskResult.ReturnData;
                    }
                    else
                    {
                        // Without a loadId, the MoveDetail parameter must be present; a null
                        // detail throws on the next line, and the catch then hides the loading
                        // page.
                        moveDetail = parameters.GetValue<MoveDetail>("MoveDetail");
                        SelectedLoadIdentifier = moveDetail.loadIdentifier;
                        OnPropertyChanged(nameof(SelectedLoadIdentifier));
                    }
                    if (moveDetail is not null)
                    {
                        // PopulateLoadDetails reads the stops' rows.
                        PopulateMoveServicesList(moveDetail);
                        await PopulateLoadDetails(moveDetail);
                    }
                    // The loading page is hidden before any onward navigation, including the early
                    // tracking redirect.
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                    // The tracking prompt is shown at most once while the counter stays below 1;
                    // for example, it goes from 0 to 1 on the first prompt, so later notifications
                    // skip this block.
                    if (!parameters.ContainsKey("rate-confirmation"))
                        if (AppConfiguration.ESCALATION_COUNT_ENABLE_TRACKING < 1)
                        {
                            if (await CommonUtilities.IsGpsTrackingDisabled())
                            {
                                AppConfiguration.ESCALATION_COUNT_ENABLE_TRACKING += 1;
                                // The same parameter set is reused, with START_MOVE and EN_TRKNG
                                // added, and the early return skips the stop page, rate
                                // confirmation and reload count.
                                parameters.Add("START_MOVE", moveDetail);
                                parameters.Add("EN_TRKNG", "EN_TRKNG");
                                await _navigationService.NavigateAsync(nameof(AddNewDriversResultPage), parameters);
                                return;
                            }
                        }

                    // parameters will have consolidateservices object if load type is consolidate  
                    if (!parameters.ContainsKey("rate-confirmation"))
                    {
                        // A value that matches no case, or is not a string, falls through to
                        // default.
                        switch (parameters["ModalToDisplay"] as string)
                        {
                            case "ArrivedAtOriginPage":
                                // For consolidated loads, the first row whose check call button is
                                // visible is found and matched by order number to a service. That
                                // service's mappingId is taken from
                                // PresentationModel.consolidatedServices, and the arrival page
                                // receives every later service.
                                if (moveDetail.consolidatedServices != null && moveDetail?.consolidatedServices?.Count > 0)
                                {
                                    var movedetailobj = LoadDetailList.ToList().Find(item => item.CheckCallButtonVisibile);
                                    var serviceobj = moveDetail.services.Find(st => st.customerOrderNumber == movedetailobj?.OrderNumber);
                                    var mappingid = PresentationModel.consolidatedServices.FirstOrDefault(st => st.serviceCoordinateKey == serviceobj?.serviceCoordinateKey)?.mappingId;
                                    // Services with a mappingId at or below the current one become
                                    // null, and the next line drops them. For example, a current
                                    // mappingId of 2 with services 1, 2, 3 and 4 leaves 3 and 4. A
                                    // null or zero mappingId gives an empty list.
                                    var nextServices = mappingid > 0 ? PresentationModel.services.Select(st => { return st.mappingId > mappingid ? st : null; }).ToList() : new List<MoveService>();
                                    nextServices = nextServices.ToList().FindAll(st => st != null);
                                    parameters.Add("ConsolidateArrivalServices", nextServices);
                                }
                                await _navigationService.NavigateAsync("ArrivedAtOriginPage", parameters);
                                break;
                            case "DepartedOriginPage":
                                await _navigationService.NavigateAsync("DepartedOriginPage", parameters);
                                break;
                            case "ArrivedAtDestinationPage":
                                await _navigationService.NavigateAsync("ArrivedAtDestinationPage", parameters);
                                break;
                            case "DepartedDestinationPage":
                                await _navigationService.NavigateAsync("DepartedDestinationPage", parameters);
                                break;
                            default:
                                // The start move modal opens only when the status equals
                                // START_LOAD.
                                if (moveDetail != null && Common.Helpers.Constants.START_LOAD.Equals(moveDetail.status))
                                {
                                    await NavigateToStartMoveModalFromNotification();
                                }
                                break;
                        }
                    }
                    // The page scrolls to the rate confirmation content only when the detail
                    // arrived as a parameter, not when it was fetched by loadId.
                    if (!parameters.ContainsKey("loadId"))
                        this.ScrollActionToRateConContent.Invoke();
                    moveDetail = null;
                }
                else if (parameters.ContainsKey("MoveDetail") || ((parameters.ContainsKey("checkcall") && parameters.GetValue<CheckCallMessage>("checkcall") != null) && selectedLoadCategoryTab == MyLoadsCategoryTab.TruckLoads))
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    // On TruckLoads, the chosen detail is kept in MoveDetailsForFleetUser, so
                    // later arrivals reuse it instead of the parameter.
                    var moveDetail = MoveDetailsForFleetUser is null ? parameters.GetValue<MoveDetail>("MoveDetail") : MoveDetailsForFleetUser;
                    if (selectedLoadCategoryTab == MyLoadsCategoryTab.TruckLoads)
                        MoveDetailsForFleetUser = moveDetail;
                    if (moveDetail != null)
                    {
                        SelectedLoadIdentifier = moveDetail.loadIdentifier;
                        OnPropertyChanged(nameof(SelectedLoadIdentifier));
                        // The tracking layout is shown only for truck loads, with a fixed height
                        // of "100".
                        if (moveDetail.SelectedLoadCategoryTab == MyLoadsCategoryTab.TruckLoads)
                        {
                            IsTrackingStatusLayoutVisible = true;
                            DriverAndTrackingLayoutHeight = "100";
                            if (parameters.ContainsKey("tckngStatus"))
                            {
                                TrackingStatus = parameters.GetValue<string>("tckngStatus");
                                // The off icon is used only when the status equals
                                // TrackingIsOffText; any other status gets the on icon.
                                TrackingStatusImage = TrackingStatus.
                                                            Equals(TrackingIsOffText) ? "resource://Briralix.DriverMobile.Resources.tracking_off.svg" :
                                                                                        "resource://Briralix.DriverMobile.Resources.tracking_on.svg";
                            }


                            // A check call arrival replaces the detail with the first assigned
                            // fleet load for the carrier and load identifier. The incoming detail
                            // is kept here so that its order, stop and general requirements can be
                            // copied onto the fetched object.
                            var approvedFleetMoveDetail = moveDetail;
                            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                            moveDetail = parameters.ContainsKey("checkcall") && selectedLoadCategoryTab == MyLoadsCategoryTab.TruckLoads ? (await _brokerageService.GetAssignedFleetLoads(AppConfiguration.CarrierCode, moveDetail.loadIdentifier)).FirstOrDefault() : moveDetail;
                            moveDetail.orderRequirements = approvedFleetMoveDetail.orderRequirements;
                            moveDetail.stopRequirements = approvedFleetMoveDetail.stopRequirements;
                            moveDetail.requirement = approvedFleetMoveDetail.requirement;
                            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                            approvedFleetMoveDetail = null;
                        }
                        // When IsNA is true, the detail is used directly. Otherwise, the first
                        // locally stored assigned move for the load is used, falling back to the
                        // incoming detail when the stored list is null or empty or its first entry
                        // is null.
                        if (IsNA)
                        {
                            HandleZenteVexDetail(moveDetail);
                        }
                        else
                        {

                            List<MoveDetail> expressMoveDetail = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(SelectedLoadIdentifier);
                            if (expressMoveDetail == null || expressMoveDetail.Count == 0 || expressMoveDetail[0] == null)
                            {
                                HandleZenteVexDetail(moveDetail);
                            }
                            else
                            {
                                HandleZenteVexDetail(expressMoveDetail[0]);
                            }
                        }
                        isModalOpenedForFleetUserFlow = true;
                    }
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                    moveDetail = null;
                }
                if (parameters.ContainsKey("inAppReview"))
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    // The result is not used; only the call and the loading page around it take
                    // effect.
                    await _brokerageService.ZenteVexDetail(SelectedLoadIdentifier);
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                }
                // The details are refreshed with CallLoadDetails(loadId, 1) only when the fleet
                // flow did not run, the category is not TruckLoads, no PodImagesCount was passed
                // and PresentationModel exists. A check call then also triggers the
                // rate-your-experience check.
                if (!isModalOpenedForFleetUserFlow && !(selectedLoadCategoryTab.Equals(MyLoadsCategoryTab.TruckLoads)) && !parameters.ContainsKey("PodImagesCount"))
                {
                    string loadId = null;
                    if (PresentationModel != null)
                    {
                        loadId = PresentationModel.loadIdentifier;
                        _ = await this.CallLoadDetails(loadId, 1);
                        if (parameters.GetValue<CheckCallMessage>("checkcall") != null)
                            await CheckIfRateYourExperienceShouldBeDisplayed();
                    }
                }
                // Rate confirmation access requires network reachability, a case-insensitive
                // loadboard_view permission, no required validation and an empty
                // TrackALoadPhoneNumber. If any of these fails, access is false.
                if (DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                {
                    this.HasRateConAccess = _credentialsService.Permissions.Contains("loadboard_view", StringComparison.OrdinalIgnoreCase) && !IsValidationRequired && String.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber) ? true : false;
                }
                else
                {
                    this.HasRateConAccess = false;
                }
                OnPropertyChanged(nameof(this.HasRateConAccess));
                if (this.HasRateConAccess)
                {
                    // The document key is the first service's customer order number for travel
                    // orders and the display number otherwise. The load identifier is passed
                    // without its first two characters; for example, "XY1001" becomes "1001".
                    this.rateConfirmationDocumentDetails = await this._brokerageService.GetRateConfirmationDocumentURL(this.PresentationModel.isTravelOrder ? this.PresentationModel.services.FirstOrDefault().customerOrderNumber : this.PresentationModel.displayNumber, this.PresentationModel.loadIdentifier.Substring(2));
                }
                // Access is also withdrawn when the lookup returns nothing, or when no lookup ran
                // and no earlier document details are held.
                if (this.rateConfirmationDocumentDetails == null || this.rateConfirmationDocumentDetails.Count <= 0)
                {
                    this.HasRateConAccess = false;
                    OnPropertyChanged(nameof(HasRateConAccess));
                }

                if (parameters.ContainsKey("Dispatch Buy Now"))
                {
                    DispatchDetailPresentationModel = parameters.GetValue<DispatchDetailModel>("Dispatch Buy Now");
                    // Only an edit-mode dispatch updates the summary, and the driver name falls
                    // back to AppConfiguration.DriverUsername when the dispatch has none.
                    if (DispatchDetailPresentationModel.IsEditDispatch)
                    {
                        IsDispatchDetailsAdded = true;
                        IsDispatchDetailsNotAdded = false;
                        DriverUserName = string.IsNullOrEmpty(DispatchDetailPresentationModel.Name) ? AppConfiguration.DriverUsername : DispatchDetailPresentationModel.Name;
                        OnPropertyChanged(nameof(DriverUserName));
                        SelectedDriverId = DispatchDetailPresentationModel.SelectedDriverid;
                        OnPropertyChanged(nameof(SelectedDriverId));
                        DispatchDetailsText = "EDIT DRIVER DISPATCH";
                        OnPropertyChanged(nameof(DispatchDetailsText));
                        OnPropertyChanged(nameof(IsDispatchDetailsAdded));
                        OnPropertyChanged(nameof(IsDispatchDetailsNotAdded));
                        DateTime EmptyDate = this.DispatchDetailPresentationModel.EmptyDate;
                        DateTime EmptyTime = this.DispatchDetailPresentationModel.EmptyTime;
                        // The date uses M/d/yy and the time uses hh:mm, where hh is the 12-hour
                        // hour, so a time of 14:05 is shown as 02:05.
                        TruckEmptyTime = string.Format("{0:M/d/yy} - {1:hh':'mm}", DispatchDetailPresentationModel.EmptyDate, this.DispatchDetailPresentationModel.EmptyTime);
                        TruckEmptyLocation = DispatchDetailPresentationModel.EmptyLocation;
                        OnPropertyChanged(nameof(TruckEmptyTime));
                        OnPropertyChanged(nameof(TruckEmptyLocation));
                    }
                }

                // The dispatcher is loaded only when IsDispatchAdded was passed and the flag is
                // still true, which the edit dispatch step above may also set.
                if (parameters.ContainsKey("IsDispatchAdded") && this.IsDispatchDetailsAdded)
                {
                    this.GetDispatcher();
                }

                // When no DeliveryPointsList is passed, any earlier list is replaced with an empty
                // collection.
                DestinationPointsList = parameters.ContainsKey("DeliveryPointsList") ? parameters.GetValue<ObservableCollection<MoveServicesPresentationModel>>("DeliveryPointsList") : new ObservableCollection<MoveServicesPresentationModel>();

                // IsReload changes only when a bool value is present under the key; otherwise it
                // keeps its previous value.
                if (parameters.TryGetValue<bool>("IsReload", out var isReload))
                {
                    IsReload = isReload;
                }

                // Hiding load reloads section
                IsReloadsSectionVisible = false;

                // The reload section stays hidden unless the count is positive. The count is
                // looked up by SelectedLoadIdentifier, or by PresentationModel's identifier when
                // that is empty.
                var reloadsCount = await _brokerageService.GetReloadCount(!string.IsNullOrEmpty(SelectedLoadIdentifier) ? SelectedLoadIdentifier : PresentationModel.loadIdentifier);
                ReloadsCount = reloadsCount;
                if (ReloadsCount > 0)
                {
                    // A count of 1 uses the singular translation key and any higher count the
                    // plural one. "View_Text" is lower-cased and then its first letter is
                    // upper-cased.
                    if (ReloadsCount == 1)
                    {
                        ReloadsCountText = $"{CommonUtilities.ToUpperFirstLetter(Translate("View_Text").ToLower())} {ReloadsCount} {Translate("reload1424")}";
                    }
                    else
                    {
                        ReloadsCountText = $"{CommonUtilities.ToUpperFirstLetter(Translate("View_Text").ToLower())} {ReloadsCount} {Translate("reloads4672")}";
                    }

                    IsReloadsSectionVisible = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is discarded after the loading page is hidden, so every step after
                // the failing one is skipped.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
        }
    }
}
