/*
 * Builds the carrier's rewards account for display. Each time the page is shown, it fetches the
 * transaction summary and the expiry status by carrier code, formats the balance and turns each
 * transaction into a row, newest first. An expiry notice is added only when a positive amount is
 * due in a real month. The properties change quietly and a single notification then refreshes the
 * bindings, so an exception before that point leaves the page showing its earlier values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The carrier's rewards account: the balance, the credits about to expire and each
    /// transaction, newest first.
    /// </summary>
    public class CarrierRewardsTransactionsSummaryPageViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;

        public CarrierRewardsTransactionsSummaryPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            GoBackCommand = new Command(async () => await _navigationService.GoBackAsync());
            NavigationTitle = Translate("rewardsTransactions");
            BackButtonVisible = true;
        }

        public ICommand GoBackCommand { get; }

        public string BalanceRewardsAmount { get; private set; }
        public bool ShowRewardsExpiry { get; private set; }
        public string ExpiryAmount { get; private set; }
        public string ExpiryDate { get; private set; }
        public List<TransactionRow> DisplayedSearchResults { get; private set; } = new List<TransactionRow>();

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            CheckGPSTracking();
            try
            {
                await LoadTransactions();
            }
            catch (Exception)
            {
                // The page stays empty when the account cannot be had.
            }
        }

        public async Task LoadTransactions()
        {
            var summary = await _brokerageService.GetRewardsTransactionSummary(AppConfiguration.CarrierCode);
            // A null summary leaves the balance and the previous rows in place.
            if (summary != null)
            {
                BalanceRewardsAmount = "$" + summary.RemainingCreditAmount;
                // A null transaction list gives an empty list. Transactions with no date-time
                // compare as smallest, so this descending sort puts them last.
                DisplayedSearchResults = (summary.Transactions ?? Enumerable.Empty<LoyaltyAccountTransaction>())
                    .OrderByDescending(t => t.TransactionDateTime)
                    .Select(t => new TransactionRow(t))
                    .ToList();
            }
            var expiry = await _brokerageService.GetRewardsExpiryStatus(AppConfiguration.CarrierCode);
            // The month check keeps the DateTime constructor below from throwing, since it only
            // accepts months 1 to 12.
            if (expiry != null && expiry.amountToExpire > 0 && expiry.expiryMonth >= 1 && expiry.expiryMonth <= 12)
            {
                ExpiryAmount = string.Format("${0} ", expiry.amountToExpire);
                // Month 2 gives "Feb" in the invariant culture, followed by the day LastDayOfMonth
                // returns and then the year.
                ExpiryDate = $"{Translate("expireOn")} {new DateTime(expiry.expiryYear, expiry.expiryMonth, 1).ToString("MMM", CultureInfo.InvariantCulture)} {CommonUtilities.LastDayOfMonth(expiry.expiryMonth, expiry.expiryYear)}, {expiry.expiryYear}";
                ShowRewardsExpiry = true;
            }
            // A null name tells bindings that every property may have changed, because the setters
            // above raise no notification themselves.
            RaisePropertyChanged(null);
        }

        /// <summary>One transaction as its row shows it: credits green, redemptions red.</summary>
        public class TransactionRow
        {
            public TransactionRow(LoyaltyAccountTransaction transaction)
            {
                // A zero amount counts as a credit. The sign is added on its own in front of
                // Math.Abs, so -5 reads "-$5" and 12.5 reads "+$12.5".
                var credit = transaction.Amount >= 0;
                Description = transaction.Description;
                RedemptionStatus = Translate(credit ? "earned" : "redeemed");
                RedemptionBackgroundColor = Color.FromHex(credit ? "#E8F5E9" : "#FFEBEE");
                RedemptionTextColor = Color.FromHex(credit ? "#2E7D32" : ERROR_COLOR);
                // When the date-time is missing, the raw TransactionDate string is shown as it
                // comes.
                TransactionDateFormattedText = transaction.TransactionDateTime?.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture) ?? transaction.TransactionDate;
                AmountText = (credit ? "+$" : "-$") + Math.Abs(transaction.Amount);
            }

            public string Description { get; }
            public string RedemptionStatus { get; }
            public Color RedemptionBackgroundColor { get; }
            public Color RedemptionTextColor { get; }
            public string TransactionDateFormattedText { get; }
            public string AmountText { get; }
        }
    }
}
