using System.Collections.Generic;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Services.Contracts
{
    ///<summary>
    /// <c> IAvailableLoadsService</c>
    ///Define the method signatures for service interface methods
    ///</summary>
    public interface IAvailableLoadsService
    {
        /// <summary>
        /// <c>SearchAvailableLoads</c> Retrieve the available loads
        /// </summary>
        Task<IEnumerable<AvailableLoadSearchItem>> SearchAvailableLoads();

        /// <summary>
        /// <c>GetAvailableLoadDetail</c> Retrieve the detail of the specified available load
        /// </summary>
        Task<AvailableLoadDetailItem> GetAvailableLoadDetail(string loadIdentifier);
    }
}
