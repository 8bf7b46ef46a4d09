/*
 * Builds the stop rows of the move details page. PopulateMoveDetailList clears LoadDetailList and
 * adds LoadTrackingCheckCallModel rows for the services of a MoveDetail, in the order of
 * loadDetail.services. When the load has no consolidatedServices, each service becomes its own
 * row. Otherwise services that share a mapping id are handled as a group, whose order numbers,
 * freight, arrival and departure state are merged into one row. Row values come from helper
 * methods of the partial view model, from the local start-move database, from POD count queries
 * and from view-model state such as the selected tabs. Later rows read the check-call state of
 * rows already added in the same run, so rows are built strictly in service order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GeoTimeZone;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto.Loads;
namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Rebuilds LoadDetailList from loadDetail. It awaits the start-move lookup and POD count
        /// queries once per stop, so a load with many stops makes several round trips before the
        /// list is complete. Both branches index loadDetail.services by sequence - 1 and sequence -
        /// 2. So each service.sequence is expected to be 1-based and to match the service's
        /// position in the list.
        /// </summary>
        async Task PopulateMoveDetailList(MoveDetail loadDetail)
        {
            // The try has no catch of its own. An exception from either branch still runs the
            // finally that hides the loading page, then leaves this method, and rows added before
            // the failure stay in LoadDetailList.
            try
            {

                // Shown before the first await so the loading page covers the whole rebuild; the
                // matching HideLoadingPage call sits in the finally block.
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                // Both flags are reset on every rebuild. CanCheckStatus is read only in the Booked
                // half of the check-call condition below, and a true isActiveAlready forces the
                // inactive indicator icon on a row.
                CanCheckStatus = true;
                isActiveAlready = false;
                // Declared outside the stop loop, so a stop overwrites them only when it has an
                // arrival or a departure. A stop without one keeps the previous stop's text, which
                // its row does not show because the timestamp layouts are visible only when
                // actualArrival or actualDeparture is set.
                string arriveEndTime = string.Empty;
                string departureEndTime = string.Empty;
                int servicesCount = loadDetail.services.Count;
                // Cleared before the loops because both branches test
                // LoadDetailList.Any(...CheckCallButtonVisibile) against rows added earlier in
                // this same run.
                LoadDetailList.Clear();
                string arrivedAtOriginTimeText = Translate("arrive9067").ToUpper();
                string departedAtOriginTimeText = Translate("Delivered_Caps_Text").ToUpper();
                // True once the last stop has a departure time; every row then shows "UPLOAD POD"
                // as its check-call text. An empty services list makes this index -1, which throws
                // before any row is built.
                bool isStatusUpdated = !string.IsNullOrEmpty(loadDetail.services[servicesCount - 1].actualDeparture);
                // These strings live across loop iterations and are reassigned per stop; the
                // commodity strings change only when the freight block below gets that far.
                string commodityStr = string.Empty, commodityUnitsStr = string.Empty, commodityQuantityStr = string.Empty, referenceStr = string.Empty, combinedOrderText = string.Empty;

                // A null or empty consolidatedServices list takes the one-row-per-service path;
                // any entries send the load to the grouped path in the else block.
                if (loadDetail.consolidatedServices == null || loadDetail.consolidatedServices?.Count == 0)
                {
                    foreach (var service in loadDetail.services)
                    {
                        // Zero-based position of the stop, passed to the status helpers and stored
                        // as the row Index; a sequence of 3 gives 2.
                        int sequince = service.sequence - 1;

                        // IsStartMovePerformed is only ever set to true in this method, never back
                        // to false, so once one stop sets it the rest of the rebuild sees it set.
                        // On the Started tab, a load whose status differs from START_LOAD (an
                        // ordinal, case-sensitive comparison here) counts as started without a
                        // database read.
                        if (selectedLoadCategoryTab.Equals(MyLoadsCategoryTab.Started) && loadDetail.status != START_LOAD)
                        {
                            IsStartMovePerformed = true;
                        }
                        else if (selectedLoadCategoryTab.Equals(MyLoadsCategoryTab.Started))
                        {

                            // For a Started load still in START_LOAD, the move counts as started
                            // only if a locally stored start-move record has the same OrderNumber
                            // as loadDetail.displayNumber. This query runs once per stop, not once
                            // per load.
                            var myStartMovements = await DatabaseInstance.MyFleetStartMoveDatabase.GetMyFleetStartMoveData();
                            if (myStartMovements != null && myStartMovements.Count > 0)
                            {
                                foreach (var myfleetstartmove in myStartMovements)
                                {
                                    if (myfleetstartmove.OrderNumber == loadDetail.displayNumber)
                                    {
                                        IsStartMovePerformed = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Read before this stop's row is added, so it reflects earlier stops only.
                        bool checkCallButtonVisiblity = LoadDetailList.Any(x => x.CheckCallButtonVisibile);

                        // Two cases. Outside the Booked tab, and not on the Upcoming status tab,
                        // the stop needs SetCheckCallButtonVisibility, a performed start move and
                        // no earlier row already showing the button, so in this case at most one
                        // row gets it. On the Booked tab, again not Upcoming, the load must not be
                        // in START_LOAD (case-insensitive) and CanCheckStatus must be true; this
                        // case does not look at earlier rows.
                        bool checkCallButton = (!selectedLoadCategoryTab.Equals(MyLoadsCategoryTab.Booked) && selectedLoadsStatusTab != MyLoadsStatusTab.Upcoming && SetCheckCallButtonVisibility(service, loadDetail, sequince, isStatusUpdated) && IsStartMovePerformed && !checkCallButtonVisiblity) ||
                            (selectedLoadCategoryTab.Equals(MyLoadsCategoryTab.Booked) && selectedLoadsStatusTab != MyLoadsStatusTab.Upcoming && !(loadDetail.status.Equals(START_LOAD, StringComparison.OrdinalIgnoreCase)) && CanCheckStatus && SetCheckCallButtonVisibility(service, loadDetail, sequince, isStatusUpdated));

                        // When IsNA is set and the load is not an MT load, a completed load shows
                        // no check-call button on any stop.
                        if (IsNA && !PresentationModel.IsMTLoad)
                        {
                            checkCallButton = checkCallButton && !PresentationModel.IsLoadCompleted;
                        }

                        // Both stay false in this branch and are passed straight into the row.
                        bool IsBOLeSignButtonVisible = false;
                        bool IsBOLeSignUploaded = false;
                        // Zone lookup and date parsing can throw on bad coordinates or dates. The
                        // catch logs through _brokerageService, and the row is still built with
                        // whatever times were set before the failure.
                        try
                        {
                            // A pending arrival check call is shown converted to the stop's local
                            // zone; a confirmed one uses the stored value as it is, with the
                            // service's TimeZoneCode appended.
                            if (service.actualArrival != null)
                            {
                                string arrivalTime = null;
                                if (service.isArrivalCheckCallPending)
                                {
                                    // GeoTimeZone maps the stop's latitude and longitude to a zone
                                    // id. The coordinates are parsed with the invariant culture,
                                    // so "41.88" reads the same on every device locale.
                                    // FindSystemTimeZoneById must recognise that id on the device,
                                    // otherwise it throws into the catch below.
                                    var arrivalzone = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneLookup.GetTimeZone(Convert.ToDouble(service.latitude, CultureInfo.InvariantCulture), Convert.ToDouble(service.longitude, CultureInfo.InvariantCulture)).Result);

                                    var timezone = arrivalzone.StandardName;
                                    var dt = DateTime.Parse(service.actualArrival, CultureInfo.InvariantCulture).ToUniversalTime();
                                    // The stored arrival is parsed, turned into UTC, then shifted
                                    // into the stop's zone. A string without an offset parses with
                                    // Kind Unspecified, which ToUniversalTime treats as
                                    // device-local time. string.Format renders the result in the
                                    // device's current culture before DateTimeFormat reformats it,
                                    // and a null result becomes an empty string.
                                    var actualArrival = string.Format("{0}", TimeZoneInfo.ConvertTimeFromUtc(DateTime.Parse(service.actualArrival, CultureInfo.InvariantCulture).ToUniversalTime(), arrivalzone));

                                    arrivalTime = CommonUtilities.DateTimeFormat(actualArrival) ?? "";
                                    arriveEndTime = arrivalTime;
                                }
                                else
                                {
                                    arrivalTime = service.actualArrival;
                                    // Confirmed arrival: the stored value is formatted without
                                    // zone conversion, followed by a space and
                                    // service.TimeZoneCode.
                                    arriveEndTime = CommonUtilities.DateTimeFormatter(arrivalTime) + " " + service.TimeZoneCode;
                                }
                            }
                            if (service.actualDeparture != null)
                            {
                                string departureTime = null;
                                // Same conversion as the arrival path, driven by
                                // isDepartureCheckCallPending and using the same stop coordinates.
                                if (service.isDepartureCheckCallPending)
                                {
                                    var arrivalzone = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneLookup.GetTimeZone(Convert.ToDouble(service.latitude, CultureInfo.InvariantCulture), Convert.ToDouble(service.longitude, CultureInfo.InvariantCulture)).Result);
                                    var timezone = arrivalzone.StandardName;
                                    string actualDeparture = string.Format("{0}", TimeZoneInfo.ConvertTimeFromUtc(DateTime.Parse(service.actualDeparture, CultureInfo.InvariantCulture).ToUniversalTime(), arrivalzone));

                                    departureTime = CommonUtilities.DateTimeFormat(actualDeparture) ?? "";
                                    departureEndTime = departureTime;
                                }
                                else
                                {
                                    departureTime = service.actualDeparture;
                                    // Confirmed departure: the stored value is formatted as it is,
                                    // followed by a space and the service's TimeZoneCode.
                                    departureEndTime = CommonUtilities.DateTimeFormatter(departureTime) + " " + service.TimeZoneCode;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged rather than rethrown, so one bad stop does not stop the rest
                            // of the list from being built.
                            var logs = "Exception in MoveDetailsPageViewModel - PopulateMoveDetailList : " + ex.Message + " - " + ex.StackTrace;
                            _brokerageService.SendLogs(logs);
                        }

                        // The empty title marks this as the ungrouped call; the grouped path
                        // passes its list title instead.
                        var incidentReported = GetIncidentVisibilityValue(service, sequince, servicesCount, string.Empty);
                        bool isDepartureStatusPresent = !string.IsNullOrEmpty(service.actualDeparture);
                        // POD rows exist only for travel orders, and there only at stops whose
                        // serviceType is exactly "Delivery".
                        bool IsPODVisible = PresentationModel.isTravelOrder ? service.serviceType == "Delivery" : false;

                        // The POD count query is awaited only for those stops. Other stops use 0,
                        // which later selects "NO PAPERWORK" and the warning icon.
                        int podCountBasedOnLocation = IsPODVisible ? await GetPODUploadedCountAsync(loadDetail.loadIdentifier, service.customerOrderNumber) : 0;

                        // The stop before this one sits at index sequence - 2, so sequence 3 reads
                        // services[1]. Sequence 1 gives null, and the Count guard also gives null
                        // when that index is past the end of the list.
                        var previousStopService = service.sequence - 1 > 0 && loadDetail.services?.Count > (service.sequence - 1 - 1) ? loadDetail.services[service.sequence - 1 - 1] : null;
                        // The last stop is always expanded. Other stops follow
                        // GetActiveStopVisibility, and the same value picks the collapse or expand
                        // icon.
                        bool activeStopVisibility = GetActiveStopVisibility(service, previousStopService) || sequince == servicesCount - 1;

                        var serviceList = new List<MoveService> { service };
                        List<Freight> commodityFreightList = new List<Freight>();
                        List<Freight> freightList = new List<Freight>();

                        List<Notes> loadNoteList = new List<Notes>();
                        List<Notes> unloadNoteList = new List<Notes>();

                        // Default heights; each reaches the row only when its list is non-empty.
                        float commodityListViewHeight = 80;

                        int unLoadingListIheight = 50;
                        int loadingListIheight = 50;
                        // Loading and unloading notes are filtered by NoteType only, so every stop
                        // in this branch shows the same note lists for the whole load. Select maps
                        // non-matching notes to null, and the next line drops them.
                        unloadNoteList = loadDetail.loadNotes
                               .Select(s =>
                               {

                                   return s.NoteType == "LOADUNLOAD_UNLOADING" ? s : null;
                               }).ToList();
                        unloadNoteList = unloadNoteList.Where(s => s != null).ToList();

                        loadNoteList = loadDetail.loadNotes
                           .Select(s =>
                           {

                               return s.NoteType == "LOADUNLOAD_LOADING" ? s : null;
                           }).ToList();
                        loadNoteList = loadNoteList.Where(s => s != null).ToList();

                        try
                        {
                            // Freight belongs to this stop when its stopLineItemIds contain the
                            // stop's loadStopLineItemId. A null loadStopLineItemId makes .Value
                            // throw into the catch below, leaving freightList as the empty list
                            // created above. Each match goes through Copy() before its header and
                            // line fields are written below.
                            freightList = loadDetail.freightList.Select(s =>
                            {

                                return s.stopLineItemIds.Contains(service.loadStopLineItemId.Value) ? s.Copy() : null;
                            }).ToList();


                            freightList = freightList.Where(s => s != null).ToList();
                            // Both names now point at the same list, so the header, line1 and
                            // line2 written through commodityFreightList are what FreightList
                            // shows in the row.
                            commodityFreightList = freightList;

                            // Joined with commas and no spaces, in freight order: names "Pallets"
                            // and "Drums" give "Pallets,Drums". The quantity and unit strings
                            // follow the same order.
                            commodityStr = string.Join(",", freightList?.Select(item => item.name).ToArray()?.ToList());
                            commodityQuantityStr = string.Join(",", freightList?.Select(item => item.quantity).ToArray()?.ToList());
                            commodityUnitsStr = string.Join(",", freightList?.Select(item => item.unitTypeCode).ToArray()?.ToList());

                            if (freightList?.Count > 0)
                            {
                                for (int i = 0; i < freightList.Count; i++)
                                {
                                    // Headers are numbered from 1 in list order: "COMMODITY 1",
                                    // "COMMODITY 2".
                                    commodityFreightList[i].header = "COMMODITY " + (i + 1);
                                    commodityFreightList[i].isTravelOrder = loadDetail.isTravelOrder;

                                    if (loadDetail.isTravelOrder)
                                    {

                                        // Travel orders label each item with the stop's customer
                                        // order number and its appointment window.
                                        commodityFreightList[i].orderId = service.customerOrderNumber;
                                        commodityFreightList[i].isTravelOrder = loadDetail.isTravelOrder;
                                        // Any serviceType other than exactly "Pickup" gets the
                                        // "DELIVER: " prefix.
                                        if (service.serviceType == "Pickup")
                                        {
                                            // When CheckAppointmentValidation returns false, the
                                            // line shows the window from SetPickupDateTime plus
                                            // the TimeZoneCode. When it returns true, the line
                                            // shows only the start date followed by " • ".
                                            var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(service.appointmentWindowStart, service.appointmentWindowEnd,HasAccessorialsAccess);
                                            commodityFreightList[i].line2 = !isValidFromToDateTime ? "PICKUP: " + CommonUtilities.SetPickupDateTime(service.appointmentWindowStart, service.appointmentWindowEnd) + " " + service.TimeZoneCode : "PICKUP: " +
                                                                                     CommonUtilities.DateFormat(service.appointmentWindowStart) + " • ";
                                        }
                                            
                                        else
                                        {
                                            var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(service.appointmentWindowStart, service.appointmentWindowEnd,HasAccessorialsAccess);
                                            commodityFreightList[i].line2 = !isValidFromToDateTime ? "DELIVER: " + CommonUtilities.SetPickupDateTime(service.appointmentWindowStart, service.appointmentWindowEnd) + " " + service.TimeZoneCode : "DELIVER: " +
                                                                                  CommonUtilities.DateFormat(service.appointmentWindowStart) + " • ";
                                        }
                                    }
                                    // Quantity 10, unit "PLT", weight 500 and units "LB" give "10
                                    // PLT | 500 LB".
                                    commodityFreightList[i].line1 = freightList[i].quantity + " " + freightList[i].unitTypeCode + " | " + freightList[i].totalWeight + " " + freightList[i].weightUnits;
                                }

                            }

                            // Height for a single commodity is 120 on the first or last stop of a
                            // travel order and 90 on a middle travel stop; otherwise it is 70 on
                            // iOS and 88 elsewhere. A one-stop travel order is both first and
                            // last, so it gets 120. Any other count, including zero, gets 150,
                            // though CommodityListHeight falls to 0 for an empty list.
                            if (commodityFreightList?.Count == 1)
                            {
                                commodityListViewHeight = Device.RuntimePlatform == Device.iOS ? 70 : 88;

                                if (service.sequence == 1 && loadDetail.isTravelOrder)
                                {
                                    commodityListViewHeight = 120;
                                }

                                if (service.sequence == loadDetail.services.Count() && loadDetail.isTravelOrder)
                                {
                                    commodityListViewHeight = 120;
                                }

                                if (service.sequence != 1 && service.sequence != loadDetail.services.Count() && loadDetail.isTravelOrder)
                                {
                                    commodityListViewHeight = 90;
                                }

                                if (service.sequence != 1 && service.sequence != loadDetail.services.Count() && !loadDetail.isTravelOrder)
                                {
                                    commodityListViewHeight = Device.RuntimePlatform == Device.iOS ? 70 : 88;
                                }
                            }
                            else
                                commodityListViewHeight = 150;
                            // The height is 50 plus 30 for each note after the first, so three
                            // notes give 110. With no notes this yields 20, but the row then uses
                            // 0.
                            if (unloadNoteList?.Count >= 0)
                            {
                                unLoadingListIheight = 50 + ((unloadNoteList.Count() - 1) * 30);
                            }
                            else
                            {
                                unLoadingListIheight = 0;
                            }

                            // Loading notes use the same rule: one note gives 50, two give 80.
                            if (loadNoteList?.Count >= 0)
                            {
                                loadingListIheight = 50 + ((loadNoteList.Count() - 1) * 30);
                            }
                            else
                                loadingListIheight = 0;
                        }
                        catch (Exception ex)
                        {
                            // Freight and height failures are logged, and the row is still built;
                            // values not reached keep their defaults or their earlier assignments.
                            var logs = "Exception in MoveDetailsPageViewModel - PopulateMoveDetailList : Frightlist : " + ex.Message + " - " + ex.StackTrace ;
                            _brokerageService.SendLogs(logs);
                        }

                        // Reference numbers appear only when ReferenceEUTabVisiblity is set. They
                        // show only on the first stop (origin numbers) and the last stop
                        // (destination numbers); on a one-stop load the origin numbers win. Pairs
                        // read "Code:Value" and are joined by ", ", for example "PO:123, BOL:456".
                        if (ReferenceEUTabVisiblity)
                        {
                            if (service.sequence == 1)
                            {
                                referenceStr = string.Join(", ", ReferenceNumbers?.OriginStopReferenceNumbers?.Select(x => x.Code + ":" + x.Value).ToList())?.Trim();
                            }
                            else if (service.sequence == loadDetail.services.Count())
                            {
                                referenceStr = string.Join(", ", ReferenceNumbers?.DestinationStopReferenceNumbers?.Select(x => x.Code + ":" + x.Value).ToList())?.Trim();
                            }
                            else
                            {
                                referenceStr = string.Empty;
                            }


                        }
                        else
                            referenceStr = string.Empty;

                        // Row for one stop. The indicator icon is forced inactive while the load
                        // is in START_LOAD or isActiveAlready is set, and TrackingBoxViewVisible
                        // is false only on the last stop. For travel orders the check-call button
                        // is hidden whenever CurrentStatus reports "UPLOAD POD". The add-paperwork
                        // prompt appears at a departed POD stop with no POD uploaded. List heights
                        // fall back to 0 for empty freight or note lists.
                        var loadTrackingModel = new LoadTrackingCheckCallModel
                        {
                            IndicatorIcon = (loadDetail.status.Equals(START_LOAD, StringComparison.OrdinalIgnoreCase) || isActiveAlready) ? locationInActiveIcon : SetIndicatorIcon(service, loadDetail, sequince),
                            TrackingBoxViewVisible = !((service.sequence) == (servicesCount)),
                            TrackingTitle = GetListItemTitle(service.sequence, servicesCount),
                            StopNumber = service.sequence,
                            IsConsolidationApplicable = false,
                            IsComodityVisible = true,
                            LoadingRequirementDetailsLayoutVisible = false,
                            UnLoadingRequirementDetailsLayoutVisible = false,
                            LoadingImageRotation = 180,
                            UnloadingImageRotation = 180,
                            ArrivalDetailsLayoutVisible = activeStopVisibility,
                            ExpandCollapseIcon = activeStopVisibility ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg",
                            AddressSite = service.addressSite,
                            Address = service.AddressLine,
                            CityStateCode = CreateFormattedAddress(service.city, service.state, service.country, service.postalCode),
                            Text = GetServiceTypeText(service.serviceType, service.sequence, servicesCount),
                            StopTypeTextColor = GetServiceTypeTextColor(service.serviceType),
                            TimeWindow = GetAppointmentTime(service.serviceType, service.appointmentWindowStart, service.appointmentWindowEnd, service.TimeZoneCode),
                            AppointmentText = GetAppointmentText(service.serviceType),
                            ArrivedAtOriginTimeLayoutVisible = service.actualArrival == null || service.actualArrival == string.Empty ? false : true,
                            ArrivedAtOriginTimeStamp = !IsNA ? arrivedAtOriginTimeText + " : " + arriveEndTime : arrivedAtOriginTimeText + " : " + arriveEndTime,
                            ArrivedAtOriginTimeStampText = service.isArrivalCheckCallPending ? TMSApprovalPendingText : TMSApprovalConfirmedText,
                            DepartedAtOriginTimeLayoutVisible = service.actualDeparture == null || service.actualDeparture == string.Empty ? false : true,
                            DepartedAtOriginTimeStamp = !IsNA ? service.serviceType == "Delivery" ? departedAtOriginTimeText + " : " + departureEndTime : Translate("depart8040").ToUpper() + " : " + departureEndTime :
                            service.serviceType == "Delivery" ? departedAtOriginTimeText + " : " + departureEndTime : Translate("depart8040").ToUpper() + " : " + departureEndTime,
                            DepartedOriginTimeStampText = service.isDepartureCheckCallPending ? TMSApprovalPendingText : TMSApprovalConfirmedText,
                            CheckCallButtonVisibile = !(PresentationModel.isTravelOrder && CurrentStatus(service, loadDetail, (sequince)).Equals("UPLOAD POD")) && (checkCallButton),
                            CheckCallsText = isStatusUpdated ? "UPLOAD POD" : CurrentStatus(service, loadDetail, (sequince)),
                            IsDetailedAddressVisible = !IsValidationRequired,
                            IsAddressSiteVisible = !IsValidationRequired && !string.IsNullOrEmpty(service.addressSite),
                            Index = sequince,
                            IsFirstStop = IsDispatchDetailsNotAdded && SelectedMyLoadsCategoryTab == MyLoadsCategoryTab.Started && ((selectedLoadsStatusTab == MyLoadsStatusTab.Upcoming || !IsStartMovePerformed) && sequince == 0 && GetAppointmentText(service.serviceType).Equals("")) ? DispatchValidationIcon : "",
                            PickUpTextColor = IsDispatchDetailsNotAdded && SelectedMyLoadsCategoryTab == MyLoadsCategoryTab.Started && selectedLoadsStatusTab == MyLoadsStatusTab.Upcoming && sequince == 0 && DispatchValidationIcon == "resource://Briralix.DriverMobile.Resources.warning_image.svg" ? "#cc0000" : SELECTED_TAB_BUTTON_TEXT_COLOR,
                            PODUploadedCountVisible = (IsPODVisible && ((isDepartureStatusPresent) || (podCountBasedOnLocation > 0))),
                            PODUploadedCount = podCountBasedOnLocation > 0 ? Translate("pODUPLOADED2185").ToUpper() + " (" + podCountBasedOnLocation + ")" : "NO PAPERWORK",
                            PODStatusIcon = podCountBasedOnLocation > 0 ? "resource://Briralix.DriverMobile.Resources.green_tick_mark.svg" : "resource://Briralix.DriverMobile.Resources.warning_image.svg",
                            IsAddPaperWorkAtDeliveryVisible = IsPODVisible && isDepartureStatusPresent && podCountBasedOnLocation == 0,
                            IsBOLeSignButtonVisible = IsBOLeSignButtonVisible,
                            IsBOLeSignUploaded = IsBOLeSignUploaded,
                            BOLeSignUploadText = eSignBOLUploadStatus,
                            IncidentReported = incidentReported,
                            IsDeliveryDiscrepancyVisible = PresentationModel.isDeliveryDiscrepancy == true && service.serviceType == "Delivery",
                            IncidentReportedText = Translate("iNCIDENTREP2419"),
                            LoadStopId = service.loadStopId,
                            CommodityText = commodityStr,
                            CommodityUnitsText = commodityUnitsStr,
                            CommodityQuantityStr = commodityQuantityStr,
                            RefererenceStr = referenceStr,
                            FreightList = freightList,
                            CommodityListHeight = freightList != null && freightList.Count() > 0 ? commodityListViewHeight : 0,
                            IsTravelOrder = loadDetail.isTravelOrder,
                            IsReferenceVisible = string.IsNullOrEmpty(referenceStr) ? false : true,
                            LoadingInstructionList = loadNoteList,
                            UnLoadingInstructionList = unloadNoteList,
                            UnLoadingListHeight = unloadNoteList.Count() > 0 ? unLoadingListIheight : 0,
                            LoadingListHeight = loadNoteList.Count() > 0 ? loadingListIheight : 0,
                            LoadingInstVisible = loadNoteList.Count() <= 0 ? false : true,
                            UnloadingInstVisible = unloadNoteList.Count() <= 0 ? false : true,
                            LoadingInstructionText = Translate("loadinloadin8396"),
                            UnloadingInstructionText = Translate("unloadunload5586"),
                        };

                        // Added in service order; the Any checks of later iterations see this row.
                        LoadDetailList.Add(loadTrackingModel);



                    }

                }
                else
                {

                    // Mapping id of the group that holds the first service, or null when that
                    // service has no consolidated entry. Rows of that group are expanded by
                    // default further down.
                    int? consolidatedServiceId = loadDetail.consolidatedServices.Find(serviceId => serviceId.serviceId == loadDetail.services.FirstOrDefault()?.serviceId)?.mappingId;

                    // Group size handed to GetConsolidatedListItemTitle; 0 for ungrouped services.
                    int servicesCountW = 0;
                    string consolidatedListItemTitle = string.Empty;
                    foreach (var service in loadDetail.services)
                    {
                        int sequince = service.sequence - 1;

                        List<Freight> freightList = new List<Freight>();
                        var currentStopServices = new List<MoveService>();
                        List<Notes> loadingnotesList = new List<Notes>();
                        List<Notes> unloadingnotesList = new List<Notes>();

                        // A service may appear in several consolidated entries. Only the first
                        // entry's mappingId is used, and 0 means ungrouped.
                        var consolidatedCurrentServices = loadDetail.consolidatedServices.FindAll(currentserivice => currentserivice.serviceId == service.serviceId);

                        var mappingId = consolidatedCurrentServices != null && consolidatedCurrentServices?.Count != 0 ? consolidatedCurrentServices[0].mappingId : 0;


                        // A grouped stop gathers every service whose consolidatedServiceId equals
                        // the mapping id; this service is included only if its own id matches. An
                        // ungrouped stop is just itself. Non-matches map to null and are removed
                        // on the next line.
                        currentStopServices = mappingId > 0 ? loadDetail.services.Select(x =>
                        {

                            return x.consolidatedServiceId == mappingId ? x : null;
                        }).ToList() : new List<MoveService> { service };

                        currentStopServices = currentStopServices.ToList().FindAll(st => st != null);
                        // Order numbers of the group are joined with commas, for example
                        // "A100,B200"; a single service gives just its own number.
                        combinedOrderText = string.Join(",", currentStopServices.Select(item => item.customerOrderNumber).ToArray()?.ToList())?.Trim();

                        // As in the other branch, these start as every note of the type for the
                        // whole load; the mappingId == 0 block below narrows them to this stop.
                        List<Notes> unloadingNotes = loadDetail.loadNotes
                               .Select(s =>
                               {

                                   return s.NoteType == "LOADUNLOAD_UNLOADING" ? s : null;
                               }).ToList();

                        unloadingNotes = unloadingNotes.FindAll(s => s != null).ToList();

                        List<Notes> loadingNotes = loadDetail.loadNotes
                           .Select(s =>
                           {

                               return s.NoteType == "LOADUNLOAD_LOADING" ? s : null;
                           }).ToList();

                        loadingNotes = loadingNotes.FindAll(s => s != null).ToList();



                        // Freight is matched to this stop by loadStopLineItemId. A null id throws
                        // here, and with no inner catch the rebuild stops at this stop.
                        freightList = loadDetail.freightList.Select(u =>
                        {

                            return u.stopLineItemIds.Contains(service.loadStopLineItemId.Value) ? u.Copy() : null;
                        }).ToList();
                        freightList = freightList?.FindAll(u => u != null);

                        // For a group, each freight item takes its order number and appointment
                        // line from the group member whose stopLineItemIds contain the item's
                        // orderLineItemId. Items with no such member keep those fields unset here
                        // and are filled from this service further down.
                        if (mappingId > 0)
                        {

                            // Number of services in the group, for example 3 when three services
                            // share the mapping id.
                            servicesCountW = currentStopServices?.Count != null && currentStopServices?.Count != 0 ? currentStopServices.Count : 0;
                            foreach (var i in freightList)
                            {

                                var matchedServices = currentStopServices.Find(x => x.stopLineItemIds.Contains(i.orderLineItemId));
                                if (matchedServices != null)
                                {

                                    i.orderId = matchedServices.customerOrderNumber;
                                    if (matchedServices.serviceType == "Pickup")
                                    {
                                        var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(matchedServices.appointmentWindowStart, matchedServices.appointmentWindowEnd,HasAccessorialsAccess);
                                        i.line2 = !isValidFromToDateTime ? "PICKUP: " + CommonUtilities.SetPickupDateTime(matchedServices.appointmentWindowStart, matchedServices.appointmentWindowEnd) + " " + matchedServices.TimeZoneCode : "PICKUP: " +
                                                                CommonUtilities.DateFormat(matchedServices.appointmentWindowStart) + " • ";
                                    }
                                    else
                                    {
                                        var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(matchedServices.appointmentWindowStart, matchedServices.appointmentWindowEnd, HasAccessorialsAccess);
                                        i.line2 = !isValidFromToDateTime ? "DELIVER: " + CommonUtilities.SetPickupDateTime(matchedServices.appointmentWindowStart, matchedServices.appointmentWindowEnd) + " " + matchedServices.TimeZoneCode : "DELIVER: " +
                                                                    CommonUtilities.DateFormat(matchedServices.appointmentWindowStart) + " • ";
                                    }
                                }
                            }
                            Console.WriteLine(freightList);
                        }
                        else
                        {
                            servicesCountW = 0;
                        }

                        var serviceList = new List<MoveService>() { service };

                        // A non-empty note list is kept as it is; otherwise the same type filter
                        // is applied to loadNotes again.
                        loadingnotesList = loadingNotes?.Count > 0 ? loadingNotes.ToList() : loadDetail.loadNotes.Select(s =>
     {

         return s.NoteType == "LOADUNLOAD_LOADING" ? s : null;
     }).ToList().FindAll(s => s != null);

                        unloadingnotesList = unloadingNotes?.Count > 0 ? unloadingNotes.ToList() : loadDetail.loadNotes.Select(s =>
                      {

                          return s.NoteType == "LOADUNLOAD_UNLOADING" ? s : null;
                      }).ToList().FindAll(s => s != null);




                        // When no freight matched this stop, the whole load's freight list is
                        // copied in instead, so a grouped stop without matches shows every item of
                        // the load. Ungrouped stops replace this right after.
                        var freightListw = (freightList != null && (freightList.Count()) > 0) ? freightList.ToList() : loadDetail.freightList.Select(x => x.Copy()).ToList();
                        freightList = freightListw;
                        // Ungrouped stop: freight is matched again to this stop alone. The note
                        // lists keep only notes whose loadStopLineItemIds contain this stop's id,
                        // unlike the other branch, where notes are not filtered by stop.
                        if (mappingId == 0)
                        {

                            freightList = loadDetail.freightList.Select(x =>
                            {

                                return x.stopLineItemIds.Contains(service.loadStopLineItemId.Value) ? x.Copy() : null;
                            }).ToList();
                            freightList = freightList.FindAll(x => x != null);


                            loadingnotesList = loadDetail.loadNotes
                                  .Select(s =>
                                  {

                                      return s.NoteType == "LOADUNLOAD_LOADING" && s.loadStopLineItemIds.Contains(service.loadStopLineItemId.Value) ? s : null;
                                  }).ToList();
                            loadingnotesList = loadingnotesList.FindAll(s => s != null).ToList();

                            unloadingnotesList = loadDetail.loadNotes
                             .Select(s =>
                             {

                                 return s.NoteType == "LOADUNLOAD_UNLOADING" && s.loadStopLineItemIds.Contains(service.loadStopLineItemId.Value) ? s : null;
                             }).ToList();
                            unloadingnotesList = unloadingnotesList.FindAll(s => s != null).ToList();

                        }

                        // Fills the display fields of each item. An orderId already set from the
                        // group match is kept, and empty ones take this service's
                        // customerOrderNumber.
                        if (freightList?.Count > 0)
                        {
                            for (int i = 0; i < freightList.Count; i++)
                            {
                                freightList[i].header = "COMMODITY " + (i + 1);


                                if (string.IsNullOrEmpty(freightList[i].orderId))
                                {
                                    freightList[i].orderId = service.customerOrderNumber;
                                }

                                // An appointment line set by the group match above is kept. Only
                                // freight without one takes this service's window; the mappingId ==
                                // 0 block below sets it again for ungrouped services.
                                if (string.IsNullOrEmpty(freightList[i].line2))
                                {
                                    if (service.serviceType == "Pickup")
                                    {
                                        var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(service.appointmentWindowStart, service.appointmentWindowEnd,HasAccessorialsAccess);
                                        freightList[i].line2 = !isValidFromToDateTime ? "PICKUP: " + CommonUtilities.SetPickupDateTime(service.appointmentWindowStart, service.appointmentWindowEnd) + " " + service.TimeZoneCode : "PICKUP: " +
                                                                CommonUtilities.DateFormat(service.appointmentWindowStart) + " • ";
                                    }
                                    else
                                    {
                                        var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(service.appointmentWindowStart, service.appointmentWindowEnd, HasAccessorialsAccess);
                                        freightList[i].line2 = !isValidFromToDateTime ? "DELIVER: " + CommonUtilities.SetPickupDateTime(service.appointmentWindowStart, service.appointmentWindowEnd) + " " + service.TimeZoneCode : "DELIVER: " +
                                                                    CommonUtilities.DateFormat(service.appointmentWindowStart) + " • ";
                                    }
                                }
                                // Every item carries the load's isTravelOrder flag.
                                freightList[i].isTravelOrder = loadDetail.isTravelOrder;
                                if (string.IsNullOrEmpty(freightList[i].orderId))
                                {
                                    freightList[i].orderId = service.customerOrderNumber;
                                }

                                // Ungrouped stops always get this service's window, even when
                                // line2 was already set.
                                if (mappingId == 0)
                                {
                                    if (service.serviceType == "Pickup")
                                    {
                                        var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(service.appointmentWindowStart, service.appointmentWindowEnd, HasAccessorialsAccess);
                                        freightList[i].line2 = !isValidFromToDateTime ? "PICKUP: " + CommonUtilities.SetPickupDateTime(service.appointmentWindowStart, service.appointmentWindowEnd) + " " + service.TimeZoneCode : "PICKUP: " +
                                                                CommonUtilities.DateFormat(service.appointmentWindowStart) + " • ";
                                    }
                                    else
                                    {
                                        var isValidFromToDateTime = CommonUtilities.CheckAppointmentValidation(service.appointmentWindowStart, service.appointmentWindowEnd,HasAccessorialsAccess);
                                        freightList[i].line2 = !isValidFromToDateTime ? "DELIVER: " + CommonUtilities.SetPickupDateTime(service.appointmentWindowStart, service.appointmentWindowEnd) + " " + service.TimeZoneCode : "DELIVER: " +
                                                                    CommonUtilities.DateFormat(service.appointmentWindowStart) + " • ";
                                    }
                                }
                                // Same quantity, unit and weight line as the other branch: "10 PLT
                                // | 500 LB".
                                freightList[i].line1 = freightList[i].quantity + " " + freightList[i].unitTypeCode + " | " + freightList[i].totalWeight + " " + freightList[i].weightUnits;

                            }
                        }

                        // The title drives several choices below. An empty title adds no row, and
                        // its text is searched for the translated stop and destination words to
                        // pick list heights and tracking box visibility.
                        consolidatedListItemTitle = GetConsolidatedListItemTitle(service, loadDetail, servicesCountW, consolidatedServiceId, mappingId);

                        if (!string.IsNullOrEmpty(consolidatedListItemTitle))
                        {
                            // Unlike the other branch, there is no category-tab test. The button
                            // needs any status tab except Upcoming, a load not in START_LOAD
                            // (case-insensitive), and a true result from
                            // SetConsolidatedCheckCallButtonVisibility for this group.
                            bool checkCallButton = !(selectedLoadsStatusTab.Equals(MyLoadsStatusTab.Upcoming)) && !loadDetail.status.Equals(START_LOAD, StringComparison.OrdinalIgnoreCase) && SetConsolidatedCheckCallButtonVisibility(service, loadDetail, sequince, isStatusUpdated, currentStopServices, consolidatedListItemTitle);

                            if (IsNA && !PresentationModel.IsMTLoad)
                            {
                                checkCallButton = checkCallButton && !PresentationModel.IsLoadCompleted;
                            }

                            // Starting values; the BOL e-sign flags stay false in this branch as
                            // well.
                            var incidentReported = false;
                            bool IsBOLeSignButtonVisible = false;
                            bool IsBOLeSignUploaded = false;
                            currentStopServices?.Any(x => string.IsNullOrEmpty(x.actualArrival));
                            currentStopServices?.Any(x => string.IsNullOrEmpty(x.actualDeparture));

                            var arrivalendtime = 50;
                            var departureendtime = 50;
                            float commodityListViewHeight = 0;
                            if (!string.IsNullOrEmpty(consolidatedListItemTitle))
                            {
                                // Titles containing the translated stop word get 110 for one item,
                                // 130 for two or more and 1000 for none. Other titles get 110, 150
                                // or 100. The value for no items never shows, since
                                // CommodityListHeight is 0 for an empty list.
                                if (consolidatedListItemTitle.Contains(Translate("MoveDetails_Stop_Text").ToUpper()))
                                {

                                    if (freightList?.Count == 1)
                                    {
                                        commodityListViewHeight = 110;
                                    }
                                    else if (freightList?.Count >= 2)
                                    {
                                        commodityListViewHeight = 130;
                                    }
                                    else
                                    {
                                        commodityListViewHeight = 1000;
                                    }
                                }
                                else
                                {

                                    if (freightList?.Count == 1)
                                    {
                                        commodityListViewHeight = 110;
                                    }
                                    else if (freightList?.Count >= 2)
                                    {
                                        commodityListViewHeight = 150;
                                    }
                                    else
                                    {
                                        commodityListViewHeight = 100;
                                    }

                                }

                                // Note heights here are 30 per note with no base, so two unloading
                                // notes give 60; an empty list ends up as 0 through
                                // UnLoadingListHeight. arrivalendtime carries the unloading height
                                // and departureendtime the loading height.
                                if (unloadingnotesList?.Count >= 0)
                                {
                                    arrivalendtime = unloadingnotesList.Count * 30;
                                }
                                else
                                {
                                    arrivalendtime = 0;
                                }

                                if (loadingnotesList?.Count >= 0)
                                {
                                    departureendtime = loadingnotesList.Count * 30;
                                }
                                else
                                    departureendtime = 0;
                            }

                            // For a group, arrival counts as done only when every member has an
                            // actualArrival; one empty arrival hides it. Ungrouped stops look only
                            // at their own service. Departure follows the same rule.
                            var IsArriveButtonVisible =mappingId!=0? !currentStopServices.Any(s => string.IsNullOrEmpty(s.actualArrival)):!string.IsNullOrEmpty(service.actualArrival);
                            var IsDepartButtonVisible = mappingId != 0 ? !currentStopServices.Any(s => string.IsNullOrEmpty(s.actualDeparture)) : !string.IsNullOrEmpty(service.actualDeparture);
                            // Whether this row would show its own check-call button. The departure
                            // timestamp is hidden while this is true.
                            bool checkCallButtonVisiblity = !(PresentationModel.isTravelOrder && CurrentConStatus(service, loadDetail, sequince, currentStopServices, consolidatedListItemTitle).Equals("UPLOAD POD")) && checkCallButton;

                            // True when any earlier row in this run already shows a check-call
                            // button. This row then hides both timestamps and its own button.
                            var checkCallButtonVisiblities = LoadDetailList.Any(s => s.CheckCallButtonVisibile);
                            // After the last stop has departed, arrival and departure count as
                            // done on every row, which also feeds the POD visibility below.
                            if (isStatusUpdated)
                            {
                                IsArriveButtonVisible = true;
                                IsDepartButtonVisible = true;
                            }
                            // In this branch, incident visibility also depends on the group title.
                            incidentReported = GetIncidentVisibilityValue(service, sequince, servicesCount, consolidatedListItemTitle);
                            // The POD count covers every order number of the group.
                            List<string> orderIdlist = currentStopServices?.Select(s => s.customerOrderNumber).ToList().ToList();
                            bool IsPODVisible = PresentationModel.isTravelOrder ? service.serviceType == "Delivery" : false;
                            // Awaited only for travel-order Delivery stops, the same rule as in
                            // the other branch.
                            int podCountBasedOnLocation = IsPODVisible ? await GetConsolidatedPODCount(loadDetail.loadIdentifier, orderIdlist) : 0;
                            var previousStopService = service.sequence - 1 > 0 && loadDetail.services?.Count > (service.sequence - 1 - 1) ? loadDetail.services[service.sequence - 1 - 1] : null;
                            // Besides the previous-stop rule and the last stop, rows of the group
                            // that holds the first service start expanded. With no such group,
                            // consolidatedServiceId is null and never equals mappingId.
                            var activeStopVisibility = GetActiveStopVisibility(service, previousStopService) || sequince == servicesCount - 1|| consolidatedServiceId == mappingId;
                            // Grouped row. TrackingBoxViewVisible is true for an ungrouped stop
                            // that is not last, or for any row whose title lacks the translated
                            // destination word. Total weight sums all items and uses the first
                            // item's units, so 500 and 250 "LB" give "TOTAL WEIGHT: 750 LB". The
                            // departure stamp takes the last group member that has a departure.
                            // LoadStopId reads loadStopId.Value, so a null stop id throws here.
                            var model = new LoadTrackingCheckCallModel
                            {
                                IndicatorIcon = (loadDetail.status.Equals(START_LOAD, StringComparison.OrdinalIgnoreCase) || isActiveAlready) ? locationInActiveIcon : SetIndicatorIcon(service, loadDetail, sequince),
                                TrackingBoxViewVisible = (service.sequence != servicesCount && mappingId == 0) || !consolidatedListItemTitle.Contains(Translate("destination").ToUpper()),
                                TrackingTitle = consolidatedListItemTitle,
                                CommodityListHeight = freightList?.Count > 0 ? commodityListViewHeight : 0,
                                IsConsolidationApplicable = mappingId > 0 ? true : false,
                                FreightList = freightList,
                                IsComodityVisible = loadDetail.consolidatedServices != null && loadDetail.consolidatedServices?.Count != 0 ? true : false,
                                ArrivalDetailsLayoutVisible = activeStopVisibility,
                                LoadingRequirementDetailsLayoutVisible = false,
                                UnLoadingRequirementDetailsLayoutVisible = false,
                                LoadingImageRotation = 180,
                                UnloadingImageRotation = 180,
                                ExpandCollapseIcon = activeStopVisibility ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg",
                                AddressSite = service.addressSite,
                                Address = service.AddressLine,
                                CityStateCode = CreateFormattedAddress(service.city, service.state, service.country, service.postalCode),
                                ComodityWeight = "TOTAL WEIGHT: " + freightList?.Sum(s => s.totalWeight) + " " + freightList?.FirstOrDefault()?.weightUnits,
                                Text = GetServiceTypeText(service.serviceType, service.sequence, servicesCount),
                                StopTypeTextColor = GetServiceTypeTextColor(service.serviceType),
                                TimeWindow = GetConsolidatedAppointmentTime(service.serviceType, service.appointmentWindowStart,service.TimeZoneCode,service.appointmentWindowEnd,consolidatedCurrentServices,currentStopServices),
                                AppointmentText = GetAppointmentText(service.serviceType),
                                ArrivedAtOriginTimeLayoutVisible = !(checkCallButtonVisiblities) && IsArriveButtonVisible,
                                ArrivedAtOriginTimeStamp = arrivedAtOriginTimeText + " : " + CommonUtilities.DateTimeFormatter(service.actualArrival),
                                ArrivedAtOriginTimeStampText = service.isArrivalCheckCallPending ? TMSApprovalPendingText : TMSApprovalConfirmedText,
                                DepartedAtOriginTimeLayoutVisible = !(checkCallButtonVisiblities) && (IsDepartButtonVisible && IsArriveButtonVisible && !checkCallButtonVisiblity && !(checkCallButtonVisiblities)),
                                DepartedAtOriginTimeStamp = service.serviceType == "Delivery" ? departedAtOriginTimeText + " : " + CommonUtilities.DateTimeFormatter(currentStopServices.LastOrDefault(s => !string.IsNullOrEmpty(s.actualDeparture))?.actualDeparture) : Translate("depart8040").ToUpper() + " : " + CommonUtilities.DateTimeFormatter(currentStopServices.LastOrDefault(s => !string.IsNullOrEmpty(s.actualDeparture))?.actualDeparture),
                                DepartedOriginTimeStampText = service.isDepartureCheckCallPending ? TMSApprovalPendingText : TMSApprovalConfirmedText,
                                CheckCallButtonVisibile = !(PresentationModel.isTravelOrder && CurrentConStatus(service, loadDetail, sequince, currentStopServices, consolidatedListItemTitle).Equals("UPLOAD POD")) && (checkCallButton && !checkCallButtonVisiblities),
                                CheckCallsText = isStatusUpdated ? "UPLOAD POD" : CurrentConStatus(service, loadDetail, sequince, currentStopServices, consolidatedListItemTitle),
                                IsDetailedAddressVisible = !IsValidationRequired,
                                IsAddressSiteVisible = !IsValidationRequired && !string.IsNullOrEmpty(service.addressSite),
                                Index = sequince,
                                StopNumber = service.sequence,
                                IsFirstStop = IsDispatchDetailsNotAdded && SelectedMyLoadsCategoryTab == MyLoadsCategoryTab.Started && selectedLoadsStatusTab == MyLoadsStatusTab.Upcoming && sequince == 0 && GetAppointmentText(service.serviceType).Equals("") ? DispatchValidationIcon : "",
                                PickUpTextColor = IsDispatchDetailsNotAdded && SelectedMyLoadsCategoryTab == MyLoadsCategoryTab.Started && selectedLoadsStatusTab == MyLoadsStatusTab.Upcoming && sequince == 0 && DispatchValidationIcon == "resource://Briralix.DriverMobile.Resources.warning_image.svg" ? "#cc0000" : SELECTED_TAB_BUTTON_TEXT_COLOR,
                                PODUploadedCountVisible = (IsPODVisible && ((IsDepartButtonVisible) || (podCountBasedOnLocation > 0))),
                                PODUploadedCount = podCountBasedOnLocation > 0 ? Translate("pODUPLOADED2185").ToUpper() + " (" + podCountBasedOnLocation + ")" : "NO PAPERWORK",
                                PODStatusIcon = podCountBasedOnLocation > 0 ? "resource://Briralix.DriverMobile.Resources.green_tick_mark.svg" : "resource://Briralix.DriverMobile.Resources.warning_image.svg",
                                IsAddPaperWorkAtDeliveryVisible = IsPODVisible && IsDepartButtonVisible && podCountBasedOnLocation == 0,
                                IsBOLeSignButtonVisible = IsBOLeSignButtonVisible,
                                IsBOLeSignUploaded = IsBOLeSignUploaded,
                                BOLeSignUploadText = eSignBOLUploadStatus,
                                LoadStopId = service.loadStopId.Value,
                                IncidentReported = incidentReported,
                                IsDeliveryDiscrepancyVisible = PresentationModel.isDeliveryDiscrepancy == true && service.serviceType == "Delivery",
                                IncidentReportedText = Translate("iNCIDENTREP2419"),
                                CombinedOrderText = combinedOrderText,
                                IsReferenceVisible = false,
                                LoadingInstructionList = loadingnotesList,
                                UnLoadingInstructionList = unloadingnotesList,
                                UnLoadingListHeight = unloadingnotesList.Count() > 0 ? arrivalendtime : 0,
                                LoadingListHeight = loadingnotesList.Count() > 0 ? departureendtime : 0,
                                LoadingInstVisible = loadingnotesList.Count() <= 0 ? false : true,
                                UnloadingInstVisible = unloadingnotesList.Count() <= 0 ? false : true,
                                LoadingInstructionText = Translate("loadinloadin8396"),
                                UnloadingInstructionText = Translate("unloadunload5586"),
                            };
                            // Only stops with a non-empty title reach this point.
                            LoadDetailList.Add(model);
                        }

                    }

                }

            }
            finally { DependencyService.Get<ILoadingPageService>().HideLoadingPage(); }
        }
    }
}
