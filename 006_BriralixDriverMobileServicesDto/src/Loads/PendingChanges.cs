using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// Changes to a load that wait for approval; the move details page reads the reference
    /// number changes.
    /// </summary>
    public class PendingChanges
    {
        public List<SimpleReferenceNumberChange> ReferenceNumberChanges { get; set; }
    }

    public class SimpleReferenceNumberChange
    {
        public string ReferenceNumberType { get; set; }
    }
}
