using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views.CustomViewCells
{
    /// <summary>
    /// The body of a load card: hot deal, order number, pickup and delivery places and dates,
    /// equipment, freight, distance, rate, and the bid and buy buttons, all bound to the
    /// LoadSearchResultPresentationModel it is given as binding context.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadCardView : ContentView
    {
        public LoadCardView()
        {
            InitializeComponent();
        }
    }
}
