using Xamarin.Forms;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Views.CustomLayouts;

namespace Briralix.DriverMobile.Views.CustomPages
{
    /// <summary>
    /// The row of filters in force above a list of fuel stations: shown while the TA / Petro
    /// filter is on (IsTAFilterApplied of the page's view model), whose switch turns it off
    /// (TAFilterCommand).
    /// </summary>
    public class BannerMenu : StackLayout
    {
        public BannerMenu()
        {
            Orientation = StackOrientation.Horizontal;
            this.SetBinding(IsVisibleProperty, "IsTAFilterApplied");
            var taFilter = new TAFuelStationBannerView { LayoutStyle = CommonUtilities.TAFilterLayout.DEFAULT };
            taFilter.SetBinding(TAFuelStationBannerView.IsFilterOnProperty, "IsTAFilterApplied");
            taFilter.SetBinding(TAFuelStationBannerView.CommandProperty, "TAFilterCommand");
            // The whole chip flips the switch, not only its image.
            taFilter.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => taFilter.OnToggle.Execute(null)) });
            Children.Add(taFilter);
        }
    }
}
