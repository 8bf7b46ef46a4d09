using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views.CustomViewCells
{
    /// <summary>
    /// The last row of the available reloads list: the LoadsCardForAvailableLoads content
    /// followed by the invitation to post a truck, whose button runs PostATruckCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadsCardForAvailableLoadsWithPostATruck : ViewCell
    {
        public LoadsCardForAvailableLoadsWithPostATruck()
        {
            InitializeComponent();
        }
    }
}
