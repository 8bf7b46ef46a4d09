/*
 * Builds the app's shared resources in code: converters, styles and colors go into one dictionary
 * merged into Resources, then four card templates, two of them also handed to a template selector.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Briralix.DriverMobile.Converters;
using Briralix.DriverMobile.TemplateSelectors;

namespace Briralix.DriverMobile
{
    public partial class App
    {
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            resources.Add("InverseBoolConverter", new InverseBoolConverter());
            resources.Add("InvertedBoolConverter", new Xamarin.CommunityToolkit.Converters.InvertedBoolConverter());

            resources.Add("PageContainer", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(10) },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0d },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill }
                }
            });

            resources.Add("CustomRegularFontLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = PlatformFontFamily("Roboto-Regular", "Roboto-Regular.ttf#Roboto Regular") }
                }
            });

            resources.Add("CustomRegularFontButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = PlatformFontFamily("Roboto-Regular", "Roboto-Regular.ttf#Roboto Regular") },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 5 }
                }
            });

            resources.Add("CustomBoldFontLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = PlatformFontFamily("Roboto-Bold", "Roboto-Bold.ttf#Roboto Bold") },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") }
                }
            });

            resources.Add("CustomBoldFontButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = PlatformFontFamily("Roboto-Bold", "Roboto-Bold.ttf#Roboto Bold") },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 5 }
                }
            });

            resources.Add("MoveDetailsTab", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(5, 20, 5, 20) },
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0) }
                }
            });

            resources.Add("MoveDetailsTabRowKeyLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 0, 0) },
                    new Setter { Property = Label.FontSizeProperty, Value = 15d },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#838383") },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start }
                }
            });

            resources.Add("MoveDetailsTabRowValueLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 10, 0) },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#4b4b4b") },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand }
                }
            });

            resources.Add("LoadDetailsBulletHeaderLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            });

            resources.Add("LoadDetailsBulletSubHeaderLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start }
                }
            });

            resources.Add("LoadDetailsRequirementHeaderLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10) },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            });

            resources.Add("ViewReloadsButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontSizeProperty, Value = 18d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#333333") },
                    new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#ffffff") },
                    new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 5 }
                }
            });

            resources.Add("CustomBoldWeekDaysLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = PlatformFontFamily("Roboto-Bold", "Roboto-Bold.ttf#Roboto Bold") },
                    new Setter { Property = Label.FontSizeProperty, Value = 12d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") }
                }
            });

            resources.Add("TextBlack", Color.Black);
            resources.Add("TextBlue", Color.FromHex("#0091EA"));
            resources.Add("BoxViewGray", Color.FromHex("#CCCCCC"));
            resources.Add("color_white", Color.White);
            resources.Add("TextNormal", Color.FromHex("#333333"));
            resources.Add("PlaceHolderText", Color.FromHex("#A9A9A9"));
            resources.Add("TextGray", Color.FromHex("#858585"));
            resources.Add("TextGreen", Color.FromHex("#00C853"));
            resources.Add("ColorOrange", Color.FromHex("#FF6D00"));
            resources.Add("FrameBackground", Color.FromHex("#F5F5F5"));

            Resources.Add(resources);

            var loadsCard = new DataTemplate(CreateLoadsCard);
            Resources.Add("LoadsCard", loadsCard);

            var loadsRecommendedCard = new DataTemplate(CreateLoadsRecommendedCard);
            Resources.Add("LoadsRecommendedCard", loadsRecommendedCard);

            var loadsCardForAvailableLoads = new DataTemplate(CreateLoadsCardForAvailableLoads);
            Resources.Add("LoadsCardForAvailableLoads", loadsCardForAvailableLoads);

            var loadsCardForAvailableLoadsWithPostATruck = new DataTemplate(CreateLoadsCardForAvailableLoadsWithPostATruck);
            Resources.Add("LoadsCardForAvailableLoadsWithPostATruck", loadsCardForAvailableLoadsWithPostATruck);

            Resources.Add("loadBordTemplateSelector", new LoadBordTemplateSelector
            {
                LoadsCardForAvailableLoads = loadsCardForAvailableLoads,
                LoadsCardForAvailableLoadsWithPostATruck = loadsCardForAvailableLoadsWithPostATruck
            });
        }

        /// <summary>
        /// Returns a per-platform font family: the first name on iOS, the second on Android.
        /// </summary>
        private static OnPlatform<string> PlatformFontFamily(string iOSFont, string androidFont)
        {
            var fontFamily = new OnPlatform<string>();
            fontFamily.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = iOSFont });
            fontFamily.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = androidFont });
            return fontFamily;
        }
    }
}
