/*
 * Links a load stop to a consolidated service by ids, with serviceOrder giving its position and
 * serviceId nullable.
 */
namespace Briralix.DriverMobile.Services.Dto.Loads
{
    public class ConsolidatedService
    {
        public long loadStopId { get; set; }

        public int mappingId { get; set; }

        public int serviceOrder { get; set; }

        public long? serviceId { get; set; }

        public string serviceCoordinateKey { get; set; }
    }
}
