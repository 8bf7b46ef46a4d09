using Prism.Mvvm;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Views.CustomPages;
using FFImageLoading.Svg.Forms;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AssignedLoadsPage : NavigableContentPage
	{
	}
}
