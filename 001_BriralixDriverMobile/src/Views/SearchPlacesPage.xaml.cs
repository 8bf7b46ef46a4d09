/*
 * Builds the amenity tiles used by the page in code: each tile is a white, square-cornered
 * bordered frame holding a small SVG icon and a label, bound to the AmenityIcon and Description
 * properties of the tile's binding context. Both template methods delegate to one builder, and the
 * label's style comes from a lookup that checks page resources before application resources. Also
 * declares event arguments that carry a list of pins.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPlacesPage : CustomContentPage
    {
        private static readonly Color AmenityBorderColor = Color.FromHex("#DFDFDF");
        private static readonly Color AmenityTextColor = Color.FromHex("#333333");

        /// <summary>
        /// Each call builds a new tile, so every item gets its own view tree; this and the second
        /// template share one builder, so edits to it change both.
        /// </summary>
        private View CreateAmenityTemplate()
        {
            return CreateAmenityTile();
        }

        private View CreateSecondAmenityTemplate()
        {
            return CreateAmenityTile();
        }

        private View CreateAmenityTile()
        {
            var icon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 11,
                WidthRequest = 11
            };
            icon.SetBinding(CachedImage.SourceProperty, "AmenityIcon");

            var description = new Label
            {
                TranslationY = -1
            };
            description.SetBinding(Label.TextProperty, "Description");
            // FindStyle can return null, which leaves the label with its default style; the
            // explicit values set below take precedence over any setters the style has for those
            // properties.
            description.Style = FindStyle("CustomRegularFontLabel");
            description.FontSize = 13;
            description.TextColor = AmenityTextColor;
            description.HorizontalTextAlignment = TextAlignment.Center;
            description.VerticalTextAlignment = TextAlignment.Center;

            var content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            content.Children.Add(icon);
            content.Children.Add(description);

            return new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 27,
                CornerRadius = 0,
                Padding = new Thickness(0),
                HasShadow = false,
                BorderColor = AmenityBorderColor,
                BackgroundColor = Color.White,
                Content = content
            };
        }

        /// <summary>
        /// A page-level entry wins over an application-level one with the same key; if the page
        /// entry exists but is not a Style, null is returned without checking the application.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;
            return null;
        }
    }

    public class CustomPinEventArgs : EventArgs
    {
        public List<CustomElements.CustomPin> Pins;
    }
}
