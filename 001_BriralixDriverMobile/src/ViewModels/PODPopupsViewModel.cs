/*
 * Shows the result of a POD upload as a popup. OnNavigatingTo reads a result code, an image count
 * and a MoveDetail from the navigation parameters. It turns the code into a message, an SVG icon
 * and a flag for showing the support email row. OnCloseCommand sends the same three values back
 * through GoBackAsync, so the calling page gets back what it passed in. OnOpenEmail opens a mailto
 * link through the device service.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class PODPopupsViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        INavigationService _navigationService;
        IDeviceService _deviceService;
        /// <summary>
        /// Main message of the popup, chosen in OnNavigatingTo. It raises a change notification so
        /// the bound label updates after it is set.
        /// </summary>
        public string Description_Text1
        {
            get { return _Description_Text1; }
            set { _Description_Text1 = value; OnPropertyChanged("Description_Text1"); }
        }
        public string TitleImageSVG
        {
            get { return _TitleImageSVG; }
            set { _TitleImageSVG = value; OnPropertyChanged("TitleImageSVG"); }
        }
        /// <summary>
        /// These three are plain auto-properties with no change notification, so setting them after
        /// the page has bound does not refresh the view.
        /// </summary>
        public string Description_Text5 { get; set; }
        public string EmailID { get; set; }
        public string CloseText { get; set; }

        /// <summary>
        /// Holds the raw result code as received, so OnCloseCommand can pass it back under the same
        /// key.
        /// </summary>
        public string PodResult { get; set; }
        /// <summary>
        /// Stored only so it can be returned to the caller on close.
        /// </summary>
        int PODImagesCount { get; set; }
        public bool EmailLayoutVisible
        {
            get { return _EmailLayoutVisible; }
            set { _EmailLayoutVisible = value; OnPropertyChanged("EmailLayoutVisible"); }
        }
        /// <summary>
        /// The success and failure texts are fixed English strings, while the other three messages
        /// are looked up through BindableBase.Translate by key.
        /// </summary>
        string successMessageText1
        {
            get { return "You have successfully uploaded your POD."; }
        }
        string ntwkMessageText1
        {
            get { return BindableBase.Translate("yourpaperwo3293"); }
        }
        string failureMessageText1
        {
            get { return "Your POD could not be uploaded at this time."; }
        }
        string imageQualityMessageText1
        {
            get { return BindableBase.Translate("thequalityo1063"); }
        }
        string docInvalidMessageText1
        {
            get { return BindableBase.Translate("thedocument3282"); }
        }
        /// <summary>
        /// Only the success case sets this, to 150. Every other result code leaves it at whatever
        /// value it already had.
        /// </summary>
        int _ImageHeightRequest;
        public int ImageHeightRequest
        {
            get { return _ImageHeightRequest; }
            set { _ImageHeightRequest = value; OnPropertyChanged("ImageHeightRequest"); }
        }
        /// <summary>
        /// Received in OnNavigatingTo and handed back as-is in OnCloseCommand. Nothing in this view
        /// model reads or changes it.
        /// </summary>
        MoveDetail moveDetail { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand OpenEmail { get; set; }
        private string _Description_Text1;
        private string _TitleImageSVG;
        private bool _EmailLayoutVisible;

        public Color StackBackgroundColor
        {
            get { return _stackBackgroundColor; }
            set { _stackBackgroundColor = value; OnPropertyChanged("StackBackgroundColor"); }
        }
        /// <summary>
        /// Returns to the previous page with PodResult, PODImagesCount and moveDetail under the
        /// keys they arrived with. Values that were never received go back as null or 0.
        /// </summary>
        public async void OnCloseCommand()
        {
            var moveParams = new NavigationParameters();
            moveParams.Add("PoUploadResult", PodResult);
            moveParams.Add("PodImagesCount", PODImagesCount);
            moveParams.Add("MoveDetail", moveDetail);
            await _navigationService
                 .GoBackAsync(moveParams);
        }

        /// <summary>
        /// Opens the support mail link through the Prism device service.
        /// </summary>
        public void OnOpenEmail()
        {
            _deviceService.OpenUri(new Uri("mailto:support@carrier.example"));
        }

        /// <summary>
        /// Both handlers are empty. All setup happens in OnNavigatingTo, before the page is shown.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Maps the result code: Podsuccess gives the success text and icon with no email row.
            // Podntwkfailure and Podfailure use the PODFail icon, and Podpoorqualitydoc and
            // Poddocinvalid use PODError. All four failure codes show the email row. The
            // comparisons are case-sensitive, and an unknown code leaves the text, icon and email
            // row unchanged.
            if (parameters.ContainsKey("PoUploadResult"))
            {
                PodResult = parameters.GetValue<string>("PoUploadResult");
                if (PodResult.Equals("Podsuccess"))
                {
                    Description_Text1 = successMessageText1;
                    TitleImageSVG = "resource://Briralix.DriverMobile.Resources.PODSuccess.svg";
                    ImageHeightRequest = 150;
                }
                else if (PodResult.Equals("Podntwkfailure"))
                {
                    Description_Text1 = ntwkMessageText1;
                    EmailLayoutVisible = true;
                    TitleImageSVG = "resource://Briralix.DriverMobile.Resources.PODFail.svg";
                }
                else if (PodResult.Equals("Podpoorqualitydoc"))
                {
                    Description_Text1 = imageQualityMessageText1;
                    EmailLayoutVisible = true;
                    TitleImageSVG = "resource://Briralix.DriverMobile.Resources.PODError.svg";
                }
                else if (PodResult.Equals("Podfailure"))
                {
                    Description_Text1 = failureMessageText1;
                    EmailLayoutVisible = true;
                    TitleImageSVG = "resource://Briralix.DriverMobile.Resources.PODFail.svg";
                }
                else if (PodResult.Equals("Poddocinvalid"))
                {
                    Description_Text1 = docInvalidMessageText1;
                    EmailLayoutVisible = true;
                    TitleImageSVG = "resource://Briralix.DriverMobile.Resources.PODError.svg";
                }
            }
            // The count and the move detail are read whatever the result code is, so they still go
            // back on close.
            if (parameters.ContainsKey("PodImagesCount"))
            {
                PODImagesCount = parameters.GetValue<int>("PodImagesCount");
            }
            if (parameters.ContainsKey("MoveDetail"))
            {
                moveDetail = parameters.GetValue<MoveDetail>("MoveDetail");
            }
        }
    }
}
