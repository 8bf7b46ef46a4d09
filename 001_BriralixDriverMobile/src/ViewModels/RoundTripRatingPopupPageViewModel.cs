using Prism.Commands;
using Prism.Navigation;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up that closes a booked round trip: the rating star, a title and a close button.
    /// </summary>
    public class RoundTripRatingPopupPageViewModel : BindableBase
    {
        public bool SuccessStarVisible => true;
        public string TitleImage => null;
        public string TitleText => Translate("Success_Text");
        public string Description_Text1 => string.Empty;
        public string CloseText => Translate("close575");

        public DelegateCommand CloseCommand { get; }

        public RoundTripRatingPopupPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            CloseCommand = new DelegateCommand(async () => await navigationService.GoBackAsync());
        }
    }
}
