namespace Briralix.DriverMobile.Services.Dto.Loads
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// A reference number. The per-stop lists group codes by where they apply.
    /// </summary>
    public class Reference
    {
        public string referenceNumberType { get; set; }

        public string referenceNumber { get; set; }

        public string isPickupNumber { get; set; }

        /// <summary>
        /// Maps the JSON key "shipmentId" to this property; the property name itself is not used
        /// for the JSON key.
        /// </summary>
        [JsonProperty("shipmentId")]
        public string Shipment { get; set; }

        public List<LoadDetailReferenceNumbers> OrderLevelReferenceNumbers { get; set; }

        public List<LoadDetailReferenceNumbers> OriginStopReferenceNumbers { get; set; }

        public List<LoadDetailReferenceNumbers> IntermediateStopsReferenceNumbers { get; set; }

        public List<LoadDetailReferenceNumbers> DestinationStopReferenceNumbers { get; set; }

        public List<OrderRequirements> orderRequirements { get; set; }

        public List<StopRequirements> stopRequirements { get; set; }
    }
}
