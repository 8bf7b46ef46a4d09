using Prism.Navigation;
using System.Runtime.InteropServices.ComTypes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class AssignedLoadsPage : NavigableContentPage
    {
    }
}
