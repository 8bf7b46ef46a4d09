/*
 * Names a saved load search for a user and partner. It holds the filter twice: once as a
 * SavedSearchLoadFilter and once as the UI-side LoadSavedSearchFilter.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class SavedSearch
    {
        public string Name { get; set; }
        public int FilterId { get; set; }
        public string UserName { get; set; }
        public string CarrierContactName { get; set; }
        public int BusinessUnitId { get; set; }
        public string PartnerIdentifier { get; set; }

        public SavedSearchLoadFilter JsonFilter { get; set; }

        /// <summary>
        /// Nothing here keeps the two filter forms consistent.
        /// </summary>
        public LoadSavedSearchFilter JsonUIFilter { get; set; }
    }
}
