namespace Briralix.DriverMobile.Services.Dto
{
    /// <summary>
    /// A saved load search and its filters.
    /// </summary>
    public class SavedSearchList
    {
        /// <summary>
        /// Empty public constructor for deserializers.
        /// </summary>
        public SavedSearchList()
        {

        }
        /// <summary>
        /// Gets or sets the filter id.
        /// </summary>
        /// <value>The filter id.</value>
        public int FilterId { get; set; }
        /// <summary>
        /// Gets or sets the business unit id.
        /// </summary>
        /// <value>The business unit id.</value>
        public int BusinessUnitId { get; set; }
        /// <summary>
        /// Gets or sets the filter type id.
        /// </summary>
        /// <value>The filter type id.</value>
        public int FilterTypeId { get; set; }
        /// <summary>
        /// Gets or sets the json filter.
        /// </summary>
        /// <value>The json filter.</value>
        public string JsonFilter { get; set; }
        /// <summary>
        /// Gets or sets the json ui filter.
        /// </summary>
        /// <value>The json UI filter.</value>
        public string JsonUIFilter { get; set; }
        /// <summary>
        /// Gets or sets the name of the saved search.
        /// </summary>
        /// <value>The name of the saved search.</value>
        public string SavedSearchName { get; set; }
        /// <summary>
        /// Gets or sets the created by.
        /// </summary>
        /// <value>The created by.</value>
        public string CreatedBy { get; set; }
        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }
        /// <summary>
        /// Gets or sets the is active.
        /// </summary>
        /// <value>The is active.</value>
        public bool IsActive { get; set; }
        /// <summary>
        /// Gets or sets the is email notified.
        /// </summary>
        /// <value>The is email notified.</value>
        public bool IsEmailNotified { get; set; }
        /// <summary>
        /// Gets or sets the is global.
        /// </summary>
        /// <value>The is global.</value>
        public bool IsGlobal { get; set; }
        /// <summary>
        /// Gets or sets the Load Count.
        /// </summary>
        /// <value>The Load Count.</value>
        public long LoadCount { get; set; }
        /// <summary>
        /// Gets or sets the Partner Identifier.
        /// </summary>
        /// <value>The Partner Identifier.</value>
        public string PartnerIdentifier { get; set; }
        /// <summary>
        /// Gets or sets the Carrier Contact Name.
        /// </summary>
        /// <value>The Carrier Contact Name.</value>
        public string CarrierContactName { get; set; }
        /// <summary>
        /// Gets or sets the Favorite Indicator
        /// </summary>
        /// <value>The IsFavorite.</value>
        public bool IsFavorite { get; set; }
    }
}
