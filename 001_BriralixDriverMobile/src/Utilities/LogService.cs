using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;

namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Reports handled errors to App Center.
    /// </summary>
    public static class LogService
    {
        /// <summary>
        /// Reports the error with the place it was caught.
        /// </summary>
        public static void TrackException(string method, Exception exception)
        {
            Crashes.TrackError(exception, new Dictionary<string, string> { { "Method", method } });
        }
    }
}
