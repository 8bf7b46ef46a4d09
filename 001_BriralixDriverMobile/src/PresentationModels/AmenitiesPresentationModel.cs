/*
 * Wraps an amenities result for display by copying its fields in the copy constructor and adding
 * derived values. Coordinates come from splitting the comma-separated location string, prices are
 * rounded to two places, and "oui" text flags for parking and restaurants become booleans.
 * Read-only properties then expose these values, translated labels and a logo path for binding.
 * IsClosest and distance are set from outside after construction.
 */
using System.Globalization;
using System;
using System.Linq;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.PresentationModels
{
    public class AmenitiesPresentationModel : AmenitiesResult
    {
        public string ClosestText => Translate("Closest_Text");
        public string AmenitiesText => Translate("Amenities").ToUpper();

        public string MyPriceText => "Fuel Card Price";
        public string SavingsOfText => "Savings";

        /// <summary>
        /// Looks the key up through GetTranslation with the culture held by TranslateExtension, so
        /// labels follow that shared culture on each read.
        /// </summary>
        public static string Translate(string key) => key.GetTranslation(TranslateExtension.CultureInfo);

        public AmenitiesPresentationModel()
        {
        }
        public AmenitiesPresentationModel(AmenitiesResult amenitiesResults)
        {
            date = amenitiesResults.date;
            name = amenitiesResults.name;
            location = amenitiesResults.location;
            state = amenitiesResults.state;
            city = amenitiesResults.city;
            locationGeo = amenitiesResults.locationGeo;
            // Both coordinates are parsed from locationGeo, so it must be assigned first; for
            // "45.5,-73.6" latitude is 45.5 and longitude is -73.6.
            latitude = GetLatitudeValue(locationGeo);
            longitude = GetLongitudeValue(locationGeo);

            pumpPrice = amenitiesResults.pumpPrice.DecimalRoundOff(2);
            customerPrice = amenitiesResults.customerPrice.DecimalRoundOff(2);
            savings = amenitiesResults.savings.DecimalRoundOff(2);

            hasFuelStation = amenitiesResults.hasFuelStation;
            // Case-insensitive match: "Oui" or "OUI" give true, and any other text gives false.
            hasParking = amenitiesResults.Parking.ToLower().Equals("oui");
            hasWalmart = amenitiesResults.hasWalmart;
            hasCatScale = amenitiesResults.hasCatScale;
            hasRestaurants = amenitiesResults.Restaurant.ToLower().Equals("oui");
            phone = amenitiesResults.phone;
            amenities = amenitiesResults.amenities;
            amenitiesType = amenitiesResults.amenitiesType;

            Parking = amenitiesResults.Parking;
            IsOpen = amenitiesResults.IsOpen;
            Route = amenitiesResults.Route;
            TypeOfStop = amenitiesResults.TypeOfStop;
            HotBeverage = amenitiesResults.HotBeverage;
            Food = amenitiesResults.Food;
            Restrooms = amenitiesResults.Restrooms;
            // Null becomes empty so that HasShowers can call ToLower on it.
            Showers = !string.IsNullOrEmpty(amenitiesResults.Showers) ? amenitiesResults.Showers : string.Empty;
            Restaurant = amenitiesResults.Restaurant;
            TruckStation = amenitiesResults.TruckStation;
            Source = amenitiesResults.Source;
            SourceLink = amenitiesResults.SourceLink;
            Notes = amenitiesResults.Notes;
        }
        public decimal? GetLongitudeValue(string locationValue)
        {
            // The invariant culture makes the dot the decimal separator whatever the device
            // culture; the last comma-separated part is returned.
            return locationValue.Split(',').Select(t => decimal.Parse(t, CultureInfo.InvariantCulture)).ToList().Last();
        }

        public decimal? GetLatitudeValue(string locationValue)
        {
            return locationValue.Split(',').Select(t => decimal.Parse(t, CultureInfo.InvariantCulture)).ToList().First();
        }
        public bool IsClosest { get; set; }

        public bool IsNotClosest => !IsClosest;

        public string LocationValue => location;

        public string TSNameValue => name;

        public decimal? CustomerPriceValue => customerPrice;

        public decimal? PumpPriceValue => pumpPrice;

        public decimal? SavingsValue => savings;

        public bool HasFuelStation => hasFuelStation;

        /// <summary>
        /// Parking is also reported for any location with a Walmart, even when the parking flag is
        /// false.
        /// </summary>
        public bool HasParking => hasParking || hasWalmart;

        public bool HasWalmart => hasWalmart;

        public bool HasRestaurants => hasRestaurants;

        public bool HasCatScale => hasCatScale;

        public bool HasShowers => Showers.ToLower().Equals("oui");

        public double distance { get; set; }


        public bool? IsTAFuelStation => false;

        /// <summary>
        /// IsTAFuelStation is false here, so this yields the embedded SVG resource path.
        /// </summary>
        public string FuelLogo => IsTAFuelStation != true ? "resource://Briralix.DriverMobile.Resources.fuel_logo.svg" : "ta_fuel_logo.png";
    }
}
