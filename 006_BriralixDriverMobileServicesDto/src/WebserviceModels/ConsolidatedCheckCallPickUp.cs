namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    using System.Collections.Generic;

    /// <summary>
    /// Batch body holding several pickup departure requests in one list.
    /// </summary>
    public class ConsolidatedCheckCallPickUp
    {
        public List<PickUpDeparturesRequest> CheckCallDetails { get; set; }
    }
}
