using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Document upload request model
    /// </summary>
    public class DocumentUploadRequest
    {
        /// <summary>
        /// Base64 File Content Sample
        /// </summary>
        public string base64FileContent { get; set; }

        /// <summary>
        /// Name of the document
        /// </summary>
        public string documentName { get; set; }

        /// <summary>
        /// Gets or sets the carrier id.
        /// </summary>
        public string carrierId { get; set; }

        /// <summary>
        /// Gets or sets the order code.
        /// </summary>
        public string orderCode { get; set; }

        /// <summary>
        /// Gets or sets the trip code.
        /// </summary>
        public string tripCode { get; set; }

        /// <summary>
        /// Gets or sets the invoice number.
        /// </summary>
        public string invoiceNumber { get; set; }

        /// <summary>
        /// Gets or sets the invoice amount.
        /// </summary>
        public string invoiceAmount { get; set; }

        /// <summary>
        /// Gets or sets the document type code.
        /// </summary>
        public string documentTypeCode { get; set; }

        /// <summary>
        /// Gets or sets whether the load is an Iberian load.
        /// </summary>
        public bool? isIberianLoad { get; set; }

        /// <summary>
        /// Gets or sets the username 
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// Gets or sets the isConsolidatedStop 
        /// </summary>
        public bool? isConsolidatedStop { get; set; }

        /// <summary>
        /// Gets or sets the consolidatedTripOrderCodes.
        /// </summary>
        public List<ConsolidatedTripOrderCode> consolidatedTripOrderCodes { get; set; }
    }
}
