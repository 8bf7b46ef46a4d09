/*
 * Shows a driver's posted trucks, each with its own email and push notification switches, and
 * saves only the switches that changed. The constructor starts SetupUI. It checks the network,
 * loads the requested loads for the carrier and user, and keeps the ones whose pickup window has
 * not ended. Each kept load is wrapped in a PostedTruckPresentationModel, with the loaded
 * RequestedLoad held in ReqLoad as the last saved state. The toggle commands change the row flags
 * and compare every row against its ReqLoad to enable or disable saving. SaveCommand sends one
 * request per changed row and, on success, copies the flags back into ReqLoad so that row counts
 * as unchanged again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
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
    public partial class NotificationSettingsPageViewModel : BindableBase
    {
        /// <summary>
        /// Rows bound to the page. SetupUI builds a new collection and assigns it before adding
        /// rows, so the binding receives one property change for the whole list.
        /// </summary>
        private ObservableCollection<PostedTruckPresentationModel> _PostedTruckList;
        /// <summary>
        /// SetupUI sets this to false as soon as any load comes back, and to true only when no row
        /// survives the date filter.
        /// </summary>
        private bool _IsPostATrcuk;
        /// <summary>
        /// True while at least one row's switches differ from its saved ReqLoad values. It is
        /// always changed together with IsSavedButtonColor.
        /// </summary>
        private bool _IsSaveEnabled;
        /// <summary>
        /// Save button colors: EnableColor while there are unsaved changes and DisableColor
        /// otherwise. The button starts with DisableColor.
        /// </summary>
        public const string EnableColor = "#0091EA";
        public const string DisableColor = "#BDBDBD";
        private INavigationService _navigationService;
        private IBrokerageService _brokerageService;
        /// <summary>
        /// Starts at 0 and becomes either 0 or 180 once ExpanderCommand has run.
        /// </summary>
        private int _ExpanderRotation;

        public ObservableCollection<PostedTruckPresentationModel> PostedTruckList
        {
            get { return _PostedTruckList; }
            set { SetProperty(ref _PostedTruckList, value); }
        }

        public bool IsPostATrcuk
        {
            get { return _IsPostATrcuk; }
            set { SetProperty(ref _IsPostATrcuk, value); }
        }

        public bool IsSaveEnabled { get { return _IsSaveEnabled; } set { SetProperty(ref _IsSaveEnabled, value); } }
        public int ExpanderRotation { get { return _ExpanderRotation; } set { SetProperty(ref _ExpanderRotation, value); } }
        public string IsSavedButtonColor { get { return _IsSavedButtonColor; } set { SetProperty(ref _IsSavedButtonColor, value); } }
        private string _IsSavedButtonColor = DisableColor;
        /// <summary>
        /// SetupUI fills this with one entry per equipment category returned by the service.
        /// </summary>
        List<EquipmentListPresentationModel> EquipmentResponseList = new List<EquipmentListPresentationModel>();

        /// <summary>
        /// Working flag for the toggle commands. It is reset to false, then set when any row
        /// differs from its saved state.
        /// </summary>
        public bool IsSave { get; set; }
        /// <summary>
        /// SetupUI is started here without being awaited, so the constructor returns while the
        /// loads are still being fetched.
        /// </summary>
        public NotificationSettingsPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            NavigationTitle = "Notification Settings";
            _brokerageService = brokerageService;
            SetupUI();
        }
        /// <summary>
        /// When the network is unreachable this returns early with only an alert. The loading page
        /// is shown only after that check passes.
        /// </summary>
        public async Task SetupUI()
        {
            CheckGPSTracking();
            CheckBackButtonVisibility();
            BackButtonVisible = true;
            OnPropertyChanged(nameof(BackButtonVisible));
            IsLeft_BarButton_Text_Visible = false;
            Navigation_Title_FontAttributes = FontAttributes.Bold;
            Navigation_TitlteBar_FontSize = "18";
            IsNavigationBar_BottomLine_Visible = false;

            if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
            {
                await Application.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return;
            }
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // Loads are requested for the configured carrier code and the signed-in user's name.
            List<RequestedLoad> reqLoadList = await _brokerageService.GetRequestedLoads(AppConfiguration.CarrierCode, AppConfiguration.User.name); 
            PostedTruckList = new ObservableCollection<PostedTruckPresentationModel>();
            // A null or empty response skips row building and falls through to the empty-state
            // check below.
            if (reqLoadList != null && reqLoadList.Count != 0)
            {
                IsPostATrcuk = false;

                // Newest pickup comes first. Ties on PickUpStart are broken by TruckId, also
                // descending.
                var sortedlist = reqLoadList?.OrderByDescending(x => x.PickUpStart).ThenByDescending(y => y.TruckId);
                // Equipment categories are fetched only when there is at least one load to label.
                List<EquipmentCategory> EquipmentCategory = await _brokerageService.GetEquipmentCategories();
                if (EquipmentCategory != null)
                {
                    foreach (var item in EquipmentCategory)
                    {
                        EquipmentResponseList.Add(new EquipmentListPresentationModel(item));
                    }
                }
                foreach (RequestedLoad item in sortedlist)
                {
                    // Rows whose pickup window ended before today are hidden, so an end date of
                    // yesterday is dropped and today's is kept. A null PickUpEnd makes the lifted
                    // comparison false, so such loads are skipped too.
                    if (item.PickUpEnd?.Date >= DateTime.Today)
                    {
                        // VehicleType matches the load's EquipmentCategory against either a
                        // category's Code or its Description and shows the Description. It is null
                        // when the categories are null or nothing matches. Dates are formatted
                        // day/month/year.
                        PostedTruckPresentationModel postedTruck = new PostedTruckPresentationModel
                        {
                            VehicleType = EquipmentCategory?.Where(a => a.Code == item.EquipmentCategory || a.Description == item.EquipmentCategory)?.FirstOrDefault()?.Description,
                            PickupDate = item.PickUpStart.ToString("dd/MM/yyyy"),
                            DestinationDate = item.PickUpEnd?.ToString("dd/MM/yyyy"),
                            ReqLoad = item
                        };
                        // Origin shows the state alone, or "city, state" when both are set. With
                        // no state it shows the translated anywhere text even if a city is
                        // present, so a city with an empty state still reads as anywhere.
                        if (!string.IsNullOrEmpty(item.PickUpState) && string.IsNullOrEmpty(item.PickUpCity) )
                        {
                            postedTruck.Origin = item.PickUpState;
                        }
                        else if (!string.IsNullOrEmpty(item.PickUpState) && !string.IsNullOrEmpty(item.PickUpCity))
                        {
                            postedTruck.Origin = item.PickUpCity + ", " + item.PickUpState;
                        }
                        else
                        {
                            postedTruck.Origin = Translate("Anywhere_Text");
                        }

                        // Destination follows the same rules as Origin, using the delivery city
                        // and state.
                        if (!string.IsNullOrEmpty(item.DeliveryState) && string.IsNullOrEmpty(item.DeliveryCity))
                        {
                            postedTruck.Destination = item.DeliveryState;
                        }
                        else if (!string.IsNullOrEmpty(item.DeliveryState) && !string.IsNullOrEmpty(item.DeliveryCity))
                        {
                            postedTruck.Destination = item.DeliveryCity + ", " + item.DeliveryState;
                        }
                        else
                        {
                            postedTruck.Destination = Translate("Anywhere_Text");
                        }

                        // The switches start from the saved values, so a fresh row equals its
                        // ReqLoad and saving stays disabled.
                        postedTruck.IsEmail = item.IsEmail;
                        postedTruck.IsPush = item.IsPushNotification;

                        PostedTruckList.Add(postedTruck);
                    }
                }
            }
            // This is also reached when the service returned no loads, or when every load was
            // filtered out by date.
            if (PostedTruckList?.Count == 0)
            {
                IsPostATrcuk = true;
            }
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public DelegateCommand GoBackCommand => new DelegateCommand(async () => {
            await _navigationService.GoBackAsync();
        });

        /// <summary>
        /// Flips the row's email flag and icon, then rescans every row. Both branches do the same
        /// scan and differ only in the new flag value.
        /// </summary>
        public DelegateCommand<PostedTruckPresentationModel> EmailToggleCommand =>
            new DelegateCommand<PostedTruckPresentationModel>((PostedTruckPresentationModel) =>
            {
                IsSave = false;
                if (PostedTruckPresentationModel.IsEmail)
                {
                    PostedTruckPresentationModel.IsEmail = false;
                    PostedTruckPresentationModel.EmailImage = ToggleImage(PostedTruckPresentationModel.EmailImage);
                    foreach (PostedTruckPresentationModel truck in PostedTruckList)
                    {
                        // A row counts as unchanged only when both its email and push flags match
                        // the values last loaded or saved. Switching a row back to its saved value
                        // therefore disables saving again when no other row has changed.
                        if (truck?.IsEmail == truck?.ReqLoad?.IsEmail && truck?.IsPush == truck?.ReqLoad?.IsPushNotification)
                        {
                            continue;
                        }
                        else
                        {
                            IsSave = true;
                        }
                    }
                    // IsSave ends true if any single row differs, whichever row was just toggled.
                    if (IsSave)
                    {
                        IsSavedButtonColor = EnableColor;
                        IsSaveEnabled = true;
                    }
                    else
                    {
                        IsSavedButtonColor = DisableColor;
                        IsSaveEnabled = false;
                    }
                }
                else
                {
                    PostedTruckPresentationModel.IsEmail = true;
                    PostedTruckPresentationModel.EmailImage = ToggleImage(PostedTruckPresentationModel.EmailImage);

                    foreach (PostedTruckPresentationModel truck in PostedTruckList)
                    {
                        if (truck?.IsEmail == truck?.ReqLoad?.IsEmail && truck?.IsPush == truck?.ReqLoad?.IsPushNotification)
                        {
                            continue;
                        }
                        else
                        {
                            IsSave = true;
                        }
                    }
                    if (IsSave)
                    {
                        IsSavedButtonColor = EnableColor;
                        IsSaveEnabled = true;
                    }
                    else
                    {
                        IsSavedButtonColor = DisableColor;
                        IsSaveEnabled = false;
                    }
                }

            });

        /// <summary>
        /// Works the same way as EmailToggleCommand, but on the push flag and PushImage.
        /// </summary>
        public DelegateCommand<PostedTruckPresentationModel> PushToggleCommand =>
            new DelegateCommand<PostedTruckPresentationModel>((PostedTruckPresentationModel) =>
            {
                IsSave = false;
                if (PostedTruckPresentationModel.IsPush)
                {
                    PostedTruckPresentationModel.IsPush = false;
                    PostedTruckPresentationModel.PushImage = ToggleImage(PostedTruckPresentationModel.PushImage);
                    foreach (PostedTruckPresentationModel truck in PostedTruckList)
                    {
                        if (truck?.IsEmail == truck?.ReqLoad?.IsEmail && truck?.IsPush == truck?.ReqLoad?.IsPushNotification)
                        {
                            continue;
                        }
                        else
                        {
                            IsSave = true;
                        }
                    }
                    if (IsSave)
                    {
                        IsSavedButtonColor = EnableColor;
                        IsSaveEnabled = true;
                    }
                    else
                    {
                        IsSavedButtonColor = DisableColor;
                        IsSaveEnabled = false;
                    }
                }
                else
                {
                    PostedTruckPresentationModel.IsPush = true;
                    PostedTruckPresentationModel.PushImage = ToggleImage(PostedTruckPresentationModel.PushImage);
                    foreach (PostedTruckPresentationModel truck in PostedTruckList)
                    {
                        if (truck?.IsEmail == truck?.ReqLoad?.IsEmail && truck?.IsPush == truck?.ReqLoad?.IsPushNotification)
                        {
                            continue;
                        }
                        else
                        {
                            IsSave = true;
                        }
                    }
                    if (IsSave)
                    {
                        IsSavedButtonColor = EnableColor;
                        IsSaveEnabled = true;
                    }
                    else
                    {
                        IsSavedButtonColor = DisableColor;
                        IsSaveEnabled = false;
                    }
                }

            });
        /// <summary>
        /// Sends one request per changed row, in list order. It keeps going after a failed request,
        /// so later rows are still tried.
        /// </summary>
        public DelegateCommand SaveCommand => new DelegateCommand(async () =>
        {
            try
            {
                if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                {
                    await Application.Current.MainPage.DisplayAlert(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                    return;
                }
                bool saveFailed = false;
                foreach (PostedTruckPresentationModel postedTruck in PostedTruckList)
                {
                    // Rows that match their ReqLoad are skipped, so unchanged settings are not
                    // sent again.
                    if (postedTruck?.IsEmail == postedTruck?.ReqLoad?.IsEmail && postedTruck?.IsPush == postedTruck?.ReqLoad?.IsPushNotification)
                    {
                        continue;
                    }
                    else
                    {
                        // The request reuses the stored posting fields from ReqLoad, including
                        // TruckId as TruckPostingId and TruckPostingNotificationId. Only the two
                        // switch values come from the row, and rate, blind posting and notes are
                        // sent as fixed values.
                        RequestLoadsModal requestLoadsModal = new RequestLoadsModal();
                        requestLoadsModal.CountryCode = "EU";
                        requestLoadsModal.IsAvailable = postedTruck.ReqLoad.IsAvailable;
                        requestLoadsModal.DriverUserName = AppConfiguration.User.name;
                        requestLoadsModal.PickUpCity = postedTruck.ReqLoad.PickUpCity;
                        requestLoadsModal.PickUpState = postedTruck.ReqLoad.PickUpState;
                        requestLoadsModal.PickUpRadius = postedTruck.ReqLoad.PickUpRadius;
                        requestLoadsModal.DeliveryCity = postedTruck.ReqLoad.DeliveryCity;
                        requestLoadsModal.DeliveryRadius = postedTruck.ReqLoad.DeliveryRadius;
                        requestLoadsModal.DeliveryState = postedTruck.ReqLoad.DeliveryState;
                        requestLoadsModal.PickUpStart = postedTruck.ReqLoad.PickUpStart;
                        requestLoadsModal.PickUpEnd = postedTruck.ReqLoad.PickUpEnd;
                        requestLoadsModal.EquipmentCategory = postedTruck.ReqLoad.EquipmentCategory;
                        requestLoadsModal.RatePerMile = null;
                        requestLoadsModal.BlindPosting = false;
                        requestLoadsModal.Notes = string.Empty;
                        requestLoadsModal.CarrierId = AppConfiguration.CarrierCode;
                        requestLoadsModal.TruckPostingId = postedTruck.ReqLoad.TruckId;
                        requestLoadsModal.IsEmail = postedTruck.IsEmail;
                        requestLoadsModal.PickupLatitude = postedTruck.ReqLoad.PickupLatitude;
                        requestLoadsModal.PickupLongitude = postedTruck.ReqLoad.PickupLongitude;
                        requestLoadsModal.DeliveryLatitude = postedTruck.ReqLoad.DeliveryLatitude;
                        requestLoadsModal.DeliveryLongitude = postedTruck.ReqLoad.DeliveryLongitude;
                        requestLoadsModal.IsPushNotification = postedTruck.IsPush;
                        requestLoadsModal.TruckPostingNotificationId = postedTruck.ReqLoad.TruckPostingNotificationId;

                        // One analytics event is logged before each request.
                        AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Notification Settings", "Post a Truck", "Save", "Edit Setting");

                        DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                        var response = await _brokerageService.RequestLoadAvailability(requestLoadsModal);
                        // On success the sent values are copied into ReqLoad, so this row matches
                        // on later scans and is not sent again.
                        if (response)
                        {
                            postedTruck.ReqLoad.IsEmail = postedTruck.IsEmail;
                            postedTruck.ReqLoad.IsPushNotification = postedTruck.IsPush;
                            // Saving is disabled after each success even if an earlier row failed.
                            // The saveFailed check after the loop restores the enabled state in
                            // that case.
                            IsSavedButtonColor = DisableColor;
                            IsSaveEnabled = false;
                        }
                        else
                        {
                            // The loading page is hidden before the alert; the next changed row
                            // shows it again. A failed row keeps flags that differ from ReqLoad,
                            // so it still counts as changed.
                            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                            saveFailed = true;
                            await DialogHelper.DisplayAlertAsync(Translate("error"), "Try again.", Translate("Dismiss_Text"));
                        }
                    }
                }
                // Re-enables saving when any request failed, overriding a later success that
                // disabled it.
                if (saveFailed)
                {
                    IsSavedButtonColor = EnableColor;
                    IsSaveEnabled = true;
                }
            }
            finally
            {
                // Runs on every exit from the try block, including the early network return and
                // exceptions from the service.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            }
        });
        /// <summary>
        /// Toggles the arrow rotation between 0 and 180. Any value other than 180 goes to 180.
        /// </summary>
        public DelegateCommand ExpanderCommand => new DelegateCommand(() =>
        {
            if (ExpanderRotation == 180)
            {
                ExpanderRotation = 0;
            }
            else
            {
                ExpanderRotation = 180;
            }
        });
    }
}
