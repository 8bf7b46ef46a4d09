// Stand-in for Xamarin.CommunityToolkit: the toolkit's XAML namespace. ReloadsListPage,
// FuelStationsPage and SearchPlacesPage declare xmlns:xct="http://xamarin.com/schemas/2020/toolkit";
// it maps onto the namespaces of this stand-in that hold XAML-usable types.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Converters")]
