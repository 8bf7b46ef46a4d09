/*
 * Builds the display and navigation behaviour of one assigned load card, as a partial part of a
 * presentation model nested in the assigned-loads view model. The date helpers parse the load's
 * timestamp strings and format them for display. Any parse failure gives an empty string instead
 * of an exception. The stage methods set the layout flags for origin, route and destination, then
 * compute the overdue-check-call banner last through IsCheckCallMissing. The button handlers read
 * the load's detail response and its ordered service list, then move to the matching Prism page
 * for the next step not yet recorded. GoTomovedetailsAsync guards against double taps with a
 * shared enable flag.
 */
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
using Xamarin.Essentials;
using Microsoft.AppCenter.Analytics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GeoTimeZone;
using System.Timers;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class AssignedLoadsPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware, IActiveAware
    {
        public partial class AssignedLoadPresentationModel : MoveDetail
        {
            /// <summary>
            /// Defaults to false, so a card counts as not featured unless something sets it.
            /// </summary>
            public bool IsFeaturedLoad { get; set; } = false;

            /// <summary>
            /// Worked out again on each read as the opposite of IsFeaturedLoad, so the two can
            /// never disagree.
            /// </summary>
            public bool IsNotFeaturedLoad { get { return !IsFeaturedLoad; } }

            /// <summary>
            /// Shows the delivery arrival as 24-hour time with no leading zero on the hour. For
            /// example, an arrival at 07:05 shows "7:05".
            /// </summary>
            public string ActualDeliveryTime
            {
                get
                {
                    try
                    {
                        // A null or badly formed deliveryActualArrival throws here, and the catch
                        // below turns that into an empty string.
                        var time = DateTimeOffset.Parse(deliveryActualArrival);
                        // DateTimeOffset.DateTime keeps the clock time written in the string and
                        // does not convert it to the device's zone. An arrival stamped 14:05 with
                        // any offset still shows 14:05.
                        var result = time.DateTime;
                        return result.ToString("H:mm");
                    }
                    catch
                    {
                        return "";
                    }
                }
            }
            /// <summary>
            /// Day of the month with no padding, for example "7" rather than "07", or empty when
            /// the value can't be parsed.
            /// </summary>
            public string ActualDeliveryDay => FormatShortDay(deliveryActualArrival);

            /// <summary>
            /// Three-letter upper-case English month of the delivery arrival, for example "SEP", or
            /// empty when parsing fails.
            /// </summary>
            public string ActualDeliveryMonth => FormatDateMonthAbbreviation(deliveryActualArrival);
            /// <summary>
            /// Four-digit year of the actual delivery arrival. It is empty when the value is
            /// missing or can't be parsed.
            /// </summary>
            public string ActualDeliveryYear
            {
                get
                {
                    try
                    {
                        var time = DateTimeOffset.Parse(deliveryActualArrival);
                        var result = time.DateTime;
                        return result.ToString("yyyy");
                    }
                    catch
                    {
                        return "";
                    }
                }
            }
            /// <summary>
            /// Four-digit year taken from pickupWindowEnd rather than from an actual pickup time.
            /// It is empty when parsing fails.
            /// </summary>
            public string MovePickupYear
            {
                get
                {
                    try
                    {
                        var time = DateTimeOffset.Parse(pickupWindowEnd);
                        var result = time.DateTime;
                        return result.ToString("yyyy");
                    }
                    catch
                    {
                        return "";
                    }
                }
            }

            /// <summary>
            /// Joins a short date and a 24-hour time with " - ", for example "9/7/24 - 7:05" style
            /// output. Any parse failure gives an empty string.
            /// </summary>
            public string DateTimeFormatter(string dateTime)
            {
                try
                {
                    return DateTimeOffset.Parse(dateTime).DateTime.ToString("M/d/yy") + " - " + DateTimeOffset.Parse(dateTime).DateTime.ToString("H:mm");
                }
                catch
                {
                    return "";
                }
            }

            /// <summary>
            /// Turns the day-of-month number into text with the "D" format, which adds no padding.
            /// </summary>
            private string FormatShortDay(string dateWindow)
            {
                try
                {
                    var time = DateTimeOffset.Parse(dateWindow).DateTime;
                    return time.Day.ToString("D");
                }
                catch
                {
                    return "";
                }
            }

            /// <summary>
            /// Unlike the other helpers, this one returns a single space, not an empty string, when
            /// parsing fails.
            /// </summary>
            private string FormatShortYear(string date)
            {
                try
                {
                    var time = DateTimeOffset.Parse(date).DateTime;
                    return time.Year.ToString("D");
                }
                catch
                {
                    return " ";
                }
            }

            /// <summary>
            /// Uses "HH:mm", so hours are zero-padded: 7:05 becomes "07:05". This differs from the
            /// "H:mm" used by ActualDeliveryTime.
            /// </summary>
            private string FormatDeliveredTime(string datetime)
            {
                try
                {
                    var hour = DateTimeOffset.Parse(datetime).DateTime;
                    string output = hour.ToString("HH:mm");
                    return output;
                }
                catch
                {
                    return "";
                }
            }
            /// <summary>
            /// Parses with the invariant culture and reads month names from a new
            /// DateTimeFormatInfo, which is culture-independent. The result is English whatever the
            /// device language is. For example, month 9 gives "September", which is cut to "SEP".
            /// </summary>
            private string FormatDateMonthAbbreviation(string dateWindow)
            {
                try
                {
                    var date = DateTimeOffset.Parse(dateWindow, CultureInfo.InvariantCulture);
                    var result = date.DateTime;
                    DateTimeFormatInfo invariantFormat = new DateTimeFormatInfo();
                    return invariantFormat.GetMonthName(result.Month).Substring(0, 3).ToUpper();
                }
                catch
                {
                    return "";
                }
            }

            /// <summary>
            /// Opens the start-move page for this card, passing its own load fields together with
            /// the tab selections of the given moveDetail.
            /// </summary>
            public async void OnstartMoveClickedAsync(MoveDetail moveDetail)
            {

                _brokerageService.SendLogs("IN OnstartMoveClickedAsync");
                // IsValidationRequired is sent as true only while validation is required and not
                // yet complete. Once validation is finished, the start-move page is told that no
                // validation is needed.
                var navigationParameters = new NavigationParameters
                {
                    { "loadId", loadIdentifier },
                    { "FeaturedAddress", FeaturedAddress },
                    { "StartMoveCommodity", freightName },
                    { "navigateToDetail", true },
                    { "displayStartMove", true },
                    { "Drivername", DriverUsername },
                    { "StartMovePageSource", "AssignedLoadsPage" },
                    { "IsValidationRequired", (IsValidationRequired && !IsValidationComplete) },
                    { "innertab", moveDetail.SelectedLoadStatusTab },
                    { "MoveDetail", PresentedLoad },
                    { "maintab", moveDetail.SelectedLoadCategoryTab },
                    { "isIberianLoad", isIberianTrip }
                };

                await _navigationService.NavigateAsync("StartMovePage", navigationParameters);
                _brokerageService.SendLogs("OUT OnstartMoveClickedAsync");
            }

            /// <summary>
            /// Switches the card to its destination-only layout for a load that has arrived at its
            /// destination. The check-call banner is shown when the delivery window start is within
            /// 15 minutes or already past.
            /// </summary>
            public void ArrivedAtDestinationUI(MyLoadsCategoryTab selectedTabValues)
            {
                IsOriginImageVisible = false;
                IsRouteImageVisible = false;
                IsOriginTextVisible = false;
                IsDestinationImageVisible = true;
                IsDestinationTextVisible = true;
                IsAddressVisible = true;
                IsPostalcodeVisible = true;
                IsPickupLocationVisible = false;
                IsPickUpLayoutVisible = false;
                IsDropOffLayoutVisible = true;
                IsDropOffAddressVisible = true;
                IsPickUpAddressVisible = false;
                IsEsignBOLVisible = false;
                IsEsignBOLCompleted = false;
                CheckCallsText = BindableBase.Translate("confir6073").ToUpper();
                // The assigned-user line is shown only outside the MyLoads tab.
                IsMyLoadsTab = selectedTabValues.Equals(MyLoadsCategoryTab.MyLoads);
                AssignedUserVisiblity = !IsMyLoadsTab;
                // Calls IsCheckCallMissing in Arrival mode with the delivery window start. For
                // example, with a window start of 10:30 the banner shows from 10:15 onward.
                CheckcallsMessageLayout = IsCheckCallMissing(PresentedLoad.deliveryWindowStart, AssignedLoadsPageViewModel.AssignedLoadPresentationModel.LoadMovementStatus.Arrival);
            }
            /// <summary>
            /// Switches the card to the destination layout after arrival and shows the arrival time
            /// with a time-zone label. The banner is raised when more than two hours have passed
            /// since actualArrivalTime. AppropriateTimeZone is set first because both the label
            /// text and the summary line add it as a suffix.
            /// </summary>
            public void DepartedAtDestinationUI(MyLoadsCategoryTab selectedTabValues, string actualArrivalTime, string actualDepartureTime, string ianaTimeZoneCode, bool isPending, string latitude, string longitude, string timeZoneCode)
            {
                AppropriateTimeZone = timeZoneCode;
                string text = string.Empty;
                try
                {
                    if (actualArrivalTime != null)
                    {
                        var Result = CommonUtilities.DateTimeFormatter(string.Format("{0}", DateTime.Parse(actualArrivalTime, CultureInfo.InvariantCulture)));
                        text = Result + " " + AppropriateTimeZone;
                    }
                }
                catch (Exception e)
                {
                    // A failure to format the arrival time is only logged, so the layout flags
                    // below are still applied.
                    _brokerageService.SendLogs("Exception in DepartedAtDestinationUI: " + e.Message + " : " + e.StackTrace);
                }
                IsOriginImageVisible = false;
                IsRouteImageVisible = false;
                IsOriginTextVisible = false;
                IsDestinationImageVisible = true;
                IsDestinationTextVisible = true;
                IsAddressVisible = true;
                IsPostalcodeVisible = true;
                IsPickupLocationVisible = false;
                IsPickUpLayoutVisible = false;
                IsDropOffLayoutVisible = true;
                IsDropOffAddressVisible = true;
                IsPickUpAddressVisible = false;
                IsEsignBOLVisible = false;
                IsEsignBOLCompleted = false;
                CheckCallsText = BindableBase.Translate("confir9703").ToUpper();
                IsMyLoadsTab = selectedTabValues.Equals(MyLoadsCategoryTab.MyLoads);
                AssignedUserVisiblity = !IsMyLoadsTab;

                string result = null;
                try
                {
                    // For a pending arrival, the time is shown in the destination's own zone. The
                    // zone is found from the coordinates, so the shown clock matches local time at
                    // the stop rather than on the device.
                    if (isPending)
                    {
                        // The coordinates are parsed with the invariant culture, so they must use
                        // a dot as the decimal separator whatever the device locale is.
                        var latitudetemp = Convert.ToDouble(latitude, CultureInfo.InvariantCulture);
                        var longitudetemp = Convert.ToDouble(longitude, CultureInfo.InvariantCulture);
                        // GeoTimeZone maps the latitude and longitude to an IANA zone id. That id
                        // is then looked up with FindSystemTimeZoneById, so the platform must know
                        // the id by that name.
                        var timezone = GeoTimeZone.TimeZoneLookup.GetTimeZone(latitudetemp, longitudetemp);
                        string tz = timezone.Result;
                        TimeZoneInfo destinationTimeZone = TimeZoneInfo.FindSystemTimeZoneById(tz);
                        var destinationTimeZonename = destinationTimeZone.StandardName;

                        // The parsed arrival is first moved to UTC. A string with no offset is
                        // treated as device-local by ToUniversalTime. The UTC value is then
                        // converted into the destination zone.
                        result = string.Format("{0}", TimeZoneInfo.ConvertTimeFromUtc(DateTime.Parse(actualArrivalTime, CultureInfo.InvariantCulture).ToUniversalTime(), destinationTimeZone));
                        result = CommonUtilities.DateTimeFormat(result) ?? "";
                    }
                    else
                    {
                        result = CommonUtilities.DateTimeFormatter(actualArrivalTime) ?? "";
                    }
                }
                catch (Exception e)
                {
                    string message = e.Message;
                    // Any failure in the zone lookup or conversion falls back to formatting the
                    // raw arrival string, so a time is still shown.
                    result = CommonUtilities.DateTimeFormatter(actualArrivalTime) ?? "";
                    Console.WriteLine(e.StackTrace);
                }
                ArrivedCheckCallDetails = BindableBase.Translate("arrive9067") + ": " + result + " " + AppropriateTimeZone;
                ArrivalDetailsLayout = true;
                // Departure mode measures hours since the actual arrival. For example, an arrival
                // at 08:00 raises the banner from just after 10:00, while exactly two hours does
                // not.
                CheckcallsMessageLayout = IsCheckCallMissing(actualArrivalTime, AssignedLoadsPageViewModel.AssignedLoadPresentationModel.LoadMovementStatus.Departure);
            }
            /// <summary>
            /// Layout for a load whose move has started: origin, route and destination images, with
            /// the pickup location and drop-off address. The check-call button is visible only once
            /// validation is complete.
            /// </summary>
            public void StartMoveUI(MyLoadsCategoryTab selectedTabValues)
            {
                IsOriginImageVisible = true;
                IsDestinationImageVisible = true;
                IsRouteImageVisible = true;
                IsOriginTextVisible = false;
                IsDestinationTextVisible = false;
                IsAddressVisible = false;
                IsPostalcodeVisible = false;
                IsPickupLocationVisible = true;
                IsPickUpLayoutVisible = false;
                IsDropOffLayoutVisible = true;
                StartMovePickupTimeVisible = true;
                IsDropOffAddressVisible = true;
                CheckCallsText = BindableBase.Translate("enRouteToPi6759").ToUpper();
                // Unlike the destination layouts, the assigned-user line here is shown only on the
                // LoadTaskList tab.
                AssignedUserVisiblity = MyLoadsCategoryTab.LoadTaskList.Equals(selectedTabValues);
                CheckCallsButtonVisibility = IsValidationComplete;
            }

            /// <summary>
            /// Sends the driver to the page for the next check call on this load. Parameters shared
            /// by every target page are built first. The service list is then scanned in order, and
            /// the first entry of a known type without a recorded time decides the target, after
            /// which the loop stops. A null or non-model obj makes the first member access below
            /// throw, which the catch only logs.
            /// </summary>
            public async void OnCheckCallsButtonClicked(object obj)
            {
                _brokerageService.SendLogs("IN OnCheckCallsButtonClicked");
                try
                {
                    AssignedLoadPresentationModel presentationModel = obj as AssignedLoadPresentationModel;
                    List<MoveService> consolidatedServices = new List<MoveService>();

                    NavigationParameters navParams = new NavigationParameters();
                    navParams.Add("loadId", loadIdentifier);
                    navParams.Add("Pickup Number", ReferenceNumberUtil.CalculatePickupNumber(MoveDetailResponse));
                    navParams.Add("DisplayNumber", displayNumber);
                    navParams.Add("FirstPickup", MoveDetailResponse.pickupCity);
                    navParams.Add("FinalDestination", MoveDetailResponse.deliveryCity);
                    navParams.Add("CARRIER_REP_EMAIL", MoveDetailResponse.briralixContactEmail);
                    navParams.Add("BRIRALIX_REP_CONTACTNUMBER", MoveDetailResponse.briralixContactPhone);
                    navParams.Add("TripID", MoveDetailResponse.tripId);
                    navParams.Add("isMTLoad", IsManagedTransLoad);
                    navParams.Add("isIberianLoad", isIberianTrip);
                    navParams.Add("isBOLRequiredLoad", false);
                    navParams.Add("isTravelOrder", MoveDetailResponse.isTravelOrder);
                    navParams.Add("isDeliveryDiscrepancy", MoveDetailResponse.isDeliveryDiscrepancy);
                    navParams.Add("MoveDetail", MoveDetailResponse);
                    navParams.Add("maintab", SelectedLoadCategoryTab);
                    navParams.Add("finalStopSequence", MoveServicesPresentationModelList.FinalStopSequence);
                    navParams.Add("trailerNumber", MoveDetailResponse.trailerNumber);
                    // Runs only when a positive mapping id is set. It keeps the services whose
                    // stop belongs to a consolidated entry with that mapping id, then drops null
                    // entries. This lets the arrival page record several stops together.
                    if (presentationModel.curmappingid is not null && presentationModel.curmappingid > 0)
                    {
                        consolidatedServices = presentationModel.services.Select(x => x).Where(x => presentationModel.consolidatedServices.Any(s2 => s2.mappingId == presentationModel.curmappingid && x.loadStopId == s2.loadStopId)) is { } ? presentationModel.services.Select(x => x).Where(x => presentationModel.consolidatedServices.Any(s2 => s2.mappingId == presentationModel.curmappingid && x.loadStopId == s2.loadStopId)).ToList() : null;
                        consolidatedServices = consolidatedServices is { } ? consolidatedServices.ToList()?.FindAll(st => st is not null) : null;
                        navParams.Add("ConsolidateArrivalServices", consolidatedServices);
                    }

                    // The list is walked from the start, so earlier stops are always handled
                    // before later ones. If no entry matches and the status is neither in progress
                    // nor start-move, no page opens.
                    for (int i = 0; i != MoveServicesPresentationModelList.Count; i++)
                    {
                        // Service types are compared with translated text, so a match depends on
                        // the list having been built with the same translations that Translate
                        // returns now.
                        if (TRACKINGSTATUS_INPROGRESS.Equals(MoveDetailResponse.status) && MoveServicesPresentationModelList[i].ServiceType == BindableBase.Translate("ArrivedAtOrigin_Arrived_At_Origin_Text"))
                        {
                            // A service counts as unrecorded when its time is null or the
                            // placeholder "TBD".
                            if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                            {
                                navParams.Add("IsLoadCompleted", false);
                                navParams.Add("MoveServicesPresentationModel", MoveServicesPresentationModelList[i]);
                                if (i != 0)
                                {
                                    // The previous entry's departure is passed as a timestamp
                                    // reference for the arrival being recorded. The first entry
                                    // has no predecessor, so the key is left out.
                                    navParams.Add("checkcallstimestamp", MoveServicesPresentationModelList[i - 1].ActualDeparture);
                                }

                                await _navigationService.NavigateAsync("ArrivedAtOriginPage", navParams);
                                break;
                            }
                        }

                        if (TRACKINGSTATUS_INPROGRESS.Equals(MoveDetailResponse.status) && MoveServicesPresentationModelList[i].ServiceType == BindableBase.Translate("DepartedOrigin_Departed_Origin_Text"))
                        {
                            if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                            {
                                // The next stop is the first service with neither an arrival nor a
                                // departure recorded. When every stop has one, the load's delivery
                                // address and its city, country and postal code are used instead.
                                var stop = MoveDetailResponse.services.Where(stop => stop.actualArrival == null && stop.actualDeparture == null).FirstOrDefault();
                                string deliveryCountry = this.deliveryCountry;
                                string deliveryStopCityStatePostal = deliveryCity + ", " + deliveryCountry + " " + deliveryPostalCode;
                                string deliveryStopAddress = (stop == null) ? MoveDetailResponse.deliveryAddress : stop.AddressLine;
                                string deliveryStopCityStatePostalCode = (stop == null) ? deliveryStopCityStatePostal : stop.AddressCityCountry;

                                navParams.Add("NextStop", deliveryStopAddress + " , " + deliveryStopCityStatePostalCode);
                                navParams.Add("IsLoadCompleted", false);
                                navParams.Add("MoveServicesPresentationModel", MoveServicesPresentationModelList[i]);
                                if (i != 0)
                                {
                                    // For a departure, the reference timestamp is the previous
                                    // entry's arrival, which is normally the arrival at the same
                                    // stop.
                                    navParams.Add("checkcallstimestamp", MoveServicesPresentationModelList[i - 1].ActualArrival);
                                }

                                await _navigationService.NavigateAsync("DepartedOriginPage", navParams);
                                break;
                            }
                        }

                        if (AssignedLoadsPageViewModel.TRACKINGSTATUS_INPROGRESS.Equals(MoveDetailResponse.status) && MoveServicesPresentationModelList[i].ServiceType == BindableBase.Translate("ArrivedAtDestination_Arrived_At_Destination_Text"))
                        {
                            if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                            {
                                navParams.Add("IsLoadCompleted", false);
                                // Integer division of the entry count. For example, 6 entries give
                                // 3 and 5 entries give 2.
                                navParams.Add("servicesCount", MoveServicesPresentationModelList.Count / 2);
                                navParams.Add("MoveServicesPresentationModel", MoveServicesPresentationModelList[i]);
                                if (i != 0)
                                {
                                    navParams.Add("checkcallstimestamp", MoveServicesPresentationModelList[i - 1].ActualDeparture);
                                }

                                await _navigationService.NavigateAsync("ArrivedAtDestinationPage", navParams);
                                break;
                            }

                        }

                        if (AssignedLoadsPageViewModel.TRACKINGSTATUS_INPROGRESS.Equals(MoveDetailResponse.status) && MoveServicesPresentationModelList[i].ServiceType == BindableBase.Translate("DepartedDestination_DepartedDestinationText"))
                        {
                            if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                            {
                                // Only departing the destination marks the load completed. The
                                // full service list and delivery points are passed along so the
                                // page can see every stop.
                                navParams.Add("IsLoadCompleted", true);
                                navParams.Add("servicesCount", MoveServicesPresentationModelList.Count / 2);
                                navParams.Add("MoveServicesPresentationModel", MoveServicesPresentationModelList[i]);
                                navParams.Add("MovesList", MoveServicesPresentationModelList);
                                navParams.Add("DeliveryPointsList", DestinationPointsList);
                                if (i != 0)
                                {
                                    navParams.Add("checkcallstimestamp", MoveServicesPresentationModelList[i - 1].ActualArrival);
                                }

                                await _navigationService.NavigateAsync("DepartedDestinationPage", navParams);
                                break;
                            }

                        }

                        // In start-move status, the branch runs on the first entry whatever its
                        // type, so a non-empty list always leads here. It opens the details page
                        // and then the start-move page on top of it.
                        if (AssignedLoadsPageViewModel.TRACKINGSTATUS_START_MOVE.Equals(MoveDetailResponse.status))
                        {
                            var navigationParameters = new NavigationParameters
                            {
                                { "loadId", MoveDetailResponse.loadIdentifier },
                                { "Drivername", DriverUsername },
                                { "innertab", MoveDetailResponse.SelectedLoadStatusTab },
                                { "maintab", MoveDetailResponse.SelectedLoadCategoryTab },
                                { "IsValidationRequired", (MoveDetailResponse.IsValidationRequired && !MoveDetailResponse.IsValidationComplete) },
                                { "displayStartMove", CanStartMove(MoveDetailResponse) },
                                { "MoveDetail", PresentedLoad }
                            };
                            await _navigationService.NavigateAsync("MoveDetailsPage", navigationParameters);

                            navParams.Add("FeaturedAddress", FeaturedAddress);
                            // Uses the first freight item's name as the commodity. When the
                            // freight list is null or empty, it uses "N/A".
                            navParams.Add("StartMoveCommodity", MoveDetailResponse?.freightList?.Count > 0 ? MoveDetailResponse?.freightList?.FirstOrDefault().name : "N/A");
                            navParams.Add("navigateToDetail", false);
                            navParams.Add("displayStartMove", true);
                            navParams.Add("StartMovePageSource", "MoveDetailsPage");
                            navParams.Add("PickupLatitude", MoveDetailResponse.pickupLatitude);
                            navParams.Add("pickupLongitude", MoveDetailResponse.pickupLongitude);

                            await _navigationService.NavigateAsync("StartMovePage", navParams);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    await _brokerageService.SendLogs("Exception in  OnCheckCallsButton: " + ex.Message + ex.StackTrace);
                }
                // This closing log runs even after an exception, because the catch above does not
                // rethrow.
                _brokerageService.SendLogs("OUT OnCheckCallsButtonClicked");
            }

            /// <summary>
            /// Reports whether the check-call banner should show. Empty or whitespace input, and
            /// any parse failure, give false. In Arrival mode, checkTime is an ETA and the result
            /// is true from 15 minutes before it onward. In Departure mode, checkTime is the
            /// arrival and the result is true once more than two hours have passed.
            /// </summary>
            public bool IsCheckCallMissing(string checkTime, LoadMovementStatus status)
            {
                if (!string.IsNullOrWhiteSpace(checkTime))
                {
                    try
                    {
                        if (status == LoadMovementStatus.Arrival)
                        {
                            // Only the first 19 characters are parsed, so any fraction or offset
                            // after the seconds is ignored, and the clock time is compared to the
                            // device's local time. A string shorter than 19 characters throws in
                            // Substring and ends as false.
                            var arrivalEta = DateTime.ParseExact(checkTime.Substring(0, 19), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                            if (DateTime.Compare(DateTime.Now, arrivalEta) <= 0)
                            {
                                // Worked case: with an ETA of 10:30 and now 10:20, this is 10
                                // minutes, so true. At 10:00 it is 30 minutes, so false.
                                var time = arrivalEta.Subtract(DateTime.Now);
                                var mins = time.TotalMinutes;
                                if (mins <= 15)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // The ETA has already passed, so the check call counts as missing.
                                return true;
                            }
                        }
                        else
                        {
                            // Parsed with the invariant culture and compared to local now. An
                            // arrival at 08:00 checked at 10:01 is over two hours, so true.
                            var dateTimeDifference = DateTime.Now.Subtract(DateTime.Parse(checkTime, CultureInfo.InvariantCulture));
                            if (dateTimeDifference.TotalHours > 2)
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        _brokerageService.SendLogs("Exception in IsCheckCallMissing: " + e.Message + " : " + e.StackTrace);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Null parts are joined as empty text, so the ", " separators stay in the result even
            /// when a part is missing.
            /// </summary>
            public string FormatFeaturedAddress(string address, string city, string state, string postcode)
            {
                return address + ", " + city + ", " + state + ", " + postcode;
            }

            /// <summary>
            /// Stores the count before refreshing, because UpdateReloadsCountUI reads the new
            /// ReloadsCount.
            /// </summary>
            public void UpdateReloadCount(long reloadCount)
            {
                ReloadsCount = reloadCount;
                UpdateReloadsCountUI();
            } 

            private async void GoTomovedetailsAsync(MoveDetail moveDetail)
            {
                _brokerageService.SendLogs("IN GoTomovedetailsAsync");
                // This flag blocks a second tap from opening the details page twice while
                // navigation is in progress. It is set again after navigation completes or is skipped.
                if (IsEnableGoToMoveDetailsClick)
                {
                    IsEnableGoToMoveDetailsClick = false;

                    // When offline, or when no load is given, the flag is reset before returning,
                    // so the next tap can try again.
                    var IsInternetAvailable = await ShouldProceedIfNoInternet();
                    if (!IsInternetAvailable || moveDetail is null)
                    {
                        IsEnableGoToMoveDetailsClick = true;
                        return;
                    }
                    var navigationParameters = new NavigationParameters
                {
                    { "loadId", moveDetail?.loadIdentifier },
                    { "Drivername", DriverUsername },
                    { "innertab", MoveDetailResponse?.SelectedLoadStatusTab },
                    { "maintab", MoveDetailResponse?.SelectedLoadCategoryTab },
                    { "IsValidationRequired", (moveDetail.IsValidationRequired && !moveDetail.IsValidationComplete) },
                    { "displayStartMove", CanStartMove(moveDetail) },
                    { "tckngStatus", TrackingStatus },
                    { "MoveDetail", PresentedLoad },
                    { "IsDispatchAdded", IsDispatchDetailsAdded },
                    { "IsLoadProcessingWithinBusinessTimings", IsLessThanThresholdTime },
                    { "DispatchValidationIcon", DispatchValidationIcon },
                    {"isIberianLoad",isIberianTrip},
                    {"DeliveryPointsList",DestinationPointsList },
                    {"IsReload",SelectedLoadCategoryTab == MyLoadsCategoryTab.MyLoads && SelectedLoadStatusTab != MyLoadsStatusTab.Reload}
                };

                    // A missing trailer number is logged as an empty string rather than null.
                    var eventIdentifiers = new EventIdentifiers
                    {
                        orderNumber = moveDetail?.loadIdentifier,
                        TrailerPlateNumber = moveDetail?.trailerNumber == null ? "" : moveDetail?.trailerNumber
                    };
                    AnalyticsHelper.KeystoneALFSessionEvent(_brokerageService, "Loads", "GoToDeatils", "Click", null, eventIdentifiers);
                    await _navigationService.NavigateAsync("MoveDetailsPage", navigationParameters);
                    // Re-enabled only after the awaited navigation returns, so taps made during
                    // the transition are ignored.
                    IsEnableGoToMoveDetailsClick = true;
                }
                _brokerageService.SendLogs("OUT GoTomovedetailsAsync");
            }
            /// <summary>
            /// Returns true at once when online. Otherwise it shows a translated message through
            /// the shared platform actions, awaits that call and returns false, so callers can stop
            /// their action.
            /// </summary>
            public async Task<bool> ShouldProceedIfNoInternet()
            {
                if (CommonUtilities.Instance.HasInternet())
                {
                    return true;
                }
                Context platformActions = (BindableBase.platformActions);
                Context.DisplayStatus displayStatus = new Context.DisplayStatus()
                {
                    Title = BindableBase.Translate("subtit2418"),
                    Message = BindableBase.Translate("message881"),
                    ok = BindableBase.Translate("ok"),
                };
                Context.DisplayStatus displayStatu = displayStatus;
                await platformActions.DisplayOopsMessage(displayStatu);
                return false;
            }
            /// <summary>
            /// A load can be started only when it is not complete and no actual pickup arrival has
            /// been recorded. A null or empty pickupActualArrival counts as not recorded.
            /// </summary>
            public bool CanStartMove(MoveDetail selectedLoad)
            {
                if (selectedLoad.status != AssignedLoadsPageViewModel.COMPLETE_STATUS && string.IsNullOrEmpty(selectedLoad.pickupActualArrival))
                    return true;

                return false;
            }

            /// <summary>
            /// Pairs a title string with a count. Neither property checks its value.
            /// </summary>
            public class TitleWithCount
            {
                public string tracktitle
                {
                    get;
                    set;
                }
                public int count
                {
                    get;
                    set;
                }
            }
        }
    }
}
