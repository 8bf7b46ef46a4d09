using System.Collections.Generic;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views {
    
    
    public partial class LoadRequirmentsConfirmationPage : global::Briralix.DriverMobile.Views.CustomPages.CustomPopupPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::FFImageLoading.Svg.Forms.SvgCachedImage CloseIcon;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label SpecialRequirementsLabel;
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(LoadRequirmentsConfirmationPage));
            CloseIcon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>(this, "CloseIcon");
            SpecialRequirementsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "SpecialRequirementsLabel");
        }
        
        private View CreateRequirementHeaderView() {
            var headerLayout = new StackLayout();
            headerLayout.BackgroundColor = (Color)FindStaticResource("color_white");
            headerLayout.Padding = new Thickness(0, 10);
            headerLayout.Orientation = StackOrientation.Vertical;
            headerLayout.AutomationId = "LoadConfirmationLoadRequirementHeaderLayout";
            
            var headerLabel = new Label();
            headerLabel.SetBinding(Label.TextProperty, "DisplayText");
            headerLabel.AutomationId = "LoadConfirmationLoadRequirementHeaderValue";
            headerLabel.Style = (Style)FindStaticResource("LoadDetailsBulletHeaderLabel");
            
            headerLayout.Children.Add(headerLabel);
            return headerLayout;
        }
        
        private View CreateRequirementSubHeaderView() {
            var subHeaderLayout = new StackLayout();
            subHeaderLayout.BackgroundColor = (Color)FindStaticResource("color_white");
            subHeaderLayout.Padding = new Thickness(0);
            subHeaderLayout.Orientation = StackOrientation.Vertical;
            subHeaderLayout.AutomationId = "LoadConfirmationLoadRequirementSubHeaderLayout";
            
            var bulletRow = new StackLayout();
            bulletRow.Orientation = StackOrientation.Horizontal;
            bulletRow.Margin = new Thickness(0);
            
            var bulletIcon = new global::FFImageLoading.Svg.Forms.SvgCachedImage();
            bulletIcon.Margin = new Thickness(0, 10);
            bulletIcon.WidthRequest = 8d;
            bulletIcon.HeightRequest = 8d;
            bulletIcon.HorizontalOptions = LayoutOptions.Center;
            bulletIcon.VerticalOptions = LayoutOptions.Start;
            bulletIcon.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://Briralix.DriverMobile.Resources.icon_bullet.svg"));
            bulletRow.Children.Add(bulletIcon);
            
            var subHeaderLabel = new Label();
            subHeaderLabel.SetBinding(Label.TextProperty, "DisplayText");
            subHeaderLabel.AutomationId = "LoadConfirmationLoadRequirementSubHeaderValue";
            subHeaderLabel.FontSize = 14d;
            subHeaderLabel.Style = (Style)FindStaticResource("LoadDetailsBulletSubHeaderLabel");
            
            Thickness labelPadding;
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    labelPadding = new Thickness(10, 5, 10, 10);
                    break;
                case Device.Android:
                    labelPadding = new Thickness(10, 0, 10, 10);
                    break;
                default:
                    labelPadding = default(Thickness);
                    break;
            }
            subHeaderLabel.Padding = labelPadding;
            
            bulletRow.Children.Add(subHeaderLabel);
            subHeaderLayout.Children.Add(bulletRow);
            return subHeaderLayout;
        }
        
        private object FindStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
