using Prism.Mvvm;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Converters.TypeConverters;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// Represents the round trip complete rating popup view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoundTripRatingPopupPage : CustomPopupPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoundTripRatingPopupPage"/> class.
        /// </summary>
        public RoundTripRatingPopupPage()
        {
            // Builds the XAML tree; the AutowireViewModel setting there has Prism attach the view
            // model that the title, image and close bindings read.
            InitializeComponent();
        }
    }
}
