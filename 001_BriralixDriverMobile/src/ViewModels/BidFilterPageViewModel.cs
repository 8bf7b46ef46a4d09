/*
 * Lets the driver tick bid statuses to filter their bids by. The constructor builds the rows once:
 * a title row, then one row per BidStatus name. OnNavigatedTo ticks the rows named in the incoming
 * "BidStatusFilter", each tap toggles a row, and submitting goes back with the names of the ticked
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The statuses my bids (CounterOfferPage) are filtered by: a title row, then one row a bid
    /// status, ticked or not; "see bids" goes back with the ticked ones (BidStatusFilter).
    /// </summary>
    public class BidFilterPageViewModel : BindableBase, INavigatedAware
    {
        const string Ticked = "resource://Briralix.DriverMobile.Resources.checkbox_selected.svg";
        const string Unticked = "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";
        readonly INavigationService _navigationService;

        public class BidStatusItem : Prism.Mvvm.BindableBase
        {
            public string BidStatus { get; set; }
            public bool IsBidTitle { get; set; }
            /// <summary>
            /// Separates the status rows from the title row; OnNavigatedTo only resets status rows.
            /// </summary>
            public bool IsBidValue => !IsBidTitle;
            public string BidColor { get; set; } = "#FFFFFF";
            bool isSelected;
            public bool IsSelected
            {
                get { return isSelected; }
                // CheckBox is computed from IsSelected, so its binding has to be told as well.
                set { SetProperty(ref isSelected, value); RaisePropertyChanged(nameof(CheckBox)); }
            }
            public string CheckBox => IsSelected ? Ticked : Unticked;
        }

        public ObservableCollection<BidStatusItem> BidStatusList { get; } = new ObservableCollection<BidStatusItem>();
        public string CancelText => Translate("btnCancel");
        public string FilterByStatusText => Translate("Filter_Text");
        public string SeeBidsButtonText => Translate("Submit_Caps_text");

        public DelegateCommand<BidStatusItem> BidSelectionCommand { get; }
        public DelegateCommand SeeFilteredBidsCommand { get; }
        public DelegateCommand GoBackCommand { get; }

        public BidFilterPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
            // The title row is part of the same list, so it shares the list's layout and sits
            // first.
            BidStatusList.Add(new BidStatusItem { BidStatus = "Status", IsBidTitle = true });
            // Enum.GetNames returns the names in order of the enum's values, and that sets the row
            // order.
            foreach (var status in Enum.GetNames(typeof(BidStatus)))
            {
                BidStatusList.Add(new BidStatusItem { BidStatus = status });
            }
            BidSelectionCommand = new DelegateCommand<BidStatusItem>(item => item.IsSelected = !item.IsSelected);
            // Selected is read at tap time, so the returned list reflects the ticks at that
            // moment.
            SeeFilteredBidsCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync(new NavigationParameters { { "BidStatusFilter", Selected } }));
            GoBackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
        }

        /// <summary>
        /// Builds a new list on each read, containing the statuses of ticked rows in list order.
        /// </summary>
        public List<string> Selected => BidStatusList.Where(s => s.IsSelected).Select(s => s.BidStatus).ToList();

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // A null filter becomes an empty list, so every status row ends up unticked.
            var selected = parameters.GetValue<List<string>>("BidStatusFilter") ?? new List<string>();
            foreach (var item in BidStatusList.Where(s => s.IsBidValue))
            {
                // Matching is by exact, case-sensitive status name.
                item.IsSelected = selected.Contains(item.BidStatus);
            }
        }
    }
}
