using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The five named fields the page's layout fills in, and the loading of a XAML the resource
    /// loader may supply instead.
    /// </summary>
    public partial class AddNewDriversPage
    {
        private BorderlessEntry FirstName;
        private BorderlessEntry LastName;
        private Label CountryCode;
        private BorderlessEntry PhoneNumber;
        private BorderlessEntry Email;

        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(AddNewDriversPage));
            FirstName = this.FindByName<BorderlessEntry>("FirstName");
            LastName = this.FindByName<BorderlessEntry>("LastName");
            CountryCode = this.FindByName<Label>("CountryCode");
            PhoneNumber = this.FindByName<BorderlessEntry>("PhoneNumber");
            Email = this.FindByName<BorderlessEntry>("Email");
        }
    }
}
