using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    /// <summary>The carrier rewards program's terms, opened from the rewards and round-trip flows.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionsCarrierRewardsPage : CustomContentPage
    {
        public TermsAndConditionsCarrierRewardsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
