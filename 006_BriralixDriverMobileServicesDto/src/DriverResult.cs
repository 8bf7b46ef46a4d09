/*
 * Holds a driver's profile as one flat record: identity, mobile, alternate and tracking phone
 * numbers each with a type code and name, per-channel notification flags, license details, address
 * and a photo as raw bytes.
 */
using System;

namespace Briralix.DriverMobile.Services.Dto
{
    public class DriverResult
    {
        public string mobilePhoneNumber { get; set; }

        public string mobilePhoneTypeCode { get; set; }

        public string mobilePhoneTypeName { get; set; }


        public string partnerCode { get; set; }

        /// <summary>
        /// Raw image bytes with no format recorded here; the field starts null.
        /// </summary>
        public byte[] photo { get; set; }

        public string postalCode { get; set; }

        public string licenseStateCode { get; set; }

        public string stateCode { get; set; }

        public string trackingPhoneTypeCode { get; set; }

        public string trackingPhoneTypeName { get; set; }

        public string userName { get; set; }

        public bool isDriveBRIRALIX { get; set; }

        public bool mobileNumberNotification { get; set; }

        public bool alternateNumberNotification { get; set; }

        public string trackingPhoneNumber { get; set; }


        public string licenseNumber { get; set; }

        /// <summary>
        /// licenseExpirationDate and dateOfBirth are nullable, so an unknown date stays null rather
        /// than DateTime.MinValue.
        /// </summary>
        public DateTime? licenseExpirationDate { get; set; }

        public string licenseCountryCode { get; set; }

        public string address1 { get; set; }

        public string alternatePhoneNumber { get; set; }

        public string alternatePhoneTypeCode { get; set; }

        public string alternatePhoneTypeName { get; set; }

        public int applicationId { get; set; }

        public string city { get; set; }

        public string comments { get; set; }

        public string countryCode { get; set; }

        public DateTime? dateOfBirth { get; set; }

        /// <summary>
        /// driverId and driverPartnerId are plain ints, so an unset value reads as 0, unlike the
        /// nullable driverId in CreateDriverResponse.
        /// </summary>
        public int driverId { get; set; }

        public int driverPartnerId { get; set; }

        public string emailAddress { get; set; }

        public string firstName { get; set; }

        public bool isActive { get; set; }

        public string lastName { get; set; }

        public bool trackingNumberNotification { get; set; }

        public bool emailNotification { get; set; }
    }
}
