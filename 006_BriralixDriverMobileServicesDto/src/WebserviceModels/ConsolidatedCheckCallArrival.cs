namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    using System.Collections.Generic;

    /// <summary>
    /// Batch body holding several arrival requests in one list.
    /// </summary>
    public class ConsolidatedCheckCallArrival
    {
        public List<ArrivalsRequest> CheckCallDetails { get; set; }
    }
}
