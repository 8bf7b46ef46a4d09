/*
 * Static carrier id and name lists shared process-wide; both are null until assigned.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public partial class Carriers
    {
        public static List<string> CarrierIdList { get; set; }

        public static List<string> CarrierNameList { get; set; }
    }
}
