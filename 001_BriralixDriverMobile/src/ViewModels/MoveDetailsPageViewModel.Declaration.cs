using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel : BindableBase, INavigationAware
    {
    }
}
