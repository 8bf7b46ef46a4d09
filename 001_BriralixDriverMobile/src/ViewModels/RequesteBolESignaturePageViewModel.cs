/*
 * Builds an e-mail request from the previewed page bitmaps and the typed address, sends it through
 * the brokerage service, and reports the outcome on a pop-up. OnNavigatedTo must supply the pages
 * and the load number before SendAsync runs. The e-mail field's text-changed command keeps
 * IsSendButtonEnabled in step with validation, and SendAsync does nothing while it is false. A
 * successful send also removes this load's pages from the shared CroppedImagesList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using SkiaSharp;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Asks the consignee for an eSignature of the load's BOL: the previewed pages are e-mailed to
    /// the address typed in, and the result pop-up says whether the request went out.
    /// </summary>
    public class RequesteBolESignaturePageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Replaced by OnNavigatedTo. Pages whose bitmap is null are skipped when the attachments
        /// are built.
        /// </summary>
        private List<Models.PODPreviewModel> imagesList = new List<Models.PODPreviewModel>();
        private string displayNumber;
        private string emailAddress;
        private bool isSendButtonEnabled;
        /// <summary>
        /// Starts at the default colour. FieldBorder gets true only from the unfocus command, when
        /// the address is non-empty and invalid.
        /// </summary>
        private Color emailaddressBorder = Color.FromHex(DEFAULT_BORDER_COLOR);

        public string EmailAddress
        {
            get { return emailAddress; }
            set { SetProperty(ref emailAddress, value); }
        }

        public bool IsSendButtonEnabled
        {
            get { return isSendButtonEnabled; }
            set { SetProperty(ref isSendButtonEnabled, value); }
        }

        public Color EmailaddressBorder
        {
            get { return emailaddressBorder; }
            set { SetProperty(ref emailaddressBorder, value); }
        }

        public ICommand CancelCommand { get; }
        public ICommand SendCommand { get; }
        public ICommand EmailTextChangedCommand { get; }
        public ICommand EmailUnFocusedCommand { get; }

        public RequesteBolESignaturePageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            CancelCommand = new Command(async () => await _navigationService.GoBackAsync());
            SendCommand = new Command(async () => await SendAsync());
            EmailTextChangedCommand = new Command(OnEmailTextChanged);
            // Flags the field only when something was typed and Send is still disabled, meaning
            // the address failed validation. An empty field keeps the normal border.
            EmailUnFocusedCommand = new Command(() => EmailaddressBorder = FieldBorder(!string.IsNullOrEmpty(EmailAddress) && !IsSendButtonEnabled));
        }

        /// <summary>Send is offered only for a valid e-mail address.</summary>
        public void OnEmailTextChanged()
        {
            IsSendButtonEnabled = !string.IsNullOrWhiteSpace(EmailAddress) && ValidationUtil.IsValidEmailAddress(EmailAddress.Trim());
            // Typing clears any error border. The error is shown again only when the field loses
            // focus.
            EmailaddressBorder = FieldBorder(false);
        }

        /// <summary>
        /// E-mails the pages (as JPEG) to the consignee and opens the result pop-up with the
        /// outcome, the address and the load number.
        /// </summary>
        public async Task SendAsync()
        {
            // The command has no CanExecute, so the flag is checked again here. The send also
            // stops when ShouldProceedIfNoInternet returns false.
            if (!IsSendButtonEnabled || !await ShouldProceedIfNoInternet())
            {
                return;
            }
            // Select's index counts only pages that passed the Where, so numbering has no gaps.
            // With three pages where the middle one has no bitmap, the files are eBol{n}_1.jpg and
            // eBol{n}_2.jpg, encoded as JPEG at quality 100.
            var request = new SubmitPaperworkRequest
            {
                EmailId = AppConfiguration.User?.name,
                Subject = "eBOL eSignature request, Load #" + displayNumber,
                RecipientAddress = EmailAddress.Trim(),
                IsEurope = IsEurope,
                AttachmentFiles = imagesList.Where(page => page.BitmapImageSource != null).Select((page, index) => new AttachmentFile
                {
                    Name = $"eBol{displayNumber}_{index + 1}.jpg",
                    MediaType = "image/jpeg",
                    ContentBytes = SKImage.FromBitmap(page.BitmapImageSource).Encode(SKEncodedImageFormat.Jpeg, 100).ToArray()
                }).ToList()
            };
            // This one result decides both the cleanup below and what the pop-up shows.
            var sent = await _brokerageService.SubmitPaperworkEmail(request);
            if (sent)
            {
                // Only after a successful send are the cropped pages whose OrderID equals the
                // display number dropped from the shared list. On failure they stay.
                CroppedImagesList.RemoveAll(page => page.OrderID == displayNumber);
            }
            // The pop-up gets the trimmed address from the request, not the raw field text.
            await _navigationService.NavigateAsync("EBolSuccessAndErrorPopUpPage", new NavigationParameters
            {
                { "EbolRequestSent", sent },
                { "MailId", request.RecipientAddress },
                { "DisplayNumber", displayNumber }
            });
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }

        /// <summary>
        /// Comes with the previewed pages and the load number; back from the result pop-up of a
        /// request that went out, it leaves for the page that opened the preview.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Each key is optional. When a key is absent the previous value is kept, and a null
            // list becomes an empty one.
            if (parameters.ContainsKey("Podimagelist"))
            {
                imagesList = parameters.GetValue<List<Models.PODPreviewModel>>("Podimagelist") ?? new List<Models.PODPreviewModel>();
            }
            if (parameters.ContainsKey("DisplayNumber"))
            {
                displayNumber = parameters.GetValue<string>("DisplayNumber");
            }
            CheckGPSTracking();
            // The bool is read only when the key exists. A false value leaves this page open with
            // the address still filled in.
            if (parameters.ContainsKey("EbolRequestSent") && parameters.GetValue<bool>("EbolRequestSent"))
            {
                await _navigationService.GoBackAsync();
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters) { }
    }
}
