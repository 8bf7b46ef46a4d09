/*
 * Prepares move stops for display. MoveServicesPresentationModel copies one MoveService stop from
 * the DTO into settable properties and derives display text from them. MoveServicesList collects
 * those models and reports the highest stop sequence. The derived properties build address lines,
 * format arrival and departure times, pick a map pin image name from the service type label, and
 * phrase the text for a completed arrival or departure. Reading ArrivalDepartureCompletedDateTime
 * also sets IsArrivalDepartureCompletedTextVisible, so anything that shows that flag depends on
 * the getter having run first.
 */
using System;
using Briralix.DriverMobile.Services.Dto;
using System.Collections.Generic;
using System.Linq;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.Common.Models
{
    public class MoveServicesList : List<MoveServicesPresentationModel>
    {

        /// <summary>
        /// Sorts by Sequence and takes the last element, which is the highest sequence: for stops
        /// 3, 1 and 2 it returns 3. An empty list makes Last throw InvalidOperationException.
        /// </summary>
        public int FinalStopSequence
        {
            get
            {
                return this.OrderBy(items => items.Sequence).Last().Sequence;
            }
        }
    }

    public class MoveServicesPresentationModel
    {
        public MoveServicesPresentationModel()
        {

        }

        /// <summary>
        /// Copies each stop field from the DTO. The two pending flags are copied into both the
        /// PendingTMSApproval properties and the CheckCallPending properties. The DTO's
        /// TimeZoneCode goes into TimezoneId, and this class's own TimeZoneCode is left unset.
        /// </summary>
        public MoveServicesPresentationModel(MoveService moveService)
        {
            Sequence = moveService.sequence;
            AddressLine1 = moveService.addressLine1;
            AddressLine2 = moveService.addressLine2;
            City = moveService.city;
            State = moveService.state;
            PostalCode = moveService.postalCode;
            Country = moveService.country;
            ServiceType = moveService.serviceType;
            AppointmentWindowStart = moveService.appointmentWindowStart;
            AppointmentWindowEnd = moveService.appointmentWindowEnd;
            ActualArrival = moveService.actualArrival;
            ActualDeparture = moveService.actualDeparture;
            // Replaces the default empty list with the DTO's list. CommentCount reads its Count,
            // so this must not be null.
            ServiceNotes = moveService.serviceNotes;
            ArrivedAtStopPendingTMSApproval = moveService.isArrivalCheckCallPending;
            DepartedStopPendingTMSApproval = moveService.isDepartureCheckCallPending;
            CustomerOrderNumber = moveService.customerOrderNumber;
            // Reading .Value means that a nullable loadStopId with no value throws
            // InvalidOperationException here instead of leaving LoadStopId null.
            LoadStopId = moveService.loadStopId.Value;
            IanaTimeZone = moveService.IanaTimeZone;
            Latitude = moveService.latitude;
            Longitude = moveService.longitude;
            TimezoneId = moveService.TimeZoneCode;
            isArrivalCheckCallPending = moveService.isArrivalCheckCallPending;
            isDepartureCheckCallPending = moveService.isDepartureCheckCallPending;
        }

        public int Sequence { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public object Country { get; set; }

        public string ServiceType { get; set; }
        public string AppointmentWindowStart { get; set; }
        public string AppointmentWindowEnd { get; set; }
        public string ActualArrival { get; set; }
        public string ActualDeparture { get; set; }
        /// <summary>
        /// Starts as an empty list, so CommentCount works on a model built with the parameterless
        /// constructor.
        /// </summary>
        public List<object> ServiceNotes { get; set; } = new List<object>();
        public string CustomerOrderNumber { get; set; }
        public long? LoadStopId { get; set; }
        /// <summary>
        /// Set by ArrivalDepartureCompletedDateTime and GetArrivalDepartureCompletedText, not only
        /// by callers. It becomes true only after a completed text has been formatted from a
        /// parseable time.
        /// </summary>
        public bool IsArrivalDepartureCompletedTextVisible { get; set; }
        public bool ArrivedAtStopPendingTMSApproval { get; set; }
        public bool DepartedStopPendingTMSApproval { get; set; }
        public bool IsPODUploaded { get; set; }
        public string PODUploadedCount { get; set; }
        public string AddMoreText { get; set; }
        public string StopNumber { get; set; }
        public string PODUploadedStatusImage { get; set; }
        public int PODRetryCount { get; set; }

        public string IanaTimeZone { get; set; }
        public bool isArrivalCheckCallPending { get; set; }
        public bool isDepartureCheckCallPending { get; set; }

        public string TimezoneId { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public string TimeZoneCode { get; set; }

        // The stop as the truck-empty card of the move details page names it.
        public string ServiceDateTime => AppointmentWindowStart;
        public string LocationName => AddressLine1;
        public string LocationCity => City;
        public string LocationState => State;



        /// <summary>
        /// Joins the two address lines with one space. A null line concatenates as empty, so a
        /// missing AddressLine2 leaves a trailing space.
        /// </summary>
        public string AddressLine
        {
            get
            {
                return AddressLine1 + " " + AddressLine2;
            }
        }

        /// <summary>
        /// Returns the same text as CityCountryZipLine, and State is not part of it.
        /// </summary>
        public string CityStateZipLine
        {
            get
            {
                return CityCountryZipLine;
            }
        }

        /// <summary>
        /// Country is an object, so its ToString text is used and null becomes empty. For example,
        /// City Lyon, Country FR and PostalCode 69001 give "Lyon, FR 69001".
        /// </summary>
        public string CityCountryZipLine
        {
            get
            {
                return City + ", " + Country + " " + PostalCode;
            }

        }

        /// <summary>
        /// Arrival is used whenever ActualArrival is non-empty, even if it then fails to parse and
        /// yields null. Departure is used only when arrival is empty, and TBD is returned only when
        /// both are empty.
        /// </summary>
        public string ActualArrivalDepartureDateTime
        {
            get
            {
                if (!string.IsNullOrEmpty(ActualArrival))
                {
                    return DateTimeFormatter(ActualArrival);
                }
                else if (!string.IsNullOrEmpty(ActualDeparture))
                {
                    return DateTimeFormatter(ActualDeparture);
                }

                return "TBD";
            }
        }

        /// <summary>
        /// Exact, case-sensitive matches pick a pin image name from the English, Spanish, French or
        /// Polish label for each of the four arrive and depart events. Any other value, including
        /// null, gives an empty string.
        /// </summary>
        public string ServicePinImage
        {
            get
            {
                if ("Arrived at Origin" == (ServiceType) || "Llegada a origen" == (ServiceType) || "Chargement : Arrivée" == (ServiceType) || "Przyjazd na załadunek" == (ServiceType))
                    return "arrived_origin_pin";
                else if ("Arrived at Destination" == (ServiceType) || "Llegada a destino" == (ServiceType) || "Livraison : Arrivée" == (ServiceType) || "Przyjazd na rozładunek" == (ServiceType))
                    return "arrived_destination_pin";
                else if ("Departed Origin" == (ServiceType) || "Salida de Origen" == (ServiceType) || "Chargement : Départ" == (ServiceType) || "Wyjazd z Miejsca Załadunku" == (ServiceType))
                    return "departed_origin_pin";
                else if ("Departed Destination" == (ServiceType) || "Salida de destino" == (ServiceType) || "Livraison : Départ" == (ServiceType) || "Wyjazd z Miejsca Rozładunku" == (ServiceType))
                    return "departed_destination_pin";
                else
                    return "";
            }

        }

        public string ArrivalDepartureCompletedDateTime
        {
            get
            {
                string serviceTypeText = string.Empty;
                // Cleared first, so the flag stays false when the label matches no branch or the
                // time cannot be formatted.
                IsArrivalDepartureCompletedTextVisible = false;
                // English and Spanish labels both get the English prefixes Arrived and Departed,
                // while French and Polish labels get their own prefixes.
                if ("Arrived at Origin" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Arrived", ActualArrival);
                }
                else if ("Llegada a origen" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Arrived", ActualArrival);
                }
                else if ("Chargement : Arrivée" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Arrivé à", ActualArrival);
                }
                else if ("Przyjazd na załadunek" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Przyjazd na", ActualArrival);
                }
                else if ("Arrived at Destination" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Arrived", ActualArrival);
                }
                else if ("Llegada a destino" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Arrived", ActualArrival);
                }
                else if ("Livraison : Arrivée" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Arrivé à", ActualArrival);
                }
                else if ("Przyjazd na rozładunek" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Przyjazd na", ActualArrival);
                }
                else if ("Departed Origin" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Departed", ActualDeparture);
                }
                else if ("Salida de Origen".ToLower() == ServiceType?.ToLower())
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Departed", ActualDeparture);
                }
                else if ("Chargement : Départ".ToLower() == ServiceType?.ToLower())
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Parti à", ActualDeparture);
                }
                else if ("Wyjazd z Miejsca Załadunku".ToLower() == ServiceType?.ToLower())
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Wyjazd z", ActualDeparture);
                }
                else if ("Departed Destination" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Departed", ActualDeparture);
                }
                else if ("Salida de destino" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Departed", ActualDeparture);
                }
                else if ("Livraison : Départ" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Parti à", ActualDeparture);
                }
                else if ("Wyjazd z Miejsca Rozładunku" == ServiceType)
                {
                    serviceTypeText = GetArrivalDepartureCompletedText("Wyjazd z", ActualDeparture);
                }

                return serviceTypeText;
            }
        }

        /// <summary>
        /// Formats the time first, and only a non-empty formatted time sets the visibility flag to
        /// true. Each of the six known prefixes is followed by a space and the formatted time, so
        /// Departed with a 14:05 departure gives "Departed 14:05 on" followed by the date. Any
        /// other prefix returns an empty string but still sets the flag.
        /// </summary>
        public string GetArrivalDepartureCompletedText(string serviceType, string actualDate)
        {
            var result = string.Empty;
            var finalDateTime = ArrivalDepartureCompletedDateTimeFormatter(actualDate);
            if (!string.IsNullOrEmpty(finalDateTime))
            {
                IsArrivalDepartureCompletedTextVisible = true;
                if (serviceType.Equals("Departed") || serviceType.Equals("Arrived"))
                {
                    result = serviceType.Equals("Departed") ? "Departed " + finalDateTime : "Arrived " + finalDateTime;
                }
                else if (serviceType.Equals("Parti à") || serviceType.Equals("Arrivé à"))
                {
                    result = serviceType.Equals("Parti à") ? "Parti à " + finalDateTime : "Arrivé à " + finalDateTime;
                }
                else if (serviceType.Equals("Wyjazd z") || serviceType.Equals("Przyjazd na"))
                {
                    result = serviceType.Equals("Wyjazd z") ? "Wyjazd z " + finalDateTime : "Przyjazd na " + finalDateTime;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the entries in ServiceNotes: 1 gives "1 comment added", 3 gives "3 comments
        /// added", and 0 gives an empty string.
        /// </summary>
        public string CommentCount
        {
            get
            {
                int dataSource = ServiceNotes.Count;

                if (dataSource > 0)
                {
                    var commentWord = dataSource == 1 ? "comment" : "comments";
                    return dataSource.ToString() + " " + commentWord + " added";
                }
                return "";
            }
        }

        /// <summary>
        /// Returns null for empty input or for any exception thrown while parsing, so callers get
        /// null instead of an exception for text that cannot be read.
        /// </summary>
        private string DateTimeFormatter(string dateTime)
        {
            if (string.IsNullOrEmpty(dateTime))
                return null;

            else
            {
                try
                {
                    // .DateTime keeps the clock time written in the string and drops its offset
                    // without converting to local time. The / in the pattern prints the current
                    // culture's date separator, with month before day and 24-hour time that has no
                    // leading zero on the hour.
                    return DateTimeOffset.Parse(dateTime).DateTime.ToString("M/d/yy" +
                        "") + " - " + DateTimeOffset.Parse(dateTime).DateTime.ToString("H:mm");
                }
                catch (Exception)
                {
                    return null;
                }
              
            }
        }

        private string ArrivalDepartureCompletedDateTimeFormatter(string dateTime)
        {
            if (string.IsNullOrEmpty(dateTime))
                return null;

            else
            {
                try
                {
                    // Puts the time first and then day before month, the reverse of
                    // DateTimeFormatter's month-first order. Empty input or a parse failure gives
                    // null, which GetArrivalDepartureCompletedText treats as nothing to show.
                    return DateTimeOffset.Parse(dateTime).DateTime.ToString("H:mm") + " on "
                    + DateTimeOffset.Parse(dateTime).DateTime.ToString("d/M/yy");
                }
                catch (Exception)
                {
                    return null;
                }
           
            }
        }
    }
}
