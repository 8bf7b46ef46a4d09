using System;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up when the server keeps a driver ("DriverName") the carrier asked to delete, such
    /// as one with loads not yet complete.
    /// </summary>
    public class DriverIncompleteLoadErrorPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private string _driverName;

        public DriverIncompleteLoadErrorPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            OpenEmail = new Command(async () => await Launcher.OpenAsync(new Uri("mailto:" + AppConfiguration.SupportEmail)));
        }

        public ICommand CloseCommand { get; }
        public ICommand OpenEmail { get; }

        public string TitleText => Translate("error");
        public string TitleImage => "delete";
        public string Description_Text1 { get => _driverName; private set => SetProperty(ref _driverName, value); }
        public string Description_Text2 => Translate("driverNotDeletedText");
        public string Description_Text3 => Translate("incompleteLoadsText");
        public string Description_Text4 => Translate("questionsText");
        public string Description_Text5 => AppConfiguration.SupportEmail;
        public string Description_Text6 => string.Empty;
        public Color Description_Text_Color => Color.FromHex(ERROR_COLOR);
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
            if (parameters != null && parameters.ContainsKey("DriverName"))
                Description_Text1 = parameters.GetValue<string>("DriverName");
        }
    }
}
