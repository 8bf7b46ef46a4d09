/*
 * Edits the driver's first name, last name and phone. On first arrival, LoadProfile fills the
 * fields from the cached preference or, failing that, from the server, and caches what it gets.
 * Save flags every blank field and stops on any flag or when ShouldProceedIfNoInternet returns
 * false. Otherwise it sends the trimmed values with the unchanged e-mail and carrier code and
 * shows an alert on failure. On success it patches the cache and opens the success pop-up. The
 * error flags drive the border and header colours through RaiseErrorColours.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Edit profile: first and last name and phone are required; saving sends them to the
    /// server and shows the success pop-up. The e-mail can't be changed here.
    /// </summary>
    public class EditUserProfilePageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private string _firstName, _lastName, _phone, _email;
        /// <summary>
        /// Set only by Save; each setter also refreshes the colours that derive from the flags.
        /// </summary>
        private bool _firstNameErrorVisible, _lastNameErrorVisible, _phoneErrorVisible;

        public EditUserProfilePageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService) : base(navigationService)
        {
            dialogService = pageDialogService;
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            SaveCommand = new Command(async () => await Save());
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            OpenEmail = new Command(async () => await Launcher.OpenAsync(new Uri("mailto:" + FeedbackEmail)));
        }

        public ICommand SaveCommand { get; }
        public ICommand GoBackCommand { get; }
        public ICommand OpenEmail { get; }

        public string TitleText => Translate("editProfile");
        public string AllFieldsRequiredText => Translate("allFieldsRequired");
        /// <summary>
        /// Turns to the error colour as soon as any one field is flagged, and turns back once Save
        /// clears all three.
        /// </summary>
        public Color AllFieldsRequiredTextColor => FirstNameErrorVisible || LastNameErrorVisible || PhoneErrorVisible ? Color.FromHex(ERROR_COLOR) : Color.FromHex("#333333");
        public string FirstNameText => Translate("firstName");
        public string LastNameText => Translate("lastName");
        public string PhoneText => Translate("phone");
        public string CountryCodeText => Translate("countryCode");
        public string EmailText => Translate("email");
        public string RequiredText => Translate("requiredText");
        public string PhoneRequiredText => Translate("phoneRequiredText");
        public string Description_Text1 => Translate("changeEmailText");
        public string FeedbackEmail => AppConfiguration.SupportEmail;
        public string SaveText => Translate("save").ToUpper();
        public string CountryCode => "+1";
        public bool CountryCodeErrorVisible => false;
        public Color CountryCodeBorder => Color.FromHex(DEFAULT_BORDER_COLOR);

        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string Phone { get => _phone; set => SetProperty(ref _phone, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }

        public bool FirstNameErrorVisible
        {
            get => _firstNameErrorVisible;
            // The borders and the header colour are computed, so without this call the view would
            // keep the old colours.
            set { SetProperty(ref _firstNameErrorVisible, value); RaiseErrorColours(); }
        }

        public bool LastNameErrorVisible
        {
            get => _lastNameErrorVisible;
            set { SetProperty(ref _lastNameErrorVisible, value); RaiseErrorColours(); }
        }

        public bool PhoneErrorVisible
        {
            get => _phoneErrorVisible;
            set { SetProperty(ref _phoneErrorVisible, value); RaiseErrorColours(); }
        }

        public Color FirstNameBorder => FieldBorder(FirstNameErrorVisible);
        public Color LastNameBorder => FieldBorder(LastNameErrorVisible);
        public Color PhoneBorder => FieldBorder(PhoneErrorVisible);

        /// <summary>
        /// Raises all four colour properties whichever flag changed. Each border reads only its own
        /// flag, so the extra raises just re-read unchanged values.
        /// </summary>
        private void RaiseErrorColours()
        {
            RaisePropertyChanged(nameof(FirstNameBorder));
            RaisePropertyChanged(nameof(LastNameBorder));
            RaisePropertyChanged(nameof(PhoneBorder));
            RaisePropertyChanged(nameof(AllFieldsRequiredTextColor));
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Email doubles as the loaded marker. Once LoadProfile has found an e-mail, a return
            // from the success pop-up keeps what the user typed instead of reloading the fields.
            if (Email == null)
                await LoadProfile();
        }

        /// <summary>
        /// Fills the fields from the stored profile, or from the server's when none is stored.
        /// </summary>
        public async Task LoadProfile()
        {
            var profile = AppConfiguration.UserPreference;
            // The server is asked only when nothing is cached and AppConfiguration.User is set;
            // with no user the fields all stay empty.
            if (profile == null && AppConfiguration.User != null)
            {
                try
                {
                    profile = (await _brokerageService.GetUserProfile(AppConfiguration.User.name))?.userPreference;
                    // Cached even when null, so a failed lookup is tried again on the next load.
                    AppConfiguration.UserPreference = profile;
                }
                catch (Exception)
                {
                    // The fields stay empty when the server can't be reached.
                }
            }
            // With no e-mail in the profile, this falls back to the user's name.
            Email = profile?.email ?? AppConfiguration.User?.name;
            FirstName = profile?.firstName;
            LastName = profile?.lastName;
            Phone = profile?.phoneNumber;
        }

        /// <summary>
        /// Shows the required message under each empty field; with all filled, sends them.
        /// Returns whether the server took the change.
        /// </summary>
        public async Task<bool> Save()
        {
            // All three flags are set before any check, so every blank field shows its message at
            // once; text made only of whitespace counts as blank.
            FirstNameErrorVisible = string.IsNullOrWhiteSpace(FirstName);
            LastNameErrorVisible = string.IsNullOrWhiteSpace(LastName);
            PhoneErrorVisible = string.IsNullOrWhiteSpace(Phone);
            if (FirstNameErrorVisible || LastNameErrorVisible || PhoneErrorVisible)
                return false;
            // Reached only with all fields filled, so the Trim calls below never see null.
            if (!await ShouldProceedIfNoInternet())
                return false;

            // Names and phone go out with surrounding spaces dropped. The e-mail is sent
            // unchanged, since this page cannot edit it.
            var request = new UpdateUserProfileRequest
            {
                firstName = FirstName.Trim(),
                lastName = LastName.Trim(),
                phoneNumber = Phone.Trim(),
                emailId = Email,
                carrierId = AppConfiguration.CarrierCode
            };
            bool updated;
            // A thrown error is treated as the same failure as a false reply, so both reach the
            // alert below.
            try
            {
                updated = await _brokerageService.UpdateUserProfile(request);
            }
            catch (Exception)
            {
                updated = false;
            }
            if (!updated)
            {
                // Without a dialog service the failure shows nothing, but Save still returns
                // false.
                if (dialogService != null)
                    await dialogService.DisplayAlertAsync(Translate("error"), Translate("profileUpdateFailed"), Translate("Dismiss_Text"));
                return false;
            }
            // The cache is patched with the trimmed values, so the next LoadProfile shows them
            // without a server call. With no cache, the next load fetches from the server instead.
            if (AppConfiguration.UserPreference != null)
            {
                AppConfiguration.UserPreference.firstName = request.firstName;
                AppConfiguration.UserPreference.lastName = request.lastName;
                AppConfiguration.UserPreference.phoneNumber = request.phoneNumber;
            }
            // Pushed on top of this page. Its close pops back here, where Email is already set, so
            // OnNavigatedTo does not reload.
            await _navigationService.NavigateAsync("EditProfileSuccessPage");
            return true;
        }
    }
}
