/*
 * Backs the photo cropping page, whose flow depends on the paperwork category received during
 * navigation. An empty category or "Pod" selects the POD flow, and any other category selects the
 * Ebol flow. That choice sets the submit button label and the parameters sent back on retake or
 * submit. Both actions return to the previous page rather than opening a new one. SaveImagesToList
 * adds each cropped bitmap to CroppedImagesList, tagged with the display number.
 */
using System.Windows.Input;
using Prism.Navigation;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    public class PhotoCroppingPageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        INavigationService _navigationService;
        IBrokerageService _brokerageService;
        public ICommand GoBackCommand { get; set; }
        public ICommand RetakeCommand { get; set; }
        /// <summary>
        /// Set from the PaperworkCategory parameter. A null, empty or "Pod" value is treated as the
        /// POD flow everywhere in this class.
        /// </summary>
        string Paperwork_category { get; set; }
        public string RetakeImageText { get; set; } = Translate("retake7225").ToUpper();
        public string DragHandleText { get; set; } = Translate("dragthehand2425");
        public string CroppedImageSubmitText { get; set; }
        string DisplayNumber { get; set; }
        /// <summary>
        /// Candidate labels for the submit button; OnNavigatingTo picks one by category.
        /// </summary>
        string submitText = Translate("Submit_Caps_text").ToUpper();
        string usePhotoText = Translate("usePhoto7840").ToUpper();
        NavigationParameters navParams { get; set; } = new NavigationParameters();
        public PhotoCroppingPageViewModel(IBrokerageService brokerageService, INavigationService navigationService) : base(navigationService)
        {
            _brokerageService = brokerageService;
            _navigationService = navigationService;
            BackButtonVisible = true;
            GoBackCommand = new Command(OnGoBackComand);
            RetakeCommand = new Command(OnRetakeCommand);
        }
        public async void OnGoBackComand()
        {
            await _navigationService.GoBackAsync();
        }
        /// <summary>
        /// For the POD flow this passes only a PODRetake flag. Otherwise it asks for the camera
        /// option and returns the category as Upload_Source.
        /// </summary>
        public async void OnRetakeCommand()
        {
            NavigationParameters navParam = new NavigationParameters();
            if (string.IsNullOrEmpty(Paperwork_category) || Paperwork_category.Equals("Pod"))
            {
                navParam.Add("PODRetake", "PODRetake");
            }
            else
            {
                navParam.Add("EbolUploadOption", "Camera");
                navParam.Add("Upload_Source", Paperwork_category);
            }
            await _navigationService.GoBackAsync(navParam);
        }
        /// <summary>
        /// Returns to the previous page with a submit key chosen by the same category rule as
        /// OnRetakeCommand.
        /// </summary>
        public async void SubmitPOD()
        {
            NavigationParameters navParam = new NavigationParameters();
            if (string.IsNullOrEmpty(Paperwork_category) || Paperwork_category.Equals("Pod"))
            {
                navParam.Add("PODSUMBIT", "PODSUMBIT");
            }
            else
            {
                navParam.Add("EbolSubmitOption", "EbolSubmitOption");
            }
            await _navigationService.GoBackAsync(navParam);
        }
        public void SaveImagesToList(SKBitmap croppedBitmap)
        {            // Creates an instance of "PODPreviewModel" and stores the newly cropped image and the original bitmap.
            // The bitmap is passed both as an SKBitmap and converted to an SKBitmapImageSource.
            // DisplayNumber is null when no DisplayNumber parameter was received.
            CroppedImagesList.Add(new Models.PODPreviewModel(DisplayNumber, croppedBitmap, (SKBitmapImageSource)croppedBitmap, null));
        }
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("PaperworkCategory"))
            {
                Paperwork_category = parameters.GetValue<string>("PaperworkCategory");
            }
            // Runs on every navigation, even without a category, so the label falls back to the
            // submit text.
            if (string.IsNullOrEmpty(Paperwork_category) || Paperwork_category.Equals("Pod"))
            {
                CroppedImageSubmitText = submitText;
            }
            else
            {
                CroppedImageSubmitText = usePhotoText;
            }
            // CroppedImageSubmitText is a plain auto-property, so it needs this explicit
            // notification to refresh the button.
            OnPropertyChanged(nameof(CroppedImageSubmitText));
            if (parameters.ContainsKey("DisplayNumber"))
            {
                DisplayNumber = parameters.GetValue<string>("DisplayNumber");
            }
        }
    }
}
