/*
 * Picks which stop of a multi-stop load the card should show and fills in that stop's labels.
 * UIForMultiStop walks MoveServicesPresentationModelList in order and stops at the first arrive or
 * depart step at origin or destination that has no actual time yet. It calls ArrivedAtOriginUI or
 * DepartedAtOriginUI for origin steps, or their destination counterparts, to set visibility flags
 * and check-call text, then writes the address and appointment window for that step. Along the way
 * it updates shared state: curmappingid, destmappingid, AppropriateTimeZone and the parent view
 * model's currentserviceindex. Exceptions are logged through _brokerageService and swallowed, so
 * any properties set before a failure keep their new values.
 */
#pragma warning disable CS0105
using Prism;
using Prism.Autofac;
using System;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Prism.Ioc;
using Xamarin.Auth;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Diagnostics;
using Prism.Navigation;
using Prism.Services.Dialogs;
using System.Globalization;
using Briralix.DriverMobile.Common.Models;
using FFImageLoading.Forms;
using GeoTimeZone;
using Briralix.DriverMobile.Services.Dto;
using System.Timers;
using Briralix.DriverMobile.Common;
using Xamarin.Essentials;
using Prism.Navigation.Xaml;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class AssignedLoadsPageViewModel : BindableBase, INavigationAware, IActiveAware
    {
        public partial class AssignedLoadPresentationModel : MoveDetail
        {
            /// <summary>
            /// Finds the next pending step and sets the card's layout, address, time window and
            /// check-call text for it. The load argument is optional: when it is null, or when no
            /// service matches, curmappingid keeps the value it already held. The status argument
            /// is compared with COMPLETE_STATUS, so a null status throws, and the outer catch logs
            /// it.
            /// </summary>
            public void UIForMultiStop(MyLoadsCategoryTab selectedMainTab, string status, MoveDetail load = null)
            {
                // Any exception, including a bad neighbour index or a failed parse outside the
                // inner try, ends the method here; it is logged and not rethrown.
                try
                {
                    // A null or empty list leaves every property unchanged.
                    if (MoveServicesPresentationModelList != null && MoveServicesPresentationModelList.Count > 0)
                    {
                        int i;

                        for (i = 0; i != MoveServicesPresentationModelList.Count; ++i)
                        {
                            if (load != null)
                            {
                                // Matches the stop by ServiceType against load.services. The
                                // result (-1 when nothing matches) is written to the parent view
                                // model on every pass, so it ends up holding the index for the
                                // step where the loop broke, or for the last step.
                                int cindex = load.services.FindIndex(stop => stop.serviceType == MoveServicesPresentationModelList[i].ServiceType);
                                ((AssignedLoadsPageViewModel)baseViewModel).currentserviceindex = cindex;

                                // The consolidated service is looked up by serviceOrder equal to
                                // the matched index. For example, if cindex is 2, the entry with
                                // serviceOrder 2 supplies curmappingid. If no entry has that
                                // order, the null-conditional chain sets curmappingid to null.
                                if (cindex > -1)
                                    curmappingid = load?.consolidatedServices?.Find(service => service.serviceOrder == cindex)?.mappingId;
                            }
                            
                            // This block sits inside the loop, so the delivered label is rebuilt
                            // on every pass until a break. It always reads the last entry in the
                            // list, whatever i is.
                            if (status.Equals(COMPLETE_STATUS))
                            {
                                string sDeparturedDateTime = null;

                                try
                                {
                                    // When a departure check call is still pending, the stored
                                    // departure is converted into the time zone at the stop's
                                    // coordinates. Otherwise the stored value is only reformatted.
                                    if (MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].isDepartureCheckCallPending)
                                    {
                                        // Coordinates are parsed with the invariant culture, so
                                        // "40.7" reads as 40.7 even on a device whose locale uses
                                        // a comma as the decimal separator. The lookup's Result is
                                        // a time zone id, which is then passed to
                                        // FindSystemTimeZoneById.
                                        var tz = GeoTimeZone.TimeZoneLookup.GetTimeZone(Convert.ToDouble(MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].Latitude, System.Globalization.CultureInfo.InvariantCulture), Convert.ToDouble(MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].Longitude, System.Globalization.CultureInfo.InvariantCulture)).Result;
                                        _brokerageService.SendLogs("UIForMultiStop: TZ: " + tz);

                                        var tzi = TimeZoneInfo.FindSystemTimeZoneById(tz);
                                        var standardTimeZoneName = tzi.StandardName;
                                        var toTimeConvert = "{0}";

                                        // If the string carries no offset, the parsed DateTime has
                                        // Kind Unspecified, and ToUniversalTime treats it as
                                        // device-local time before the conversion into the stop's
                                        // zone.
                                        var dt = DateTime.Parse(MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].ActualDeparture, CultureInfo.InvariantCulture);

                                        // Formatting with "{0}" uses the DateTime's
                                        // current-culture text, which DateTimeFormat then
                                        // reshapes. A null result becomes an empty string.
                                        sDeparturedDateTime = String.Format(toTimeConvert, TimeZoneInfo.ConvertTimeFromUtc(dt.ToUniversalTime(), tzi));

                                        sDeparturedDateTime = CommonUtilities.DateTimeFormat(sDeparturedDateTime) ?? "";

                                        _brokerageService.SendLogs("UIForMultiStop: ianaTimeZoneConverted: " + sDeparturedDateTime);
                                    }
                                    else
                                    {
                                        sDeparturedDateTime = CommonUtilities.DateTimeFormatter(MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].ActualDeparture);
                                        _brokerageService.SendLogs("UIForMultiStop: ianaTimeZoneConverted1: " + sDeparturedDateTime);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    _brokerageService.SendLogs("Exception in UIForMultiStop- COMPLETE_STATUS: " + ex.Message + " : " + ex.StackTrace);
                                    // If the conversion or formatting fails, the raw
                                    // ActualDeparture string is shown as is.
                                    sDeparturedDateTime = MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].ActualDeparture;
                                }

                                AppropriateTimeZone = MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].TimezoneId;
                                // Builds the label as the upper-cased translated prefix, then ":
                                // ", then the time, then the last stop's TimezoneId.
                                DepartedDetinationDetails = Translate("Delivered_Caps_Text").ToUpper() + ": " + sDeparturedDateTime + " " + AppropriateTimeZone;
                            }


                            // Step types are compared against translated strings, so ServiceType
                            // must hold text in the same language that Translate returns.
                            if (MoveServicesPresentationModelList[i].ServiceType == Translate("ArrivedAtOrigin_Arrived_At_Origin_Text"))
                            {
                                // A step counts as pending when its actual time is null or the
                                // literal "TBD". The first pending step wins, and the break below
                                // ends the loop.
                                if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                                {
                                    ArrivedAtOriginUI(selectedMainTab);
                                    this.PickUpCompleteAddress = MoveServicesPresentationModelList[i].AddressLine ?? "";
                                    this.PickupStateCity = CreateFormattedAddress(MoveServicesPresentationModelList[i].City,
                                        MoveServicesPresentationModelList[i].State, MoveServicesPresentationModelList[i]?.Country?.ToString() ?? "",
                                        MoveServicesPresentationModelList[i].PostalCode);
                                    // When the pickup warning is visible, only the start date is
                                    // shown, followed by " • ". Otherwise the start–end window is
                                    // shown with pickupTimeZoneCode appended.
                                    this.PickUpTimeWindow = this.IsPickUpWarningVisible
                                     ? CommonUtilities.DateFormat(MoveServicesPresentationModelList[i].AppointmentWindowStart) + " • "
                                     : CommonUtilities.SetPickupDateTime(MoveServicesPresentationModelList[i].AppointmentWindowStart,
                                         MoveServicesPresentationModelList[i].AppointmentWindowEnd) + " " + pickupTimeZoneCode;
                                    // A mapping id of 0 keeps the per-stop window. A non-zero id
                                    // replaces it with the consolidated appointment time. A null
                                    // id also keeps the per-stop window.
                                    if (curmappingid == 0)
                                    {
                                        break;
                                    }
                                    else if (curmappingid != null)
                                    {
                                        PickUpTimeWindow = GetConsolidatedAppointmentTime(load, -1);
                                    }
                                    break;
                                }
                            }
                            // Departed-origin data is drawn partly from entry i-1, so this step is
                            // expected to follow its arrival step. At index 0 the indexer throws,
                            // and the outer catch handles it.
                            if (MoveServicesPresentationModelList[i].ServiceType == Translate("DepartedOrigin_Departed_Origin_Text"))
                            {
                                if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                                {
                                    // Passes the previous step's actual arrival, check-call flag,
                                    // coordinates and TimezoneId, so the "arrived" line describes
                                    // the arrival that came before this departure.
                                    DepartedAtOriginUI(selectedMainTab, MoveServicesPresentationModelList[i - 1].ActualArrival, MoveServicesPresentationModelList[i - 1].IanaTimeZone,
                                        MoveServicesPresentationModelList[i - 1].isArrivalCheckCallPending, MoveServicesPresentationModelList[i - 1].Latitude, MoveServicesPresentationModelList[i - 1].Longitude, MoveServicesPresentationModelList[i - 1].TimezoneId);
                                    this.PickUpCompleteAddress = MoveServicesPresentationModelList[i].AddressLine ?? "";
                                    this.PickupStateCity = CreateFormattedAddress(MoveServicesPresentationModelList[i].City,
                                        MoveServicesPresentationModelList[i].State, MoveServicesPresentationModelList[i]?.Country?.ToString() ?? "",
                                        MoveServicesPresentationModelList[i].PostalCode);
                                    this.PickUpTimeWindow = this.IsPickUpWarningVisible
                                     ? CommonUtilities.DateFormat(MoveServicesPresentationModelList[i].AppointmentWindowStart) + " • "
                                     : CommonUtilities.SetPickupDateTime(MoveServicesPresentationModelList[i].AppointmentWindowStart,
                                         MoveServicesPresentationModelList[i].AppointmentWindowEnd) + " " + pickupTimeZoneCode;
                                    if (curmappingid == 0)
                                    {
                                        break;
                                    }
                                    else if (curmappingid != null)
                                    {
                                        PickUpTimeWindow = GetConsolidatedAppointmentTime(load, -1);
                                    }
                                    break;
                                }
                            }
                            // Destination steps fill the drop-off fields and use
                            // deliveryTimeZoneCode, mirroring the pickup branches above.
                            if (MoveServicesPresentationModelList[i].ServiceType == Translate("ArrivedAtDestination_Arrived_At_Destination_Text"))
                            {
                                if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                                {
                                    ArrivedAtDestinationUI(selectedMainTab);
                                    this.DropOffCompleteAddress = MoveServicesPresentationModelList[i].AddressLine ?? "";
                                    this.DropOffStateCity = CreateFormattedAddress(MoveServicesPresentationModelList[i].City,
                                        MoveServicesPresentationModelList[i].State, MoveServicesPresentationModelList[i]?.Country?.ToString() ?? "",
                                        MoveServicesPresentationModelList[i].PostalCode);
                                    this.DropOffTimeWindow = this.IsDropOffWarningVisible
                                    ? CommonUtilities.DateFormat(MoveServicesPresentationModelList[i].AppointmentWindowStart) + " • "
                                    : CommonUtilities.SetPickupDateTime(MoveServicesPresentationModelList[i].AppointmentWindowStart,
                                        MoveServicesPresentationModelList[i].AppointmentWindowEnd) + " " + deliveryTimeZoneCode;

                                    if (curmappingid == 0)
                                    {
                                        break;
                                    }
                                    else if (curmappingid != null)
                                    {
                                        DropOffTimeWindow = GetConsolidatedAppointmentTime(load, -1);
                                    }
                                    break;
                                }
                            }
                            // Like the departed-origin branch, this reads arrival data from entry
                            // i-1 and the departure from entry i.
                            if (MoveServicesPresentationModelList[i].ServiceType == Translate("DepartedDestination_DepartedDestinationText"))
                            {
                                if (MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == null || MoveServicesPresentationModelList[i].ActualArrivalDepartureDateTime == "TBD")
                                {
                                    DepartedAtDestinationUI(selectedMainTab, MoveServicesPresentationModelList[i - 1].ActualArrival, MoveServicesPresentationModelList[i].ActualDeparture,
                                        MoveServicesPresentationModelList[i - 1].IanaTimeZone, MoveServicesPresentationModelList[i - 1].isArrivalCheckCallPending, MoveServicesPresentationModelList[i - 1].Latitude, MoveServicesPresentationModelList[i - 1].Longitude, MoveServicesPresentationModelList[i - 1].TimezoneId);
                                    this.DropOffCompleteAddress = MoveServicesPresentationModelList[i].AddressLine ?? "";
                                    this.DropOffStateCity = CreateFormattedAddress(MoveServicesPresentationModelList[i].City,
                                        MoveServicesPresentationModelList[i].State, MoveServicesPresentationModelList[i]?.Country?.ToString() ?? "",
                                        MoveServicesPresentationModelList[i].PostalCode);
                                    this.DropOffTimeWindow = this.IsDropOffWarningVisible
                                    ? CommonUtilities.DateFormat(MoveServicesPresentationModelList[i].AppointmentWindowStart) + " • "
                                    : CommonUtilities.SetPickupDateTime(MoveServicesPresentationModelList[i].AppointmentWindowStart,
                                        MoveServicesPresentationModelList[i].AppointmentWindowEnd) + " " + deliveryTimeZoneCode;

                                    // Only a non-null, non-zero mapping id switches to
                                    // consolidated timing. Unlike the other branches, the loop
                                    // does not break early when the id is 0, so the check-call
                                    // text below is still chosen.
                                    if (curmappingid != null && curmappingid != 0)
                                    {
                                        // destmappingid comes from the consolidated service whose
                                        // serviceOrder equals the list position of the
                                        // DepartedDestinationText step. It is compared below to
                                        // see whether this stop shares the destination's mapping.
                                        destmappingid = load.consolidatedServices.Find(service => service.serviceOrder == MoveServicesPresentationModelList.FindIndex(x => x.ServiceType == DepartedDestinationText))?.mappingId;
                                        DropOffTimeWindow = GetConsolidatedAppointmentTime(load, -1);
                                    }

                                    // One check-call text key is used when this step is not the
                                    // last one in the list and its mapping is not the
                                    // destination's mapping. In every other case the other key is
                                    // used. For example, with three steps and i = 1 and differing
                                    // mappings, the first key is chosen.
                                    if (i != MoveServicesPresentationModelList.Count - 1 && !((curmappingid != null || curmappingid > 0) && curmappingid == destmappingid))
                                    {
                                        CheckCallsText = Translate("confirmDepa8674").ToUpper();
                                    }
                                    else
                                    {
                                        CheckCallsText = Translate("confir9703").ToUpper();
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also written to the console so the stack trace appears in the debug output.
                    _brokerageService.SendLogs("Exception in UIForMultiStop : " + ex.Message + " : " + ex.StackTrace);
                    Console.WriteLine(ex.StackTrace);
                }
            }

            /// <summary>
            /// Puts the card into the arrive-at-origin state: it shows the origin image, text,
            /// address and pickup layout, and hides the destination, route and drop-off parts.
            /// </summary>
            public void ArrivedAtOriginUI(MyLoadsCategoryTab selectedTabValues)
            {
                IsOriginImageVisible = true;
                IsOriginTextVisible = true;
                IsAddressVisible = true;
                IsPostalcodeVisible = true;
                IsPickupLocationVisible = false;
                IsRouteImageVisible = false;
                IsDestinationImageVisible = false;
                IsDestinationTextVisible = false;
                IsPickUpLayoutVisible = true;
                IsDropOffLayoutVisible = false;
                CheckCallsText = Translate("confir6073").ToUpper();
                // The assigned-user label is shown only when the selected tab is not MyLoads.
                IsMyLoadsTab = (selectedTabValues == MyLoadsCategoryTab.MyLoads);
                AssignedUserVisiblity = !IsMyLoadsTab;
                // Whether the check-call message shows depends on the pickup window start of
                // PresentedLoad checked for an arrival. This differs from DepartedAtOriginUI,
                // which checks the actual arrival time.
                CheckcallsMessageLayout = IsCheckCallMissing(PresentedLoad.pickupWindowStart, LoadMovementStatus.Arrival);
            }

            /// <summary>
            /// Puts the card into the depart-from-origin state and fills ArrivedCheckCallDetails
            /// with the earlier arrival time. The caller passes the previous step's values as the
            /// arguments.
            /// </summary>
            public void DepartedAtOriginUI(MyLoadsCategoryTab selectedTabValues, string actualArrivalTime, string IanaTimeZoneCode, bool isPending, string latitude, string longitude, string timeZoneCode)
            {
                // AppropriateTimeZone is set first because the label at the end of this method
                // appends it.
                AppropriateTimeZone = timeZoneCode;
                var actualArrivalTimeConverted = string.Empty;

                try
                {
                    if (MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].ActualArrival != null)
                        CommonUtilities.DateTimeFormatter(string.Format("{0} {1}", DateTime.Parse(MoveServicesPresentationModelList[MoveServicesPresentationModelList.Count - 1].ActualDeparture), AppropriateTimeZone));
                }
                catch (Exception ex)
                {
                    _brokerageService.SendLogs("Exception in DepartedAtOriginUI : " + ex.Message + " : " + ex.StackTrace);
                }

                // The visibility flags match ArrivedAtOriginUI. Only the check-call text and the
                // missing-check-call test differ.
                IsOriginImageVisible = true;
                IsOriginTextVisible = true;
                IsAddressVisible = true;
                IsPostalcodeVisible = true;
                IsPickupLocationVisible = false;
                IsRouteImageVisible = false;
                IsDestinationImageVisible = false;
                IsDestinationTextVisible = false;
                IsPickUpLayoutVisible = true;
                IsDropOffLayoutVisible = false;
                CheckCallsText = Translate("confirmDepa8674").ToUpper();
                IsMyLoadsTab = (selectedTabValues == MyLoadsCategoryTab.MyLoads);
                AssignedUserVisiblity = !IsMyLoadsTab;
                // Checks for a missing departure check call against the supplied actual arrival
                // time.
                CheckcallsMessageLayout = IsCheckCallMissing(actualArrivalTime, LoadMovementStatus.Departure);

                var actualArrivalTimeConvertedIanaTimeZone = (string)null;
                try
                {
                    // The conversion below follows the same path as the COMPLETE_STATUS block: it
                    // looks up the zone at the coordinates, converts from UTC and reformats, but
                    // only while the arrival check call is still pending.
                    if (isPending)
                    {
                        var tz = GeoTimeZone.TimeZoneLookup.GetTimeZone(Convert.ToDouble(latitude, System.Globalization.CultureInfo.InvariantCulture), Convert.ToDouble(longitude, System.Globalization.CultureInfo.InvariantCulture)).Result;
                        var tzi = TimeZoneInfo.FindSystemTimeZoneById(tz);
                        var standardTimeZoneName = tzi.StandardName;
                        var toTimeConvert = "{0}";

                        var dt = DateTime.Parse(actualArrivalTime, CultureInfo.InvariantCulture);
                        actualArrivalTimeConvertedIanaTimeZone = String.Format(toTimeConvert, TimeZoneInfo.ConvertTimeFromUtc(dt.ToUniversalTime(), tzi));

                        actualArrivalTimeConvertedIanaTimeZone = CommonUtilities.DateTimeFormat(actualArrivalTimeConvertedIanaTimeZone) ?? "";
                    }
                    else
                    {
                        actualArrivalTimeConvertedIanaTimeZone = CommonUtilities.DateTimeFormatter(actualArrivalTime) ?? "";
                    }
                }
                catch (Exception e)
                {
                    // On any failure, the method falls back to plain formatting of the unconverted
                    // arrival string. A null result shows as empty.
                    actualArrivalTimeConvertedIanaTimeZone = CommonUtilities.DateTimeFormatter(actualArrivalTime) ?? "";
                    Console.WriteLine(e.StackTrace);
                }

                // Produces the translated prefix, then ": ", then the formatted arrival, then
                // timeZoneCode. ArrivalDetailsLayout is then switched on so the label is shown.
                ArrivedCheckCallDetails = Translate("arrive9067") + ": " + actualArrivalTimeConvertedIanaTimeZone + " " + AppropriateTimeZone;
                ArrivalDetailsLayout = true;
            }
        }
    }
}
