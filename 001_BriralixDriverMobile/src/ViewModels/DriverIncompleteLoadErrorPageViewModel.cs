using Briralix.DriverMobile.Common;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up when the server keeps a driver ("DriverName") the carrier asked to delete, such
    /// as one with loads not yet complete: the deleted pop-up with the error's texts.
    /// </summary>
    public class DriverIncompleteLoadErrorPageViewModel : DeletePopupPageViewModel
    {
        public DriverIncompleteLoadErrorPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override string TitleText => Translate("error");
        public override string Description_Text2 => Translate("driverNotDeletedText");
        public override string Description_Text3 => Translate("incompleteLoadsText");
        public override string Description_Text4 => Translate("questionsText");
        public override string Description_Text5 => AppConfiguration.SupportEmail;
        public string Description_Text6 => string.Empty;
        public override Color Description_Text_Color => Color.FromHex(ERROR_COLOR);
    }
}
