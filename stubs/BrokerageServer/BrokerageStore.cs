// The stand-in server for the brokerage API: the in-memory store, loaded from the data file at
// start. Every read and change runs under one lock; what Read and Write return is a copy, so a
// handler can serialize it while another request changes the store. Also keeps the issued tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrokerageServer
{
    public class BrokerageStore
    {
        private readonly object _lock = new object();
        private readonly BrokerageData _data;
        private readonly Dictionary<string, UserAccount> _accessTokens = new Dictionary<string, UserAccount>();
        private readonly Dictionary<string, UserAccount> _refreshTokens = new Dictionary<string, UserAccount>();

        public BrokerageStore(BrokerageData data)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public static BrokerageStore Load(string dataFile)
        {
            if (!File.Exists(dataFile))
            {
                throw new FileNotFoundException("The brokerage server's data file is missing.", dataFile);
            }
            return new BrokerageStore(JsonBody.Read<BrokerageData>(File.ReadAllText(dataFile)));
        }

        /// <summary>
        /// Runs the query under the lock and returns a copy of its answer.
        /// </summary>
        public T Read<T>(Func<BrokerageData, T> query)
        {
            lock (_lock)
            {
                return JsonBody.Copy(query(_data));
            }
        }

        /// <summary>
        /// Runs the change under the lock and returns a copy of its answer.
        /// </summary>
        public T Write<T>(Func<BrokerageData, T> change)
        {
            lock (_lock)
            {
                return JsonBody.Copy(change(_data));
            }
        }

        public void Write(Action<BrokerageData> change)
        {
            lock (_lock)
            {
                change(_data);
            }
        }

        /// <summary>
        /// A new id for a record the server creates (tender, driver, saved search, posted truck).
        /// </summary>
        public int NextId()
        {
            lock (_lock)
            {
                return _data.nextId++;
            }
        }

        /// <summary>
        /// A copy of the user with that username (any case) and exactly that password, or null.
        /// </summary>
        public UserAccount FindUser(string username, string password)
        {
            lock (_lock)
            {
                var user = _data.User(username);
                return user != null && password != null && user.password == password ? JsonBody.Copy(user) : null;
            }
        }

        /// <summary>
        /// New access and refresh tokens for the user.
        /// </summary>
        public (string AccessToken, string RefreshToken) IssueTokens(UserAccount user)
        {
            lock (_lock)
            {
                var access = NewToken();
                var refresh = NewToken();
                _accessTokens[access] = _data.User(user.username);
                _refreshTokens[refresh] = _data.User(user.username);
                return (access, refresh);
            }
        }

        /// <summary>
        /// Trades a refresh token for new tokens; the old refresh token stops working. Null for an
        /// unknown refresh token.
        /// </summary>
        public (string AccessToken, string RefreshToken)? Refresh(string refreshToken)
        {
            lock (_lock)
            {
                if (refreshToken == null || !_refreshTokens.TryGetValue(refreshToken, out var user))
                {
                    return null;
                }
                _refreshTokens.Remove(refreshToken);
                return IssueTokens(user);
            }
        }

        /// <summary>
        /// A copy of the user the access token was issued to, or null.
        /// </summary>
        public UserAccount UserOfToken(string accessToken)
        {
            lock (_lock)
            {
                return accessToken != null && _accessTokens.TryGetValue(accessToken, out var user) ? JsonBody.Copy(user) : null;
            }
        }

        private static string NewToken()
        {
            return Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        }
    }
}
