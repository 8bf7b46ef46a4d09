using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Contact support: the driver's name, phone and e-mail (filled from the profile), the kind
    /// of help, an order number for missing loads, the rep and a description; sending e-mails
    /// support and shows the success pop-up.
    /// </summary>
    public class ContactSupportPageViewModel : BindableBase
    {
        public const string MissingOrders = "Missing Orders/Loads";

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private string _firstName, _lastName, _phone, _email, _supportType, _orderNumber, _carrierRep, _description;
        private bool _isOrderNumberText, _isSending;
        private string _errorText;

        public ContactSupportPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            dialogService = pageDialogService;
            SubmitCommand = new Command(async () => await Submit());
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
        }

        public ICommand SubmitCommand { get; }
        public ICommand GoBackCommand { get; }

        /// <summary>The kinds of help; the page matches "New User Setup" and "Missing Orders/Loads" by text.</summary>
        public List<string> SupportTypes { get; } = new List<string> { "New User Setup", MissingOrders, "Payments", "App Issue", "Other" };

        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string Phone { get => _phone; set => SetProperty(ref _phone, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }
        public string SupportType { get => _supportType; set => SetProperty(ref _supportType, value); }
        public string OrderNumber { get => _orderNumber; set => SetProperty(ref _orderNumber, value); }
        public string CarrierRep { get => _carrierRep; set => SetProperty(ref _carrierRep, value); }
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        /// <summary>Shows the order number field; set by the page for "Missing Orders/Loads".</summary>
        public bool IsOrderNumberText { get => _isOrderNumberText; set => SetProperty(ref _isOrderNumberText, value); }

        /// <summary>What is missing before the request can be sent; empty when nothing is.</summary>
        public string ErrorText { get => _errorText; set => SetProperty(ref _errorText, value); }

        /// <summary>
        /// Fills the driver's details from the stored profile, or from the server's when none is stored.
        /// </summary>
        public async Task LoadScreenDataAsync()
        {
            if (!App.IsUserLoggedIn || Email != null)
                return;
            var profile = AppConfiguration.UserPreference;
            if (profile == null)
            {
                try
                {
                    profile = (await _brokerageService.GetUserProfile(AppConfiguration.User.name))?.userPreference;
                    AppConfiguration.UserPreference = profile;
                }
                catch (Exception)
                {
                    // The driver types the details in when the server can't be reached.
                }
            }
            Email = profile?.email ?? AppConfiguration.User.name;
            FirstName = profile?.firstName;
            LastName = profile?.lastName;
            Phone = profile?.phoneNumber;
        }

        /// <summary>A new user gets help by signing up.</summary>
        public async void OpenSignUpPage()
        {
            await _navigationService.NavigateAsync("SignUpPage");
        }

        /// <summary>
        /// Sends the request when the name, phone, e-mail, kind and description (and, for missing
        /// loads, the order number) are filled. Returns whether the server took it.
        /// </summary>
        public async Task<bool> Submit()
        {
            if (_isSending)
                return false;
            var missing = string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName) || string.IsNullOrWhiteSpace(Phone)
                || string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(SupportType) || string.IsNullOrWhiteSpace(Description)
                || (SupportType == MissingOrders && string.IsNullOrWhiteSpace(OrderNumber));
            ErrorText = missing ? Translate("allFieldsRequired") : string.Empty;
            if (missing || !await ShouldProceedIfNoInternet())
                return false;
            _isSending = true;
            try
            {
                var request = new SubmitFeedbackRequest
                {
                    CarrierName = AppConfiguration.CarrierName,
                    EmailId = Email.Trim(),
                    PhoneNumber = Phone.Trim(),
                    Comments = $"{FirstName.Trim()} {LastName.Trim()}: {Description.Trim()}",
                    SupportType = SupportType,
                    CarrierRep = CarrierRep,
                    IsEurope = IsEurope,
                    DeviceOSVersion = DeviceInfo.VersionString,
                    DeviceModel = DeviceInfo.Model,
                    AppVersion = AppInfo.VersionString,
                    TruckPlateNumber = AppConfiguration.LicensePlateNumber,
                    OrderNumber = SupportType == MissingOrders ? OrderNumber.Trim() : null
                };
                bool sent;
                try
                {
                    sent = await _brokerageService.ContactSupportEmail(request);
                }
                catch (Exception)
                {
                    sent = false;
                }
                if (!sent)
                {
                    if (dialogService != null)
                        await dialogService.DisplayAlertAsync(Translate("error"), Translate("supportRequestFailed"), Translate("Dismiss_Text"));
                    return false;
                }
                await _navigationService.NavigateAsync("ContactSupportSuccessPage", new NavigationParameters { { "isMailSent", true } });
                return true;
            }
            finally
            {
                _isSending = false;
            }
        }
    }
}
