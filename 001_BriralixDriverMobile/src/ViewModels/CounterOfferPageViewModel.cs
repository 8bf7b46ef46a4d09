/*
 * Shows the current carrier's bids ten at a time. LoadBids asks PopulateBidResultsAsync for one
 * page under the picked statuses and replaces the list with presentation models. It stores the
 * total and the page number, then announces every property, so the counters, paging and
 * empty-state flags are recomputed. Choosing the tab, pulling the list, paging, clearing the
 * filter and each arrival all lead to LoadBids. The filter page gets the current statuses and
 * hands new ones back on return, and voice words from the listening page become an intent that
 * opens its page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using Briralix.DriverMobile.APIAIVoiceAssistant.Implementation;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// My bids (CounterOfferPage): the carrier's bids a page at a time (PopulateBidResultsAsync),
    /// filtered by the statuses picked on BidFilterPage; an open counter offer is accepted or
    /// rejected through CounterOfferConfirmationPage. It is one of the home tabs.
    /// </summary>
    public class CounterOfferPageViewModel : BindableBase, INavigatedAware, Prism.IActiveAware
    {
        /// <summary>
        /// Sent as pageSize and used in every paging sum below.
        /// </summary>
        const int PageSize = 10;
        readonly INavigationService _navigationService;
        readonly IBrokerageService _brokerageService;
        /// <summary>
        /// The server's totalItemCount from the last load, or 0 when nothing came back.
        /// </summary>
        int totalCount;

        public int CurrentPage { get; private set; } = 1;
        /// <summary>The statuses (BidStatus names) the list is filtered by; none means all.</summary>
        public List<string> SelectedStatuses { get; private set; } = new List<string>();

        public ObservableCollection<BidResultPresentationModel> DisplayedSearchResults { get; } = new ObservableCollection<BidResultPresentationModel>();

        public string TitleText => "My Bids";
        public string BidAmount => "Bid Amount";
        public string Status => Translate("Filter_Text");
        public string BidsCount => $"{totalCount}";
        public bool IsFilterCountVisible => SelectedStatuses.Count > 0;
        public string FilterCount => SelectedStatuses.Count.ToString();
        public bool HasBidsForCarrier => DisplayedSearchResults.Count > 0;
        /// <summary>
        /// Hidden while loading, and told apart from the next flag by whether a filter is set. An
        /// empty list therefore shows "no bids" or "no match" only once a load ends.
        /// </summary>
        public bool HasNoBidsForCarrier => DisplayedSearchResults.Count == 0 && SelectedStatuses.Count == 0 && !IsRefreshing;
        public bool HasNoBidsAfterFilterApplied => DisplayedSearchResults.Count == 0 && SelectedStatuses.Count > 0 && !IsRefreshing;
        /// <summary>
        /// This flag and the footer both need more bids than fit on one page, so exactly 10 bids
        /// shows no paging.
        /// </summary>
        public bool HasCounterOffer => totalCount > PageSize;
        public bool PreviousNextFooterVisible => totalCount > PageSize;
        /// <summary>
        /// For example, page 2 showing 7 bids out of 17 reads "11-17 / 17"; with no bids the text
        /// is empty.
        /// </summary>
        public string LoadsCountStatus => totalCount == 0 ? string.Empty : $"{(CurrentPage - 1) * PageSize + 1}-{(CurrentPage - 1) * PageSize + DisplayedSearchResults.Count} / {totalCount}";
        public bool PreviousVisible => CurrentPage > 1;
        /// <summary>
        /// On page 2 of 17 bids, 20 &lt; 17 fails, so Next is hidden on the last page.
        /// </summary>
        public bool NextVisible => CurrentPage * PageSize < totalCount;
        public Color PrevButtonCOlor => PreviousVisible ? Color.White : Color.FromHex("#EEEEEE");
        public Color NextButtonColor => NextVisible ? Color.White : Color.FromHex("#EEEEEE");
        public Color PrevButtonTextColor => PreviousVisible ? Color.FromHex("#333333") : Color.FromHex("#9E9E9E");
        public Color NextButtonTextColor => NextVisible ? Color.FromHex("#333333") : Color.FromHex("#9E9E9E");
        public string PrevIndicatorIcon => "previous.png";
        public string NextIndicatorIcon => "next.png";
        /// <summary>The microphone, as the driver's voice setting says (read as the tab is chosen or the list pulled).</summary>
        public bool IsVoiceCommandVisible { get; private set; }
        public string FindLoadsText => Translate("viewLoads3030");
        public string PostATruckText => Translate("LoadAvailabilityRequestDetails_Request_Loads_Text");
        public bool ReqLoadsButtonVisibility => false;
        public string EditFilterText => Translate("Filter_Text");
        public string ClearAllFilterText => Translate("btnCancel");

        bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        public DelegateCommand PullToRefreshCommand { get; }
        public DelegateCommand NavigatePreviousCommand { get; }
        public DelegateCommand NavigateNextCommand { get; }
        public DelegateCommand GoToFilterCommand { get; }
        public DelegateCommand GoToEditFilterCommand { get; }
        public DelegateCommand ClearAllFilterCommand { get; }
        public DelegateCommand GotoFindLoads { get; }
        public DelegateCommand VoiceCommand { get; }

        public CounterOfferPageViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            dialogService = pageDialogService;
            // The voice setting is read again on each pull, and then the first page reloads.
            PullToRefreshCommand = new DelegateCommand(async () => { IsVoiceCommandVisible = await IsVoiceCommandOn(); RaisePropertyChanged(nameof(IsVoiceCommandVisible)); await LoadBids(1); });
            NavigatePreviousCommand = new DelegateCommand(async () => { if (PreviousVisible) await LoadBids(CurrentPage - 1); });
            NavigateNextCommand = new DelegateCommand(async () => { if (NextVisible) await LoadBids(CurrentPage + 1); });
            // The filter page gets the current status list itself and returns its choice under the
            // same key, which OnNavigatedTo reads.
            GoToFilterCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("BidFilterPage", new NavigationParameters { { "BidStatusFilter", SelectedStatuses } }));
            GoToEditFilterCommand = GoToFilterCommand;
            // Assigns a new empty list rather than clearing the old one, then loads page 1 with no
            // filter.
            ClearAllFilterCommand = new DelegateCommand(async () => { SelectedStatuses = new List<string>(); await LoadBids(1); });
            GotoFindLoads = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            VoiceCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("ListeningToVoicePage", new NavigationParameters { { "VoiceCommand", true } }));
        }

        /// <summary>The carrier's bids of the page asked for, under the filter.</summary>
        public async Task LoadBids(int page)
        {
            // When offline, the list, total and page are left as they were, and only the alert
            // shows.
            if (!App.IsInternetOn())
            {
                IsRefreshing = false;
                await dialogService.DisplayAlertAsync(Translate("error"), Translate("Network_Error_Message_Text"), Translate("Dismiss_Text"));
                return;
            }
            IsRefreshing = true;
            var result = await _brokerageService.PopulateBidResultsAsync(new BidsRequest { carrierId = AppConfiguration.CarrierCode, pageNumber = page, pageSize = PageSize, bidStatus = SelectedStatuses });
            // The list is replaced, never appended to, so each page shows only its own bids; a
            // null result leaves it empty.
            DisplayedSearchResults.Clear();
            foreach (var bid in result?.items ?? Enumerable.Empty<Services.Dto.BidResult>())
            {
                DisplayedSearchResults.Add(new BidResultPresentationModel(bid, _navigationService));
            }
            totalCount = result?.totalItemCount ?? 0;
            // CurrentPage changes only after a reply arrives, so a request that throws keeps the
            // old page number.
            CurrentPage = page;
            IsRefreshing = false;
            // Most properties above are computed from totalCount, CurrentPage and the list, so a
            // null property name refreshes all of them.
            RaisePropertyChanged(null);
        }

        bool isActive;
        public event System.EventHandler IsActiveChanged;

        /// <summary>Its home tab chosen: the first page of bids again.</summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                IsActiveChanged?.Invoke(this, System.EventArgs.Empty);
                // Only becoming active triggers a load; leaving the tab just raises the event.
                if (value)
                {
                    PullToRefreshCommand.Execute();
                }
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Arriving (from the tabs, back from the filter with its statuses, or back from a counter
        /// offer answered) reloads the first page; back from the listening page, the words heard
        /// open their page.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Voice words from the listening page are handled first, and the first page still
            // reloads afterwards.
            if (parameters.ContainsKey("VoiceComments"))
            {
                var intent = (NavigableIntent)new VoiceAssistant().GetIntent(parameters.GetValue<string>("VoiceComments"));
                // A null PageName means the words matched no page, so the driver is told so
                // instead.
                if (intent.PageName != null)
                    ProcessVoiceCommand(intent);
                else
                    await dialogService.DisplayAlertAsync(Translate("error"), "Did not get that.", Translate("Dismiss_Text"));
            }
            if (parameters.ContainsKey("BidStatusFilter"))
            {
                // A null list coming back counts as no filter.
                SelectedStatuses = parameters.GetValue<List<string>>("BidStatusFilter") ?? new List<string>();
            }
            // Runs on every arrival, including the return from the filter page, after the statuses
            // have been updated.
            await LoadBids(1);
        }
    }
}
