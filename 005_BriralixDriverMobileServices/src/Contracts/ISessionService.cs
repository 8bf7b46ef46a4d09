/*
 * Declares storage of the session id and push device tokens tied to user names, plus async
 * retrieval of stored Xamarin.Auth accounts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ISessionService
    {
        string SessionId { get; }

        /// <summary>
        /// pushDeviceToken defaults to null, so a session id may be saved without one.
        /// </summary>
        void SaveSessionId(string sessionId, string pushDeviceToken = null);

        string GetDeviceToken(string userName);

        void AddUserNameAndDeviceToken(string pushDeviceToken);

        Task<IEnumerable<Account>> GetAccountsAsync();

        void DeleteDeviceToken(string sessionId);
    }
}
