namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// A freight line on a load; datemargin defaults to "0,0,0,0" so it is never null when the
    /// object is created in code.
    /// </summary>
    public class Freight
    {
        public string orderId { get; set; }

        public double? totalWeight { get; set; }

        public string weightUnits { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public string header { get; set; }

        public string line1 { get; set; }

        public string line2 { get; set; }

        /// <summary>
        /// Four comma-separated values; the default sets all of them to zero.
        /// </summary>
        public string datemargin { get; set; } = "0,0,0,0";

        public long? orderLineItemId { get; set; }

        public int? quantity { get; set; }

        public string unitTypeCode { get; set; }

        public bool isTravelOrder { get; set; }

        public System.Collections.Generic.List<long> stopLineItemIds { get; set; }

        /// <summary>
        /// A copy for one stop's row, which sets its own header, order and appointment lines on it.
        /// </summary>
        public Freight Copy() => (Freight)MemberwiseClone();
    }
}
