/*
 * Turns a load's service stops into the rows and lists that the assigned-loads screen shows, and
 * handles that screen's navigation actions. SetConsolidatedStopsData groups stops that share a
 * consolidation mapping into the Stops collection and folds collapsed stop rows into a running "+N
 * More Stops" count. It reads destmappingid, which PopulateMoveServicesList sets.
 * PopulateMoveServicesList builds paired arrival and departure entries for each service, plus a
 * per-customer-order list of destination points. The remaining handlers gather identifiers and
 * models into navigation parameters for the e-sign BOL, dispatch and reload pages, and log
 * analytics events along the way.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism;
using Prism.Commands;
using Prism.Services;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

using Xamarin.Forms;
using Briralix.DriverMobile.Services.Dto;
using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class AssignedLoadsPageViewModel : BindableBase, INavigationAware, IActiveAware
    {
        public partial class AssignedLoadPresentationModel : MoveDetail
        {
            /// <summary>
            /// Rebuilds Stops from scratch, one pass per service, with the service at index
            /// sequence - 1 treated as the current one. A stop that belongs to a consolidation
            /// mapping is counted with every other stop in the same mapping. Runs of collapsed rows
            /// are merged into a single row that carries their summed count.
            /// </summary>
            private void SetConsolidatedStopsData(MoveDetail loadDetail)
            {
                int loadDetailCount = loadDetail.services.Count;
                Stops.Clear();
                foreach (MoveService service in loadDetail.services)
                {
                    // Finds the consolidation entries tied to this stop's loadStopId. FindAll
                    // returns an empty list, never null, when nothing matches.
                    List<ConsolidatedService> consolidatedServices = loadDetail.consolidatedServices.FindAll(x => x.loadStopId == loadDetail.services[service.sequence - 1].loadStopId);
                    // With no matching entry, this takes the list's Count, which is 0, so
                    // mappingid is 0 and the stop is treated as standalone. Otherwise it takes the
                    // first entry's mappingId.
                    this.mappingid = consolidatedServices == null || consolidatedServices?.Count == 0 ? consolidatedServices ?.Count : consolidatedServices[0].mappingId;
                    // For a mapped stop, every service is projected to itself if it belongs to the
                    // same mapping, or to null if it does not. Nulls are filtered out on the next
                    // line. An unmapped stop becomes a one-element list.
                    List<MoveService> getAllconsolidatedStops = mappingid > 0 ? loadDetail.services.Select(x => 
                    {
                        if (loadDetail.consolidatedServices.Any(s2 => s2.loadStopId == x.loadStopId && s2.mappingId == mappingid))
                        {
                            return x;
                        }
                        return null;
                    }).ToList() : new List<MoveService>() { loadDetail.services[service.sequence - 1] };
                    getAllconsolidatedStops = getAllconsolidatedStops.ToList().FindAll(st => (st != null) && true);
                    // count is the number of stops in this stop's consolidation group, for example
                    // 3 when three services share the mapping. It is passed on to build the row
                    // title.
                    int count = getAllconsolidatedStops == null || getAllconsolidatedStops?.Count == 0 ? 0 : getAllconsolidatedStops.Count;              
                    var trackingTitleModel = GetConsolidatedListItemTitle(loadDetail.services[service.sequence - 1], loadDetail, count, destmappingid, mappingid.Value, Stops);
                    try
                    {

                        // Row index is 1-based sequence minus one, so sequence 1 becomes row 0.
                        // This is the index used for the first-stop warning checks below.
                        int listItemIndex = service.sequence - 1;
                        // A service whose title comes back empty gets no row at all, so Stops can
                        // hold fewer rows than there are services.
                        if (!string.IsNullOrEmpty(trackingTitleModel.tracktitle))
                        {
                            // Rows collapse only on loads with more than four services, and never
                            // on the first row. The last row also stays expanded unless its
                            // mapping differs from the destination mapping.
                            var isParentConsolidatedMove = loadDetail.services.Count > 4 && listItemIndex > 0 && (listItemIndex != loadDetailCount - 1 || mappingid != destmappingid);
                            var container = Translate("MoveDetails_Stop_Text").ToString().ToUpper();
                            var tracktitle = trackingTitleModel.tracktitle.ToUpperFirstLetter();
                            // Takes the first existing row that shows a stop count, which is the
                            // collapsed row built so far, if there is one.
                            var lastItem = Stops.FirstOrDefault(x => x.IsStopCountVisible == true);

                            // When another collapsed "stop" row follows an existing one, their
                            // counts add up. For example, 2 already hidden plus 3 more gives 5,
                            // shown as "+5 More Stops".
                            if (lastItem != null && tracktitle.Contains(container))
                            {
                                trackingTitleModel.count = lastItem.Count + trackingTitleModel.count;
                            }

                            // Object initializers run in written order. TimeWindow calls
                            // GetAppointmentTime, which sets the pickup and drop-off warning
                            // flags, before AppointmentText and IsFirstStop read those flags
                            // through GetAppointmentText. For consolidated stops, the flags keep
                            // whatever values an earlier service left.
                            var consolidatedOrStopDetails = new AssignedLoadsStopModel()
                            {
                                IndicatorIcon = GetServiceLineColor(service.serviceType, service.sequence, loadDetailCount),
                                TrackingBoxViewVisible = !trackingTitleModel.tracktitle.ToLower().Contains(Translate("destination").ToString().ToLower()),
                                CityStateCode = CreateFormattedAddress(service.city, service.state, service.country,service.postalCode),
                                Text = $"{GetServiceTypeText(service.serviceType, service.sequence, loadDetailCount, trackingTitleModel.tracktitle.ToLower())}:",
                                StopTypeTextColor = GetServiceTypeTextColor(service.serviceType),
                                TimeWindow = mappingid == 0 || mappingid == null ? GetAppointmentTime(service.serviceType, service.appointmentWindowStart, service.appointmentWindowEnd, service.TimeZoneCode) : GetConsolidatedAppointmentTime(loadDetail, listItemIndex),
                                AppointmentText = GetAppointmentText(service.serviceType),
                                Index = listItemIndex,
                                LoadStopId = service.loadStopId.Value,
                                Count = trackingTitleModel.count,
                                IsStopCountVisible = tracktitle.Contains(container) & isParentConsolidatedMove,
                                IsDetailVisible = tracktitle.Contains(container) & isParentConsolidatedMove == true ? false : true,
                                StopsCountText = "+" + trackingTitleModel.count.ToString() + " More Stops",
                                IsFirstStop = this.IsDispatchDetailsNotAdded && this.GetAppointmentText(service.serviceType).Equals("") && base.SelectedLoadCategoryTab == MyLoadsCategoryTab.Active && listItemIndex == 0 ? this.DispatchValidationIcon : "",
                                PickUpTextColor = this.IsDispatchDetailsNotAdded && listItemIndex == 0 && this.DispatchValidationIcon == "resource://Briralix.DriverMobile.Resources.warning_image.svg" ? "#cc0000" : "#333333"
                            };
                            // The merged row is added at the end before the older collapsed row is
                            // removed. Exactly one collapsed row with the combined count remains.
                            Stops.Add(consolidatedOrStopDetails);
                            if (lastItem != null && tracktitle.Contains(container))
                            {
                                this.Stops.Remove(lastItem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while building one row is written to the console, and that
                        // service is skipped. The loop continues with the next service.
                        Console.WriteLine(ex.StackTrace);
                    }
                }
            }
            
            /// <summary>
            /// Drops any cropped images already held for this order before opening the action
            /// sheet. The sheet then starts with no leftover pages for the same display number.
            /// </summary>
            public async void OnGoToeSignBOLClicked()
            {
                // Clear the previously cropped image collection
                if (CroppedImagesList.Count > 0)
                {
                    CroppedImagesList.RemoveAll(x => x.OrderID == base.displayNumber);
                }

                // Identifies the order, trip and load for the action sheet, and tags the request
                // as an Ebol upload that came from the move-details list.
                var param = new NavigationParameters {
                        { "DisplayNumber"                                       , base.displayNumber  },
                        { "TripID"                                              , base.tripId  },
                        { "loadId"                                              , base.loadIdentifier  },
                        {"PageName"                                             , "MOVE_DETAILS_LISTVIEW_PAGE" },
                        { "Upload_Source"                                       , "Ebol" }
                };
                await this._navigationService.NavigateAsync("ActionSheetPage", param);
            }

            /// <summary>
            /// Builds the dispatch model only on first use. Later calls reuse the same instance,
            /// along with any edits the dispatch page made to it.
            /// </summary>
            public async void OnAddOrEditDispatchCommand()
            {
                var param = new NavigationParameters();
                if(this.DispatchDetailPresentationModel == null)
                {
                    this.DispatchDetailPresentationModel = new DispatchDetailModel();
                    this.DispatchDetailPresentationModel.PickUpTime = DateTimeDisplayMonthFormatter(this.PresentedLoad.pickupWindowStart) + "  •  " + CommonUtilities.SetPickupDate(this.PresentedLoad.pickupWindowStart, this.PresentedLoad.pickupWindowEnd);
                    this.DispatchDetailPresentationModel.OrderId = this.PresentedLoad.displayNumber;
                    // The dispatch counts as an edit whenever a driver username is already set,
                    // and as an add otherwise.
                    this.DispatchDetailPresentationModel.IsEditDispatch = !String.IsNullOrEmpty(this.DriverUsername);
                    // True when the current driver differs from the configured driver username.
                    this.DispatchDetailPresentationModel.IsAssignedToDriver = !(this.DriverUsername == AppConfiguration.DriverUsername);
                    this.DispatchDetailPresentationModel.Name = this.DriverUsername;

                }

                param.Add("Dispatch Buy Now", this.DispatchDetailPresentationModel);
                // Becomes false only when all four hold together: dispatch details are missing,
                // the Active category and Upcoming status tabs are selected, and the warning icon
                // is showing. Any one of them failing makes it true.
                param.Add("IsLoadProcessingWithinBusinessTimings",
                          !(IsDispatchDetailsNotAdded == true &&
                          this.SelectedLoadCategoryTab == MyLoadsCategoryTab.Active &&
                          this.SelectedLoadStatusTab == MyLoadsStatusTab.Upcoming &&
                          this.DispatchValidationIcon == "resource://Briralix.DriverMobile.Resources.warning_image.svg"));
                param.Add("AssignMoveToDriverPage", "Assign");
                param.Add("FirstPickup", this.PickupLocationText);
                param.Add("FinalDestination", this.DeliveryLocationText);
                param.Add("loadId", this.loadIdentifier);
                param.Add("TripID", this.PresentedLoad.tripId);
                param.Add("DispatchThresholdHrs", this.PresentedLoad.thresholdTime);

                // The analytics action label follows IsEditDispatch, so a new model for a load
                // with a driver already set logs "Edit".
                if (this.DispatchDetailPresentationModel.IsEditDispatch)
                {
                    AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Assigned Loads Page", "Add Dispatch Driver","Edit");
                }
                else
                {
                    AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Assigned Loads Page", "Add Dispatch Driver", "Add");
                }


                await this._navigationService.NavigateAsync("AddDispatchPage", param);
            }

            /// <summary>
            /// Logs the click, then asks for the live reload count. A count of zero opens the
            /// no-reloads popup. Any other count opens the reloads page with a search built around
            /// this load's delivery point and time window.
            /// </summary>
            public async void OnGoToReloads()
            {
                var identifiers = new EventIdentifiers { orderNumber = this.displayNumber, loadIdentifier = this.loadIdentifier };
                // Every status tab other than Active is reported as "Upcoming".
                var tabSelected = SelectedLoadStatusTab == MyLoadsStatusTab.Active ? "Active" : "Upcoming";
                AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "My Loads", "View Reload", "Click", tabSelected, identifiers);
                ReloadsCount = await this.GetReloadsTask(this);
                if (ReloadsCount == 0)
                {

                    NavigationParameters naviagateParam = new NavigationParameters();
                    naviagateParam.Add("NoReloads", true);
                    naviagateParam.Add("DisplayNumber", this.displayNumber);
                    naviagateParam.Add("LoadIdentifier", this.loadIdentifier);
                    await this._navigationService.NavigateAsync("LoadBoardPopUpsPage", naviagateParam);
                }
                else
                {
                    var reloadQueryParameters = QueryParametersHepler.PopulateReloadsQueryParameters(
                                                new QueryParametersHepler.ReloadPresentationModel(this.deliveryWindowStart, this.deliveryWindowEnd, this.PresentedLoad.deliveryLatitude,
                                                this.PresentedLoad.deliveryLongitude, this.deliveryCity, this.deliveryState), this.equipmentCategory);

                    var navigationParam = new NavigationParameters();
                    navigationParam.Add("LOAD_SEARCH_QUERY_PARAMETERS", reloadQueryParameters);
                    navigationParam.Add("DisplayNumber", this.displayNumber);
                    navigationParam.Add("LoadIdentifier", this.loadIdentifier);
                    navigationParam.Add("IsReload", true);
                    navigationParam.Add("IS_FROM_LOAD_DETAILS", true);
                    await _navigationService.NavigateAsync("AvailableReloadsPage", navigationParam);
                }
            }

            /// <summary>
            /// Works out a reference delivery time, preferring the window end and falling back to
            /// the window start. With neither set, an empty string is sent.
            /// </summary>
            private Task<long> GetReloadsTask(AssignedLoadPresentationModel presentationModel)
            {
                string deliveryDateTime = string.Empty;
                if (presentationModel.deliveryWindowEnd != null && !string.IsNullOrEmpty(presentationModel.deliveryWindowEnd))
                {
                    deliveryDateTime = presentationModel.deliveryWindowEnd;
                }
                else if (presentationModel.deliveryWindowStart != null && !string.IsNullOrEmpty(presentationModel.deliveryWindowStart))
                {
                    deliveryDateTime = presentationModel.deliveryWindowStart;
                }

                // Coordinates are parsed with the invariant culture, so a value such as "41.88"
                // reads the same whatever the device's locale.
                var latitude = Convert.ToDouble(presentationModel.PresentedLoad.deliveryLatitude, CultureInfo.InvariantCulture);
                var longitude = Convert.ToDouble(presentationModel.PresentedLoad.deliveryLongitude, CultureInfo.InvariantCulture);
                var equipmentCategory = presentationModel.equipmentCategory;

                return this.baseViewModel.GetReloadsCount(latitude,
                                                          longitude,
                                                          presentationModel.PresentedLoad.deliveryCity,
                                                          new string[] { equipmentCategory },
                                                          deliveryDateTime,
                                                          false);
            }

            /// <summary>
            /// Gives the upper-cased abbreviated month name, a space, and the day without a leading
            /// zero, such as "MAR 5". The month name comes from the current culture. DateTime keeps
            /// the parsed clock time without converting it to local time. Empty input returns an
            /// empty string.
            /// </summary>
            private string DateTimeDisplayMonthFormatter(string dateTime)
            {
                if (string.IsNullOrEmpty(dateTime))
                    return "";

                return DateTimeOffset.Parse(dateTime, System.Globalization.CultureInfo.InvariantCulture).DateTime.ToString("MMM").ToUpper() + " " + DateTimeOffset.Parse(dateTime, System.Globalization.CultureInfo.InvariantCulture).DateTime.Day.ToString("D");
            }

            /// <summary>
            /// "Pickup" text is blue. Every other service type, including unknown ones, is green.
            /// </summary>
            private Color GetServiceTypeTextColor(string type)
            {
                if (type == "Pickup")
                   return Color.FromHex("#0091EA");
                else
                   return Color.FromHex("#00C853");
            }

            /// <summary>
            /// Only an exact "Pickup" gets the pickup label. A "Delivery" gets the deliver label
            /// when it is the last service or its title mentions the destination. Everything else
            /// falls through to the remaining translation key.
            /// </summary>
            private string GetServiceTypeText(string type, int sequence, int serviceCount, string title="")
            {
                if (type == "Pickup")
                   return Translate("Dashboard_Pickup").ToUpper();
                else if(type == "Delivery")
                {
                    if (sequence == serviceCount || title.Contains(Translate("destination").ToLower()))
                        return Translate("MoveDetails_Deliver").ToUpper();
                }

                return Translate("dropof6460").ToUpper();
            }

            /// <summary>
            /// Besides returning the display text, this sets IsPickUpWarningVisible or
            /// IsDropOffWarningVisible, which GetAppointmentText reads. While a warning is set, the
            /// result is the start date followed by " • ". Otherwise it is the formatted window
            /// plus a space and the time zone code.
            /// </summary>
            private string GetAppointmentTime(string type, string appointmentWindowStart, string appointmentWindowEnd, string TimeZoneCode)
            {
                if (type == "Pickup")
                {
                    this.IsPickUpWarningVisible = CommonUtilities.CheckAppointmentValidation(appointmentWindowStart, appointmentWindowEnd, HasLoadBoardAccess);
                    return (this.IsPickUpWarningVisible ? string.Concat(CommonUtilities.DateFormat(appointmentWindowStart), " • ") : CommonUtilities.SetPickupDateTime(appointmentWindowStart, appointmentWindowEnd) + " " + TimeZoneCode);
                }
                else
                {
                    this.IsDropOffWarningVisible = CommonUtilities.CheckAppointmentValidation(appointmentWindowStart, appointmentWindowEnd, HasLoadBoardAccess);
                    return (this.IsDropOffWarningVisible ? string.Concat(CommonUtilities.DateFormat(appointmentWindowStart), " • ") : CommonUtilities.SetPickupDateTime(appointmentWindowStart, appointmentWindowEnd) + " " + TimeZoneCode);
                }
            }
            /// <summary>
            /// Returns the confirmation prompt only while the matching warning flag is set,
            /// otherwise an empty string. It depends on GetAppointmentTime having run first for the
            /// same service.
            /// </summary>
            private string GetAppointmentText(string type)
            {
                if (type == "Pickup")
                {      
                    return this.IsPickUpWarningVisible ? Translate("calltoconfi2904") : "";
                }
                else
                {     
                    return this.IsDropOffWarningVisible ? Translate("calltoconfi2904") : "";
                }

            }

            /// <summary>
            /// Only the service type chooses the indicator icon. The sequence and count arguments
            /// do not affect the result.
            /// </summary>
            private string GetServiceLineColor(string type, int sequence, int serviceCount)
            {
                if (type == "Pickup")
                    return "resource://Briralix.DriverMobile.Resources.pickup_indicator.svg";
                else
                    return "resource://Briralix.DriverMobile.Resources.drop_indicator.svg";
            }

            /// <summary>
            /// Replaces both lists on every call. Each service adds two entries, arrival then
            /// departure, so the move list holds twice as many entries as there are services.
            /// </summary>
            private void PopulateMoveServicesList(MoveDetail loadDetail)
            {
                this.MoveServicesPresentationModelList = new MoveServicesList();
                DestinationPointsList = new ObservableCollection<MoveServicesPresentationModel>();

                foreach (var moveService in loadDetail.services)
                {
                    this.MoveServicesPresentationModelList.Add(this.BuildArrivedMovesPresentationModel(moveService));
                    this.MoveServicesPresentationModelList.Add(this.BuildDepartedMovesPresentationModel(moveService));
                    // Destination points are collected only for services that are not the last one
                    // and carry a customer order number different from the last service's.
                    if (!moveService.Equals(loadDetail.services.LastOrDefault()) &&
                        !string.IsNullOrEmpty(moveService.customerOrderNumber) &&
                        !moveService.customerOrderNumber.Equals(loadDetail.services.LastOrDefault().customerOrderNumber))
                    {
                        this.SplitServiceTypeIntoDelivery(moveService);
                    }
                }
                // Stores the mapping of the consolidation entry that holds the final service's
                // stop. It stays null when there is no such entry or no consolidation list.
                // SetConsolidatedStopsData compares against this value.
                this.destmappingid = loadDetail?.consolidatedServices?.Find(s => s.loadStopId == loadDetail.services[loadDetail.services.Count - 1].loadStopId)?.mappingId;
            }

            /// <summary>
            /// Produces the arrival half of a service's pair, starting from the shared address and
            /// appointment fields.
            /// </summary>
            private MoveServicesPresentationModel BuildArrivedMovesPresentationModel(MoveService moveService)
            {
                var moveServicesPresentationModel = this.BuildNewSequencePresentationModel(moveService);
                this.SplitServiceTypeIntoArrival(moveService, moveServicesPresentationModel);

                return moveServicesPresentationModel;
            }

            /// <summary>
            /// Produces the departure half of a service's pair from a separate copy of the same
            /// shared fields.
            /// </summary>
            private MoveServicesPresentationModel BuildDepartedMovesPresentationModel(MoveService moveService)
            {
                var moveServicesPresentationModel = this.BuildNewSequencePresentationModel(moveService);
                this.SplitServiceTypeIntoDeparture(moveService, moveServicesPresentationModel);

                return moveServicesPresentationModel;
            }

            /// <summary>
            /// Copies only the fields both halves share. Arrival and departure times and the
            /// localized label are added by the Split methods.
            /// </summary>
            private MoveServicesPresentationModel BuildNewSequencePresentationModel(MoveService moveService)
            {
                return new MoveServicesPresentationModel()
                {
                    Sequence = moveService.sequence,
                    AddressLine1 = moveService.addressLine1,
                    AddressLine2 = moveService.addressLine2,
                    City = moveService.city,
                    State = moveService.state,
                    PostalCode = moveService.postalCode,
                    Country = moveService.country,
                    AppointmentWindowStart = moveService.appointmentWindowStart,
                    AppointmentWindowEnd = moveService.appointmentWindowEnd,
                    ServiceNotes = moveService.serviceNotes,
                    CustomerOrderNumber = moveService.customerOrderNumber,
                    TimeZoneCode = moveService.TimeZoneCode
                };
            }

            /// <summary>
            /// The type check ignores case. A type that is neither pickup nor delivery leaves the
            /// entry with only the shared fields and no label, time zone or coordinates.
            /// </summary>
            public void SplitServiceTypeIntoArrival(MoveService moveService, MoveServicesPresentationModel moveServicesPresentationModel)
            {
                if (moveService.serviceType.Equals("Pickup", StringComparison.OrdinalIgnoreCase))
                {
                    moveServicesPresentationModel.ServiceType = Translate("ArrivedAtOrigin_Arrived_At_Origin_Text");
                    moveServicesPresentationModel.ActualArrival = moveService.actualArrival;
                    moveServicesPresentationModel.IanaTimeZone = moveService.IanaTimeZone;
                    moveServicesPresentationModel.TimezoneId = moveService.TimeZoneCode;
                    moveServicesPresentationModel.Latitude = moveService.latitude;
                    moveServicesPresentationModel.Longitude = moveService.longitude;
                    moveServicesPresentationModel.isArrivalCheckCallPending = moveService.isArrivalCheckCallPending;
                    moveServicesPresentationModel.isDepartureCheckCallPending = moveService.isDepartureCheckCallPending;
                }
                else if (moveService.serviceType.Equals("Delivery", StringComparison.OrdinalIgnoreCase))
                {
                    moveServicesPresentationModel.ServiceType = Translate("ArrivedAtDestination_Arrived_At_Destination_Text");
                    moveServicesPresentationModel.ActualArrival = moveService.actualArrival;
                    moveServicesPresentationModel.IanaTimeZone = moveService.IanaTimeZone;
                    moveServicesPresentationModel.TimezoneId = moveService.TimeZoneCode;
                    moveServicesPresentationModel.Latitude = moveService.latitude;
                    moveServicesPresentationModel.Longitude = moveService.longitude;
                    moveServicesPresentationModel.isArrivalCheckCallPending = moveService.isArrivalCheckCallPending;
                    moveServicesPresentationModel.isDepartureCheckCallPending = moveService.isDepartureCheckCallPending;
                }
            }

            /// <summary>
            /// Mirrors the arrival split but records the actual departure time under the departed
            /// labels, with the same case-insensitive type check.
            /// </summary>
            public void SplitServiceTypeIntoDeparture(MoveService moveService, MoveServicesPresentationModel moveServicesPresentationModel)
            {
                if (moveService.serviceType.Equals("Pickup", StringComparison.OrdinalIgnoreCase))
                {
                    moveServicesPresentationModel.ServiceType = Translate("DepartedOrigin_Departed_Origin_Text");
                    moveServicesPresentationModel.ActualDeparture = moveService.actualDeparture;
                    moveServicesPresentationModel.IanaTimeZone = moveService.IanaTimeZone;
                    moveServicesPresentationModel.TimezoneId = moveService.TimeZoneCode;
                    moveServicesPresentationModel.Latitude = moveService.latitude;
                    moveServicesPresentationModel.Longitude = moveService.longitude;
                    moveServicesPresentationModel.isArrivalCheckCallPending = moveService.isArrivalCheckCallPending;
                    moveServicesPresentationModel.isDepartureCheckCallPending = moveService.isDepartureCheckCallPending;
                }
                else if (moveService.serviceType.Equals("Delivery", StringComparison.OrdinalIgnoreCase))
                {
                    moveServicesPresentationModel.ServiceType = Translate("DepartedDestination_DepartedDestinationText");
                    moveServicesPresentationModel.ActualDeparture = moveService.actualDeparture;
                    moveServicesPresentationModel.IanaTimeZone = moveService.IanaTimeZone;
                    moveServicesPresentationModel.TimezoneId = moveService.TimeZoneCode;
                    moveServicesPresentationModel.Latitude = moveService.latitude;
                    moveServicesPresentationModel.Longitude = moveService.longitude;
                    moveServicesPresentationModel.isArrivalCheckCallPending = moveService.isArrivalCheckCallPending;
                    moveServicesPresentationModel.isDepartureCheckCallPending = moveService.isDepartureCheckCallPending;
                }
            }

            /// <summary>
            /// Keeps one destination point per customer order number. A later delivery for the same
            /// order replaces the earlier one and moves to the end. For example, deliveries for
            /// orders A, B, A leave the list as B followed by the second A.
            /// </summary>
            public void SplitServiceTypeIntoDelivery(MoveService moveService)
            {
                if (moveService.serviceType.Equals("Delivery", StringComparison.OrdinalIgnoreCase))
                {
                    var moveServicesPresentationModel = this.BuildNewSequencePresentationModel(moveService);
                    moveServicesPresentationModel.ServiceType = Translate("DepartedDestination_DepartedDestinationText");
                    moveServicesPresentationModel.ActualDeparture = moveService.actualDeparture;

                    if (!DestinationPointsList.Any(item => item.CustomerOrderNumber == moveServicesPresentationModel.CustomerOrderNumber))
                    {
                        DestinationPointsList.Add(moveServicesPresentationModel);
                    }
                    else
                    {
                        var value = DestinationPointsList.FirstOrDefault(item => item.CustomerOrderNumber == moveServicesPresentationModel.CustomerOrderNumber);
                        DestinationPointsList.Remove(value);
                        DestinationPointsList.Add(moveServicesPresentationModel);
                    }
                }
            }
        }
    }
}
