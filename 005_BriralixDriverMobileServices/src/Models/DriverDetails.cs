/*
 * Defines two driver create-or-update payloads: a short one with identity, contact, partner and
 * role fields, and a full one with license, address, emergency contact, notification and
 * employment data. Every member is marked EmitDefaultValue = false, so a serializer honoring that
 * attribute leaves out values equal to their type's default instead of writing null, zero or
 * false. Only DriverUpsertRequest carries the DataContract attribute.
 */
using System;
using System.Runtime.Serialization;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// The short payload reuses names found in DriverUpsertRequest, such as mobilePhoneNumber,
    /// partnerCode, userName, requestedBy, isDriveBRIRALIX and roleCode.
    /// </summary>
    public class DriverUpsertDetails
    {
        [DataMember(EmitDefaultValue = false)]
        public string emailAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string firstName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string lastName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string mobilePhoneNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string partnerCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string userName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string requestedBy { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool isDriveBRIRALIX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string roleCode { get; set; }
    }

    /// <summary>
    /// Full payload. Members at their default are dropped, for example managerId, tenantId,
    /// applicationId or driverTypeId left at 0, so the receiver sees them as absent rather than as
    /// zero.
    /// </summary>
    [DataContract]
    public class DriverUpsertRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public int managerId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string middleName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string mobilePhoneNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string mobilePhoneTypeCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string partnerCode { get; set; }

        /// <summary>
        /// The raw photo bytes are left out when the array is null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte[] photo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string postalCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string requestedBy { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string licenseStateCode { get; set; }

        /// <summary>
        /// response is nullable, so null is left out, but an explicit 0 is written, because the
        /// default of int? is null, not 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? response { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int tenantId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string trackingPhoneNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string trackingPhoneTypeCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string userName { get; set; }

        /// <summary>
        /// Bool members are left out when false, so only true values appear in the payload, and
        /// false is sent by omission.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool isDriveBRIRALIX { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool mobileNumberNotification { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool alternateNumberNotification { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool trackingNumberNotification { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string stateCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string licenseNumber { get; set; }

        /// <summary>
        /// licenseExpirationDate and dateOfBirth are nullable, so null is left out. hireDate is a
        /// plain DateTime, so it is left out only at DateTime.MinValue, its default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? licenseExpirationDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string licenseCountryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string address1 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string address2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string alternatePhoneNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string alternatePhoneTypeCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int applicationId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string city { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string comments { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string countryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? dateOfBirth { get; set; }

        /// <summary>
        /// driverId follows the nullable rule: leaving it null omits it, while setting it to 0
        /// sends 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? driverId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int driverTypeId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string emailAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string emergencyContactAlternatePhone { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string emergencyContactName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string emergencyContactPhone { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string emergencyContactRelationship { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string firstName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime hireDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string lastName { get; set; }

        /// <summary>
        /// emailNotification follows the same false-is-omitted rule as the mobile, alternate and
        /// tracking notification flags.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool emailNotification { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string roleCode { get; set; }
    }
}
