/*
 * Loads the currencies from the brokerage service each time the page is shown and turns each one
 * into a row labelled "Name (Symbol)" that carries its code, ticking the row whose code matches
 * App.CurrencyCode. Tapping a row passes its code to SelectCurrency. SelectCurrency sends the code
 * as the signed-in user's preferred currency, copies it into the cached user preference once the
 * server accepts it, and goes back. If anything refuses or fails, the page stays where it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The currencies the server knows, the preferred one ticked; picking one stores it as the
    /// user's preference on the server and goes back.
    /// </summary>
    public class CurrencySelectionPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Starts as an empty list so the binding has rows before the first load. It is replaced as
        /// a whole rather than changed in place, so SetProperty raises the change.
        /// </summary>
        private List<GenericListPresentationModel> _displayedItemsListResults = new List<GenericListPresentationModel>();

        public CurrencySelectionPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            NavigateBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            // A null item gives a null code, and SelectCurrency rejects that before doing
            // anything.
            SelectListItemCommand = new Command<GenericListPresentationModel>(async item => await SelectCurrency(item?.ItemCode));
        }

        public ICommand NavigateBackCommand { get; }
        public ICommand SelectListItemCommand { get; }

        public string CurrencySelectionPageTitle => Translate("currency");

        public List<GenericListPresentationModel> DisplayedItemsListResults
        {
            get => _displayedItemsListResults;
            set => SetProperty(ref _displayedItemsListResults, value);
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// The list is reloaded on every visit, so a tick changed elsewhere shows up when the page
        /// comes back.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            await LoadCurrencies();
        }

        public async Task LoadCurrencies()
        {
            try
            {
                // A null answer from the service is treated as no currencies, so the Select below
                // always has a list to work on.
                var currencies = await _brokerageService.GetCurrencies() ?? new List<Currency>();
                // The tick compares codes ignoring case, so a stored "usd" still ticks the "USD"
                // row.
                DisplayedItemsListResults = currencies
                    .Select(c => new GenericListPresentationModel($"{c.Name} ({c.Symbol})", c.Code, string.Equals(c.Code, App.CurrencyCode, StringComparison.OrdinalIgnoreCase)))
                    .ToList();
            }
            catch (Exception)
            {
                // The list stays empty when the server can't be reached.
            }
        }

        /// <summary>
        /// Stores the currency as the user's preference; returns whether the server took it.
        /// </summary>
        public async Task<bool> SelectCurrency(string code)
        {
            // The checks run in order: the code and the user are checked first, and the internet
            // check is reached only when both are present. Any of them stopping means false with
            // no navigation.
            if (string.IsNullOrEmpty(code) || AppConfiguration.User == null || !await ShouldProceedIfNoInternet())
                return false;
            bool updated;
            try
            {
                updated = await _brokerageService.UpdateUserPreferences(new UpdateUserPreferenceRequest { username = AppConfiguration.User.name, preferredCurrencyCode = code });
            }
            catch (Exception)
            {
                // A thrown call counts the same as a refusal, so the page stays open.
                updated = false;
            }
            if (!updated)
                return false;
            // The local cache changes only after the server has accepted the code, and only when
            // preferences are already loaded.
            if (AppConfiguration.UserPreference != null)
                AppConfiguration.UserPreference.preferredCurrencyCode = code;
            // Going back happens only on success, so a failed pick leaves the list on screen.
            await _navigationService.GoBackAsync();
            return true;
        }
    }
}
