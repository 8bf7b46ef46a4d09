/*
 * Declares the model of one reference number and adds two reads of a load's reference numbers to
 * BrokerageService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// One reference number of a load and its type, e.g. "BILL_OF_LADING(BM)".
    /// </summary>
    public class ReferenceNumberResultModel
    {
        public string ReferenceNumberType { get; set; }
        public string ReferenceNumber { get; set; }
    }
}

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// A load's reference numbers.
    /// </summary>
    public partial class BrokerageService
    {
        /// <summary>
        /// This overload reads one Reference object from the references route. The overload that
        /// also takes a carrier code reads a list of ReferenceNumberResultModel from the
        /// referencenumbers route and passes it through OrEmpty.
        /// </summary>
        public Task<Reference> GetReferenceNumbers(string loadIdentifier)
        {
            return GetAsync<Reference>(Api("/api/loads/references", ("loadIdentifier", loadIdentifier)));
        }

        public Task<List<ReferenceNumberResultModel>> GetReferenceNumbers(string loadIdentifier, string carrierCode)
        {
            return OrEmpty(GetAsync<List<ReferenceNumberResultModel>>(Api("/api/loads/referencenumbers", ("loadIdentifier", loadIdentifier), ("carrierCode", carrierCode))));
        }
    }
}
