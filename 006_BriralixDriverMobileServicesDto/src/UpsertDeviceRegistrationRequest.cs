/*
 * Request to add or update a device registration for a user, with device code, tenant, truck and
 * phone.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class UpsertDeviceRegistrationRequest
    {
        public string userName { get; set; }

        public string deviceCode { get; set; }

        public int tenantId { get; set; }

        public string truckNumber { get; set; }

        public string phoneNumber { get; set; }

        /// <summary>
        /// Starts as true, so a request reads as active unless a caller sets it false.
        /// </summary>
        public bool isActive { get; set; } = true;
    }
}
