using Briralix.DriverMobile.PresentationModels;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class NotificationSettingsPageViewModel
    {
        /// <summary>
        /// The other picture of an alert switch: on for off, off for on.
        /// </summary>
        public static string ToggleImage(string image)
        {
            return image == PostedTruckPresentationModel.SwitchOnImage ? PostedTruckPresentationModel.SwitchOffImage : PostedTruckPresentationModel.SwitchOnImage;
        }
    }
}
