/*
 * Keeps recent searches per driver in a SQLite file opened with a key, filtered by the logged-in
 * user's name from AppConfiguration. The constructor takes a static lock, replaces the static
 * connection that all instances share, and blocks until the table exists. Saving replaces the
 * current user's rows wholesale: it deletes all of them, then inserts the new collection one item
 * at a time. Reading returns only that user's rows, or null when there are none or the query
 * fails, so callers cannot tell those two cases apart.
 */
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data.DataModels;
using Xamarin.Forms;
using Briralix.DriverMobile.Common.Models;

namespace Briralix.DriverMobile.Data
{
    public class RecentSearchDatabase
    {
        static SQLiteAsyncConnection database;
        static readonly object _lockConstructor = new object();
        public RecentSearchDatabase(string newCipheredDbPath)
        {
            lock (_lockConstructor)
            {
                try
                {
                    // The true argument stores DateTime values as ticks. The third argument is the
                    // file's key.
                    database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, true, "<database-password>"));
                    database.CreateTableAsync<RecentSearchDataBaseModel>().Wait();
                    AppConfiguration.CountDBConnection += 1;
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3}", nameof(RecentSearchDatabase), "Constructor", ex.Message, ex.StackTrace) + " countDBConnection= " + AppConfiguration.CountDBConnection }, "LogMsg");

                }
            }
        }

        /// <summary>
        /// insert recent search data
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<int> SaveItemAsync(ObservableCollection<RecentSearchDataBaseModel> item)
        {
            try
            {
                if (item == null)
                {
                    return 0;
                }
                try
                {
                    // Evaluating AppConfiguration.User.name requires a logged-in user; if User is
                    // null, the call throws into the catch below.
                    var listOfRecentSearch = await database.Table<RecentSearchDataBaseModel>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                    // Each delete runs on its own, outside a transaction, so a failure partway
                    // leaves some old rows removed and none of the new ones added.
                    foreach (var recentSearch in listOfRecentSearch)
                    {
                        await database.DeleteAsync(recentSearch);
                    }
                    // Items are inserted as given. They appear in later reads only if the caller
                    // set their DriverName to the current user's name.
                    foreach (var recentSearchItem in item)
                    {
                        await database.InsertAsync(recentSearchItem);
                    }
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(RecentSearchDatabase), "InsertNewItemAsync", ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
                }
            }
            catch (Exception ex)
            {
                // The outer handler only reads the message and logs nothing, and the method still
                // returns 0.
                string msg = ex.Message;
            }
            // The method returns 0 on every path, success included, so the result carries no row
            // count.
            return 0;
        }

        /// <summary>
        /// get all recent search data
        /// </summary>
        /// <returns></returns>
        public async Task<List<RecentSearchDataBaseModel>> GetRecentSearchData()
        {
            try
            {
                var recentSearchStore = await database.Table<RecentSearchDataBaseModel>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();
                // An empty result is turned into null, the same value a failure returns.
                if (recentSearchStore != null && recentSearchStore.Count != 0)
                {
                    return recentSearchStore;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LoggerMessage message = new LoggerMessage();
                message.LogMessage = " " + nameof(RecentSearchDatabase) + ":" + nameof(GetRecentSearchData) + " " + ex.Message + " " + ex.StackTrace + " : " + DateTime.Now.ToString();
                MessagingCenter.Send(message, "LogMsg");
            }
            return null;
        }
    }
}
