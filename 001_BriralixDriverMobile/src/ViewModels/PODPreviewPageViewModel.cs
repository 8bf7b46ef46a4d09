/*
 * Previews the cropped pages of one order before they are submitted or sent for eSignature.
 * OnNavigatingTo stores the incoming parameters, and a non-null DisplayNumber raises
 * ShowImagesFlag. OnNavigatedTo then runs LoadData once, which either fills ImagesList from
 * CroppedImagesList for this order or saves the latest page to the gallery. IseSignEnabled gates
 * both the cancel and eSign commands, so neither one acts until one of those paths has set it.
 * Depending on UploadSource, the eSign command either returns the images to the previous page or
 * opens the eSignature page.
 */
using Prism.Navigation;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    public class PODPreviewPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// LoadData and SaveImagesTOGallery replace this list with a FindAll result. The property
        /// itself does not notify, so those methods raise OnPropertyChanged themselves.
        /// </summary>
        public List<Models.PODPreviewModel> ImagesList { get; set; } = new List<Models.PODPreviewModel>();

        IBrokerageService _brokerageService;
        INavigationService _navigationService;
        public ICommand CancelCommand { get; set; }
        public ICommand AddPageButton { get; set; }
        public ICommand EsignCommand { get; set; }
        /// <summary>
        /// Fixed identifier for this screen.
        /// </summary>
        public string ScreenName
        {
            get { return "PODPreviewPage"; }
        }
        public PODPreviewPageViewModel(IBrokerageService brokerageService, INavigationService navigationService) : base(navigationService)
        {
            _brokerageService = brokerageService;
            _navigationService = navigationService;
            CancelCommand = new Command(OnGOBackCommand);
            AddPageButton = new Command(OnAddPageButton);
            EsignCommand = new Command(OnEsignCommand);
        }
        /// <summary>
        /// Goes back with the media option, page name, order number and upload source under the
        /// keys shown. No images are passed.
        /// </summary>
        public async void OnAddPageButton()
        {
            var addpageparameters = new NavigationParameters();
            addpageparameters.Add("EbolUploadOption", SelectedMediaOption);
            addpageparameters.Add("PageName", PageName);
            addpageparameters.Add("DisplayNumber", OrderNumber);
            addpageparameters.Add("Upload_Source", UploadSource);

            await _navigationService.GoBackAsync(addpageparameters);
        }
        /// <summary>
        /// Removes only this order's pages from CroppedImagesList and leaves other orders' pages in
        /// place, then goes back. Until eSign is enabled, the command does nothing.
        /// </summary>
        public async void OnGOBackCommand()
        {
            if (IseSignEnabled)
            {
                if (CroppedImagesList.Count > 0)
                {
                    CroppedImagesList.RemoveAll(x => x.OrderID == OrderNumber);
                }
                await _navigationService.GoBackAsync();
            }
        }
        /// <summary>
        /// For the Pod and isDeliveryDiscrepancy sources, it returns ImagesList with the order
        /// number, trip id and load id. Any other source goes back and then opens
        /// RequesteBolESignaturePage with only the images and order number.
        /// </summary>
        public async void OnEsignCommand()
        {
            if (IseSignEnabled)
            {
                if (UploadSource.Equals("Pod") || UploadSource.Equals("isDeliveryDiscrepancy"))
                {
                    var parameters = new NavigationParameters();

                    parameters.Add("Podimagelist", ImagesList);
                    parameters.Add("DisplayNumber", OrderNumber);
                    parameters.Add("TripID", tripId);
                    parameters.Add("loadId", workOrderIdentifier);

                    await _navigationService.GoBackAsync(parameters);
                }
                else
                {
                    // Neither call is awaited. The back navigation starts first and the push is
                    // issued right after it.
                    _ = _navigationService.GoBackAsync();
                    var parameters = new NavigationParameters();
                    parameters.Add("Podimagelist", ImagesList);
                    parameters.Add("DisplayNumber", OrderNumber);

                    _ = _navigationService.NavigateAsync("RequesteBolESignaturePage", parameters);
                }
            }

        }
        /// <summary>
        /// OrderNumber is the bare value used to match OrderID on pages. DisplayNumber holds the
        /// labelled text shown on screen.
        /// </summary>
        string OrderNumber { get; set; }
        string UploadSource { get; set; }
        string SelectedMediaOption { get; set; }
        string PageName { get; set; }

        private string _DisplayNumber;

        public string DisplayNumber
        {
            get { return _DisplayNumber; }
            set { _DisplayNumber = value; OnPropertyChanged("DisplayNumber"); }
        }
        /// <summary>
        /// OnNavigatingTo sets this flag and OnNavigatedTo clears it, so LoadData runs once for
        /// each arrival that carries a non-null DisplayNumber.
        /// </summary>
        bool ShowImagesFlag;
        /// <summary>
        /// Runs through Task.Run from LoadData. It encodes the last page of this order as a JPEG at
        /// quality 100, copies it into a byte array and saves that through IPhotoLibrary on the
        /// main thread.
        /// </summary>
        public void SaveImagesTOGallery()
        {
            try
            {
                byte[] podByteArray;
                Random rnd = new Random();
                // The file name is "eBol" plus the order number plus a random number from 0 to 99.
                // For example, order "A12" with 7 gives "eBolA127", so names for the same order
                // can repeat.
                int randomnum = rnd.Next(0, 100);
                var getURL = string.Format("eBol{0}{1}", OrderNumber, randomnum);
                if (CroppedImagesList.Count > 0)
                {
                    ImagesList = CroppedImagesList.FindAll(x => x.OrderID == OrderNumber);
                    OnPropertyChanged("ImagesList");
                    // This takes the last matching page. If no page matches the order, the list is
                    // empty, the index throws, and the catch below logs the exception.
                    var imagestream = SKImage.FromBitmap(ImagesList[ImagesList.Count - 1].BitmapImageSource).Encode(SKEncodedImageFormat.Jpeg, 100).AsStream();
                    using (var ms = new MemoryStream())
                    {
                        imagestream.CopyTo(ms);
                        podByteArray = ms.ToArray();
                    }
                    // The save runs on the main thread. When it reports success, ToastPage is
                    // shown for 3 seconds and then popped. A false result shows nothing.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        var result = await (DependencyService.Get<IPhotoLibrary>()).SavePhotoAsync(podByteArray
                            , "driveBRIRALIX", getURL);
                        if (result == true)
                        {
                            await _navigationService.NavigateAsync("ToastPage");
                            await Task.Delay(3000);
                            await _navigationService.GoBackAsync();
                        }                        
                    });
                    // This is set as soon as the save is scheduled, before the main-thread save
                    // has finished.
                    IseSignEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // Logs lookup and encoding exceptions with the message and stack trace. Exceptions
                // inside the main-thread callback are not caught here, because that code runs
                // later.
                _brokerageService.SendLogs("POD preview screen  error: " + ex.Message + " " + ex.StackTrace);
            }

        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }
        private bool _IseSignEnabled;
        public bool IseSignEnabled
        {
            get { return _IseSignEnabled; }
            set { _IseSignEnabled = value; OnPropertyChanged("IseSignEnabled"); }
        }

        private string _isPodOrEbol;

        public string IsPODorEBOL
        {
            get { return _isPodOrEbol; }
            set { _isPodOrEbol = value; OnPropertyChanged("IsPODorEBOL"); }
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (ShowImagesFlag)
            {
                ShowImagesFlag = false;
                await LoadData(parameters);
                AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "financial-management", "Add Document",
                    "POD preview Page", null);
            }
        }

        private async Task LoadData(NavigationParameters navParams)
        {
            // Only the presence of this key is checked, and its value is never read. eSign is
            // enabled whenever CroppedImagesList is non-empty, even if none of its pages belong to
            // this order.
            if (navParams.ContainsKey("ebolListofImages"))
            {
                if (CroppedImagesList.Count > 0)
                {
                    ImagesList = CroppedImagesList.FindAll(x => x.OrderID == OrderNumber);
                    OnPropertyChanged("ImagesList");
                    IseSignEnabled = true;
                }
            }
            else if (IsNA)
            {
                // IsNA selects the gallery-save path. The save work runs off the UI thread.
                await Task.Run(() =>
                {
                    SaveImagesTOGallery();
                });
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("ebolmediaOption"))
            {
                SelectedMediaOption = parameters.GetValue<string>("ebolmediaOption");
            }
            if (parameters.ContainsKey("PageName"))
            {
                PageName = parameters.GetValue<string>("PageName");
            }
            if (parameters.ContainsKey("loadId"))
            {
                workOrderIdentifier = parameters.GetValue<string>("loadId");
            }
            if (parameters.ContainsKey("TripID"))
            {
                tripId = parameters.GetValue<string>("TripID");
            }
            if (parameters.ContainsKey("DisplayNumber"))
            {
                // A null DisplayNumber is ignored, so OrderNumber and ShowImagesFlag keep their
                // earlier values.
                if (parameters.GetValue<string>("DisplayNumber") != null)
                {
                    OrderNumber = parameters.GetValue<string>("DisplayNumber");
                    DisplayNumber = "Order#:  " + OrderNumber;
                    ShowImagesFlag = true;
                }
            }

            if (parameters.ContainsKey("Upload_Source"))
            {
                UploadSource = parameters.GetValue<string>("Upload_Source");
                // Sets the action label: "Pod" gives "Upload POD", "isDeliveryDiscrepancy" gives a
                // translated text, and any other source gives "eSign".
                if (UploadSource.Equals("Pod"))
                {
                    IsPODorEBOL = "Upload POD";
                }
                else if (UploadSource.Equals("isDeliveryDiscrepancy"))
                {
                    IsPODorEBOL = BindableBase.Translate("Submit_Caps_text");
                }
                else
                {
                    IsPODorEBOL = "eSign";
                }
            }
            if (parameters.ContainsKey("PoUploadResult"))
            {
                // When an upload result arrives, the page calls OnGOBackCommand, which leaves only
                // if eSign is already enabled.
                var message = parameters.GetValue<string>("PoUploadResult");
                var podResultParams = new NavigationParameters();
                podResultParams.Add("PoUploadResult", message);
                OnGOBackCommand();
            }
        }

        /// <summary>
        /// Both values are stored only so the eSign command can send them back for the Pod and
        /// isDeliveryDiscrepancy sources.
        /// </summary>
        string workOrderIdentifier { get; set; }
        string tripId { get; set; }
    }

    /// <summary>
    /// One page image: the displayed, resized and original bitmaps, a checksum, and the order the
    /// page belongs to.
    /// </summary>
    public class PODPreviewModel : BindableBase
    {
        public SKBitmap BitmapImageSource { get; set; }
        public string ImageChecksum { get; set; }
        public SKBitmap ResizedBitmap { get; set; }
        public SKBitmap OriginalImage { get; set; }
        public string OrderID { get; set; }

        /// <summary>
        /// The rotation angle is kept as a string and raises a change notification so a bound view
        /// can follow it.
        /// </summary>
        private string _imageRotatedAngle;
        public string ImageRotatedAngle
        {
            get { return _imageRotatedAngle; }
            set { _imageRotatedAngle = value; OnPropertyChanged("ImageRotatedAngle"); }
        }
    }
}
