/*
 * Wraps one driver as a row of the fleet list. The page's shared delete and edit commands are
 * wrapped so that each row passes itself to them, which lets the page see which row was pressed.
 */
using System.Windows.Input;
using Briralix.DriverMobile.Services.Dto;
using Xamarin.Forms;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// A row of the manage-my-fleet list: one of the carrier's drivers.
    /// </summary>
    public class FleetDriverPresentationModel
    {
        public FleetDriverPresentationModel(DriverResult driver, string carrierName, ICommand deleteDriverCommand, ICommand editDriverCommand)
        {
            Driver = driver;
            CarrierName = carrierName;
            // The shared command receives this row model, not the DriverResult, as its parameter.
            DeleteDriverCommand = new Command(() => deleteDriverCommand.Execute(this));
            EditDriverCommand = new Command(() => editDriverCommand.Execute(this));
        }

        public DriverResult Driver { get; }
        /// <summary>
        /// Trim drops the space left by a missing part, so a first name "Ann" with a null last name
        /// gives "Ann".
        /// </summary>
        public string Name => $"{Driver.firstName} {Driver.lastName}".Trim();
        /// <summary>
        /// Inactive drivers are shown in a lighter grey.
        /// </summary>
        public Color NameTextColor => Driver.isActive ? Color.FromHex("#333333") : Color.FromHex("#858585");
        public string CarrierName { get; }

        /// <summary>Only drivers of the app can be changed or deleted here.</summary>
        public bool IsDriveBRIRALIX => Driver.isDriveBRIRALIX;
        /// <summary>
        /// The label is translated again on every read, so it follows the current language.
        /// </summary>
        public string PhoneText => ViewModels.BindableBase.Translate("phone");
        public string PhoneNumber => Driver.mobilePhoneNumber;
        public string EmailText => ViewModels.BindableBase.Translate("email");
        public string Email => Driver.emailAddress;
        public ICommand DeleteDriverCommand { get; }
        public ICommand EditDriverCommand { get; }
    }
}
