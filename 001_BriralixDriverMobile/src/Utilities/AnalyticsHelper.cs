using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.Utilities
{
    /// <summary>
    /// Usage events of the pages: each is tracked in App Center and sent through the brokerage
    /// service's session events.
    /// </summary>
    public static class AnalyticsHelper
    {
        /// <summary>
        /// An event without identifiers; with a sub page it goes as an ALF event.
        /// </summary>
        public static void KeystoneSessionEvent(IBrokerageService brokerageService, string page, string eventName, string action, string subPage = null)
        {
            Track(page, eventName, action, subPage, () =>
            {
                if (subPage == null)
                    brokerageService?.KeystoneSessionEvent(page, eventName, action);
                else
                    brokerageService?.KeystoneALFSessionEvent(page, eventName, action, subPage, null);
            });
        }

        public static void KeystoneALFSessionEvent(IBrokerageService brokerageService, string page, string eventName, string action, string subPage = null, EventIdentifiers eventIdentifiers = null)
        {
            Track(page, eventName, action, subPage, () => brokerageService?.KeystoneALFSessionEvent(page, eventName, action, subPage, eventIdentifiers));
        }

        /// <summary>
        /// A failing event is reported as an error and never stops the page.
        /// </summary>
        private static void Track(string page, string eventName, string action, string subPage, Action send)
        {
            try
            {
                var properties = new Dictionary<string, string>();
                if (eventName != null)
                    properties["event"] = eventName;
                if (action != null)
                    properties["action"] = action;
                if (subPage != null)
                    properties["subPage"] = subPage;
                Analytics.TrackEvent(page ?? string.Empty, properties);
                send();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Page", page ?? string.Empty } });
            }
        }
    }
}
