/*
 * Drives the move-details screen of the driver app. It turns a MoveDetail into PresentationModel
 * and many bindable flags, then fills in more data from the brokerage service. PopulateLoadDetails
 * is the main entry point. It clears and refills the reference-number lists through
 * FetchReferenceNumbers and hands the model to CommonUtilities.SetCurrentLoad. It then chooses the
 * start-move or confirmation UI from the driver status and the MT flag, and for in-progress moves
 * starts the dispatcher and truck-empty lookups. UIForMultiStop walks the move's services to build
 * timestamp text and choose the single pending check-call button. Navigation helpers open the
 * paperwork, search, arrival/departure and rate-confirmation flows, and the shared
 * isPaperworkSubmitPressed flag lets the paperwork flow silence the departed-destination modal.
 */
using Prism.Commands;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Events;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Utilities;
using Xamarin.Essentials;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Contracts;
using Xamarin.Forms;
using Prism.Navigation;
using System;
using System.Globalization;
using System.Collections.Generic;
using Briralix.DriverMobile.Services.Dto;
using Prism.Events;
using Microsoft.AppCenter.Crashes;
using Xamarin.CommunityToolkit.UI.Views;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel : BindableBase, INavigationAware
    {
        #region CheckCalls
        /// <summary>
        /// Walks the services in list order and, for each of the four stop types (arrived and
        /// departed origin, arrived and departed destination), writes its timestamp text and
        /// approval label. When the load is in progress, the first of those services whose actual
        /// time is still null or "TBD" ends the loop. That service chooses the one visible
        /// check-call button, the timeline rows, the pickup and drop-off icons, and mapService. A
        /// null list does nothing. An empty list only reaches the closing block that shows the
        /// assigned-driver layout and raises notifications.
        /// </summary>
        public void UIForMultiStop(MoveServicesList x)
        {
            if (x != null)
            {
                // Services after the one that triggers a break are never visited, so their
                // timestamp properties keep whatever value they had before this call.
                for (int i = 0; i != x.Count; i++)
                {

                    // ServiceType is compared with the translated label, so a service matches only
                    // when its text equals Translate's current result for that key.
                    if (x[i].ServiceType == Translate("ArrivedAtOrigin_Arrived_At_Origin_Text"))
                    {
                        if (x[i].ActualArrivalDepartureDateTime != null || x[i].ActualArrivalDepartureDateTime != "TBD")
                        {
                            // While the stop still awaits TMS approval, no time-zone suffix is
                            // added; once it is approved, AppropriateTimeZone is appended after a
                            // space. A null ActualArrival gives plain "TBD" in both cases.
                            if (x[i].ArrivedAtStopPendingTMSApproval)
                            {
                                ArrivedAtOriginTimeStamp = x[i].ActualArrival != null ? Translate("arrive9067") + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualArrival) : "TBD";
                            }
                            else
                            {
                                ArrivedAtOriginTimeStamp = x[i].ActualArrival != null ? Translate("arrive9067") + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualArrival) + " " + AppropriateTimeZone : "TBD";
                            }

                            OnPropertyChanged("ArrivedAtOriginTimeStamp");
                            // The label beside the timestamp also follows the approval flag:
                            // submit3453 while pending, submit1494 once confirmed.
                            ArrivedAtOriginTimeStampText = x[i].ArrivedAtStopPendingTMSApproval ? Translate("submit3453") : Translate("submit1494");
                            OnPropertyChanged("ArrivedAtOriginTimeStampText");
                        }
                    }

                    if (x[i].ServiceType == Translate("DepartedOrigin_Departed_Origin_Text"))
                    {
                        if (x[i].ActualArrivalDepartureDateTime != null || x[i].ActualArrivalDepartureDateTime != "TBD")
                        {
                            if (x[i].DepartedStopPendingTMSApproval)
                            {
                                DepartedAtOriginTimeStamp = x[i].ActualDeparture != null ? Translate("depart8040") + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualDeparture) : "TBD";
                            }
                            else
                            {
                                DepartedAtOriginTimeStamp = x[i].ActualDeparture != null ? Translate("depart8040") + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualDeparture) + " " + AppropriateTimeZone : "TBD";
                            }

                            OnPropertyChanged("DepartedAtOriginTimeStamp");
                            // Unlike the other three stops, departed-origin takes its label from
                            // the TMSApprovalPendingText and TMSApprovalConfirmedText properties
                            // instead of translating the keys here.
                            DepartedOriginTimeStampText = x[i].DepartedStopPendingTMSApproval ? TMSApprovalPendingText : TMSApprovalConfirmedText;
                            OnPropertyChanged("DepartedOriginTimeStampText");
                        }
                    }

                    if (x[i].ServiceType == Translate("ArrivedAtDestination_Arrived_At_Destination_Text"))
                    {
                        if (x[i].ActualArrivalDepartureDateTime != null || x[i].ActualArrivalDepartureDateTime != "TBD")
                        {
                            if (x[i].ArrivedAtStopPendingTMSApproval)
                            {
                                ArrivedAtDestinationTimeStamp = x[i].ActualArrival != null ? Translate("arrive9067") + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualArrival) : "TBD";
                            }
                            else
                            {
                                ArrivedAtDestinationTimeStamp = x[i].ActualArrival != null ? Translate("arrive9067") + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualArrival) + " " + AppropriateTimeZone : "TBD";
                            }

                            OnPropertyChanged("ArrivedAtDestinationTimeStamp");
                            ArrivedAtDestinationTimeStampText = x[i].ArrivedAtStopPendingTMSApproval ? Translate("submit3453") : Translate("submit1494");
                            OnPropertyChanged("ArrivedAtDestinationTimeStampText");
                        }
                    }

                    if (x[i].ServiceType == Translate("DepartedDestination_DepartedDestinationText"))
                    {
                        if (x[i].ActualArrivalDepartureDateTime != null || x[i].ActualArrivalDepartureDateTime != "TBD")
                        {
                            if (x[i].DepartedStopPendingTMSApproval)
                            {
                                // The departed-destination line is labelled with the upper-cased
                                // Delivered_Caps_Text translation rather than a departure label.
                                DepartedAtDestinationTimeStamp = x[i].ActualDeparture != null ? Translate("Delivered_Caps_Text").ToUpper() + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualDeparture) : "TBD";
                            }
                            else
                            {
                                DepartedAtDestinationTimeStamp = x[i].ActualDeparture != null ? Translate("Delivered_Caps_Text").ToUpper() + ": " + CommonUtilities.DateTimeFormatter(x[i].ActualDeparture) + " " + AppropriateTimeZone : "TBD";
                            }

                            OnPropertyChanged("DepartedAtDestinationTimeStamp");
                            DepartedDestinationTimeStampText = x[i].DepartedStopPendingTMSApproval ? Translate("submit3453") : Translate("submit1494");
                            OnPropertyChanged("DepartedDestinationTimeStampText");
                        }
                    }

                    // Check-call selection runs after the timestamp blocks in the same iteration,
                    // and only for IN_PROGRESS_LOAD. The else-if chain means at most one stop type
                    // is tested per service.
                    if (IN_PROGRESS_LOAD.Equals(PresentationModel.status) && x[i].ServiceType == Translate("ArrivedAtOrigin_Arrived_At_Origin_Text"))
                    {
                        // Only a stop with no recorded time (null or "TBD") becomes the next check
                        // call; a recorded stop falls through and the loop moves on to the next
                        // service.
                        if (x[i].ActualArrivalDepartureDateTime == null || x[i].ActualArrivalDepartureDateTime == "TBD")
                        {
                            CheckCallsText = Translate("confir6073").ToUpper();
                            // Exactly one of the four check-call buttons is set visible. The other
                            // three are cleared so that a button from an earlier state does not
                            // stay on screen.
                            ArrivedAtOriginButtonVisibility = true;
                            DepartedAtOriginButtonVisibility = false;
                            ArrivedAtDestinationButtonVisibilty = false;
                            DepartedAtDestinationButtonVisibilty = false;
                            ArrivalDetailsLayoutVisible = true;
                            ArrivalExpandCollapseIcon = ArrivalDetailsLayoutVisible ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg";
                            OnPropertyChanged("ArrivalExpandCollapseIcon");
                            // Timeline rows show the stops already passed. None show at this step;
                            // departed-origin shows the origin arrival row; arrived-destination
                            // shows both origin rows; the last step shows all rows except
                            // departed-destination.
                            ArrivedAtOriginTimeLayout = false;
                            DepartedAtOriginTimeLayout = false;
                            ArrivedAtDestinationTimeLayout = false;
                            DepartedAtDestinationTimeLayout = false;
                            // The pickup icon is active while the driver is at origin and becomes
                            // a tick once origin is done. The drop-off icon becomes active only at
                            // the departed-destination step.
                            PickupIconIndicators = locationActiveIcon;
                            DropOffIconIndicators = locationInActiveIcon;
                            if (MoveServicesPresentationModelList != null)
                            {
                                string _arrivedOriginServiceType = Translate("ArrivedAtOrigin_Arrived_At_Origin_Text");
                                // mapService is taken from MoveServicesPresentationModelList, not
                                // from x, by matching the same translated type. It becomes null if
                                // nothing matches, and it stays unchanged if the list is null.
                                mapService = MoveServicesPresentationModelList.FirstOrDefault(prop => prop.ServiceType == _arrivedOriginServiceType);
                            }
                            // Stopping at the first pending stop keeps this selection from being
                            // overwritten by a later pending stop.
                            break;
                        }
                    }
                    else if (IN_PROGRESS_LOAD.Equals(PresentationModel.status) && x[i].ServiceType == Translate("DepartedOrigin_Departed_Origin_Text"))
                    {
                        if (x[i].ActualArrivalDepartureDateTime == null || x[i].ActualArrivalDepartureDateTime == "TBD")
                        {
                            // Departed-origin uses its own confirm label, confirmDepa8674. Both
                            // arrival steps share confir6073, and departed-destination uses
                            // confir9703.
                            CheckCallsText = Translate("confirmDepa8674").ToUpper();
                            DepartedAtOriginButtonVisibility = true;
                            ArrivedAtOriginButtonVisibility = false;
                            ArrivedAtDestinationButtonVisibilty = false;
                            DepartedAtDestinationButtonVisibilty = false;
                            ArrivalDetailsLayoutVisible = true;
                            ArrivalExpandCollapseIcon = !ArrivalDetailsLayoutVisible ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg";
                            OnPropertyChanged("ArrivalExpandCollapseIcon");
                            ArrivedAtOriginTimeLayout = true;
                            DepartedAtOriginTimeLayout = false;
                            ArrivedAtDestinationTimeLayout = false;
                            DepartedAtDestinationTimeLayout = false;
                            PickupIconIndicators = locationActiveIcon;
                            DropOffIconIndicators = locationInActiveIcon;
                            if (MoveServicesPresentationModelList != null)
                            {
                                string _departedOriginServiceType = Translate("DepartedOrigin_Departed_Origin_Text");
                                mapService = MoveServicesPresentationModelList.FirstOrDefault(prop => prop.ServiceType == _departedOriginServiceType);
                            }
                            break;
                        }
                    }
                    else if (IN_PROGRESS_LOAD.Equals(PresentationModel.status) && x[i].ServiceType == Translate("ArrivedAtDestination_Arrived_At_Destination_Text"))
                    {
                        if (x[i].ActualArrivalDepartureDateTime == null || x[i].ActualArrivalDepartureDateTime == "TBD")
                        {
                            CheckCallsText = Translate("confir6073").ToUpper();
                            ArrivedAtDestinationButtonVisibilty = true;
                            ArrivedAtOriginButtonVisibility = false;
                            DepartedAtOriginButtonVisibility = false;
                            DepartedAtDestinationButtonVisibilty = false;
                            // The destination steps open the departure details section and its
                            // icon instead of the arrival section.
                            DepartureDetailsLayoutVisible = true;
                            DestinationExpandCollapseIcon = DepartureDetailsLayoutVisible ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg";
                            OnPropertyChanged("DestinationExpandCollapseIcon");
                            ArrivedAtOriginTimeLayout = true;
                            DepartedAtOriginTimeLayout = true;
                            ArrivedAtDestinationTimeLayout = false;
                            DepartedAtDestinationTimeLayout = false;
                            PickupIconIndicators = blackTickMark;
                            DropOffIconIndicators = locationInActiveIcon;
                            if (MoveServicesPresentationModelList != null)
                            {
                                string _arrivedDestinationServiceType = Translate("ArrivedAtDestination_Arrived_At_Destination_Text");
                                mapService = MoveServicesPresentationModelList.FirstOrDefault(prop => prop.ServiceType == _arrivedDestinationServiceType);
                            }
                            break;
                        }
                    }
                    else if (IN_PROGRESS_LOAD.Equals(PresentationModel.status) && x[i].ServiceType == Translate("DepartedDestination_DepartedDestinationText"))
                    {
                        if (x[i].ActualArrivalDepartureDateTime == null || x[i].ActualArrivalDepartureDateTime == "TBD")
                        {
                            CheckCallsText = Translate("confir9703").ToUpper();
                            DepartedAtDestinationButtonVisibilty = true;
                            ArrivedAtOriginButtonVisibility = false;
                            DepartedAtOriginButtonVisibility = false;
                            ArrivedAtDestinationButtonVisibilty = false;
                            DepartureDetailsLayoutVisible = true;
                            DestinationExpandCollapseIcon = DepartureDetailsLayoutVisible ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg";
                            OnPropertyChanged("DestinationExpandCollapseIcon");
                            ArrivedAtOriginTimeLayout = true;
                            DepartedAtOriginTimeLayout = true;
                            ArrivedAtDestinationTimeLayout = true;
                            DepartedAtDestinationTimeLayout = false;
                            PickupIconIndicators = blackTickMark;
                            DropOffIconIndicators = locationActiveIcon;

                            if (MoveServicesPresentationModelList != null)
                            {
                                string _departedDesinationServiceType = Translate("DepartedDestination_DepartedDestinationText");
                                mapService = MoveServicesPresentationModelList.FirstOrDefault(prop => prop.ServiceType == _departedDesinationServiceType);
                            }
                            break;
                        }
                    }
                }
                // These flags and notifications run on every non-null call, even when no pending
                // stop was found, so the assigned-driver layout is shown after any refresh.
                IsAssignedDriverInProgress = false;
                IsAssignedDriverLayoutVisible = true;
                // The button, layout and icon properties above are assigned without notification
                // and are raised together here, after the loop ends or breaks.
                OnPropertyChanged("CheckCallsText");
                OnPropertyChanged("ArrivedAtOriginButtonVisibility");
                OnPropertyChanged("DepartedAtOriginButtonVisibility");
                OnPropertyChanged("ArrivedAtDestinationButtonVisibilty");
                OnPropertyChanged("DepartedAtDestinationButtonVisibilty");
                OnPropertyChanged("ArrivalDetailsLayoutVisible");
                OnPropertyChanged("DepartureDetailsLayoutVisible");
                OnPropertyChanged("ArrivedAtOriginTimeLayout");
                OnPropertyChanged("DepartedAtOriginTimeLayout");
                OnPropertyChanged("ArrivedAtDestinationTimeLayout");
                OnPropertyChanged("DepartedAtDestinationTimeLayout");
                OnPropertyChanged("PickupIconIndicators");
                OnPropertyChanged("DropOffIconIndicators");
                OnPropertyChanged("IsAssignedDriverInProgress");
                OnPropertyChanged("IsAssignedDriverLayoutVisible");
            }
        }
        #endregion
        #region NavigationAware
        /// <summary>
        /// Clears the shared last-notification move id only when it belongs to this load, so an id
        /// stored for another move is left alone. SelectedLoadIdentifier must be non-null here,
        /// because Equals is called on it.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            // reset the last local notification check value
            if (SelectedLoadIdentifier.Equals(CommonUtilities.LastLocalNotificationCheckCallMoveId)) CommonUtilities.LastLocalNotificationCheckCallMoveId = null;
        }
        #endregion

        /// <summary>
        /// Asks GetReloadsCount about the delivery point, passing its coordinates, its city, a
        /// one-item equipment category array and a delivery window string. deliveryWindowEnd is
        /// preferred and deliveryWindowStart is the fallback; an empty string is sent when both are
        /// null or empty.
        /// </summary>
        private async Task<int> FetchReloadsCount()
        {
            string deliveryWindow = string.Empty;
            if (PresentationModel.deliveryWindowEnd != null && !string.IsNullOrEmpty(PresentationModel.deliveryWindowEnd))
            {
                deliveryWindow = PresentationModel.deliveryWindowEnd;
            }
            else if (PresentationModel.deliveryWindowStart != null && !string.IsNullOrEmpty(PresentationModel.deliveryWindowStart))
            {
                deliveryWindow = PresentationModel.deliveryWindowStart;
            }
            // The invariant culture keeps a coordinate such as "41.5" read as 41.5 even when the
            // device locale uses a decimal comma.
            return await GetReloadsCount(Convert.ToDouble(PresentationModel.deliveryLatitude, CultureInfo.InvariantCulture), Convert.ToDouble(PresentationModel.deliveryLongitude, CultureInfo.InvariantCulture),
                    PresentationModel.deliveryCity, new string[] { PresentationModel.equipmentCategory }, deliveryWindow, true);
        }

        #region Fetch Reference Numbers
        /// <summary>
        /// Loads reference numbers for the current move, but only when the device is online. The
        /// service result is filtered to three types into ReferenceNumberList, then copied into
        /// ReferenceNumberFilteredList in the order set by ReferenceNumberOrder. Neither list is
        /// cleared here, so callers clear them first, as PopulateLoadDetails does. Two calls
        /// without clearing would add every entry again.
        /// </summary>
        private async Task FetchReferenceNumbers()
        {
            string carrierCode = AppConfiguration.CarrierCode;

            //remove XX prefix from reference number fetch call
            string identifier = SelectedLoadIdentifier.Substring(2);

            // Offline, no request is made, DisplayOfflineAlert is shown, and the lists stay as the
            // caller left them.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    var modelList = await _brokerageService.GetReferenceNumbers(identifier, carrierCode);
                    // A null or empty result leaves both lists unchanged and raises no error.
                    if (modelList != null && modelList.Count > 0)
                    {
                        foreach(ReferenceNumberResultModel reference in modelList) {
                            // Add references that should be visible in the view here
                            if(reference.ReferenceNumberType == "BILL_OF_LADING(BM)" ||
                                reference.ReferenceNumberType == "PURCHASE_ORDER(PO)" ||
                                reference.ReferenceNumberType == "SHIPPER_LOAD_ID(SI)")
                            {
                                ReferenceNumberList.Add(reference);
                            }
                        }
                        // In the ordering pass, every reference that matches a name in
                        // ReferenceNumberOrder is appended, name by name. Types missing from the
                        // order are dropped, and a name listed twice adds its references twice.
                        // Example: an order of PO then BM, with references BM1 and PO1, yields PO1
                        // then BM1.
                        foreach(string refName in ReferenceNumberOrder) {
                            foreach(ReferenceNumberResultModel reference in ReferenceNumberList) {
                                if(reference.ReferenceNumberType == refName) {
                                    ReferenceNumberFilteredList.Add(reference);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is reported to App Center Crashes and the app navigates to the
                    // bridge page. Entries added before the failure stay in the lists.
                    Crashes.TrackError(ex);
                    _navigationService.NavigateToBridgePage();
                }
            }
            else
            {
                DisplayOfflineAlert();
            }
        }
        #endregion

        #region NavigatingAware
        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        #endregion
        #region Rate Your Experience
        /// <summary>
        /// Sets ShowRateYourExperienceBtn from the service's answer for this load and carrier, then
        /// raises its change. On any exception the flag keeps its previous value, the error is
        /// tracked, and the app navigates to the bridge page.
        /// </summary>
        private async Task CheckIfRateYourExperienceShouldBeDisplayed()
        {
            try
            {
                var shouldBeDisplayed = await _brokerageService.ShouldRateYourExperinceBeDisplayed(PresentationModel.loadIdentifier, AppConfiguration.CarrierCode);
                ShowRateYourExperienceBtn = shouldBeDisplayed;
                OnPropertyChanged(nameof(ShowRateYourExperienceBtn));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                _navigationService.NavigateToBridgePage();
            }
        }
        #endregion

        #region Fetch TruckEmpty
        /// <summary>
        /// Fetches dispatch details for the move and fills TruckEmptyLocation and TruckEmptyTime.
        /// It is async void, so callers cannot await it and it runs alongside the rest of
        /// PopulateLoadDetails. The whole body sits inside the try, so exceptions are tracked here.
        /// A null result changes nothing.
        /// </summary>
        private async void GetDispatcher()
        {
            try
            {
            var presentationDetails = await _brokerageService.GetDispatchInformation(PresentationModel.displayNumber, PresentationModel.loadIdentifier.Substring(2), AppConfiguration.CarrierCode);
            if (presentationDetails != null)
            {
                // A missing IsTruckEmpty value counts as false, that is, not empty.
                isTruckEmpty = presentationDetails.IsTruckEmpty ?? default;

                // An empty truck reports its current location; a truck that is not empty reports
                // the delivery location.
                TruckEmptyLocation = isTruckEmpty ? presentationDetails.CurrentLocation : presentationDetails.DeliveryLocation;
                // TruckEmptyDateTime is used only for a truck that is not empty and has that
                // value; otherwise ETAToNextStop is used. If that is also null, TruckEmptyTime
                // keeps its old value, though both properties are still raised.
                if (!isTruckEmpty && presentationDetails.TruckEmptyDateTime != null)
                {
                    var dateTime = presentationDetails.TruckEmptyDateTime ?? new DateTime();
                    // Here the second argument is a TimeSpan, whose hh is the hour count from 00
                    // to 23 and whose colon must be quoted, so 14:07 also prints as 14:07.
                    TruckEmptyTime = string.Format("{0:M/d/yy} - {1:hh':'mm}", dateTime.Date, dateTime.TimeOfDay);
                }
                else if (presentationDetails.ETAToNextStop != null)
                {
                    var dateTime = presentationDetails.ETAToNextStop ?? new DateTime();
                    // Here the second argument is the DateTime itself, so HH is the 24-hour hour,
                    // and 14:07 prints as 14:07.
                    TruckEmptyTime = string.Format("{0:M/d/yy} - {1:HH':'mm}", dateTime.Date, dateTime);
                }
                OnPropertyChanged("TruckEmptyTime");
                OnPropertyChanged("TruckEmptyLocation");
            }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        #endregion
        #region Trigger From Notification
        /// <summary>
        /// Entry point for notifications. It only forwards to DisplayStartMoveModal and awaits
        /// nothing.
        /// </summary>
        public async Task NavigateToStartMoveModalFromNotification()
        {
            DisplayStartMoveModal();
        }
        #endregion

        #region Populate Load Details
        /// <summary>
        /// Rebuilds the whole screen state from a MoveDetail, and the order matters. The reference
        /// lists are cleared before FetchReferenceNumbers refills them, and PresentationModel is
        /// built before anything reads it. CommonUtilities.SetCurrentLoad receives the model only
        /// after the reference fetch finishes. After that, status rules choose the start-move or
        /// confirmation UI, addresses and times are formatted, and for in-progress moves the
        /// truck-empty and dispatcher data are started.
        /// </summary>
        public async Task PopulateLoadDetails(MoveDetail load)
        {
            //Initialize Variables
            string departureTime = null;
            string arrivalTime = null;       

            ReferenceNumberList.Clear();
            ReferenceNumberFilteredList.Clear();

            // Pending reference-number changes, minus EXCEPTION_NUMBER(EF), go to the converter.
            // If PendingChanges exists but has no ReferenceNumberChanges, the converter gets an
            // empty list; if there are no PendingChanges at all, it gets null.
            List<SimpleReferenceNumberChange> refChange = new List<SimpleReferenceNumberChange>();
            if (load.PendingChanges != null)
            {

                if (load.PendingChanges.ReferenceNumberChanges != null)
                {
                    foreach (var item in load.PendingChanges.ReferenceNumberChanges)
                    {
                        if (item.ReferenceNumberType != "EXCEPTION_NUMBER(EF)")
                        {
                            refChange.Add(item);
                        }
                    }
                }

                PresentationModel = LoadExtensions.ConvertMoveDetailToPresentation(load, refChange);
                OnPropertyChanged("DriverId");
                DriverMobileStatus = PresentationModel.Status;
                // For the "INP" status the lane number is removed from the model, in both
                // branches.
                if (PresentationModel.DriverMobileStatus == "INP")
                {
                    PresentationModel.LaneNumber = null;
                }
            }    
            else
            {
                PresentationModel = LoadExtensions.ConvertMoveDetailToPresentation(load, null);
                OnPropertyChanged("DriverId");
                DriverMobileStatus = PresentationModel.Status;
                if (PresentationModel.DriverMobileStatus == "INP")
                {
                    PresentationModel.LaneNumber = null;
                }
            }

            await FetchReferenceNumbers();

            //Setting shared Loads
            CommonUtilities.SetCurrentLoad(PresentationModel);

            // Only a true flag is copied. A false value leaves CheckCallServiceRequired and
            // IsAssignedDriverLayoutVisible as they were.
            if (PresentationModel.CheckCallServiceRequired)
            {
                CheckCallServiceRequired = PresentationModel.CheckCallServiceRequired;
                IsAssignedDriverLayoutVisible = false;
            }

            // Non-MT loads that are location-validated, available or past the TMS response window
            // show the start-move screen with its status line. Every MT load lands in the else
            // branch here. The MT block below then overrides it, except for the
            // validation-submitted and location-validated statuses, which keep the confirmation
            // layout.
            if ((PresentationModel.DriverMobileStatus.Equals(LOCATION_VALIDATED_LOAD) || PresentationModel.DriverMobileStatus.Equals(AVAILABLE_LOAD)
                        || PresentationModel.DriverMobileStatus.Equals(PAST_TMS_RESPONSE_WINDOW_LOAD)) && !PresentationModel.IsMTLoad)
            {
                AssignedExpectEndTime = PresentationModel.ExpectedArrivalDepartureTime;
                ShowStartMoveStatus = true;
                IsStartMoveButtonVisible = true;
                IsConfirmationButtonVisible = false;
                IsSubmittedExperienceButtonVisible = false;
                IsLoadLaneNumberlayoutVisible = false;
                IsStartMoveShowScreenVisible = true;
                StartMoveDateTime = PresentationModel.ExpectedArrivalDepartureTime;
                // ExpectedStartTime must contain a 'T' followed by at least 16 characters. The
                // piece after the first 'T' is cut to 16 characters and ':' is inserted at index
                // 10; Split or Substring throws if the text lacks that shape.
                string[] deptime = PresentationModel.ExpectedStartTime.Split('T');
                departureTime = deptime[1].Substring(0, 16).Insert(10, ":");
                AssignedExpectStartTime = departureTime;                
            }         
            else if (PresentationModel.DriverMobileStatus.Equals(VALIDATION_REQUEST_SUBMITTED_LOAD) && !PresentationModel.IsMTLoad)
            {
                AssignedExpectEndTime = PresentationModel.ExpectedArrivalDepartureTime;
                StartMoveDateTime = PresentationModel.ExpectedArrivalDepartureTime;
                IsStartMoveButtonVisible = true;
                IsConfirmationButtonVisible = false;
                IsSubmittedExperienceButtonVisible = false;
                IsLoadLaneNumberlayoutVisible = false;
                IsStartMoveShowScreenVisible = true;
                ShowStartMoveStatus = false;
                string[] deptime = PresentationModel.ExpectedStartTime.Split('T');
                departureTime = deptime[1].Substring(0, 16).Insert(10, ":");
                AssignedExpectStartTime = departureTime;
            }
            else
            {
                IsStartMoveButtonVisible = false;
                IsConfirmationButtonVisible = true;
                IsSubmittedExperienceButtonVisible = false;
                IsLoadLaneNumberlayoutVisible = true;
                IsStartMoveShowScreenVisible = false;
            }

            // Overrides for MT loads in every status except validation-submitted and
            // location-validated. In all these cases the end time comes from ExpectedEndTime, not
            // ExpectedArrivalDepartureTime. Example: an MT load past the TMS window first gets the
            // confirmation layout above. Here it loses the confirmation button and shows
            // IsMTConfirmThePickup, while start move stays hidden.
            if (!PresentationModel.DriverMobileStatus.Equals(VALIDATION_REQUEST_SUBMITTED_LOAD) &&
                !PresentationModel.DriverMobileStatus.Equals(LOCATION_VALIDATED_LOAD) && PresentationModel.IsMTLoad)
            {
                if (PresentationModel.DriverMobileStatus.Equals(AVAILABLE_LOAD) || PresentationModel.DriverMobileStatus.Equals(PAST_TMS_RESPONSE_WINDOW_LOAD))
                {
                    if (PresentationModel.DriverMobileStatus.Equals(PAST_TMS_RESPONSE_WINDOW_LOAD))
                    {
                        IsConfirmationButtonVisible = false;
                        IsMTConfirmThePickup = true;
                        OnPropertyChanged("IsMTConfirmThePickup");
                    }

                    else if (PresentationModel.DriverMobileStatus.Equals(AVAILABLE_LOAD))
                    {
                        IsStartMoveButtonVisible = true;
                        IsConfirmationButtonVisible = false;
                        IsSubmittedExperienceButtonVisible = false;
                        IsLoadLaneNumberlayoutVisible = false;
                        IsStartMoveShowScreenVisible = true;
                    }

                    ShowStartMoveStatus = true;
                    StartMoveDateTime = PresentationModel.ExpectedArrivalDepartureTime;
                    AssignedExpectEndTime = PresentationModel.ExpectedEndTime;
                    string[] deptime = PresentationModel.ExpectedStartTime.Split('T');
                    departureTime = deptime[1].Substring(0, 16).Insert(10, ":");
                    AssignedExpectStartTime = departureTime;
                }
                else
                {
                    IsConfirmationButtonVisible = false;
                    IsStartMoveButtonVisible = true;
                    ShowStartMoveStatus = false;
                    StartMoveDateTime = PresentationModel.ExpectedArrivalDepartureTime;
                    AssignedExpectEndTime = PresentationModel.ExpectedEndTime;
                    string[] deptime = PresentationModel.ExpectedStartTime.Split('T');
                    departureTime = deptime[1].Substring(0, 16).Insert(10, ":");
                    AssignedExpectStartTime = departureTime;
                }
            }

            // For a non-MT available load this repeats the start-move settings from above but
            // replaces AssignedExpectEndTime with ExpectedEndTime. That load therefore ends up
            // showing ExpectedEndTime as its end time.
            if (!PresentationModel.DriverMobileStatus.Equals(VALIDATION_REQUEST_SUBMITTED_LOAD) &&
                !PresentationModel.DriverMobileStatus.Equals(LOCATION_VALIDATED_LOAD) && PresentationModel.IsMTLoad == false)
            {
                if (PresentationModel.DriverMobileStatus.Equals(AVAILABLE_LOAD))
                {
                    IsRateYourExperienceHaveBeenSubmitted = false;
                    IsSubmitPendingButtonVisible = false;
                    ShowStartMoveStatus = true;
                    IsRateYourExperienceHaveBeenSubmitted = false;
                    IsSubmitPendingButtonVisible = false;
                    IsStartMoveButtonVisible = true;
                    IsConfirmationButtonVisible = false;
                    IsSubmittedExperienceButtonVisible = false;
                    IsLoadLaneNumberlayoutVisible = false;
                    IsStartMoveShowScreenVisible = true;

                    string[] deptime = PresentationModel.ExpectedStartTime.Split('T');
                    departureTime = deptime[1].Substring(0, 16).Insert(10, ":");
                    StartMoveDateTime = PresentationModel.ExpectedArrivalDepartureTime;
                    AssignedExpectStartTime = departureTime;
                    AssignedExpectEndTime = PresentationModel.ExpectedEndTime;
                }
            }

            PickupTitleAndSubtitle = GetFormattedAddress(PresentationModel.PickupLocationName, PresentationModel.PickupCityState);
            OnPropertyChanged("PickupTitleAndSubtitle");
            DeliveryTitleAndSubtitle = GetFormattedAddress(PresentationModel.DeliveryLocationName, PresentationModel.DeliveryCityState);
            OnPropertyChanged("DeliveryTitleAndSubtitle");

            #region ConvertTimeZone
            // When IsDateCurrent is false, the pickup time is parsed as UTC and converted using
            // the pickup coordinates and display code. Otherwise the raw string is formatted as it
            // is. A null logger is passed to both helpers, and an empty time leaves
            // PickupTimeStamp unchanged.
            if (!string.IsNullOrEmpty(PresentationModel.PickupDateTime))
            {
                Prism.Logging.ILogger logger = null;
                if (!Briralix.DriverMobile.Common.Helpers.CommonUtilities.IsDateCurrent(PresentationModel.PickupDateTime))
                {
                    DateTime UTCPickupTime = CommonUtilities.ConvertToUTCDateTime(PresentationModel.PickupDateTime, logger);
                    arrivalTime = CommonUtilities.ConvertTimeBasedOnTimeZone(UTCPickupTime, PresentationModel.PickupLatitude, PresentationModel.PickupLongitude, PresentationModel.PuDisplayCode, logger);

                }
                else
                {
                    arrivalTime = PresentationModel.PickupDateTime;
                }
                PickupTimeStamp = CommonUtilities.DateTimeFormatter(arrivalTime);
                OnPropertyChanged("PickupTimeStamp");
            }

            // Delivery follows the same rule. departureTime is reused here and replaces the
            // start-time text written above, which AssignedExpectStartTime already holds.
            if (!string.IsNullOrEmpty(PresentationModel.DeliveryDateTime))
            {
                Prism.Logging.ILogger logger = null;
                if (!Briralix.DriverMobile.Common.Helpers.CommonUtilities.IsDateCurrent(PresentationModel.DeliveryDateTime))
                {
                    DateTime UTCDeliveryTime = CommonUtilities.ConvertToUTCDateTime(PresentationModel.DeliveryDateTime, logger);
                    departureTime = CommonUtilities.ConvertTimeBasedOnTimeZone(UTCDeliveryTime, PresentationModel.DeliveryLatitude, PresentationModel.DeliveryLongitude, PresentationModel.DelDisplayCode, logger);

                }
                else
                {
                    departureTime = PresentationModel.DeliveryDateTime;
                }

                DeliveryTimeStamp = CommonUtilities.DateTimeFormatter(departureTime);
                OnPropertyChanged("DeliveryTimeStamp");
            }
            #endregion

            // True when the first move service is an EMPTY_TRAILER entry with a recorded time,
            // meaning not null and not TBD. The count check guards the index-0 access on an empty
            // list.
            bool isTruckEmptyOfPreviousLoad = (PresentationModel.MoveServices != null && PresentationModel.MoveServices.Count > 0
                                            && PresentationModel.MoveServices[0].ServiceType.Equals(EMPTY_TRAILER) &&
                                            PresentationModel.MoveServices[0].ActualArrivalDepartureDateTime != null &&
                                            !PresentationModel.MoveServices[0].ActualArrivalDepartureDateTime.Equals(TBD));

            // The leading entry is removed from PresentationModel.MoveServices only for "INP", so
            // index 0 then holds the move's own first stop.
            if (isTruckEmptyOfPreviousLoad && PresentationModel.DriverMobileStatus == "INP")
            {
                PresentationModel.MoveServices.RemoveAt(0);
            }

            // Reads MoveServicesPresentationModelList[0], so for in-progress loads the list must
            // be non-null and non-empty. The truck-empty setup runs only when that first service
            // is not arrival at origin.
            if (PresentationModel.DriverMobileStatus.Equals(IN_PROGRESS_LOAD) &&
                    MoveServicesPresentationModelList[0].ServiceType != Translate("ArrivedAtOrigin_Arrived_At_Origin_Text"))
            {
                // A deferred query over the arrival-at-origin and departed-destination services.
                // Each ElementAt(1) below runs it again and returns the second match in list
                // order; it throws if fewer than two services match.
                var locationServices = MoveServicesPresentationModelList.Where(prop => prop.ServiceType == Translate("ArrivedAtOrigin_Arrived_At_Origin_Text") ||
                                                                    prop.ServiceType == Translate("DepartedDestination_DepartedDestinationText"));

                // The truck-empty fields and the halved DispatcherWidth are set only when
                // CommonUtilities.IsTruckEmptyValidForMove accepts the list.
                IsTruckEmptyOptionAvailable = CommonUtilities.IsTruckEmptyValidForMove(MoveServicesPresentationModelList);
                if (IsTruckEmptyOptionAvailable)
                {
                    IsTruckEmpty = true;
                    IsTruckEmptyDateRunning = true;
                    IsTruckEmptyLayoutVisible = true;
                    TruckEmptyServiceDetail = CommonUtilities.DateTimeFormatter(locationServices.ElementAt(1).ServiceDateTime);
                    // City and state are joined as "City, ST " with a trailing space before the
                    // address is formatted.
                    TruckEmptyServiceLocation = GetFormattedAddress(locationServices.ElementAt(1).LocationName, locationServices.ElementAt(1).LocationCity + ", " +
                                                                            locationServices.ElementAt(1).LocationState + " ");
                    OnPropertyChanged("TruckEmptyServiceDetail");
                    OnPropertyChanged("TruckEmptyServiceLocation");
                    DispatcherWidth = CardWidth / 2;
                    OnPropertyChanged("IsTruckEmptyOptionAvailable");
                    OnPropertyChanged("IsTruckEmpty");
                }

                // These two properties are raised whether or not the truck-empty option was set.
                OnPropertyChanged("DispatcherWidth");
                OnPropertyChanged("IsLoadLaneNumberlayoutVisible");

                // GetDispatcher is not awaited, so the FETCH_DISPATCHER message and
                // FetchTruckEmptyIfLocationAndTimeStampAvailable may run before its service result
                // arrives.
                GetDispatcher();
                Xamarin.Forms.MessagingCenter.Send(new HandleLifeCycleEventFilter(), FETCH_DISPATCHER);
                FetchTruckEmptyIfLocationAndTimeStampAvailable();
            }
        }
        #endregion

        #region PhoneServices
        /// <summary>
        /// Opens a mailto URI for the contact email, inserting the address as it is.
        /// </summary>
        private void SendEmailToBroker()
        {
            _deviceService.OpenUri(new Uri($"mailto:{PresentationModel.briralixContactEmail}"));
        }
        /// <summary>
        /// Does nothing when no broker number is available. Otherwise it asks for confirmation and
        /// dials only when the user taps Call, because DisplayAlertAsync returns true for the
        /// accept button.
        /// </summary>
        private async void CallBroker()
        {
            if (IsBrokerNumberAvailable)
            {
                var answer = await _pageDialogService.DisplayAlertAsync("", "Call " + PresentationModel.briralixContactPhone, "Call", "Cancel");

                if (answer)
                {
                    PlacePhoneCall(PresentationModel.briralixContactPhone);
                }
            }
        }
        #endregion
        #region Display Paperwork
        /// <summary>
        /// Sets isPaperworkSubmitPressed before navigating, which makes
        /// TriggerDisplayDepartDestination skip the departed-destination modal. It passes the
        /// display number, the route ends, the load id, the contact email and the MT flag to the
        /// next page, and logs an analytics start event.
        /// </summary>
        public async void DisplaySubmitPaperWorkModal()
        {
            isPaperworkSubmitPressed = true; // To silent arrival departure modals

            NavigationParameters p = new NavigationParameters();
            p.Add("DisplayNumber", PresentationModel.displayNumber);
            p.Add("FirstPickup", PresentationModel.PickupCityState);
            p.Add("FinalDestination", PresentationModel.DeliveryCityState);
            p.Add("loadId", SelectedLoadIdentifier);
            p.Add("CARRIER_REP_EMAIL", PresentationModel.briralixContactEmail);
            p.Add("isMTLoad", PresentationModel.IsMTLoad);
            p.Add("PageName", "MOVE_DETAILS_LISTVIEW_PAGE");
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "financial-management", "Add Document", "Initiate", null);
            // MT loads go straight to SubmitPaperworkPage; other loads get ActionSheetPage with
            // the same parameters.
            if (IsMTLoad)
            {
                await _navigationService.NavigateAsync("SubmitPaperworkPage", p);
            }
            else
            {
                await _navigationService.NavigateAsync("ActionSheetPage", p);
            }
        }
        #endregion
        #region Trigger navigation to Display lane number or Search screen
        /// <summary>
        /// With location enabled, navigates to pageName and then sends performDefaultSearch.
        /// Without location, it shows the location-service page first, unless SearchPlacesPage is
        /// in notNowListPages, in which case it navigates as if location were on. The
        /// location-service page always receives SearchPlacesPage as its PageName, whatever
        /// pageName was passed.
        /// </summary>
        public async void DisplayAppropriatePage(string pageName)
        {
            if (LocationStatus)
            {
                await _navigationService.NavigateAsync(pageName);
                // The message is sent after navigation completes. MessagingCenter does not queue
                // messages, so only receivers subscribed by then get it.
                Xamarin.Forms.MessagingCenter.Send(new SearchPlacesPageViewModel.SearchPlacesMessage(), "performDefaultSearch");
            }
            else
            {
                if (!LocationServicePageViewModel.notNowListPages.Contains("SearchPlacesPage"))
                {
                    NavigationParameters parameters = new NavigationParameters
                    {
                        { "PageName", "SearchPlacesPage" }
                    };
                    await _navigationService.NavigateAsync("LocationServicePage", parameters);
                }
                else
                {
                    await _navigationService.NavigateAsync(pageName);
                    Xamarin.Forms.MessagingCenter.Send(new SearchPlacesPageViewModel.SearchPlacesMessage(), "performDefaultSearch");
                }
            }
        }
        #endregion
        #region Check Calls
        /// <summary>
        /// Opens the arrival/departure modal for the departed-destination service. It skips this
        /// when paperwork submission has started or no such service exists, and
        /// DisplayArrivalDepartureModals then checks whether a time is already recorded.
        /// </summary>
        public void TriggerDisplayDepartDestination()
        {
            if (MoveServicesPresentationModelList != null)
            {
                string _departedDestinationServiceType = Translate("DepartedDestination_DepartedDestinationText");
                MoveServicesPresentationModel departedDestination = MoveServicesPresentationModelList.FirstOrDefault(prop => prop.ServiceType == _departedDestinationServiceType);
                if (departedDestination != null && !isPaperworkSubmitPressed)
                {
                    DisplayArrivalDepartureModals(departedDestination);
                }
            }
        }

        /// <summary>
        /// Shows the modal only for a service with no recorded time (null or TBD), passing the
        /// service under the "Service" key. A service with a recorded time is ignored, and service
        /// must be non-null.
        /// </summary>
        public async void DisplayArrivalDepartureModals(MoveServicesPresentationModel service)
        {
            if (service.ActualArrivalDepartureDateTime == null || service.ActualArrivalDepartureDateTime == TBD)
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { "Service", service }
                };
                await _navigationService.NavigateAsync(ARRIVAL_DEPARTURE_MODAL_PAGE, parameters);
            }
        }
        #endregion

        /// <summary>
        /// The three rate-confirmation commands differ only in the value they pass to
        /// CheckPermissions.
        /// </summary>
        private async void OnRateConDownloadCommand()
        {
            await CheckPermissions(RateConfrimationDocumentDownlaod);
        }

        private async void OnOpenRateConfirmationPDF()
        {
            await CheckPermissions(RateConfrimationDocumentView);
        }

        private async void OnShareRateConCommand()
        {
            await CheckPermissions(RateConfrimationDocumentShare);
        }

        /// <summary>
        /// Fills storageReadPermissionStatus and storageWritePermissionStatus. When the platform is
        /// not iOS and IsAndroid13 returns false, each permission is checked first and requested
        /// only if not granted, so the prompt appears only when needed. On iOS, and when
        /// IsAndroid13 is true, both are set to Granted without asking.
        /// </summary>
        public async Task CheckStoragePermission()
        {
            if (!Device.RuntimePlatform.Equals("iOS"))
            {
                if (!DependencyService.Get<IDeviceSettingsService>().IsAndroid13())
                {
                    storageReadPermissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();
                    if (storageReadPermissionStatus != PermissionStatus.Granted)
                    {
                        storageReadPermissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
                    }

                    storageWritePermissionStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>();
                    if (storageWritePermissionStatus != PermissionStatus.Granted)
                    {
                        storageWritePermissionStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
                    }
                }
                else
                {
                    storageReadPermissionStatus = PermissionStatus.Granted;
                    storageWritePermissionStatus = PermissionStatus.Granted;
                }
            }
            else
            {
                storageReadPermissionStatus = PermissionStatus.Granted;
                storageWritePermissionStatus = PermissionStatus.Granted;
            }
        }

    }

}
