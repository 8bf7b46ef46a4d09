/*
 * When shown with a "Driver" parameter, keeps that DriverResult and displays its trimmed full
 * name. Delete sends the same trimmed name, the driver's partner code (or
 * AppConfiguration.CarrierCode when that is null), the isDriveBRIRALIX flag and driverPartnerId to
 * the brokerage service. After a call is made, it always goes back, passing the name under
 * "DriverDeleted" or "DeleteFailed" so the previous page can tell the outcomes apart. Cancel goes
 * back with no parameters.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Asks before a driver ("Driver", a DriverResult) is deleted; delete removes him on the
    /// server and goes back to the fleet ("DriverDeleted" or "DeleteFailed", with his name).
    /// </summary>
    public class DeleteDriverConfirmationPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Null until navigation supplies a driver; while it is null, Delete returns false and
        /// stays on the page.
        /// </summary>
        private DriverResult _driver;
        private string _description_Text2;

        public DeleteDriverConfirmationPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            DeleteCommand = new Command(async () => await Delete());
        }

        public ICommand CloseCommand { get; }
        public ICommand DeleteCommand { get; }

        public string TitleText => Translate("deleteDriver");
        public string TitleImage => "delete";
        public string Description_Text1 => Translate("deleteDriverQuestion");
        public string Description_Text2 { get => _description_Text2; private set => SetProperty(ref _description_Text2, value); }
        public Color Description_Text_Color => Color.FromHex("#333333");
        public Thickness ButtonMargin => new Thickness(0, 0, 0, 20);
        public string CloseText => Translate("cancel").ToUpper();
        public string DeleteText => Translate("delete").ToUpper();

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters != null && parameters.ContainsKey("Driver"))
            {
                _driver = parameters.GetValue<DriverResult>("Driver");
                // Trim drops the joining space when a name part is empty, e.g. first "Ana" with a
                // null last name gives "Ana " and then "Ana".
                Description_Text2 = $"{_driver.firstName} {_driver.lastName}".Trim();
            }
        }

        /// <summary>Returns whether the server removed the driver.</summary>
        public async Task<bool> Delete()
        {
            // With no driver, or when the internet check says not to proceed, nothing is sent and
            // no navigation happens.
            if (_driver == null || !await ShouldProceedIfNoInternet())
                return false;
            bool deleted;
            try
            {
                // The name is rebuilt exactly as it is displayed, so the server receives the same
                // text the user confirmed.
                deleted = await _brokerageService.DeleteDriver($"{_driver.firstName} {_driver.lastName}".Trim(), _driver.partnerCode ?? AppConfiguration.CarrierCode, _driver.isDriveBRIRALIX, _driver.driverPartnerId);
            }
            catch (Exception)
            {
                // An exception is reported as a failed deletion, and the page still goes back with
                // "DeleteFailed".
                deleted = false;
            }
            // Only the key depends on the result; the value is always the displayed name.
            await _navigationService.GoBackAsync(new NavigationParameters { { deleted ? "DriverDeleted" : "DeleteFailed", Description_Text2 } });
            return deleted;
        }
    }
}
