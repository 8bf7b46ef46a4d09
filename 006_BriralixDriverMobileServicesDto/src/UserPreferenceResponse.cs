/*
 * Wrapper whose single member holds the returned UserPreference.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class UserPreferenceResponse
    {
        public UserPreference userPreference { get; set; }
    }
}
