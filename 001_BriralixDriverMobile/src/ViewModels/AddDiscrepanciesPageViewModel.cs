/*
 * Runs the incident-report screen for one delivery stop: the driver answers whether the stop was
 * completed, types a description, can attach a photo, and then sends the report. OnNavigatedTo
 * takes in the move detail, the consolidated services and the stop number, and later handles the
 * camera and preview parameters that end in DisplayImageView storing a base64 image and a file
 * name. SendReportClicked acts only after SearchText_TextChanged has seen non-blank text. It
 * uploads the photo when paperworkImage is set, then sends a transport event with the description
 * as its comment, records preferences for the stop, and navigates back with a flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Bindable state for the discrepancy page; Prism calls the navigation callbacks when the page
    /// is entered and re-entered.
    /// </summary>
    public class AddDiscrepanciesPageViewModel : BindableBase, INavigatedAware, INavigationAware
    {
        INavigationService _navigationService;
        readonly IBrokerageService _brokerageService;

        string _borderColor;
        string _fileName;
        /// <summary>
        /// Image names for the Yes and No radio buttons; Yes starts selected, matching the initial
        /// IsStopCompleted of true.
        /// </summary>
        string _selectedSource = "radio_selected_blue";
        string _notSelectedSource = "radio_unselected_blue";
        bool _sendEnabled;
        string _description;
        /// <summary>
        /// Grey used while sending is disabled; SearchText_TextChanged restores this exact value
        /// when the description is blank.
        /// </summary>
        string _backgroundColor = "#BDBDBD";
        bool _isPlaceholderVisible;
        bool _isFileNameVisible;
        bool _isAddPhotoVisible= true;
        /// <summary>
        /// Set only by DisplayImageView and sent as base64FileContent in the upload request.
        /// </summary>
        string base64Image;

        /// <summary>
        /// Stays null unless the ConsolidateArrivalServices parameter arrives; its customer order
        /// numbers feed PopulateConsolidatedTripOrderCodes in both requests.
        /// </summary>
        public List<MoveService> ConsolidatedMoveServices;
        /// <summary>
        /// One-based stop index: sending reads services[StopNumber - 1], so it must be at least 1
        /// and no larger than the number of services.
        /// </summary>
        public int StopNumber;

        MoveDetail _moveDetail { get; set; }
        List<Models.PODPreviewModel> ImagesList { get; set; } = new List<Models.PODPreviewModel>();

        public string TitleText => BindableBase.Translate("reportIncid472");

        public string DeliveryText => BindableBase.Translate("canyoucompl4205");

        public string PleaseDescribeText => BindableBase.Translate("pleasedescr1003");

        public string DescriptionPlaceHolderText => BindableBase.Translate("describeInc3248");

        public string SendReportText => BindableBase.Translate("sendReport9272");

        public string YesText => BindableBase.Translate("yes").ToLower().ToUpperFirstLetter();

        public string NoText => BindableBase.Translate("no");

        public string AddPhotoText => BindableBase.Translate("pleaseaddph573");

        public string PhotoText => BindableBase.Translate("addPhoto7002");

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; OnPropertyChanged("FileName"); }
        }

        public string BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; OnPropertyChanged("BackgroundColor"); }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public bool SendEnabled
        {
            get
            {
                return _sendEnabled;
            }

            set
            {
                _sendEnabled = value;
                OnPropertyChanged("SendEnabled");
            }
        }

        public bool IsPlaceholderVisible
        {
            get
            {
                return _isPlaceholderVisible;
            }
            set
            {
                _isPlaceholderVisible = value;
                OnPropertyChanged("IsPlaceholderVisible");
            }
        }
        public bool IsFileNameVisible
        {
            get
            {
                return _isFileNameVisible;
            }
            set
            {
                _isFileNameVisible = value;
                OnPropertyChanged("IsFileNameVisible");
            }
        }

        public bool IsAddPhotoVisible
        {
            get
            {
                return _isAddPhotoVisible;
            }
            set
            {
                _isAddPhotoVisible = value;
                OnPropertyChanged("IsAddPhotoVisible");
            }
        }

        public string BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                OnPropertyChanged("BorderColor");
            }
        }

      

        public string SelectedSource
        {
            get { return _selectedSource; }
            set { _selectedSource = value; OnPropertyChanged("SelectedSource"); }
        }

        public string NotSelectedSource
        {
            get { return _notSelectedSource; }
            set { _notSelectedSource = value; OnPropertyChanged("NotSelectedSource"); }
        }

        public ICommand IncidentToBeReportedCommand { get; set; }

        public ICommand TextChangedCommand { get; set; }

        public ICommand UnFocusedCommand { get; set; }

        public ICommand FocusedCommand { get; set; }

        public ICommand SendCommand { get; set; }
        
        public ICommand GoBackCommand { get; set; }
        
        public ICommand AddPhotoCommand { get; set; }

        /// <summary>
        /// Null until ConsolidateArrivalServices is received, then true only for a non-empty list;
        /// copied into both the upload and the transport event.
        /// </summary>
        public bool? IsConsolidatedStop { get; set; }

        /// <summary>
        /// Defaults to true so a report sent without touching the radios counts the stop as
        /// completed.
        /// </summary>
        bool IsStopCompleted { get; set; } = true;

        public AddDiscrepanciesPageViewModel(INavigationService navigationService,
            IBrokerageService brokerageService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            dialogService = pageDialogService;
            BorderColor = DEFAULT_BORDER_COLOR;

            // The parameter is expected to be "Yes" or "No"; any other string changes nothing.
            IncidentToBeReportedCommand = new Command<string>((string str) =>
            {
                switch (str)
                {
                    case "Yes":
                        IsStopCompleted = true;
                        SelectedSource = "radio_selected_blue";
                        NotSelectedSource = "radio_unselected_blue";
                        break;
                    case "No":
                        IsStopCompleted = false;
                        SelectedSource = "radio_unselected_blue";
                        NotSelectedSource = "radio_selected_blue";
                        break;
                }
            });

            FocusedCommand = new Command(() =>
            {
                BorderColor = TEXT_BLUE_COLOR;
                IsPlaceholderVisible = false;
            });

            // Restores the default border and shows the placeholder again only when the
            // description is null or whitespace.
            UnFocusedCommand = new Command(() =>
            {
                BorderColor = DEFAULT_BORDER_COLOR;
                if (!string.IsNullOrWhiteSpace(_description))
                {
                    if (_description.Length > 0)
                    {
                        IsPlaceholderVisible = false;
                        return;
                    }
                }
                IsPlaceholderVisible = true;
            });

            TextChangedCommand = new Command(SearchText_TextChanged);

            SendCommand = new Command(SendReportClicked);

            GoBackCommand = new Command(GoBackClicked);

            AddPhotoCommand = new Command(AddPhotoClicked);

            IsPlaceholderVisible = true;
        }

        /// <summary>
        /// Clears earlier crops and opens the action sheet, passing PageName so the sheet knows the
        /// caller; the photo comes back to this page through the parameters OnNavigatedTo handles.
        /// </summary>
        async void AddPhotoClicked()
        {
            CroppedImagesList?.Clear();
            NavigationParameters navigationParam = new NavigationParameters
            {
                { "PageName", "AddDiscrepanciesPage" },
            };
            await _navigationService.NavigateAsync("ActionSheetPage", navigationParam);
        }

        async void GoBackClicked()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Does nothing but log while SendEnabled is false; when offline it only shows LoginPopUp,
        /// and only if GetNetworkErrorMessage returns parameters.
        /// </summary>
        async void SendReportClicked()
        {
            _brokerageService.SendLogs("IN SendReportClicked");
            if (SendEnabled)
            {
                // Null when there are no consolidated services, because of the null-conditional
                // operators.
                var consolidatedCustomerOrderNumbers = ConsolidatedMoveServices?.Select(ms => ms.customerOrderNumber)?.ToList();
                if (!DependencyService.Get<IDeviceSettingsService>().isNetworkReachable())
                {
                    var navigationParam = GetNetworkErrorMessage();
                    if (navigationParam != null)
                        await _navigationService.NavigateAsync("LoginPopUp", navigationParam);
                }
                else
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    // Starts as the bare description; a successful upload appends a space and the
                    // file name, for example "Box damaged" and "DXPO_7.jpg" give "Box damaged
                    // DXPO_7.jpg", while a failed upload leaves the description alone.
                    string DescriptionAndFileName = Description;
                    if (paperworkImage != null)
                    {
                        DocumentUploadRequest request = new DocumentUploadRequest();
                        request.base64FileContent = base64Image;
                        request.documentName = FileName;
                        request.isIberianLoad = _moveDetail?.isIberianTrip == true;
                        // Takes the third dash-separated segment, so "A-B-C" yields "C"; the
                        // carrier code needs at least two dashes.
                        request.carrierId = AppConfiguration.CarrierCode.Split('-')[2];
                        request.orderCode = _moveDetail.services[StopNumber - 1].customerOrderNumber;
                        // Takes the second dash-separated segment, so "X-123" yields "123"; the
                        // transport event below uses ExtractIdentifier for the trip code instead.
                        request.tripCode = _moveDetail.loadIdentifier.Split('-')[1];
                        request.invoiceAmount = "";
                        request.invoiceNumber = "";
                        request.documentTypeCode = "OTHER";
                        request.userName = AppConfiguration.User?.name;
                        request.isConsolidatedStop = IsConsolidatedStop;
                        request.consolidatedTripOrderCodes = PopulateConsolidatedTripOrderCodes(consolidatedCustomerOrderNumbers,
                            _moveDetail.loadIdentifier.ExtractIdentifier('-'));

                        var response = await _brokerageService.UploadDocument(request, true);
                        DescriptionAndFileName = response.IsError ? Description : (Description + " " + this.FileName);
                    }

                    // The event time is the recorded delivery arrival, parsed with the invariant
                    // culture and converted to UTC, or the current UTC time when no arrival is
                    // stored.
                    TransportEventRequest transportEventRequest = new TransportEventRequest
                    {
                        TripCode = _moveDetail.loadIdentifier.ExtractIdentifier('-'),
                        OrderCode = _moveDetail.services[StopNumber - 1].customerOrderNumber,
                        CreatedBy = _moveDetail.driverName,
                        IsStopCompleted = IsStopCompleted,
                        StopName = "Delivery",
                        Comments = DescriptionAndFileName,
                        EventDateTime = _moveDetail.deliveryActualArrival == null ? DateTime.Now.ToUniversalTime() :
                        DateTime.Parse(_moveDetail.deliveryActualArrival, CultureInfo.InvariantCulture).ToUniversalTime(),
                        IsConsolidatedStop = IsConsolidatedStop,
                        ConsolidatedTripOrderCodes = PopulateConsolidatedTripOrderCodes(consolidatedCustomerOrderNumbers,
                            _moveDetail.loadIdentifier.ExtractIdentifier('-'))
                    };
                    // On failure the loading page is hidden and the method returns with the user
                    // still on this page, no preferences written and no navigation back.
                    var eventResponse = await _brokerageService.SendTransportEvent(transportEventRequest);
                    if (!eventResponse)
                    {
                        DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                        _brokerageService.SendLogs("OUT SendReportClicked");
                        return;
                    }
                    AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Add-Discrepancies", "Send Report", "Discrepancy updated", DescriptionAndFileName);
                    // For display number "D1" and stop 2 this stores "IR_D1" = true and "IR_D1-2"
                    // = "2", marking both the move and that stop as reported.
                    Preferences.Set($"IR_{_moveDetail.displayNumber}", true);
                    Preferences.Set($"IR_{_moveDetail.displayNumber}-{StopNumber}", StopNumber.ToString());
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    NavigationParameters navparam = new NavigationParameters();
                    // The key and the value are the same string; the key's presence is the signal
                    // carried back to the previous page.
                    navparam.Add("isDeliveryDiscrepancyReported", "isDeliveryDiscrepancyReported");
                    await _navigationService.GoBackAsync(navparam);
                }
            }
            _brokerageService.SendLogs("OUT SendReportClicked");
        }

        /// <summary>
        /// Enables Send and sets the active button colour only while the description has
        /// non-whitespace text; otherwise it disables Send and returns to grey.
        /// </summary>
        public void SearchText_TextChanged()
        {
            if (!string.IsNullOrWhiteSpace(Description))
            {
                if (Description.Length > 0)
                {
                    SendEnabled = true;
                    BackgroundColor = BUTTON_BG_COLOR;
                    return;
                }
            }

            SendEnabled = false;
            BackgroundColor = "#BDBDBD";
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Each parameter key is checked on its own, so one navigation can trigger several branches
        /// in this order. The EbolUploadOption and EbolSubmitOption branches dereference
        /// _moveDetail, so MoveDetail must have arrived on an earlier visit.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("MoveDetail"))
            {
                if (parameters.TryGetValue("MoveDetail", out MoveDetail moveDetail))
                {
                    _moveDetail = moveDetail;
                }

                // Read only inside the MoveDetail branch, so consolidated services sent without a
                // MoveDetail are ignored.
                if (parameters.TryGetValue("ConsolidateArrivalServices", out List<MoveService> consolidateArrivalServices))
                {
                    ConsolidatedMoveServices = consolidateArrivalServices;
                    IsConsolidatedStop = ConsolidatedMoveServices?.Count > 0;
                }

                if (parameters.TryGetValue("StopNumber", out int selectedStopNo))
                {
                    StopNumber = selectedStopNo;
                }
                CheckGPSTracking();
            }
            if (parameters.ContainsKey("EbolUploadOption"))
            {
                string _eBolUploadOption = parameters.GetValue<string>("EbolUploadOption");
                // Opens the camera for the upload option chosen on the action sheet, tagging the
                // result as a delivery-discrepancy image for this page.
                await OpenCameraAsync("isDeliveryDiscrepancy", _moveDetail.displayNumber,
                    _moveDetail.tripId, _moveDetail.loadIdentifier, null, _eBolUploadOption, "AddDiscrepanciesPage");
            }

            // The cropped photo is previewed; the preview hands it back as "Podimagelist".
            if (parameters.ContainsKey("EbolSubmitOption"))
            {
                await _navigationService.NavigateAsync("PODPreviewPage", new NavigationParameters { { "DisplayNumber", _moveDetail.displayNumber }, { "Upload_Source", "isDeliveryDiscrepancy" }, { "ebolListofImages", true } });
            }

            if (parameters.ContainsKey("Podimagelist"))
            {
                // Replaces ImagesList with the previewed images, then shows the attachment taken
                // from BindableBase.PhotoPath.
                ImagesList = parameters.GetValue<List<Models.PODPreviewModel>>("Podimagelist");
                DisplayImageView();
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {

        }
        
        /// <summary>
        /// When either argument is null, the stream and path come from the BindableBase.PhotoPath
        /// tuple. The OnNavigatedTo call passes no arguments, so it always uses that tuple when it
        /// is set.
        /// </summary>
        public void DisplayImageView(Stream imageStream = null, string path = null)
        {
            if (imageStream == null || path == null)
            {
                if (BindableBase.PhotoPath != null)
                {
                    imageStream = BindableBase.PhotoPath.Item1;
                    path = BindableBase.PhotoPath.Item2;
                }
            }

            base64Image = ConvertImageToBase64(imageStream);
            // If the stream gives no base64 text, the file at path is read and encoded instead, so
            // path must then point to a readable file.
            if (string.IsNullOrEmpty(base64Image))
            {
                Byte[] bytes = File.ReadAllBytes(path);
                base64Image = Convert.ToBase64String(bytes);
            }

            var filenameWithExt = Path.GetFileName(path);
            // Names that already start with "DXPO_" are kept; any other name is replaced by one
            // generated from the move's display number.
            if (!filenameWithExt.StartsWith("DXPO_"))
            {
                filenameWithExt = _moveDetail.displayNumber.GenerateIncidentFileName();
            }

            // Swaps the add-photo prompt for the file name, showing that one attachment is held.
            FileName = filenameWithExt;
            IsFileNameVisible = true;
            IsAddPhotoVisible = false;
        }
    }
}
