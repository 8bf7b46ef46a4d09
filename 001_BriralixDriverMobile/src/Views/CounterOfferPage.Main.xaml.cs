using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// What CounterOfferPage's pieces use and no piece holds: the constructor, the named elements
    /// InitializeComponent sets, and the loader of the bid rows (CreateLoadSearchResultsItem).
    /// </summary>
    public partial class CounterOfferPage
    {
        CounterOfferPage CounterOffer;
        CustomListView SearchResultsListView;

        public CounterOfferPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        class BidTemplateLoader
        {
            internal object[] parentValues;
            internal CounterOfferPage root;

            internal object LoadDataTemplate() => root.CreateLoadSearchResultsItem();
        }
    }
}
