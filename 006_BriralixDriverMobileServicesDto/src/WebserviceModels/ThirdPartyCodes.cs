/*
 * Codes 0 to 5 for driver and location conditions such as hidden location, driving, breaks and
 * delays.
 */
namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    public enum ThirdPartyCodes
    {
        LOCATION_HIDDEN_BY_USER = 0,
        APP_INSTALLED = 1,
        LOCATION_ENABLED_BY_USER = 2,
        DRIVING = 3,
        ON_BREAK = 4,
        DELAY = 5
    }
}
