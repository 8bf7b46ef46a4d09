/*
 * Code-behind for a view whose content is built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.CustomElements
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NavigationBar : ContentView
	{
		public NavigationBar()
		{
			// Creates the XAML-declared children; named element fields stay null until this runs.
			InitializeComponent();
		}
	}
}
