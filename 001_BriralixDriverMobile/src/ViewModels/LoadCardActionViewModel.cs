/*
 * Holds what the bid and buy-now pages share: the load the load card passes as navigation
 * parameters, plus the navigation, brokerage and dialog services. OnNavigatedTo fills the common
 * fields, then calls the subclass's ReadPageParameters for its own keys, then refreshes every
 * binding once.
 */
using Prism.Navigation;
using Prism.Services;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// What the bid and buy-now pages share: the load the load card passes them
    /// (LoadSearchResultPresentationModel.GenerateNavigationParametersForBidAndBuy).
    /// </summary>
    public abstract class LoadCardActionViewModel : BindableBase, INavigatedAware
    {
        protected readonly INavigationService _navigationService;
        protected readonly IBrokerageService _brokerageService;

        public string LoadId { get; set; }
        public string DisplayNumber { get; set; }
        public string Pickup { get; set; }
        public string Delivery { get; set; }
        public string PickupTime { get; set; }
        public string Equipment { get; set; }
        public string BriralixContactEmail { get; set; }
        /// <summary>
        /// A load counts as eligible unless the caller says otherwise.
        /// </summary>
        public bool IsEligible { get; set; } = true;
        public string WtpEntityId { get; set; }

        protected LoadCardActionViewModel(INavigationService navigationService, IBrokerageService brokerageService, IPageDialogService pageDialogService, string titleKey) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            // Sets the base class's dialog service, which the subclasses use for their alerts.
            dialogService = pageDialogService;
            NavigationTitle = Translate(titleKey);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // A return from a pop-up carries no "loadId", so the fields filled on the first
            // arrival are kept.
            if (!parameters.ContainsKey("loadId"))
            {
                return;
            }
            LoadId = parameters.GetValue<string>("loadId");
            DisplayNumber = parameters.GetValue<string>("DisplayNumber");
            Pickup = parameters.GetValue<string>("pickup");
            Delivery = parameters.GetValue<string>("delivery");
            PickupTime = parameters.GetValue<string>("pickuptime");
            Equipment = parameters.GetValue<string>("equipments");
            BriralixContactEmail = parameters.GetValue<string>("briralixContactEmail");
            // A missing "Eligibility" means eligible; only an explicit false makes it false.
            IsEligible = !parameters.ContainsKey("Eligibility") || parameters.GetValue<bool>("Eligibility");
            WtpEntityId = parameters.GetValue<string>("WtpEntityId");
            // Runs after the common fields are set and before the single refresh, so the
            // subclass's fields appear in that same refresh.
            ReadPageParameters(parameters);
            RaisePropertyChanged(null);
        }

        /// <summary>The parameters only this page reads.</summary>
        protected abstract void ReadPageParameters(NavigationParameters parameters);
    }
}
