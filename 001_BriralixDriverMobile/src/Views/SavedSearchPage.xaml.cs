/*
 * A Xamarin.Forms page, shown without a navigation bar, that holds a static flag true while it is
 * on screen so other code can check whether it is visible.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavedSearchPage : CustomContentPage
    {
        /// <summary>
        /// The flag is static, so it is shared by every instance of this page.
        /// </summary>
        public static bool IsSavedSearchPage { get; set; }
        public SavedSearchPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override void OnAppearing()
        {
            IsSavedSearchPage = true;
        }
        protected override void OnDisappearing()
        {
            IsSavedSearchPage = false;
            base.OnDisappearing();
        }
    }
}
