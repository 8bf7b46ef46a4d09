/*
 * Builds the post-a-truck form and sends it to the brokerage service as a truck posting, either
 * new or an update of a truck handed in by navigation. OnNavigatedTo fills the form in edit mode
 * and takes back the equipment list the selection page returns; OpenEquipment hands that list out.
 * PostTruck validates, checks the network, shows the loading page around the request, then opens
 * the success pop-up. EditedTruck and IsEdit, set only in OnNavigatedTo, decide whether the
 * request carries the existing truck's id, radii and notification settings, and whether
 * DeleteTruck can do anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Post a truck: where it is ("City, ST"), where it would go, its equipment (chosen on the
    /// equipment page in posted-truck mode) and the pick-up dates; posting sends the request to the
    /// server and shows the success pop-up. Opened with a posted truck ("PostedTruck") it edits
    /// that truck, and can delete it.
    /// </summary>
    public class PostATruckPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private string _originText, _destinationText, _errorText;
        private DateTime _pickUpStartDate = DateTime.Today, _pickUpEndDate = DateTime.Today;
        private bool _isErrorVisible, _isEdit;

        public PostATruckPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            NavigationTitle = Translate("postATpostAT4720");
            BackButtonVisible = true;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            EquipmentCommand = new Command(async () => await OpenEquipment());
            PostTruckCommand = new Command(async () => await PostTruck());
            DeleteCommand = new Command(async () => await DeleteTruck());
        }

        public ICommand GoBackCommand { get; }
        public ICommand EquipmentCommand { get; }
        public ICommand PostTruckCommand { get; }
        public ICommand DeleteCommand { get; }

        public string PostAtruck => Translate("postATpostAT4720").ToUpper();
        public string DeleteText => Translate("delete").ToUpper();

        public string OriginText { get => _originText; set => SetProperty(ref _originText, value); }
        public string DestinationText { get => _destinationText; set => SetProperty(ref _destinationText, value); }
        /// <summary>
        /// A start after the end moves the end to it.
        /// </summary>
        public DateTime PickUpStartDate
        {
            get => _pickUpStartDate;
            // For example, with the end on the 8th, setting the start to the 10th also moves the
            // end to the 10th; moving the start earlier leaves the end alone.
            set { SetProperty(ref _pickUpStartDate, value); if (PickUpEndDate < value) PickUpEndDate = value; }
        }
        public DateTime PickUpEndDate { get => _pickUpEndDate; set => SetProperty(ref _pickUpEndDate, value); }
        public string ErrorText { get => _errorText; set => SetProperty(ref _errorText, value); }
        public bool IsErrorVisible { get => _isErrorVisible; set => SetProperty(ref _isErrorVisible, value); }
        public bool IsEdit { get => _isEdit; set => SetProperty(ref _isEdit, value); }

        /// <summary>
        /// The equipment rows the equipment page shows and hands back; the selected one is the
        /// truck's.
        /// </summary>
        public List<EquipmentListPresentationModel> EquipmentList { get; set; } = new List<EquipmentListPresentationModel>();
        /// <summary>
        /// If several rows are flagged, only the first counts; with none flagged this is null and
        /// PostTruck stops with an error.
        /// </summary>
        public EquipmentListPresentationModel SelectedEquipment => EquipmentList?.FirstOrDefault(e => e.isSelected);
        /// <summary>
        /// Computed from EquipmentList, whose setter raises no change notification, so
        /// OnNavigatedTo raises EquipmentText's change by hand after replacing the list.
        /// </summary>
        public string EquipmentText => SelectedEquipment?.Description ?? Translate("Select_Equipment_Text");

        /// <summary>
        /// The truck being edited; null for a new posting.
        /// </summary>
        public RequestedLoad EditedTruck { get; private set; }

        public async Task OpenEquipment()
        {
            // Categories are fetched only while the list is empty, so later visits reuse the same
            // rows and keep the selection made on the equipment page. For a new posting
            // EditedTruck is null, so no row starts selected.
            if (EquipmentList.Count == 0)
            {
                var categories = await _brokerageService.GetEquipmentCategories();
                EquipmentList = categories.Select(c => new EquipmentListPresentationModel(c) { isSelected = c.Code == EditedTruck?.EquipmentCategory }).ToList();
            }
            // The true "PostATruckPage" flag puts the equipment page in posted-truck mode.
            await _navigationService.NavigateAsync("MultipleEquipmentSelectionPage", new NavigationParameters { { "EquipmentFilterList", EquipmentList }, { "PostATruckPage", true } });
        }

        /// <summary>
        /// Checks the form, then posts (or updates) the truck. False when the form is wrong or the
        /// server refused it.
        /// </summary>
        public async Task<bool> PostTruck()
        {
            // Only the origin is required; an empty destination gives (null, null) and is sent as
            // is.
            var origin = SplitCityState(OriginText);
            var destination = SplitCityState(DestinationText);
            // Both parts are null only for blank or "Anywhere" text, so a state without a city,
            // such as "OH", passes.
            if (origin.State == null && origin.City == null)
            {
                return ShowError(Translate("origin"));
            }
            if (SelectedEquipment == null)
            {
                return ShowError(Translate("Select_Equipment_Text"));
            }
            // The start setter keeps the end from falling behind it, but PickUpEndDate can still
            // be set earlier directly, so this check is still needed.
            if (PickUpEndDate.Date < PickUpStartDate.Date)
            {
                return ShowError(Translate("pickup5355"));
            }
            IsErrorVisible = false;
            // Checked before anything is sent or the loading page is shown, so a failed check
            // leaves the form untouched.
            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                await DialogHelper.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return false;
            }

            // Radii, posting id and notification settings come from EditedTruck, so an update
            // keeps them; for a new posting they are null and the notification flags false.
            var request = new RequestLoadsModal
            {
                CountryCode = "EU",
                IsAvailable = true,
                DriverUserName = AppConfiguration.User?.name,
                PickUpCity = origin.City,
                PickUpState = origin.State,
                PickUpRadius = EditedTruck?.PickUpRadius,
                DeliveryCity = destination.City,
                DeliveryState = destination.State,
                DeliveryRadius = EditedTruck?.DeliveryRadius,
                PickUpStart = PickUpStartDate.Date,
                // The last day: the truck's search adds PickUpEndTime (23:59) to it.
                PickUpEnd = PickUpEndDate.Date,
                EquipmentCategory = SelectedEquipment.Code,
                BlindPosting = false,
                Notes = string.Empty,
                CarrierId = AppConfiguration.CarrierCode,
                TruckPostingId = EditedTruck?.TruckId,
                IsEmail = EditedTruck?.IsEmail ?? false,
                IsPushNotification = EditedTruck?.IsPushNotification ?? false,
                TruckPostingNotificationId = EditedTruck?.TruckPostingNotificationId,
            };
            // The analytics event's last value tells an update from a new posting.
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Post A Truck", "Post A Truck", IsEdit ? "Update" : "Post");
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            bool posted;
            try
            {
                // The finally block hides the loading page even if this call throws; the exception
                // still leaves PostTruck.
                posted = await _brokerageService.RequestLoadAvailability(request);
            }
            finally
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
            // On refusal the page stays open with the form as entered, so the driver can post
            // again.
            if (!posted)
            {
                await DialogHelper.DisplayAlertAsync(Translate("error"), "Try again.", Translate("Dismiss_Text"));
                return false;
            }
            var parameters = new NavigationParameters();
            // Without "Update" the pop-up is opened with empty parameters.
            if (IsEdit)
            {
                parameters.Add("Update", true);
            }
            await _navigationService.NavigateAsync("PostATruckSuccessPopupPage", parameters);
            return true;
        }

        /// <summary>
        /// Deletes the truck being edited and goes back to the posted trucks.
        /// </summary>
        public async Task<bool> DeleteTruck()
        {
            // A new posting has nothing to delete, so this returns false without any message.
            if (EditedTruck == null)
            {
                return false;
            }
            // Unlike PostTruck, no network check or loading page precedes this call.
            var deleted = await _brokerageService.DeletePostedTruck(EditedTruck.TruckId);
            if (!deleted)
            {
                await DialogHelper.DisplayAlertAsync(Translate("error"), "Try again.", Translate("Dismiss_Text"));
                return false;
            }
            await _navigationService.GoBackAsync();
            return true;
        }

        /// <summary>
        /// Returns false so each validation branch in PostTruck can return it directly.
        /// </summary>
        bool ShowError(string text)
        {
            ErrorText = text;
            IsErrorVisible = true;
            return false;
        }

        /// <summary>
        /// "Columbus, OH" to (Columbus, OH); a text without a comma is a state alone; "Anywhere"
        /// or nothing to neither.
        /// </summary>
        static (string City, string State) SplitCityState(string text)
        {
            if (string.IsNullOrWhiteSpace(text) || text.Trim() == Translate("Anywhere_Text"))
            {
                return (null, null);
            }
            // Splits on every comma but uses only the first two parts: "Columbus, OH, US" gives
            // ("Columbus", "OH").
            var parts = text.Split(',');
            return parts.Length > 1 ? (parts[0].Trim(), parts[1].Trim()) : (null, parts[0].Trim());
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Prism does not await this async void handler, so the page can show before the equipment
        /// list arrives.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("PostedTruck"))
            {
                // In edit mode the form is filled from the truck: its origin and destination
                // texts, its pick-up dates and its equipment category.
                var truck = parameters.GetValue<PostedTruckPresentationModel>("PostedTruck");
                EditedTruck = truck.ReqLoad;
                IsEdit = true;
                OriginText = truck.Origin;
                DestinationText = truck.Destination;
                // The start is set first because its setter may lift the end; the end is then set
                // right after. A truck without an end date gets its start day as the end.
                PickUpStartDate = EditedTruck.PickUpStart.Date;
                PickUpEndDate = EditedTruck.PickUpEnd?.Date ?? EditedTruck.PickUpStart.Date;
                var categories = await _brokerageService.GetEquipmentCategories();
                // The row whose code matches the truck's category is preselected, which
                // OpenEquipment then reuses because the list is no longer empty.
                EquipmentList = categories.Select(c => new EquipmentListPresentationModel(c) { isSelected = c.Code == EditedTruck.EquipmentCategory }).ToList();
                OnPropertyChanged(nameof(EquipmentText));
            }
            // Checked after "PostedTruck", so a list handed back by the equipment page replaces
            // the one built here.
            if (parameters.ContainsKey("EquipmentFilterList"))
            {
                EquipmentList = parameters.GetValue<List<EquipmentListPresentationModel>>("EquipmentFilterList");
                OnPropertyChanged(nameof(EquipmentText));
            }
            // The success pop-up closed: the posting is done.
            if (parameters.ContainsKey("PostATruckPage"))
            {
                await _navigationService.GoBackAsync();
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
