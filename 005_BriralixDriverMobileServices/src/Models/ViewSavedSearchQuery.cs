/*
 * Pairs a search string with a username, with no validation or defaults.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class ViewSavedSearchQuery
    {
        public string Search { get; set; }
        public string Username { get; set; }
    }
}
