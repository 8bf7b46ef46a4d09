/*
 * Extends a country code with a selection flag and the check-mark image name that goes with it;
 * the constructor decides both once.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class CountryCodePresentationModel : CountryCode
    {
        public string RememberMeImageSource { get; set; } = "uncheck_icon";
        /// <summary>
        /// The true initializer never survives construction, because the constructor assigns the
        /// selected argument, which defaults to false.
        /// </summary>
        public bool Selected { get; set; } = true;
        public CountryCodePresentationModel(string countryNameCode, bool selected =false)
            : base(countryNameCode)
        {
            Selected = selected;
            if (selected)
            {
                RememberMeImageSource = "check_icon";
            }
        }
    }
}
