/*
 * Describes one trip document. It holds a reference id, name, order and trip codes, invoice number
 * and amount, category and type codes with names, file id, pending-review flag and last update
 * time.
 */
using System;

namespace Briralix.DriverMobile.Services.Models
{
    public class TripDocument
    {
        /// <summary>
        /// Nullable Guid, so a document can exist without a reference id.
        /// </summary>
        public Guid? ReferenceId { get; set; }
        public string DocumentName { get; set; }

        public string OrderCode { get; set; }

        public string TripCode { get; set; }

        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Nullable, so documents without an invoice leave it null.
        /// </summary>
        public decimal? InvoiceAmount { get; set; }

        public string DocumentCategoryCode { get; set; }
        public string DocumentCategoryName { get; set; }

        public string DocumentTypeCode { get; set; }

        public string DocumentTypeName { get; set; }

        public string FileId { get; set; }
        public bool IsPendingReview { get; set; }
        public DateTime? LastUpdatedOn { get; set; }
    }
}
