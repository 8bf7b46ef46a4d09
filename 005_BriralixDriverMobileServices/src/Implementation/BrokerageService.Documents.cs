/*
 * Reads and uploads a trip's documents. The two list reads go through OrEmpty, so a failure gives
 * an empty list. The PDF read hands back the raw bytes, and a failed upload still returns a
 * response object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Dto.WebserviceModels;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Trip documents: rate confirmations and uploads.
    /// </summary>
    public partial class BrokerageService
    {
        public Task<List<RateConfirmationDocumentDetails>> GetRateConfirmationDocumentURL(string orderNumber, string tripCode)
        {
            // An empty list means either no documents or a failed call; only the console log tells
            // the two apart.
            return OrEmpty(GetAsync<List<RateConfirmationDocumentDetails>>(Api("/api/documents/rateconfirmations", ("orderNumber", orderNumber), ("tripCode", tripCode))));
        }

        /// <summary>
        /// The answer's bytes as they come.
        /// </summary>
        public Task<byte[]> GetRateConfirmationPDF(string fileid, string carrierCocde)
        {
            // The bytes skip JSON reading, and a failed call gives null, not an empty array.
            return GetAsync<byte[]>(Api("/api/documents/rateconfirmations/pdf", ("fileId", fileid), ("carrierCode", carrierCocde)));
        }

        /// <summary>
        /// A failed upload comes back with IsError set.
        /// </summary>
        public async Task<FinancialUploadResponse> UploadDocument(DocumentUploadRequest documentUploadRequest, bool isFileStoreUpload = false)
        {
            // isFileStoreUpload is a bool and never null, so every upload carries
            // isFileStoreUpload=true or isFileStoreUpload=false in its query.
            return await PostAsync<FinancialUploadResponse>(Api("/api/documents", ("isFileStoreUpload", isFileStoreUpload)), documentUploadRequest)
                ?? new FinancialUploadResponse { IsError = true };
        }

        public Task<List<TripDocument>> GetDocuments(string tripCode, string carrierCode)
        {
            return OrEmpty(GetAsync<List<TripDocument>>(Api("/api/documents", ("tripCode", tripCode), ("carrierCode", carrierCode))));
        }
    }
}
