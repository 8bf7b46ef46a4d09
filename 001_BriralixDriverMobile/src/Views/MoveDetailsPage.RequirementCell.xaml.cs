/*
 * Builds, in code rather than XAML, a list cell for the move details page that shows a small
 * bullet icon beside a label. The label takes its text from the cell's binding context and its
 * style from named resources. Those resources are looked up first on the page and then on the
 * application. Each call returns a new cell, so every row gets its own views.
 */
using Briralix.DriverMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

using Briralix.DriverMobile.CustomElements;
using Prism.Navigation;
using Prism.Services;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.Services;
using Plugin.LatestVersion;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using Briralix.DriverMobile.TemplateSelectors;
using FFImageLoading.Svg.Forms;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoveDetailsPage : CustomContentPage
    {
        public MoveDetailsPage ()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application-wide
        /// dictionary, so a page-level entry with the same key overrides the app-level one.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The label binds to a property named "Text", so whatever object becomes the cell's
        /// BindingContext must expose that property.
        /// </summary>
        private ViewCell CreateLoadRequirementSubSubHeaderCell()
        {
            var bullet = new SvgCachedImage
            {
                Margin = new Thickness(0, 10),
                HeightRequest = 8,
                HorizontalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.icon_bullet.svg"),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 8
            };

            var valueLabel = new Label
            {
                AutomationId = "MoveDetailsLoadRequirementSubSubHeaderValue",
                Style = (Style)FindStaticResource("LoadDetailsBulletSubHeaderLabel"),
                Padding = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(10, 5, 10, 10)
                    : Device.RuntimePlatform == Device.Android
                        ? new Thickness(10, 0, 10, 10)
                        : default(Thickness)
            };
            valueLabel.SetBinding(Label.TextProperty, "Text");

            // The 10-unit left margin indents the bullet row.
            var bulletLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                Children = { bullet, valueLabel }
            };

            var layout = new StackLayout
            {
                Margin = new Thickness(0),
                AutomationId = "MoveDetailsLoadRequirementSubSubHeaderLayout",
                BackgroundColor = (Color)FindStaticResource("color_white"),
                Orientation = StackOrientation.Vertical,
                Children = { bulletLayout }
            };

            return new ViewCell { View = layout };
        }
    }
}
