using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views.CustomViewCells
{
    /// <summary>
    /// A row of a load list (search results, recommended loads): the load card of the row's
    /// LoadSearchResultPresentationModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadsCard : ViewCell
    {
        public LoadsCard()
        {
            InitializeComponent();
        }
    }
}
