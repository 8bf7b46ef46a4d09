namespace Briralix.DriverMobile.Services.Dto
{
    /// <summary>
    /// An equipment type by code and name; SortOrder sets display order.
    /// </summary>
    public class EquipmentType
    {
        /// <summary>
        /// Gets or sets a string that uniquely identifies the equipment type.
        /// </summary>
        /// <value>
        /// A string that uniquely identifies the equipment type.
        /// </value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the name of the equipment type.
        /// </summary>
        /// <value>
        /// The name of the equipment type.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the ordering for the equipment type.
        /// </summary>
        /// <value>
        /// The ordering for the equipment type.
        /// </value>
        public int SortOrder { get; set; }
    }
}
