using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pieces of the upload-result pop-up's view model its other piece uses: the constructor
    /// (navigation for close, the device for the support e-mail link), the commands and the
    /// background colour's field.
    /// </summary>
    public partial class PODPopupsViewModel
    {
        private Color _stackBackgroundColor = Color.White;

        public PODPopupsViewModel(INavigationService navigationService, IDeviceService deviceService) : base(navigationService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            CloseText = Translate("close575").ToUpper();
            EmailID = "support@carrier.example";
            CloseCommand = new Command(OnCloseCommand);
            OpenEmail = new Command(OnOpenEmail);
        }
    }
}
