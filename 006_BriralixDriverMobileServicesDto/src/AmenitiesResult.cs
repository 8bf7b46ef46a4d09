using System;

namespace Briralix.DriverMobile.Services.Dto
{
    /// <summary>
    /// One truck-stop entry from the amenities search; shares its first eleven fields with
    /// FuelStationsResult.
    /// </summary>
    public class AmenitiesResult
    {

        /// <summary>
        /// Not nullable, so a missing date deserializes to DateTime.MinValue.
        /// </summary>
        public DateTime date { get; set; }

        public string name { get; set; }

        public string location { get; set; }

        public string city { get; set; }

        public string state { get; set; }

        public string locationGeo { get; set; }

        /// <summary>
        /// Coordinates and prices are nullable decimals; null means the value was absent, not zero.
        /// </summary>
        public decimal? latitude { get; set; }

        public decimal? longitude { get; set; }

        public decimal? pumpPrice { get; set; }

        public decimal? customerPrice { get; set; }

        /// <summary>
        /// Savings is carried as sent, not computed here from pumpPrice and customerPrice.
        /// </summary>
        public decimal? savings { get; set; }

        /// <summary>
        /// These flags default to false when the field is missing from the payload.
        /// </summary>
        public bool hasFuelStation { get; set; }

        public bool hasCatScale { get; set; }

        public bool hasParking { get; set; }

        public bool hasWalmart { get; set; }

        public bool hasRestaurants { get; set; }

        public string phone { get; set; }

        /// <summary>
        /// Amenities arrive as a single free-text string, not a list.
        /// </summary>
        public string amenities { get; set; }

        /// <summary>
        /// Plain int, so an absent type reads as 0.
        /// </summary>
        public int amenitiesType { get; set; }

        /// <summary>
        /// Gets or sets the parking.
        /// </summary>
        /// <value>The parking.</value>
        public string Parking { get; set; }

        /// <summary>
        /// Gets or sets the is open.
        /// </summary>
        /// <value>The is open.</value>
        public string IsOpen { get; set; }

        /// <summary>
        /// Gets or sets the route.
        /// </summary>
        /// <value>The route.</value>
        public string Route { get; set; }

        /// <summary>
        /// Gets or sets the type of the of stop.
        /// </summary>
        /// <value>The type of the of stop.</value>
        public string TypeOfStop { get; set; }

        /// <summary>
        /// Gets or sets the hot beverage.
        /// </summary>
        /// <value>The hot beverage.</value>
        public string HotBeverage { get; set; }

        /// <summary>
        /// Gets or sets the food.
        /// </summary>
        /// <value>The food.</value>
        public string Food { get; set; }

        /// <summary>
        /// Gets or sets the restrooms.
        /// </summary>
        /// <value>The restrooms.</value>
        public string Restrooms { get; set; }

        /// <summary>
        /// Gets or sets the showers.
        /// </summary>
        /// <value>The showers.</value>
        public string Showers { get; set; }

        /// <summary>
        /// Gets or sets the restaurant.
        /// </summary>
        /// <value>The restaurant.</value>
        public string Restaurant { get; set; }

        /// <summary>
        /// Gets or sets the truck station.
        /// </summary>
        /// <value>The truck station.</value>
        public string TruckStation { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the source link.
        /// </summary>
        /// <value>The source link.</value>
        public string SourceLink { get; set; }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        public string Notes { get; set; }

    }
}
