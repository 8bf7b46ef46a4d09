using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The sheet that slides up from the bottom; "PageName" says which list it shows. From the
    /// launch screen ("LanguageSelectionPage") it lists the languages the app offers: picking one
    /// makes it the culture texts are looked up in and goes back with its name as "Lang". From the
    /// paperwork pages it offers camera or gallery.
    /// </summary>
    public class ActionSheetPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>The cultures the app's texts come in, US English first.</summary>
        public static readonly string[] OfferedLanguages = { "en-US", "es", "fr", "pl", "ro-RO" };

        private readonly INavigationService _navigationService;

        public string HeadingValue { get; set; }

        /// <summary>The sheet's height; -1 lets it size to its content.</summary>
        public double ActionSheetHeightRequest { get; set; } = -1;

        public bool IsLanguageViewVisible { get; set; }

        /// <summary>The photo source choice (camera or gallery) of the paperwork pages.</summary>
        public bool IsMediaOptionVisible { get; set; }

        // The sheet's other parts (Transflo, distance, time range, sort, POD orders, reasons) stay
        // hidden: no page opens the sheet for them.
        public bool IsTransflowVisible { get; set; }
        public bool IsDistanceListViewVisible { get; set; }
        public bool IsTimeListViewVisible { get; set; }
        public bool IsSortingListVisible { get; set; }
        public bool IsOrdersListForPODVisible { get; set; }
        public bool IsDriverStatusDropdownVisible { get; set; }

        public ObservableCollection<LanguagePresentationModel> DisplayedLanguagesListResults { get; } = new ObservableCollection<LanguagePresentationModel>();

        public ICommand SelectLanguageCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand CameraCommand { get; }
        public ICommand GalleryCommand { get; }

        private string _pageName;
        private string _uploadSource;

        public ActionSheetPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            SelectLanguageCommand = new Command<LanguagePresentationModel>(async language => await OnSelectLanguage(language));
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            CameraCommand = new Command(async () => await OnSelectMediaOption("Camera"));
            GalleryCommand = new Command(async () => await OnSelectMediaOption("Gallery"));
        }

        /// <summary>
        /// The picked language becomes the culture texts are shown in and the one kept for the
        /// user; the page below gets its name as "Lang".
        /// </summary>
        public async System.Threading.Tasks.Task OnSelectLanguage(LanguagePresentationModel language)
        {
            if (language == null)
            {
                return;
            }
            TranslateExtension.CultureInfo = language.cultureInfo;
            AppConfiguration.LanguageSelected = language.cultureInfo.Name;
            // Kept for the next start, where the launch screen reads it (SetDefaultLanguage).
            await Services.BackgroundServices.DatabaseInstance.SignUpDatabase.SaveEULanguage(language.cultureInfo.Name, language.LanguageName);
            await _navigationService.GoBackAsync(new NavigationParameters { { "Lang", language.LanguageName } });
        }

        /// <summary>
        /// Goes back to the paperwork page with the chosen source ("EbolUploadOption"), the page
        /// name and the upload source it passed; that page then takes the photo.
        /// </summary>
        private async System.Threading.Tasks.Task OnSelectMediaOption(string option)
        {
            await _navigationService.GoBackAsync(new NavigationParameters
            {
                { "EbolUploadOption", option },
                { "PageName", _pageName },
                { "Upload_Source", _uploadSource }
            });
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            _pageName = parameters.GetValue<string>("PageName");
            _uploadSource = parameters.GetValue<string>("Upload_Source");
            if (_pageName == "MOVE_DETAILS_LISTVIEW_PAGE" || _pageName == "AddDiscrepanciesPage")
            {
                IsMediaOptionVisible = true;
                OnPropertyChanged(nameof(IsMediaOptionVisible));
            }
            if (_pageName == "LanguageSelectionPage")
            {
                HeadingValue = Translate("Language");
                DisplayedLanguagesListResults.Clear();
                foreach (var name in OfferedLanguages)
                {
                    DisplayedLanguagesListResults.Add(new LanguagePresentationModel(name, name == TranslateExtension.CultureInfo.Name));
                }
                IsLanguageViewVisible = true;
                ActionSheetHeightRequest = 60 + 52 * OfferedLanguages.Length;
                OnPropertyChanged(nameof(HeadingValue));
                OnPropertyChanged(nameof(IsLanguageViewVisible));
                OnPropertyChanged(nameof(ActionSheetHeightRequest));
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }

        public void OnNavigatingTo(NavigationParameters parameters) { }
    }
}
