using System;

namespace Briralix.DriverMobile.Services.Dto
{
    /// <summary>
    /// One fuel station price row; same shape as the first fields of AmenitiesResult.
    /// </summary>
    public class FuelStationsResult
    {

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime date { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string name { get; set; }
        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string location { get; set; }
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public string city { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public string state { get; set; }
        /// <summary>
        /// Gets or sets the location geo.
        /// </summary>
        /// <value>The location geo.</value>
        public string locationGeo { get; set; }
        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        /// <value>The latitude.</value>
        public decimal? latitude { get; set; }
        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        /// <value>The longitude.</value>
        public decimal? longitude { get; set; }
        /// <summary>
        /// Gets or sets the pump price.
        /// </summary>
        /// <value>The pump price.</value>
        public decimal? pumpPrice { get; set; }
        /// <summary>
        /// Gets or sets the customer price.
        /// </summary>
        /// <value>The customer price.</value>
        public decimal? customerPrice { get; set; }
        /// <summary>
        /// Gets or sets the savings.
        /// </summary>
        /// <value>The savings.</value>
        public decimal? savings { get; set; }
    }
}
