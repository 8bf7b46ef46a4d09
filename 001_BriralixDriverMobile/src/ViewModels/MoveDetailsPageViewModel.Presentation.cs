/*
 * Checks location permission and location readiness before starting a load or handling a
 * rate-confirmation PDF. It also builds the parameter set for the start-move modal and forwards
 * proof-of-delivery data. A nested presentation model copies a MoveDetail once in its constructor,
 * cleaning a few fields as it goes. Its read-only properties then recompute display strings from
 * those copied fields on every read, so changing a field changes what every dependent property
 * shows. CheckPermissions is the entry point that leads to DisplayStartMoveModal, and it reads
 * PresentationModel fields that must already be populated.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common.Events;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Getlocation = Briralix.DriverMobile.Common.Helpers.GetLocation;
using Rg.Plugins.Popup.Services;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Permission is requested before checking whether location is turned on. Either failure
        /// reports a translated message and stops. The "StartLoad" type goes on to change the
        /// load status and open the start modal; the rate-confirmation types fetch the PDF and
        /// view, download or share it (RateConErrorPopup when it can't be had).
        /// </summary>
        private async Task CheckPermissions(string type)
        {
            // Permission is requested first so that the readiness check below runs only once the
            // app is allowed to read location. A denial returns here without checking readiness at
            // all.
            var locationPermissionStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            if (!CommonUtilities.HasLocationPermissionGranted(locationPermissionStatus))
            {
                UpdateLoadStatusFailure(BindableBase.Translate("information10873"));
                return;
            }

            // Location readiness is checked only after permission has been granted.
            var currentLocationStatus = await Getlocation.GetReadinessToObtainLocation();
            if (!CommonUtilities.HasLocationTurnedOn(currentLocationStatus))
            {
                UpdateLoadStatusFailure(BindableBase.Translate("Permission_Location_LiveTracking_Text"));
                return;
            }
            // A type that is not "StartLoad" and not one of the three rate-confirmation types
            // passes both checks and then does nothing more.
            if (type == "StartLoad")
            {
                UpdateLoadStatus(LoadStatusRequest.START_LOAD, string.Empty);
                DisplayStartMoveModal();
            }
            else if (type == RateConfrimationDocumentView || type == RateConfrimationDocumentDownlaod || type == RateConfrimationDocumentShare)
            {
                // Only the first document is used. A null or empty details list yields a null
                // document, which leads to the error popup below.
                var document = rateConfirmationDocumentDetails?.FirstOrDefault();
                // The brokerage service is not called when there is no document, so pdf stays null
                // in that case.
                var pdf = document == null ? null : await _brokerageService.GetRateConfirmationPDF(document.FileId, AppConfiguration.CarrierCode);
                // An empty byte array is handled the same way as a missing PDF.
                if (pdf == null || pdf.Length == 0)
                {
                    await _navigationService.NavigateAsync("RateConErrorPopup");
                    return;
                }
                // The file name joins the TripCode and DocumentName with an underscore. The third
                // argument is true only for the download type. For that type, nothing else happens
                // after the save.
                var path = await DependencyService.Get<IPDFSaver>().SaveFiles($"{document.TripCode}_{document.DocumentName}", pdf, type == RateConfrimationDocumentDownlaod);
                if (type == RateConfrimationDocumentShare)
                    await Share.RequestAsync(new ShareFileRequest { Title = "Share To", File = new ShareFile(path) });
                else if (type == RateConfrimationDocumentView)
                    await _navigationService.NavigateAsync("PDFWebViewPage", new NavigationParameters { { "PDFFilePath", path }, { "DisplayNumber", PresentationModel.displayNumber }, { "pdfcontent", document }, { "pdfstring", pdf } });
            }
        }
        /// <summary>
        /// Because this method returns void, CheckPermissions cannot await it, so navigation to the
        /// modal may still be in progress when CheckPermissions returns.
        /// </summary>
        private async void DisplayStartMoveModal()
        {
            // StartMoveAddress is stored on the view model as well as passed in the parameters, so
            // it holds the formatted pickup address after this call.
            StartMoveAddress = FormatFeaturedAddress(PresentationModel.pickupAddress, PresentationModel.pickupCity, PresentationModel.pickupState, PresentationModel.pickupPostalCode);
            // The commodity falls back to "N/A" when freightList is null or empty. Otherwise it
            // uses the name of the first freight item.
            var navParams = new NavigationParameters {
                { "loadId", PresentationModel.loadIdentifier },
                { "FeaturedAddress", StartMoveAddress },
                { "StartMoveCommodity", PresentationModel.freightList?.Count > 0 ? PresentationModel.freightList.FirstOrDefault().name : "N/A" },
                { "navigateToDetail", false },
                { "displayStartMove", true },
                { "StartMovePageSource", "MoveDetailsPage" },
                { "IsValidationRequired", this.IsValidationRequired },
                { "DisplayNumber", PresentationModel.displayNumber},
                { "ComingFrom", "MoveDetailsPage"},
                { "PickupLatitude",PresentationModel.pickupLatitude},
                { "pickupLongitude", PresentationModel.pickupLongitude},
                { "isIberianLoad", isIberianLoad},
                { "BRIRALIX_REP_CONTACTNUMBER", PresentationModel.briralixContactPhone},
                { "maintab",selectedLoadCategoryTab },
                { "innertab",selectedLoadsStatusTab },
                { "MoveDetail",LoadDetail },{"trailerNumber",PresentationModel.trailerNumber}
            };

            // Navigate to the modal for the start/current load.
            await _navigationService.NavigateAsync("StartMovePage", navParams);
        }
        /// <summary>
        /// Passes the image data held in the shared BindableBase.Base64ofImage, together with this
        /// load's identifiers, to SubmitPOD.
        /// </summary>
        private void CallSumbitPOD()
        {
            SubmitPOD(BindableBase.Base64ofImage, PresentationModel.displayNumber, PresentationModel.tripId, SelectedLoadIdentifier, PresentationModel);
        }
        public partial class LoadDetailPresentationModel : MoveDetail
        {
            /// <summary>
            /// Copies the source MoveDetail field by field, adjusting some fields as it goes. Later
            /// changes to the source's scalar fields do not reach this object, but lists such as
            /// freightList and services are shared by reference.
            /// </summary>
            public LoadDetailPresentationModel(MoveDetail loadDetail)
            {
                this.accessorials = loadDetail.accessorials;
                this.pickupWindowStart = loadDetail.pickupWindowStart;
                this.pickupWindowEnd = loadDetail.pickupWindowEnd;
                this.distance = loadDetail.distance;
                this.distanceUnitOfMeasure = loadDetail.distanceUnitOfMeasure;
                // The unit is stored in lowercase when present, so "KM" becomes "km".
                if(distanceUnitOfMeasure != null)
                    this.distanceUnitOfMeasure = distanceUnitOfMeasure.ToLower();
                this.PartnerIdentifier = loadDetail.PartnerIdentifier;
                this.pickupAddressSite = loadDetail.pickupAddressSite;
                this.pickupAddress = loadDetail.pickupAddress;
                this.pickupCity = loadDetail.pickupCity;
                this.pickupState = loadDetail.pickupState;
                // A null country becomes an empty string, and the country-based properties below
                // then show nothing for it.
                this.pickupCountry = loadDetail.pickupCountry ?? "";
                this.pickupPostalCode = loadDetail.pickupPostalCode;
                this.pickupActualArrival = loadDetail.pickupActualArrival;
                this.pickupActualDeparture = loadDetail.pickupActualDeparture;
                this.deliveryWindowStart = loadDetail.deliveryWindowStart;
                // An end value containing "2000-01-01" is treated as no delivery end and stored as
                // empty. DeliveryDateMonthYEar then renders empty parts for it.
                this.deliveryWindowEnd = loadDetail.deliveryWindowEnd != null && loadDetail.deliveryWindowEnd.Contains("2000-01-01") ? string.Empty : loadDetail.deliveryWindowEnd;
                this.pickupLatitude = loadDetail.pickupLatitude;
                this.pickupLongitude = loadDetail.pickupLongitude;
                this.deliveryAddressSite = loadDetail.deliveryAddressSite;
                this.deliveryAddress = loadDetail.deliveryAddress;
                this.deliveryCity = loadDetail.deliveryCity;
                this.deliveryState = loadDetail.deliveryState;
                this.deliveryCountry = loadDetail.deliveryCountry ?? "";
                this.deliveryPostalCode = loadDetail.deliveryPostalCode;
                this.deliveryActualArrival = loadDetail.deliveryActualArrival;
                this.deliveryActualDeparture = loadDetail.deliveryActualDeparture;
                this.deliveryLatitude = loadDetail.deliveryLatitude;
                this.deliveryLongitude = loadDetail.deliveryLongitude;
                this.status = loadDetail.status;
                this.totalRate = loadDetail.totalRate;
                this.freightList = loadDetail.freightList;
                this.services = loadDetail.services;
                this.amountPaid = loadDetail.amountPaid;
                this.equipmentType = loadDetail.equipmentType;
                this.equipmentCategory = loadDetail.equipmentCategory;
                this.loadNotes = loadDetail.loadNotes;
                this.referenceNumbers = loadDetail.referenceNumbers;
                this.loadIdentifier = loadDetail.loadIdentifier;
                this.displayNumber = loadDetail.displayNumber;
                this.briralixContactEmail = loadDetail.briralixContactEmail;
                this.briralixContactName = loadDetail.briralixContactName;
                this.briralixContactPhone = loadDetail.briralixContactPhone;
                this.trackingStatusCode = loadDetail.trackingStatusCode;
                this.referenceNumbers = loadDetail.referenceNumbers;
                this.isOnHold = loadDetail.isOnHold;
                this.businessUnitCode = loadDetail.businessUnitCode;
                // The match is exact and case-sensitive, so only "ManagedTrans" sets IsMTLoad, and
                // "managedtrans" does not.
                this.IsMTLoad = !string.IsNullOrEmpty(loadDetail.businessUnitCode) && loadDetail.businessUnitCode.Equals("ManagedTrans");
                this.tripId = loadDetail.tripId;
                this.trackingStartDateTime = loadDetail.trackingStartDateTime;
                this.pickupTimeZoneCode = loadDetail.pickupTimeZoneCode;
                this.deliveryTimeZoneCode = loadDetail.deliveryTimeZoneCode;
                this.orderRequirements = loadDetail.orderRequirements;
                this.stopRequirements = loadDetail.stopRequirements;
                this.requirement = loadDetail.requirement;
                this.isTravelOrder = loadDetail.isTravelOrder;
                this.isIberianTrip = loadDetail.isIberianTrip;
                this.isDeliveryDiscrepancy = loadDetail.isDeliveryDiscrepancy;
                this.consolidatedServices = loadDetail.consolidatedServices;
                this.thresholdTime = loadDetail.thresholdTime;
                // The trailer fields and TrailerText are set only when a trailer number is
                // present. Otherwise IsTrailerNumber keeps its default value.
                if(!string.IsNullOrEmpty(loadDetail.trailerNumber))
                {
                    IsTrailerNumber = true;
                    this.trailerNumber = loadDetail.trailerNumber;
                    TrailerText = BindableBase.Translate("trailetraile9513");
                }
            }

            /// <summary>
            /// The translated label is uppercased and the display number is appended after a single
            /// space.
            /// </summary>
            public string OrderIdText { get => $"{BindableBase.Translate("Order_Number_Small_Text").ToUpper()} " + displayNumber; }
            public string DestinationLocationText => $"{deliveryAddress}, {deliveryCity} {deliveryState} {deliveryPostalCode}";
            public string NextStopCityStateCode => $"{deliveryCity}, {DeliveryCityStateOrCountry} {deliveryPostalCode}";
            /// <summary>
            /// All four city and state fields must be non-null, because ToUpper is called on each
            /// one.
            /// </summary>
            public string OriginToDestinationText => pickupCity.ToUpper() + ", " + pickupState.ToUpper() + " " + "TO" + " " + deliveryCity.ToUpper() + ", " + deliveryState.ToUpper();
            /// <summary>
            /// The plural is formed by appending "s". A stop count of 0 or 1 keeps the singular
            /// label.
            /// </summary>
            public string StopsText => CommonUtilities.GetStopsCount(services) <= 1 ? BindableBase.Translate("MoveDetails_Stop_Text") : $"{BindableBase.Translate("MoveDetails_Stop_Text")}s";
            public string PickupAddress => pickupAddress;
            public string DropOffAddress => deliveryAddress;
            /// <summary>
            /// Gives rate per distance. For example, a totalRate of 1500 over a distance of 500
            /// gives 3, which is formatted in App.CurrencyCode and followed by " /km.". A distance
            /// of 0 gives 0 instead of dividing.
            /// </summary>
            public string CalculatedRate => $"{string.Format(CommonUtilities.GetFormattedAmount(distance == 0 ? 0 : totalRate / distance, App.CurrencyCode))} /km.";
            public string PickupCityState => $"{pickupCity}, {PickupCityStateOrCountry}";
            /// <summary>
            /// Returns only pickupCountry; no state is included.
            /// </summary>
            public string PickupCityStateOrCountry { get { return pickupCountry; } }
            public string PickupCityStateCode => $"{pickupCity}, {pickupPostalCode} {pickupCountry}";
            public string DeliveryCityStateCode => $"{deliveryCity}, {deliveryPostalCode} {deliveryCountry}";
            public string DeliveryCityState => $"{deliveryCity}, {DeliveryCityStateOrCountry}";
            public string DeliveryCityStateOrCountry { get { return deliveryCountry; } }
            public string PickupDate => FormatDateWindow(pickupWindowStart);
            /// <summary>
            /// The date is parsed with the invariant culture, but "MMM" is formatted with the
            /// current culture, so the month text follows the device language.
            /// </summary>
            public string PickupMonthAbbreviation => string.IsNullOrEmpty(pickupWindowStart) ? string.Empty : DateTimeOffset.Parse(pickupWindowStart, CultureInfo.InvariantCulture).DateTime.ToString("MMM").ToUpper();
            public string PickupDay => FormatShortDay(pickupWindowStart);
            public string DeliveryDay => FormatShortDay(deliveryWindowStart);
            public string DeliveryMonthAbbreviation => string.IsNullOrEmpty(deliveryWindowStart) ? string.Empty : DateTimeOffset.Parse(deliveryWindowStart, CultureInfo.InvariantCulture).DateTime.ToString("MMM").ToUpper();
            public string PickupDateMonth => string.IsNullOrEmpty(pickupWindowStart) ? string.Empty : DateTimeOffset.Parse(pickupWindowStart, CultureInfo.InvariantCulture).DateTime.ToString("MMM").ToUpper() + " " + FormatShortDay(pickupWindowStart);
            public string DeliveryDateMonth => string.IsNullOrEmpty(deliveryWindowStart) ? string.Empty : DateTimeOffset.Parse(deliveryWindowStart, CultureInfo.InvariantCulture).DateTime.ToString("MMM").ToUpper() + " " + FormatShortDay(deliveryWindowStart);
            /// <summary>
            /// When deliveryWindowEnd is empty, every part is empty and the result is " , ".
            /// </summary>
            public string DeliveryDateMonthYEar => (!string.IsNullOrEmpty(deliveryWindowEnd) ? DateTimeOffset.Parse(deliveryWindowEnd, CultureInfo.InvariantCulture).DateTime.ToString("MMM").ToUpper() : "") +" " + FormatShortDay(deliveryWindowEnd) + ", " + FormatYearAbbreviation(deliveryWindowEnd);
            public string PickUpText => BindableBase.Translate("Dashboard_Pickup").ToUpper();
            public string DropOffText => BindableBase.Translate("dropof6460").ToUpper();
            /// <summary>
            /// The pickup time zone code is appended after the formatted window, separated by a
            /// space.
            /// </summary>
            public string PickupTimeWindow => CommonUtilities.SetPickupDateTime(pickupWindowStart, pickupWindowEnd) + " " + pickupTimeZoneCode;
            public string DropOffTimeWindow => CommonUtilities.SetPickupDateTime(deliveryWindowStart, deliveryWindowEnd) + " " + deliveryTimeZoneCode;
            public string PickupWindowShortDate => FormatShortDateWindow(pickupWindowStart);
            public string PickupWindowHeader => $"{BindableBase.Translate("Dashboard_Pickup")} {CommonUtilities.SetPickupDateTime(pickupWindowStart, pickupWindowEnd)}";
            public string DeliveryDate => FormatDateWindow(deliveryWindowStart);
            /// <summary>
            /// Unlike the two time-window properties above, this one uses
            /// CommonUtilities.SetPickupDate and appends no time zone code.
            /// </summary>
            public string DeliveryTimeWindow => CommonUtilities.SetPickupDate(deliveryWindowStart, deliveryWindowEnd);
            public string DistanceInformationHeader => FormatDistanceInformationHeaderBasedOnRegion();

            private string FormatDistanceInformationHeaderBasedOnRegion()
            {
                // For example, a distance of 820 across two stops gives "820 <Kilometers_Text>/2
                // <stop text>s", where the counted stops come from
                // CommonUtilities.GetStopsCount(services).
                return $"{(distance.ToString() + " " + BindableBase.Translate("Kilometers_Text") + "/" + $"{CommonUtilities.GetStopsCount(services).ToString()}" +" "+ StopsText)}";
            }
            /// <summary>
            /// If only the departure is set, the arrival is null and both formatters return "", so
            /// the result is " - ".
            /// </summary>
            public string SubmitPaperworkDeliveryDateandTime  => (deliveryActualArrival != null || deliveryActualDeparture != null) ? FormatShortDateWindow(deliveryActualArrival)+ " - " +FormatTime(deliveryActualArrival) : "";
            public string Commodity => freightList?.Count > 0 ? freightList.FirstOrDefault().name : "N/A";
            public string AllCommodity
            {
                get
                {
                    if (freightList?.Count > 0)
                    {
                        // Repeated names are dropped and the rest are joined by commas with no
                        // spaces. For example, Steel, Steel and Wood give "Steel,Wood".
                        return String.Join(",", freightList.Select(o => o.name).Distinct())?.Trim();
                    }
                    return "N/A";
                }
            }
            public string Weight
            {
                get
                {
                    if (freightList?.Count > 0)
                    {
                        // The cast drops any fraction, and "N0" adds the current culture's group
                        // separators. For example, 1234.9 becomes "1,234kgs".
                        int intValue = (int)freightList.FirstOrDefault().totalWeight;
                        return $"{intValue.ToString("N0")}" + "kgs";
                    }
                    return "N/A";
                }
            }
            /// <summary>
            /// This comparison is case-sensitive, unlike IsLoadCompleted and IsLoadAvailable, which
            /// ignore case.
            /// </summary>
            public bool IsLoadStarted => this.status != null && this.status.Equals(IN_PROGRESS_LOAD);
            public bool IsLoadCompleted => this.status != null && this.status.Equals(COMPLETED_LOAD, StringComparison.OrdinalIgnoreCase);
                /// <summary>
                /// Gives the day and month without leading zeros, followed by a two-digit year.
                /// </summary>
                private string FormatShortDateWindow(string dateWindow)
            {
                if (string.IsNullOrEmpty(dateWindow)) return "";
                // This parse uses the current culture, unlike the invariant-culture parses in the
                // properties above, and it throws if the text is not a date.
                var date = DateTimeOffset.Parse(dateWindow).DateTime;
                return date.ToString("d/M/yy");
            }
            private string FormatShortDay(string dateWindow)
            {
                if (string.IsNullOrEmpty(dateWindow)) return "";
                var date = DateTimeOffset.Parse(dateWindow).DateTime;
                // The day is not zero-padded here. FormatDateWindow pads it to two digits.
                return date.Day.ToString("D");
            }

            private string FormatDateMonthAbbreviation(string dateWindow)
            {
                if (string.IsNullOrEmpty(dateWindow)) return "";
                var date = DateTimeOffset.Parse(dateWindow).DateTime;
                var formatter = new DateTimeFormatInfo();
                var month = formatter.GetMonthName(date.Month);
                // A new DateTimeFormatInfo is culture-independent, so the month names are
                // invariant English regardless of the device language. The first three letters are
                // taken and uppercased.
                return month.Substring(0, 3).ToUpper();
            }
            private string FormatYearAbbreviation(string dateWindow)
            {
                // Returns the full year, not a two-digit abbreviation, and returns "" for empty
                // input.
                if (string.IsNullOrEmpty(dateWindow)) return "";
                var date = DateTimeOffset.Parse(dateWindow).DateTime;
                var formatter = new DateTimeFormatInfo();
                var year = date.Year;
                return year.ToString();
            }
            private string FormatTime(string time)
            {
                if (string.IsNullOrEmpty(time)) return "";
                var date = DateTimeOffset.Parse(time).DateTime;
                // Gives 24-hour time with zero-padded hour and minute, such as "07:05".
                return $"{date.Hour:D2}:{date.Minute:D2}";
            }
            private string FormatDateWindow(string timeWindow)
            {
                if (string.IsNullOrEmpty(timeWindow)) return "";
                var date = DateTimeOffset.Parse(timeWindow).DateTime;
                var formatter = new DateTimeFormatInfo();
                // For example, month 3 and day 7 give "MAR 07", using invariant month names and a
                // two-digit day.
                return formatter.GetMonthName(date.Month).Substring(0, 3).ToUpper() + " " + date.Day.ToString("D2");
            }

            public string LoadRequirementsText
            {
                get
                {
                    // Builds the text shown for load requirements, despite the variable's name.
                    string TemperatureRequirements = "";
                    if (this.requirement != null)
                    {
                        // Empty entries are skipped. The separator is left off only at the last
                        // index, so if the final entry is empty, the previous entry keeps its
                        // trailing separator.
                        for (int i = 0; i < this.requirement.Count; i++)
                        {
                            string item = requirement[i];
                            if (!string.IsNullOrEmpty(item))
                            {
                                // Entries containing "Loading Instructions:", matched without
                                // regard to case, are reformatted by the helper before they are
                                // appended.
                                if (item.Contains("Loading Instructions:", StringComparison.OrdinalIgnoreCase))
                                {
                                    item = CommonUtilities.FormatLoadingInstructionsText(item);
                                }
                                TemperatureRequirements += item;
                                // Entries are separated by two carriage returns, which produces a
                                // blank line between requirements.
                                TemperatureRequirements += (i == requirement.Count - 1) ? "" : CommonUtilities.CARRIAGE_RETURN + CommonUtilities.CARRIAGE_RETURN;
                            }
                        }
                    }
                    return TemperatureRequirements;
                }
            }
            /// <summary>
            /// "Available" here means the status equals START_LOAD, compared without regard to
            /// case.
            /// </summary>
            public bool IsLoadAvailable => this.status != null && this.status.Equals(START_LOAD, StringComparison.OrdinalIgnoreCase);
        }

        public class BackArrowNavigation
        {
        }
    }
}
