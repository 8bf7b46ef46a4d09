using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The suggested voice keywords, one group a page the voice assistant opens; tapping a group
    /// opens or closes its keywords.
    /// </summary>
    public class KeywordsPageViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;

        public KeywordsPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            CloseCommad = new Command(async () => await _navigationService.GoBackAsync());
            TapMe = new Command<KeywordGroup>(group => group.IsExpanded = !group.IsExpanded);
            // In the assistant's order: a phrase goes to the first group one of whose words it holds.
            KeywordsList = new List<KeywordGroup>
            {
                new KeywordGroup("fuelStations", "find fuel", "diesel station", "discount gas"),
                new KeywordGroup("loadBoard", "available loads", "load board"),
                new KeywordGroup("restAreasAndParking", "rest area", "parking", "restaurants"),
                new KeywordGroup("myMoves", "upcoming", "delivered", "assigned"),
                new KeywordGroup("contactSupport", "contact support", "help"),
                new KeywordGroup("bids", "my bids", "counter offer"),
                new KeywordGroup("offers", "offers", "recommendations"),
            };
        }

        public ICommand CloseCommad { get; }

        /// <summary>Opens or closes the group given.</summary>
        public ICommand TapMe { get; }

        public List<KeywordGroup> KeywordsList { get; }

        public class KeywordGroup : Prism.Mvvm.BindableBase
        {
            public KeywordGroup(string headerKey, params string[] keywords)
            {
                HeaderName = Translate(headerKey);
                Keywordslist = keywords.Select(k => new KeywordItem { Keyword = k }).ToList();
            }

            public string HeaderName { get; }

            public List<KeywordItem> Keywordslist { get; }

            private bool isExpanded;
            public bool IsExpanded
            {
                get { return isExpanded; }
                set
                {
                    if (SetProperty(ref isExpanded, value))
                        RaisePropertyChanged(nameof(Rotationvalue));
                }
            }

            /// <summary>The left chevron turned to point up while the group is open, down while shut.</summary>
            public double Rotationvalue => IsExpanded ? 90 : 270;
        }

        public class KeywordItem
        {
            public string Keyword { get; set; }
        }
    }
}
