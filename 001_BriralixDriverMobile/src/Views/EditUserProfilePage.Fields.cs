/*
 * Holds the profile page's input fields and the tap handlers that put the cursor in them. Each
 * handler posts Focus through Device.BeginInvokeOnMainThread instead of calling it directly. The
 * fields are assigned elsewhere, so a handler that runs before they are set has nothing to focus.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The fields the page's layout fills in and the taps that put the cursor in them.
    /// </summary>
    public partial class EditUserProfilePage
    {
        private BorderlessEntry FirstName;
        private BorderlessEntry LastName;
        private BorderlessEntry PhoneNumberEU;
        private BorderlessEntry PhoneNumber;
        /// <summary>
        /// Unlike the four entries above, CountryCode is a Label, and its tap handler focuses that
        /// label.
        /// </summary>
        private Label CountryCode;

        void Handle_Tapped_First_Name(object sender, System.EventArgs e) => Device.BeginInvokeOnMainThread(() => FirstName.Focus());

        void Handle_Tapped_Last_Name(object sender, System.EventArgs e) => Device.BeginInvokeOnMainThread(() => LastName.Focus());

        void Handle_Tapped_Phone_Number_EU(object sender, System.EventArgs e) => Device.BeginInvokeOnMainThread(() => PhoneNumberEU.Focus());

        void Handle_Tapped_Phone_Number(object sender, System.EventArgs e) => Device.BeginInvokeOnMainThread(() => PhoneNumber.Focus());

        void Handle_Tapped_Country_Code(object sender, System.EventArgs e) => Device.BeginInvokeOnMainThread(() => CountryCode.Focus());
    }
}
