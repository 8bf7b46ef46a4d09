using System.Runtime.Serialization;

namespace Briralix.DriverMobile.Services.Models
{
    [DataContract]
    public partial class GeoPosition
    {
        /// <summary>
        /// Gets Order Number
        /// </summary>

        [DataMember]
        public string workOrderNumber { get; set; }

        /// <summary>
        /// Gets TimeStamp
        /// </summary>

        [DataMember]
        public string timeStamp { get; set; }

        /// <summary>
        /// Gets Latitude
        /// </summary>
        public double latitude { get; set; }

        /// <summary>
        /// Gets Longitude
        /// </summary>
        public double longitude { get; set; }

        /// <summary>
        /// Gets AccuracyMeters
        /// </summary>
        public double? accuracyMeters { get; set; }

        /// <summary>
        /// Gets AltitudeMeters
        /// </summary>
        public double? altitudeMeters { get; set; }

        /// <summary>
        /// Gets SpeedMetersPerSecond
        /// </summary>
        public double? speedMetersPerSecond { get; set; }

        /// <summary>
        /// Gets Comments
        /// </summary>
        public string Comments { get; set; }
    }
}
