using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto.Brokerage;

namespace Briralix.DriverMobile.Services.Contracts
{
    ///<summary>
    /// <c> IAssignedLoadsService</c>
    ///Define the method signatures for service interface methods
    ///</summary>
    public interface IAssignedLoadsService
    {
        /// <summary>
        /// <c>SearchAssignedBrokerageLoads</c> Retrieve the assigned brokerage loads
        /// </summary>
        Task<IEnumerable<AssignedLoadBrokerageSearchItem>> SearchAssignedBrokerageLoads();

        /// <summary>
        /// <c>GetBrokerageAssignedLoadDetail</c> Retrieve the detail of the specified assigned load
        /// </summary>
        Task<AssignedLoadBrokerageDetailItem> GetBrokerageAssignedLoadDetail(string loadIdentifier);
    }
}
