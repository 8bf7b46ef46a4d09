/*
 * Pages through the carrier's drivers, ten at a time. _currentPage and _totalCount hold the paging
 * state. The previous and next commands move the page only when the matching visibility flag
 * allows it, then PopulateDriverDetails fetches that page. Assigning DisplayedSearchResults raises
 * every flag derived from the list and the paging state. Coming back from the add or delete flow
 * reloads the current page, then shows the delete outcome with the driver's name. Each row carries
 * the delete and edit commands, which open the confirmation page or the add page with the row's
 * Driver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The carrier's drivers, a page at a time; the add button opens the new-driver page, and a
    /// driver of the app can be changed (on the same page) or deleted (after the confirmation
    /// pop-up).
    /// </summary>
    public class ManageMyFleetPageViewModel : BindableBase, INavigationAware
    {
        public const int PageSize = 10;

        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        private List<FleetDriverPresentationModel> _displayedSearchResults = new List<FleetDriverPresentationModel>();
        private int _currentPage = 1;
        private int _totalCount;

        public ManageMyFleetPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            // The PreviousVisible and NextVisible guards keep a tap from moving below page 1 or
            // past the last page the total count allows.
            NavigatePreviousCommand = new Command(async () => { if (PreviousVisible) { _currentPage--; await PopulateDriverDetails(); } });
            NavigateNextCommand = new Command(async () => { if (NextVisible) { _currentPage++; await PopulateDriverDetails(); } });
            RightBarButtonCommand = new Command(async () => await _navigationService.NavigateAsync("AddNewDriversPage"));
            DeleteDriverCommand = new Command<FleetDriverPresentationModel>(async row =>
                await _navigationService.NavigateAsync("DeleteDriverConfirmationPage", new NavigationParameters { { "Driver", row.Driver } }));
            EditDriverCommand = new Command<FleetDriverPresentationModel>(async row =>
                await _navigationService.NavigateAsync("AddNewDriversPage", new NavigationParameters { { "Driver", row.Driver } }));
        }

        public ICommand GoBackCommand { get; }
        public ICommand NavigatePreviousCommand { get; }
        public ICommand NavigateNextCommand { get; }
        public ICommand DeleteDriverCommand { get; }
        public ICommand EditDriverCommand { get; }

        public List<FleetDriverPresentationModel> DisplayedSearchResults
        {
            get => _displayedSearchResults;
            set
            {
                // The flags raised below depend on _currentPage and _totalCount as well as the
                // list, and PopulateDriverDetails changes those before it assigns the list, so the
                // flags are refreshed after every assignment.
                SetProperty(ref _displayedSearchResults, value);
                RaisePropertyChanged(nameof(AreDriversAvailable));
                RaisePropertyChanged(nameof(AreDriversNotAvailable));
                RaisePropertyChanged(nameof(PreviousVisible));
                RaisePropertyChanged(nameof(NextVisible));
                RaisePropertyChanged(nameof(PreviousNextFooterVisible));
            }
        }

        public bool AreDriversAvailable => DisplayedSearchResults.Count > 0;
        public bool AreDriversNotAvailable => !AreDriversAvailable;
        public bool PreviousVisible => _currentPage > 1;
        /// <summary>
        /// Example: on page 2 with 25 drivers, 2 × 10 = 20 &lt; 25, so next shows; on page 3, 30 ≥
        /// 25 hides it.
        /// </summary>
        public bool NextVisible => _currentPage * PageSize < _totalCount;
        public bool PreviousNextFooterVisible => PreviousVisible || NextVisible;

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Back from adding or deleting a driver: the list is read again, and a delete's outcome
        /// is shown in its pop-up.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters == null)
                return;
            // Both keys trigger a reload of the current page; for a delete, the reload comes
            // before the pop-up opens.
            if (parameters.ContainsKey("DriverDeleted") || parameters.ContainsKey("DriverAdded"))
                await PopulateDriverDetails();
            // The "DriverDeleted" value is the driver's name that the pop-up shows; "DeleteFailed"
            // is checked only when no delete succeeded, and it does not reload the list.
            if (parameters.ContainsKey("DriverDeleted"))
                await _navigationService.NavigateAsync("DeletePopupPage", new NavigationParameters { { "DriverName", parameters.GetValue<string>("DriverDeleted") } });
            else if (parameters.ContainsKey("DeleteFailed"))
                await _navigationService.NavigateAsync("DriverIncompleteLoadErrorPage", new NavigationParameters { { "DriverName", parameters.GetValue<string>("DeleteFailed") } });
        }

        /// <summary>Reads the current page of the carrier's drivers; an emptied last page steps back.</summary>
        public async Task PopulateDriverDetails()
        {
            // With no carrier code or no internet, nothing is fetched and the list stays as it is.
            if (string.IsNullOrEmpty(AppConfiguration.CarrierCode) || !App.IsInternetOn())
                return;
            try
            {
                var result = await _brokerageService.GetDriverDetails(AppConfiguration.CarrierCode, _currentPage, PageSize);
                // A null result counts as 0 drivers, which hides the next button.
                _totalCount = result?.totalItemCount ?? 0;
                // Example: page 3 held one driver, who was deleted, so page 3 now comes back
                // empty; the method steps back to page 2 and fetches again. Stepping stops at page
                // 1, where an empty result is shown as an empty list.
                if (_currentPage > 1 && (result?.items == null || result.items.Count == 0))
                {
                    _currentPage--;
                    await PopulateDriverDetails();
                    return;
                }
                // A null item list becomes an empty list, and each row is built with the carrier
                // name and this page's delete and edit commands.
                DisplayedSearchResults = (result?.items ?? new List<Services.Dto.DriverResult>())
                    .Select(d => new FleetDriverPresentationModel(d, AppConfiguration.CarrierName, DeleteDriverCommand, EditDriverCommand))
                    .ToList();
            }
            catch (Exception)
            {
                // The list stays as it was when the server can't be reached.
            }
        }
    }
}
