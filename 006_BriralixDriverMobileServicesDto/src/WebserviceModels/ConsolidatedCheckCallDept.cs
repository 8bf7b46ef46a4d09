namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    using System.Collections.Generic;

    /// <summary>
    /// Batch body holding several destination departure requests in one list.
    /// </summary>
    public class ConsolidatedCheckCallDept
    {
        public List<DepartedDestinationRequest> CheckCallDetails { get; set; }
    }
}
