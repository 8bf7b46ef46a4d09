namespace Briralix.DriverMobile.Services.Dto.Loads
{
    using System.Collections.Generic;

    /// <summary>
    /// Query body listing the work orders to fetch.
    /// </summary>
    public class WorkOrderDetailsListQuery
    {
        public List<string> WorkOrderIdentifierList { get; set; }
    }
}
