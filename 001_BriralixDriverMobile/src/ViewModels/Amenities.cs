/*
 * Holds display data for one amenity entry: its text, background color, icon name, text color and
 * a pressed flag.
 */
namespace Briralix.DriverMobile.ViewModels
{
    public class Amenities
    {
        public string Description { get; set; }
        public string AmenityBackgroundColor { get; set; }
        public string AmenityIcon { get; set; }
        public string TextColor { get; set; }
        /// <summary>
        /// Not set by the constructor, so it starts false.
        /// </summary>
        public bool IsPressed { get; set; }
        /// <summary>
        /// Text color falls back to "#666666" when the caller omits it.
        /// </summary>
        public Amenities(string description, string color, string iconName, string textColor = "#666666")
        {
            Description = description;
            AmenityBackgroundColor = color;
            AmenityIcon = iconName;
            TextColor = textColor;
        }
    }
}
