using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views.CustomViewCells
{
    /// <summary>
    /// A row of the available reloads list: the load card, and for a reload the button that
    /// picks it as the outbound load (OutBoundCommand with the row's model).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadsCardForAvailableLoads : ViewCell
    {
        public LoadsCardForAvailableLoads()
        {
            InitializeComponent();
        }
    }
}
