/*
 * Summarises a loyalty account: remaining credit, status and anniversary bonuses, the currency,
 * and a sequence of individual transactions. Amounts are ints throughout, so they hold whole
 * values only.
 */
using System;
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public class LoyaltyTransactionSummary
    {
        public LoyaltyTransactionSummary()
        {

        }

        public int RemainingCreditAmount { get; set; }

        public int StatusBonusAmount { get; set; }

        public int AnniversaryBonusAmount { get; set; }

        /// <summary>
        /// The expiry is held twice, as a nullable DateTime and as the string below; nothing here
        /// keeps the two in step.
        /// </summary>
        public DateTime? AnniversaryExpiryDateTime { get; set; }

        public string AnniversaryBonusExpiryDate { get; set; }

        public string CurrencyCode { get; set; }

        /// <summary>
        /// Null unless set, since neither constructor nor initialiser creates it.
        /// </summary>
        public IEnumerable<LoyaltyAccountTransaction> Transactions { get; set; }
    }

    public class LoyaltyAccountTransaction
    {
        /// <summary>
        /// Same pattern as the summary: a nullable DateTime plus a separate string form.
        /// </summary>
        public DateTime? TransactionDateTime { get; set; }

        public string TransactionDate { get; set; }

        public string Description { get; set; }

        public int Amount { get; set; }

        /// <summary>
        /// Each transaction carries its own currency code, independent of the summary's.
        /// </summary>
        public string CurrencyCode { get; set; }

        public string TransactionType { get; set; }
    }
}
