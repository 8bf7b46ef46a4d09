/*
 * Analytics contract that sets the user identity, logs events with or without string properties,
 * and tags screen names.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Common.Contracts
{
    public interface IUXCamService
    {
        void SetUserIdentity(string userIdentity);
        void LogEvent(string eventName);
        void LogEvent(string eventName, Dictionary<string, string> properties);
        void TagScreenName(string screenName);
    }
}
