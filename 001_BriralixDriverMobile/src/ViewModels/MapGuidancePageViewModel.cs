using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The guidance shown over a map the first time: pinch to zoom, and how to close the view.
    /// Continue closes it (the back button does not).
    /// </summary>
    public class MapGuidancePageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public string PinchZoomText => Translate("Pinch_Zoom_Text");
        public string CloseViewText => Translate("Close_View_Text");
        public string ContinueText => Translate("Continue_Text");
        public ICommand ContinueCommand { get; }

        public MapGuidancePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            ContinueCommand = new Command(async () => await _navigationService.GoBackAsync());
        }
    }
}
