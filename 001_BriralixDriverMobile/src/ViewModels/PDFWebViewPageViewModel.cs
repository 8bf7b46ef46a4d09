/*
 * Shows a rate confirmation PDF in a web view and lets the driver share or download it.
 * OnNavigatingTo takes the file path, display number, document details and raw PDF bytes from the
 * navigation parameters. Sharing uses the file path, while downloading uses the bytes and details.
 * Both log an analytics event tagged with the display number.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;
using SkiaSharp;

namespace Briralix.DriverMobile.ViewModels
{
    public class PDFWebViewPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        INavigationService _navigationService;
        public string WebViewSource { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand ShareRateConCommand { get; set; }
        public ICommand RateConDownloadCommand { get; set; }
        public string BackText { get; set; }
        /// <summary>
        /// Set from the PDFFilePath navigation parameter. Sharing does nothing while it is null.
        /// </summary>
        private string PDFFilePath { get; set; }
        private string DisplayNumber { get; set; }
        /// <summary>
        /// Raw PDF bytes from the "pdfstring" parameter, handed to the PDF saver on download.
        /// </summary>
        private byte[] pdfString {  get; set; }
        /// <summary>
        /// Starts as an empty instance, so the download name can be built even when no "pdfcontent"
        /// parameter arrives.
        /// </summary>
        RateConfirmationDocumentDetails rateConfirmationDocumentDetails { get; set; } = new RateConfirmationDocumentDetails();
        public PDFWebViewPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            BackButtonVisible = true;
            BackText = Translate(AppResources.back);
            OnPropertyChanged(nameof(BackText));
            CancelCommand = new Command(OnGoBackCommand);
            ShareRateConCommand = new Command(OnShareRateConCommand);
            RateConDownloadCommand = new Command(OnRateConDownloadCommand);
        }
        public async void OnGoBackCommand()
        {
            await _navigationService.GoBackAsync();
        }
        public async void OnShareRateConCommand()
        {
            if (PDFFilePath != null) {
                // Path.Combine returns PDFFilePath unchanged when it is already a rooted path.
                // Otherwise it places the name under the app cache directory.
                string fileName = Path.Combine(FileSystem.CacheDirectory, PDFFilePath);
                // On iOS tablets the share sheet gets a small anchor rectangle near the top edge,
                // while every other device passes an empty rectangle.
                await Share.RequestAsync(new ShareFileRequest
                {
                    Title = $"{"Share To"}",
                    File = new ShareFile(fileName),
                    PresentationSourceBounds = DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Idiom == DeviceIdiom.Tablet
                        ? new System.Drawing.Rectangle(0, 20, 0, 0)
                        : System.Drawing.Rectangle.Empty
                });
                EventIdentifiers eventId = new EventIdentifiers
                {
                    orderNumber = DisplayNumber
                };
                AnalyticsHelper.KeystoneALFSessionEvent(DependencyService.Get<IBrokerageService>(), "RateCon PDF View", "PDF VIEW", "Share", eventIdentifiers: eventId);
            }
        }
        public async void OnRateConDownloadCommand()
        {
            // The file is saved as TripCode_DocumentName from the document details. An empty
            // returned name means nothing was saved and ends the command before the message and
            // analytics.
            var FileName = await DependencyService.Get<IPDFSaver>().SaveFiles($"{rateConfirmationDocumentDetails.TripCode}_{rateConfirmationDocumentDetails.DocumentName}", pdfString, true);
            if (string.IsNullOrEmpty(FileName))
            {
                return;
            }
            NavigationParameters navigationParameters = new NavigationParameters { { "PDFFilePath", FileName } };
            // The saved file name is broadcast under the "RateConDownload" message for its
            // subscribers.
            MessagingCenter.Send(new NavigationTrackingMessage(), "RateConDownload", navigationParameters);

            EventIdentifiers eventId = new EventIdentifiers
            {
                orderNumber = DisplayNumber
            };
            AnalyticsHelper.KeystoneALFSessionEvent(DependencyService.Get<IBrokerageService>(), "RateCon PDF View", "PDF VIEW", "Download", eventIdentifiers: eventId);
        }
        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            CheckGPSTracking();
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("PDFFilePath"))
            {
                PDFFilePath = parameters.GetValue<string>("PDFFilePath");
                if (PDFFilePath != null)
                {
                    // On Android the path is URL-encoded and passed as the file query of the
                    // bundled pdf.js viewer page. Other platforms load the path directly.
                    WebViewSource = Device.RuntimePlatform == "Android" ? $"file:///android_asset/pdfjs/web/viewer.html?file=file:///{WebUtility.UrlEncode(PDFFilePath)}" : PDFFilePath;
                    // WebViewSource is a plain auto-property, so this explicit notification is
                    // what updates the bound web view.
                    OnPropertyChanged(nameof(WebViewSource));
                }
            }
            if(parameters.ContainsKey("DisplayNumber")) 
            {
                DisplayNumber = parameters.GetValue<string>("DisplayNumber");
            }
            if(parameters.ContainsKey("pdfcontent")) 
            {
                rateConfirmationDocumentDetails = parameters.GetValue<RateConfirmationDocumentDetails>("pdfcontent");
            }
            if(parameters.ContainsKey("pdfstring"))
            {
                pdfString = parameters.GetValue<byte[]>("pdfstring");
            }

        }
    }
}
