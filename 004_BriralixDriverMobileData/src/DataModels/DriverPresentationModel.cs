/*
 * Adds the carrier name, read from AppConfiguration on each access, and a selection flag with its
 * check-mark image name to the driver details.
 */
using System;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class DriverPresentationModel : DriverDetails
    {
        public String CarrierName { get { return AppConfiguration.CarrierName; } }


        public string RememberMeImageSource { get; set; } = "uncheck_icon";
        /// <summary>
        /// The true initializer is always overwritten by the constructor, so an instance is
        /// unselected unless selected is passed as true.
        /// </summary>
        public bool Selected { get; set; } = true;

        public DriverPresentationModel(int driverID, string driverName, int driverPartnerId, string mobilePhoneNumber, string driveremail, bool selected =false)
            : base(driverID, driverName, driverPartnerId, mobilePhoneNumber, driveremail)
        {
            Selected = selected;
            if (selected)
            {
                // Only a selected driver gets "check_icon"; otherwise the default "uncheck_icon"
                // stays.
                RememberMeImageSource = "check_icon";
            }
        }
    }
}
