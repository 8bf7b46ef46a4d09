using System.Collections.ObjectModel;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Extensions;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The languages the app offers as a page of its own: the one texts are shown in is marked;
    /// picking one makes it the culture texts are looked up in and goes back with its name as
    /// "Lang", as the language sheet does.
    /// </summary>
    public class LanguageSelectionPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public LanguageSelectionPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            NavigateBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            SelectLanguageCommand = new Command<LanguagePresentationModel>(async language => await OnSelectLanguage(language));
            foreach (var name in ActionSheetPageViewModel.OfferedLanguages)
            {
                DisplayedLanguagesListResults.Add(new LanguagePresentationModel(name, name == TranslateExtension.CultureInfo.Name));
            }
        }

        public string LanguageSelectionPageTitle => Translate("Language");
        public string Backtext => Translate("back");

        public ObservableCollection<LanguagePresentationModel> DisplayedLanguagesListResults { get; } = new ObservableCollection<LanguagePresentationModel>();

        public ICommand NavigateBackCommand { get; }
        public ICommand SelectLanguageCommand { get; }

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
    }
}
