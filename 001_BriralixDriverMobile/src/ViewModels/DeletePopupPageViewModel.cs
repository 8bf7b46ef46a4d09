/*
 * Shows the driver name passed as "DriverName" together with fixed translated texts and the
 * support email address. Close goes back, and the email command opens a "mailto:" link to
 * AppConfiguration.SupportEmail through the platform launcher. The title, the later description
 * texts and the text colour are virtual, so a derived pop-up can reuse this layout with its own
 * wording.
 */
using System;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up after a driver ("DriverName") was deleted from the fleet.
    /// </summary>
    public class DeletePopupPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Backs Description_Text1 and stays null until navigation supplies a name.
        /// </summary>
        private string _driverName;

        public DeletePopupPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            OpenEmail = new Command(async () => await Launcher.OpenAsync(new Uri("mailto:" + AppConfiguration.SupportEmail)));
        }

        public ICommand CloseCommand { get; }
        public ICommand OpenEmail { get; }

        public virtual string TitleText => Translate("success");
        public string TitleImage => "delete";
        public string Description_Text1 { get => _driverName; private set => SetProperty(ref _driverName, value); }
        public virtual string Description_Text2 => Translate("driverDeletedText");
        public virtual string Description_Text3 => Translate("questionsText");
        public virtual string Description_Text4 => AppConfiguration.SupportEmail;
        /// <summary>
        /// Empty here; a derived pop-up that needs one more line overrides it.
        /// </summary>
        public virtual string Description_Text5 => string.Empty;
        public virtual Color Description_Text_Color => Color.FromHex("#333333");
        public Color Description_Body_Color => Color.FromHex(TEXT_BLUE_COLOR);
        public bool IsProfileUpdated => false;
        public Thickness ButtonMargin => new Thickness(0, 0, 0, 20);
        public string CloseText => Translate("close575").ToUpper();

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Without the key, the name keeps whatever value it already had.
            if (parameters != null && parameters.ContainsKey("DriverName"))
                Description_Text1 = parameters.GetValue<string>("DriverName");
        }
    }
}
