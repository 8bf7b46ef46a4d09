using System.Collections.Generic;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// The page that asks to turn location services on before a page that needs them.
    /// </summary>
    public class LocationServicePageViewModel
    {
        /// <summary>
        /// The pages the driver chose "not now" for; they open without asking again.
        /// </summary>
        public static List<string> notNowListPages { get; } = new List<string>();
    }
}
