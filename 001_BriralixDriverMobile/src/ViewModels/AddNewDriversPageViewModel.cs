/*
 * Collects a driver's first and last name, phone and e-mail, validates them, then either creates a
 * driver or updates the one passed in as "Driver". OnNavigatedTo decides the mode: once _driver is
 * set, the title and button texts switch and Create hands off to Update instead of building a new
 * record. Each error flag's setter raises the four border colours and the heading colour, so
 * setting a flag is enough to redraw them. Success goes back with "DriverAdded" or
 * "DriverUpdated"; a failed or throwing server call shows an alert and stays on the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// A new driver of the carrier: names, phone and a valid e-mail are required; create adds him
    /// on the server and goes back to the fleet, which reads its list again. Opened with a fleet
    /// driver ("Driver"), the page changes that driver instead.
    /// </summary>
    public class AddNewDriversPageViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private string _firstName, _lastName, _phone, _email;
        private bool _firstNameErrorVisible, _lastNameErrorVisible, _phoneErrorVisible, _emailErrorVisible;
        private string _emailRequiredText;
        /// <summary>
        /// Null while adding. Only OnNavigatedTo sets it, which switches the texts and routes
        /// Create to Update.
        /// </summary>
        private Services.Dto.DriverResult _driver;

        public AddNewDriversPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            dialogService = pageDialogService;
            CreateCommand = new Command(async () => await Create());
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        public ICommand CreateCommand { get; }
        public ICommand GoBackCommand { get; }

        /// <summary>
        /// OnNavigatedTo raises this after setting _driver, so the heading turns to the edit text.
        /// </summary>
        public string TitleText => Translate(_driver == null ? "addDriver" : "editDriver");
        public string AllFieldsRequiredText => Translate("allFieldsRequired");
        /// <summary>
        /// Any of the four error flags turns the "all fields required" line to the error colour;
        /// otherwise it is dark grey.
        /// </summary>
        public Color AllFieldsRequiredTextColor => FirstNameErrorVisible || LastNameErrorVisible || PhoneErrorVisible || EmailErrorVisible ? Color.FromHex(ERROR_COLOR) : Color.FromHex("#333333");
        public string FirstNameText => Translate("firstName");
        public string LastNameText => Translate("lastName");
        public string PhoneText => Translate("phone");
        public string CountryCodeText => Translate("countryCode");
        public string EmailText => Translate("email");
        public string RequiredText => Translate("requiredText");
        public string PhoneRequiredText => Translate("phoneRequiredText");
        public string CreateText => Translate(_driver == null ? "create" : "save").ToUpper();
        /// <summary>
        /// The country code is fixed and never in error, so its border always stays the default
        /// colour.
        /// </summary>
        public string CountryCode => "+1";
        public bool CountryCodeErrorVisible => false;
        public Color CountryCodeBorder => Color.FromHex(DEFAULT_BORDER_COLOR);

        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string Phone { get => _phone; set => SetProperty(ref _phone, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }

        /// <summary>The message under the e-mail: required when empty, invalid when malformed.</summary>
        public string EmailRequiredText { get => _emailRequiredText; private set => SetProperty(ref _emailRequiredText, value); }

        /// <summary>
        /// RaiseErrorColours runs even when SetProperty finds the value unchanged, because the
        /// borders and the heading colour are computed and raise no change of their own.
        /// </summary>
        public bool FirstNameErrorVisible { get => _firstNameErrorVisible; set { SetProperty(ref _firstNameErrorVisible, value); RaiseErrorColours(); } }
        public bool LastNameErrorVisible { get => _lastNameErrorVisible; set { SetProperty(ref _lastNameErrorVisible, value); RaiseErrorColours(); } }
        public bool PhoneErrorVisible { get => _phoneErrorVisible; set { SetProperty(ref _phoneErrorVisible, value); RaiseErrorColours(); } }
        public bool EmailErrorVisible { get => _emailErrorVisible; set { SetProperty(ref _emailErrorVisible, value); RaiseErrorColours(); } }

        public Color FirstNameBorder => FieldBorder(FirstNameErrorVisible);
        public Color LastNameBorder => FieldBorder(LastNameErrorVisible);
        public Color PhoneBorder => FieldBorder(PhoneErrorVisible);
        public Color EmailBorder => FieldBorder(EmailErrorVisible);

        private void RaiseErrorColours()
        {
            RaisePropertyChanged(nameof(FirstNameBorder));
            RaisePropertyChanged(nameof(LastNameBorder));
            RaisePropertyChanged(nameof(PhoneBorder));
            RaisePropertyChanged(nameof(EmailBorder));
            RaisePropertyChanged(nameof(AllFieldsRequiredTextColor));
        }

        /// <summary>
        /// Shows the message under each empty field and under a malformed e-mail; with all
        /// valid, creates the driver. Returns whether the server took him.
        /// </summary>
        public async Task<bool> Create()
        {
            // Whitespace-only entries count as empty, so "  " fails the same as nothing.
            FirstNameErrorVisible = string.IsNullOrWhiteSpace(FirstName);
            LastNameErrorVisible = string.IsNullOrWhiteSpace(LastName);
            PhoneErrorVisible = string.IsNullOrWhiteSpace(Phone);
            // The message is chosen apart from the flag: an empty e-mail gets the required text,
            // anything else the invalid text, which only shows when the flag below is also set.
            EmailRequiredText = string.IsNullOrWhiteSpace(Email) ? Translate("requiredText") : Translate("invalidEmail");
            // A non-empty e-mail is checked after trimming, the same trimmed form that is later
            // sent.
            EmailErrorVisible = string.IsNullOrWhiteSpace(Email) || !ValidationUtil.IsValidEmailAddress(Email.Trim());
            // All four flags are set before this test, so every bad field shows its message at
            // once rather than one per attempt.
            if (FirstNameErrorVisible || LastNameErrorVisible || PhoneErrorVisible || EmailErrorVisible)
                return false;
            if (!await ShouldProceedIfNoInternet())
                return false;

            // Editing goes through the same validation as creating before Update sends anything.
            if (_driver != null)
                return await Update();

            // The trimmed e-mail also serves as the new driver's user name.
            var details = new DriverUpsertDetails
            {
                firstName = FirstName.Trim(),
                lastName = LastName.Trim(),
                mobilePhoneNumber = Phone.Trim(),
                emailAddress = Email.Trim(),
                userName = Email.Trim(),
                partnerCode = AppConfiguration.CarrierCode,
                requestedBy = AppConfiguration.User?.name,
                isDriveBRIRALIX = true
            };
            bool created;
            try
            {
                // Creation counts as done only when the answer carries a driverId; a null answer,
                // a null id or any exception all end as failure.
                created = (await _brokerageService.CreateDriver(details))?.driverId != null;
            }
            catch (Exception)
            {
                created = false;
            }
            if (!created)
            {
                // Without a dialog service the failure shows nothing, and only the false result
                // reports it.
                if (dialogService != null)
                    await dialogService.DisplayAlertAsync(Translate("error"), Translate("createDriverFailed"), Translate("Dismiss_Text"));
                return false;
            }
            await _navigationService.GoBackAsync(new NavigationParameters { { "DriverAdded", true } });
            return true;
        }

        /// <summary>Sends the changed names, phone and e-mail of the driver the page was opened with.</summary>
        private async Task<bool> Update()
        {
            // The request carries every field of the driver, so it starts from the driver as listed.
            var changes = Newtonsoft.Json.JsonConvert.DeserializeObject<DriverUpsertRequest>(Newtonsoft.Json.JsonConvert.SerializeObject(_driver));
            // Only these five fields are overwritten; every other field keeps the listed driver's
            // value.
            changes.firstName = FirstName.Trim();
            changes.lastName = LastName.Trim();
            changes.mobilePhoneNumber = Phone.Trim();
            changes.emailAddress = Email.Trim();
            changes.requestedBy = AppConfiguration.User?.name;
            bool updated;
            try
            {
                // Success means the server answers with the same driverId it was sent; any other
                // answer or an exception counts as failure.
                updated = await _brokerageService.UpsertDriverInformation(changes, _driver.driverId) == _driver.driverId;
            }
            catch (Exception)
            {
                updated = false;
            }
            if (!updated)
            {
                if (dialogService != null)
                    await dialogService.DisplayAlertAsync(Translate("error"), Translate("updateDriverFailed"), Translate("Dismiss_Text"));
                return false;
            }
            await _navigationService.GoBackAsync(new NavigationParameters { { "DriverUpdated", true } });
            return true;
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Without a "Driver" parameter the page stays in add mode with empty fields.
            if (parameters == null || !parameters.ContainsKey("Driver"))
                return;
            _driver = parameters.GetValue<Services.Dto.DriverResult>("Driver");
            FirstName = _driver.firstName;
            LastName = _driver.lastName;
            Phone = _driver.mobilePhoneNumber;
            Email = _driver.emailAddress;
            // NavigationTitle is set after _driver, so it takes the edit heading.
            NavigationTitle = TitleText;
            RaisePropertyChanged(nameof(TitleText));
            RaisePropertyChanged(nameof(CreateText));
        }
    }
}
