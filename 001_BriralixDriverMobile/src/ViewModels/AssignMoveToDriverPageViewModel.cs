/*
 * Assigns a load to a chosen driver. OnNavigatedTo reads the selected driver, the optional
 * dispatch, the trip id, the first pickup and the final destination, and builds the driver's
 * display name. AssignMove then sends the assignment to the brokerage service, unless a round-trip
 * summary opened this page. On success, or when no call is needed, it fills the dispatch with the
 * driver's details and goes back with it. The other two commands either go back to the driver list
 * or open the page that creates a new driver.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Assigns the load to the driver picked on AddDispatchPage (the server's assignment); done,
    /// it goes back with "IsDispatchAdded", the dispatch ("Dispatch Buy Now") and "Drivername".
    /// </summary>
    public class AssignMoveToDriverPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Set on each arrival; while it is null, AssignMove does nothing.
        /// </summary>
        private DriverResult driver;
        private DispatchDetailModel dispatch;
        private string tripId;
        private string firstPickup;
        private string finalDestination;
        /// <summary>
        /// True when the navigation parameters contain a RoundTripSummaryPage key; AssignMove then
        /// skips the server call and only fills in the dispatch.
        /// </summary>
        private bool beforeBooking;

        public string TitleText { get; } = "Assign";
        public string AssignToText { get; } = "Assign to";
        public string AssignText { get; } = "ASSIGN";
        public string CreateAndAssignDriverText { get; } = "Create and assign a new driver";
        public string SelectedDrivername { get; private set; }

        public ICommand AssignMoveCommand { get; }
        public ICommand ShowDriverNameList { get; }
        public ICommand AddNewDriverCommand { get; }
        public ICommand GoBackCommand { get; }

        public AssignMoveToDriverPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            dialogService = pageDialogService;
            BackButtonVisible = true;
            AssignMoveCommand = new Command(async () => await AssignMove());
            // Going back returns to the driver list; GoBackCommand uses this same command.
            ShowDriverNameList = new Command(async () => await _navigationService.GoBackAsync());
            AddNewDriverCommand = new Command(async () => await _navigationService.NavigateAsync("AddNewDriversPage"));
            GoBackCommand = ShowDriverNameList;
        }

        public async Task AssignMove()
        {
            // With no driver the method stops. ShouldProceedIfNoInternet is awaited, and a false
            // answer also stops it without any message.
            if (driver == null || !await ShouldProceedIfNoInternet())
            {
                return;
            }
            // The round-trip summary books its loads after this and then sends them the driver: nothing to assign yet.
            var result = beforeBooking ? null : await _brokerageService.AssignMoveToDriver(new AssignMoveToDriverRequest
            {
                tripId = tripId,
                tripCode = tripId,
                orderCode = dispatch?.OrderId,
                carrierCode = AppConfiguration.CarrierCode,
                driverId = driver.driverId,
                driverPartnerId = driver.driverPartnerId,
                driverName = SelectedDrivername,
                driverPhoneNumber = driver.mobilePhoneNumber,
                respondedBy = AppConfiguration.User?.name,
                isTracking = true,
                origin = firstPickup,
                destination = finalDestination
            });
            // A null or empty reply counts as failure: an alert is shown and the page stays open.
            // The dispatch has not been changed at this point.
            if (!beforeBooking && string.IsNullOrEmpty(result))
            {
                await dialogService.DisplayAlertAsync(Translate("error"), Translate("wewereunabl1461"), "OK");
                return;
            }
            // A caller that sent no dispatch gets a new one, so the page going back always
            // receives a dispatch that is not null.
            dispatch = dispatch ?? new DispatchDetailModel();
            dispatch.IsEditDispatch = true;
            dispatch.Name = SelectedDrivername;
            dispatch.SelectedDriverid = driver.driverId;
            // These are the fields the dispatch page reads back as the assigned driver.
            dispatch.PhoneNumber = driver.mobilePhoneNumber;
            // The truck is empty and available from now on.
            dispatch.EmptyDate = dispatch.EmptyTime = DateTime.Now;
            // False only when the chosen driver's userName equals AppConfiguration.DriverUsername;
            // any other driver gives true.
            dispatch.IsAssignedToDriver = driver.userName != AppConfiguration.DriverUsername;
            // The keys match those the dispatch page expects on its return: the flag, the filled
            // dispatch and the name.
            await _navigationService.GoBackAsync(new NavigationParameters
            {
                { "IsDispatchAdded", true },
                { "Dispatch Buy Now", dispatch },
                { "Drivername", SelectedDrivername }
            });
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            driver = parameters.GetValue<DriverResult>("SelectedDriver");
            dispatch = parameters.GetValue<DispatchDetailModel>("Dispatch Buy Now");
            tripId = parameters.GetValue<string>("TripID");
            firstPickup = parameters.GetValue<string>("FirstPickup");
            finalDestination = parameters.GetValue<string>("FinalDestination");
            beforeBooking = parameters.ContainsKey("RoundTripSummaryPage");
            // Trim removes the joining space when one part is empty: a first name with an empty
            // last name gives the first name plus a trailing space, and Trim leaves just the first
            // name. No driver gives null.
            SelectedDrivername = driver == null ? null : (driver.firstName + " " + driver.lastName).Trim();
            OnPropertyChanged(nameof(SelectedDrivername));
        }

        public void OnNavigatingTo(NavigationParameters parameters) { }
    }
}
