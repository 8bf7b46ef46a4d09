/*
 * Plain data holder for one amenity shown on a map: the Xamarin.Forms.Maps Pin it goes with,
 * identifiers, flags for the current or closest location, and the amenity's name, address parts,
 * prices, services and notes. It has only auto-properties, so nothing is validated or derived, and
 * every value is whatever its creator sets.
 */
namespace Briralix.DriverMobile.CustomElements
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Maps;

    public class CustomAmenitiesPin
    {
        // Properties To Work with MAP Location
        public Pin Pin { get; set; }
        public string Id { get; set; }
        public string Url { get; set; }
        public bool IsCurrentLocation { get; set; }
        public bool IsClosest { get; set; }

        public string AmenitiesLocation { get; set; }
        public string AmenitiesName { get; set; }
        public string AmenitiesCity { get; set; }
        public string AmenitiesState { get; set; }
        /// <summary>
        /// Prices and savings are nullable decimals here, unlike the double properties on the
        /// amenities map, so a price never set stays null rather than 0.
        /// </summary>
        public decimal? FuelPumpPrice { get; set; }
        public decimal? FuelCustomerPrice { get; set; }
        public decimal? FuelSavings { get; set; }
        /// <summary>
        /// Not nullable, so an unset date is default(DateTime).
        /// </summary>
        public DateTime AmenitiesDate { get; set; }
        public bool HasFuelStation { get; set; }
        public bool HasCatScale { get; set; }
        public bool HasParking { get; set; }
        public bool HasWalmart { get; set; }
        public bool HasRestaurants { get; set; }
        public string AmenitiesPhone { get; set; }
        public string Amenities { get; set; }
        public int AmenitiesType { get; set; }
        public string Parking { get; set; }
        /// <summary>
        /// IsOpen and Parking are strings, not bools.
        /// </summary>
        public string IsOpen { get; set; }
        public string Route { get; set; }
        public string TypeOfStop { get; set; }
        public string HotBeverage { get; set; }
        public string Food { get; set; }
        public string Restrooms { get; set; }
        public string Showers { get; set; }
        public string Resturant { get; set; }
        public string TruckStation { get; set; }
        public string Source { get; set; }
        public string SourceLink { get; set; }
        public string Notes { get; set; }
    }
}
