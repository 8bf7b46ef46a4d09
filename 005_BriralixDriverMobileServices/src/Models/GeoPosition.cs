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
        [DataMember]
        public double latitude { get; set; }

        /// <summary>
        /// Gets Longitude
        /// </summary>
        [DataMember]
        public double longitude { get; set; }

        /// <summary>
        /// Gets AccuracyMeters
        /// </summary>
        [DataMember]
        public double? accuracyMeters { get; set; }

        /// <summary>
        /// Gets AltitudeMeters
        /// </summary>
        [DataMember]
        public double? altitudeMeters { get; set; }

        /// <summary>
        /// Gets SpeedMetersPerSecond
        /// </summary>
        [DataMember]
        public double? speedMetersPerSecond { get; set; }

        /// <summary>
        /// Gets Comments
        /// </summary>
        [DataMember]
        public string Comments { get; set; }
    }
}
