/*
 * Request body for a check call that carries a thirdPartyCode, optional stop, time and position,
 * and a data provider.
 */
namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    using System;

    public class ThirdPartyCodeRequest
    {
        public string workOrderIdentifier { get; set; }

        public int? stopNumber { get; set; }

        public DateTime? checkCallTime { get; set; }

        public string comments { get; set; }

        public string dataProvider { get; set; }

        public ThirdPartyCodes thirdPartyCode { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is 0, while the coordinates above stay null when not
        /// given.
        /// </summary>
        public double OnBreakTime { get; set; }
    }
}
