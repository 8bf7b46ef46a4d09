/*
 * Confirms a sent support request with fixed translated lines and the support address from
 * AppConfiguration. isMailSent comes from the navigation parameters, and Close goes back one page.
 */
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The pop-up after a support request: close goes back to the page the request came from.
    /// </summary>
    public class ContactSupportSuccessPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private bool _isMailSent;

        public ContactSupportSuccessPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            // Goes back with no parameters, so the page below gets no result from this pop-up.
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        public ICommand CloseCommand { get; }

        public string TitleText => Translate("success");
        public string TitleImage => "contact_support";
        public string Description_Text1 => Translate("supportRequestSentText1");
        public string Description_Text2 => Translate("supportRequestSentText2");
        public string Description_Text3 => string.Empty;
        public string Description_Text4 => Translate("supportReplyText");
        /// <summary>
        /// Read from AppConfiguration each time the binding asks for it.
        /// </summary>
        public string Description_Text5 => AppConfiguration.SupportEmail;
        public string Description_Text6 => string.Empty;
        public Color Description_Text_Color => Color.FromHex("#333333");
        public Thickness ButtonMargin => new Thickness(0, 0, 0, 20);
        public string CloseText => Translate("close575").ToUpper();

        /// <summary>Whether the request's e-mail went out; the reply lines show only then.</summary>
        public bool isMailSent
        {
            get => _isMailSent;
            set => SetProperty(ref _isMailSent, value);
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // True only when parameters exist, contain isMailSent and its value is true. A missing
            // key or missing parameters leave it false.
            isMailSent = parameters != null && parameters.ContainsKey("isMailSent") && parameters.GetValue<bool>("isMailSent");
        }
    }
}
