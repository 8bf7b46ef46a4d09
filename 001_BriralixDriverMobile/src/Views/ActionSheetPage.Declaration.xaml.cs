using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class ActionSheetPage : CustomPopupPage
    {
    }
}
