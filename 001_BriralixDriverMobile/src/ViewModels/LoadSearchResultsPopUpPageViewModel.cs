/*
 * Holds a saved search's id and name, received on navigation, and deletes that search when the
 * user confirms. OnNavigatedTo must run before OnDelete, because the delete call uses the id it
 * stores. The bound labels, colours and fonts are fixed values or translations, apart from the
 * saved-search name, which only shows when it is non-empty.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Contracts;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The load board's confirmation popup. Opened with "PageName" DeleteSaveSearch (from the
    /// saved-search editor, with "savesearchfilterID" and "savesearchname") it asks before deleting
    /// the saved search: delete removes it on the server and goes back with "CloseCommand", so the
    /// editor closes too; cancel or close only go back.
    /// </summary>
    public class LoadSearchResultsPopUpPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Stays 0 when the navigation parameters carry no "savesearchfilterID", and OnDelete sends
        /// whatever value it holds.
        /// </summary>
        private int _filterId;
        private string _description1;

        public LoadSearchResultsPopUpPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            // Both close commands go back with no parameters, so the caller gets no deletion
            // result through them.
            CloseCommand = new Command(async () => await _navigationService.GoBackAsync());
            CloseAndUpdateCommand = new Command(async () => await _navigationService.GoBackAsync());
            DeleteButtonClicked = new Command(OnDelete);
        }

        public ICommand CloseCommand { get; }
        public ICommand CloseAndUpdateCommand { get; }
        public ICommand DeleteButtonClicked { get; }

        public string TitleImageSVG => "resource://Briralix.DriverMobile.Resources.warning_image.svg";
        public string Description_Text1 { get => _description1; private set => SetProperty(ref _description1, value); }
        /// <summary>
        /// A computed property that raises no change notice of its own, so whoever changes
        /// Description_Text1 must raise it too.
        /// </summary>
        public bool IsDescription1Visibile => !string.IsNullOrEmpty(Description_Text1);
        public string Description_Text2 => Translate("deleteSavedSearchQuestion");
        public double DescTwoFontSize => 16;
        public FontAttributes DescTwoFont => FontAttributes.None;
        public bool IsCloseButtonEnabled => false;
        public bool IsCloseButtonNotEnabled => true;
        public Color BorderColor => Color.FromHex(BUTTON_BG_COLOR);
        public Color UpdateButtonBgColor => Color.White;
        public Color CancelBtntextColor => Color.FromHex(BUTTON_BG_COLOR);
        public string Canceltext => Translate("btnCancel");
        public string DeleteText => Translate("delete");

        /// <summary>
        /// The loading page covers only the server call. The same result is returned under both
        /// keys, so the caller can both close itself and react to the deletion.
        /// </summary>
        private async void OnDelete()
        {
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            var deleted = await _brokerageService.DeleteSavedSearch(_filterId);
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            await _navigationService.GoBackAsync(new NavigationParameters { { "CloseCommand", deleted }, { "DeleteSaveSearch", deleted } });
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("savesearchfilterID"))
            {
                _filterId = parameters.GetValue<int>("savesearchfilterID");
            }
            if (parameters.ContainsKey("savesearchname"))
            {
                Description_Text1 = parameters.GetValue<string>("savesearchname");
                // SetProperty notifies only Description_Text1. Without this line, the name label
                // would stay hidden after the name arrives.
                OnPropertyChanged(nameof(IsDescription1Visibile));
            }
        }
    }
}
