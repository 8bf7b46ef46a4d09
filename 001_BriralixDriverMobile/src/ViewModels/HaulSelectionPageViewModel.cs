/*
 * Offers the three lengths of haul from Hauls as translated rows. On arrival it reads the stored
 * preference and marks the row whose key matches. Tapping a row maps it back to its key by
 * position, stores that key and returns it as "SelectedHaul", while GoBackCommand returns nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The driver's preferred length of haul: choosing one stores it (SaveHaulPreference) and
    /// goes back with "SelectedHaul"; the stored one shows as chosen.
    /// </summary>
    public class HaulSelectionPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>A row of the list.</summary>
        public class HaulItem
        {
            public string ItemName { get; set; }
            public bool Selected { get; set; }
            public string RememberMeImageSource => "check_icon.png";
            /// <summary>
            /// Bold is the only per-row difference this class gives; the check image is the same
            /// for every row.
            /// </summary>
            public FontAttributes FontWeight => Selected ? FontAttributes.Bold : FontAttributes.None;
        }

        /// <summary>The lengths of haul, as translation keys.</summary>
        public static readonly string[] Hauls = { "Local_Haul_Text", "Regional_Haul_Text", "Long_Haul_Text" };

        /// <summary>The trip lengths in miles they stand for: Hauls[i] runs from HaulMiles[i] to HaulMiles[i + 1].</summary>
        public static readonly decimal[] HaulMiles = { 0, 150, 500, 3500 };

        private readonly INavigationService _navigationService;
        private List<HaulItem> _displayedHaulsListResults = new List<HaulItem>();

        public string HaulSelectionPageTitle => Translate("Length_Of_Haul_Text");
        public ICommand SelectHaulCommand { get; }
        public ICommand GoBackCommand { get; }

        public List<HaulItem> DisplayedHaulsListResults
        {
            get { return _displayedHaulsListResults; }
            set { SetProperty(ref _displayedHaulsListResults, value); }
        }

        public HaulSelectionPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            NavigationTitle = HaulSelectionPageTitle;
            SelectHaulCommand = new Command<HaulItem>(async item => await OnHaulSelected(item));
            GoBackCommand = new Command(OnClose);
        }

        private async Task OnHaulSelected(HaulItem item)
        {
            if (item == null)
            {
                return;
            }
            // Rows are built from Hauls in order, so a row's index is its key's index. For
            // example, tapping the second row gives Hauls[1], "Regional_Haul_Text", which runs
            // from 150 to 500 miles by HaulMiles.
            var haul = Hauls[DisplayedHaulsListResults.IndexOf(item)];
            // The key is stored, not the translated text, so the match in OnNavigatedTo holds
            // whatever language is in use.
            await SignUpDatabase.SaveHaulPreference(haul);
            await _navigationService.GoBackAsync(new NavigationParameters { { "SelectedHaul", haul } });
        }

        public async void OnClose()
        {
            await _navigationService.GoBackAsync();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Null when no preferences are stored; then no row is marked.
            var stored = (await SignUpDatabase.GetUserPreferences())?.PreferredLengthOfHaul;
            // Stored and compared as keys; only ItemName is translated, for display.
            DisplayedHaulsListResults = Hauls.Select(h => new HaulItem { ItemName = Translate(h), Selected = h == stored }).ToList();
        }
    }
}
