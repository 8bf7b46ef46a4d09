using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// Renames or deletes a saved load search (EditSavedSearchPageViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSavedSearchPage : CustomPopupPage
    {
        public EditSavedSearchPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
