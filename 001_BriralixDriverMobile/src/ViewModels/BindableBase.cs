using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The app's view-model base over Prism's BindableBase.
    /// </summary>
    public class BindableBase : Prism.Mvvm.BindableBase
    {
        public BindableBase()
        {
        }

        public BindableBase(INavigationService navigationService)
        {
        }
    }
}
