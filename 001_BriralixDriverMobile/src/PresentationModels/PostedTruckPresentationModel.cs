using Prism.Mvvm;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// A truck the carrier posted, as QueryParametersHepler builds it from the requested load and
    /// turns it back into a load search, and as the notification settings list it with its e-mail
    /// and push alert switches.
    /// </summary>
    public partial class PostedTruckPresentationModel : BindableBase
    {
        public const string SwitchOnImage = "resource://Briralix.DriverMobile.Resources.icon_toggle_on.svg";
        public const string SwitchOffImage = "resource://Briralix.DriverMobile.Resources.icon_toggle_off.svg";

        private bool _isEmail;
        private bool _isPush;
        private string _emailImage;
        private string _pushImage;

        public RequestedLoad ReqLoad { get; set; }
        public string VehicleType { get; set; }
        public string PickupDate { get; set; }
        public string DestinationDate { get; set; }
        public string TruckId { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }

        /// <summary>
        /// The alert flags as the switches show them. The first value set also picks the switch's
        /// picture; after that the toggles flip the picture themselves (ToggleImage).
        /// </summary>
        public bool IsEmail
        {
            get { return _isEmail; }
            set { SetProperty(ref _isEmail, value); if (_emailImage == null) EmailImage = value ? SwitchOnImage : SwitchOffImage; }
        }

        public bool IsPush
        {
            get { return _isPush; }
            set { SetProperty(ref _isPush, value); if (_pushImage == null) PushImage = value ? SwitchOnImage : SwitchOffImage; }
        }

        public string EmailImage { get { return _emailImage; } set { SetProperty(ref _emailImage, value); } }
        public string PushImage { get { return _pushImage; } set { SetProperty(ref _pushImage, value); } }

        /// <summary>
        /// The red count on a posted truck's card; no call counts a truck's new loads, so it stays
        /// hidden.
        /// </summary>
        public bool IsPostedTruckCount { get; set; }
        public string PostedTruckCount { get; set; }
    }
}
