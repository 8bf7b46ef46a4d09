/*
 * Stores and reads start-move records in an encrypted SQLite file through one connection that all
 * instances share. The constructor opens that connection and creates the table, so it must run
 * before either method, and each new instance replaces the shared connection. Saving inserts one
 * row; reading returns the rows whose driver name equals the current user's name. Failures are
 * sent as log messages instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Services.Dto;
using System.Linq;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Data
{
    public class MyFleetStartMoveDatabase
    {
        /// <summary>
        /// Static, so every instance shares it, and the most recently constructed instance decides
        /// which file all of them use.
        /// </summary>
        private static SQLiteAsyncConnection database;
        static object _lockConstructor = new object();
        public MyFleetStartMoveDatabase(string newCipheredDbPath)
        {
            lock (_lockConstructor)
            {
                try
                {
                    // The third argument is the file's encryption key; the second makes DateTime
                    // values stored as ticks.
                    database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, true, "DB_ENCRYPTION_KEY_PLACEHOLDER"));

                    // Blocks until the table exists, so the object is usable as soon as the
                    // constructor returns.
                    database.CreateTableAsync<MyFleetStartMoveDataBaseModel>().Wait();

                    // Counted only after the open and the table creation both succeed; a failure
                    // leaves the count unchanged and goes to the log instead.
                    AppConfiguration.CountDBConnection++;
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" MyFleetStartMoveDatabase:Constructor {0} {1} countDBConnection= {2}", ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection) }, "LogMsg");
                }
            }
        }

        /// <summary>
        /// Returns 0 in every case, including null input and a failed insert, so the result never
        /// shows whether a row was written.
        /// </summary>
        public async Task<int> SaveItemAsync(MyFleetStartMoveDataBaseModel item)
        {
            try
            {
                if (item == null)
                {
                    return 0;
                }
                try
                {
                    await database.InsertAsync(item);
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send(new LoggerMessage
                    {
                        LogMessage = string.Format(" MyFleetStartMoveDatabase:InsertNewItemAsync {0} {1} countDBConnection= {2}: {3}",
                                                    ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString())
                    }, "LogMsg");
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
            return 0;
        }
        public async Task<List<MyFleetStartMoveDataBaseModel>> GetMyFleetStartMoveData()
        {
            try
            {
                // GetAllWithChildren recursive not needed
                List<MyFleetStartMoveDataBaseModel> startMoves = await database.Table<MyFleetStartMoveDataBaseModel>().Where(i => i.DriverName == AppConfiguration.User.name).ToListAsync();

                // An empty result becomes null, as does a query error, so callers must check for
                // null rather than for an empty list.
                if (startMoves != null && startMoves.Count != 0)
                {
                    return startMoves;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage
                {
                    LogMessage = " MyFleetStartMoveDataBaseModel:GetRecentSearchData " + ex.Message + " " + ex.StackTrace + " : " + DateTime.Now.ToString()
                }, "LogMsg");
                return null;
            }
        }
    }
}
