/*
 * Fetches reference lists and place data from the server: equipment categories, currencies and
 * exchange rates, city and location search, and address completion from a position. It also
 * fetches amenities, fuel stations, routes, facility wait times, fuel savings and app
 * configuration. Each method builds one address with Api and makes one GET, except LocationLookup,
 * which posts its search as the body. Every method that returns a list passes its task through
 * OrEmpty; single-object results do not.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Common.Helpers;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Reference lists and places: equipment, currencies, cities, addresses, amenities, routes.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<List<EquipmentCategory>> GetEquipmentCategories()
        {
            return OrEmpty(GetAsync<List<EquipmentCategory>>(Api("/api/equipmentcategories")));
        }

        public Task<List<Currency>> GetCurrencies()
        {
            return OrEmpty(GetAsync<List<Currency>>(Api("/api/currencies")));
        }

        public Task<Currency> GetCurrencyExchangeRate(string fromCurrencyCode, string toCurrencyCode, double amount)
        {
            // The amount goes in the query as a double next to both currency codes, and the result
            // is a single Currency, not a list.
            return GetAsync<Currency>(Api("/api/currencies/exchangerate", ("fromCurrencyCode", fromCurrencyCode), ("toCurrencyCode", toCurrencyCode), ("amount", amount)));
        }

        public Task<List<City>> CityLookup(string searchString, string stateCode, string countryCode)
        {
            return OrEmpty(GetAsync<List<City>>(Api("/api/cities", ("searchString", searchString), ("stateCode", stateCode), ("countryCode", countryCode))));
        }

        public Task<List<LocationModel>> LocationLookup(LocationSearch locationSearch)
        {
            return OrEmpty(PostAsync<List<LocationModel>>(Api("/api/locations/search"), locationSearch));
        }

        public Task<AddressCompletion> GetAddressCompletion(double latitude, double longitude)
        {
            // Latitude and longitude go as doubles, and the answer is one AddressCompletion for
            // that position.
            return GetAsync<AddressCompletion>(Api("/api/addresses/completion", ("latitude", latitude), ("longitude", longitude)));
        }

        public Task<List<AmenitiesResult>> GetAmenitiesList(UserPosition currentLocation, int amenitiesType, bool guestMode = false)
        {
            // A null position does not throw here: the null-conditional reads send null latitude
            // and longitude, while the amenities type and guest flag are always sent.
            return OrEmpty(GetAsync<List<AmenitiesResult>>(Api("/api/amenities", ("latitude", currentLocation?.Latitude), ("longitude", currentLocation?.Longitude), ("amenitiesType", amenitiesType), ("guestMode", guestMode))));
        }

        public Task<List<AmenitiesResult>> GetFuelStationList(FuelStationPositions positions)
        {
            return OrEmpty(GetAsync<List<AmenitiesResult>>(Api("/api/fuelstations", ("latitude", positions?.Latitude), ("longitude", positions?.Longitude))));
        }

        /// <summary>
        /// Route is qualified with Dto so the type read is the one in the Dto namespace; the four
        /// coordinates stay strings and go to the query unparsed.
        /// </summary>
        public Task<List<Dto.Route>> GetGoogleRoute(string originLatitude, string originLongitude, string destinationLatitude, string destinationLongitude)
        {
            return OrEmpty(GetAsync<List<Dto.Route>>(Api("/api/routes", ("originLatitude", originLatitude), ("originLongitude", originLongitude), ("destinationLatitude", destinationLatitude), ("destinationLongitude", destinationLongitude))));
        }

        public Task<List<FacilitiesWaitTime>> GetFacilitiesWaitTime(string city, string state)
        {
            return OrEmpty(GetAsync<List<FacilitiesWaitTime>>(Api("/api/facilities/waittime", ("city", city), ("state", state))));
        }

        public Task<GlobalFuelSaving> GetGlobalFuelSaving(string carrierCode, string userName)
        {
            return GetAsync<GlobalFuelSaving>(Api("/api/fuelsavings", ("carrierCode", carrierCode), ("userName", userName)));
        }

        public Task<AppConfigDetails> GetAppConfig()
        {
            return GetAsync<AppConfigDetails>(Api("/api/appconfig"));
        }
    }
}
