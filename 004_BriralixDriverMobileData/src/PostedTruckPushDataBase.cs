/*
 * Stores posted-truck push records in a SQLite file opened with a key, through one static async
 * connection that every instance of the class shares. Each constructor call takes a lock, replaces
 * that connection, blocks until the table exists, and increments the global connection counter.
 * The save, read, update and delete-all methods then use whichever connection was opened last.
 * Every method catches its own exceptions, posts a log text over MessagingCenter under "LogMsg",
 * and returns 0 or null instead of throwing, so callers must read those values as possible
 * failures.
 */
using SQLite;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data.DataModels;

namespace Briralix.DriverMobile.Data
{
    public class PostedTruckPushDataBase
    {
        /// <summary>
        /// Static, so constructing a second instance also switches every earlier instance to the
        /// new connection.
        /// </summary>
        static SQLiteAsyncConnection database;
        /// <summary>
        /// Serializes constructors so two threads cannot interleave replacing the connection and
        /// creating the table.
        /// </summary>
        static readonly object _lockConstructor = new object();
        public PostedTruckPushDataBase(string newCipheredDbPath)
        {
            lock (_lockConstructor)
            {
                try
                {
                    // The true argument stores DateTime values as ticks. The third argument is the
                    // key used to open the file.
                    database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, true, "<database-password>"));
                    // Wait() blocks until the table exists, so methods called right after
                    // construction find it. Any failure arrives as an exception caught below.
                    database.CreateTableAsync<PostedTruckPushDataBaseModel>().Wait();
                    // Counted only when both the open and the table creation succeed. The counter
                    // is repeated in every log line of this class.
                    AppConfiguration.CountDBConnection += 1;
                }
                catch (Exception ex)
                {
                    // If the open itself failed, the static field keeps its previous value, which
                    // may be null. Later calls then throw into their own handlers.
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3}", nameof(PostedTruckPushDataBase), "Constructor", ex.Message, ex.StackTrace) + " countDBConnection= " + AppConfiguration.CountDBConnection }, "LogMsg");
                }
            }
        }

        /// <summary>
        /// save postedtruck search data to a local database
        /// </summary>
        /// <param name="item">collection of postedtruck search databasemodel</param>
        /// <returns></returns>
        public async Task<int> SaveItemAsync(ObservableCollection<PostedTruckPushDataBaseModel> item)
        {
            try
            {
                // A null collection does nothing and reports 0 rows.
                if (item == null)
                {
                    return 0;
                }
                // The true argument runs all inserts in one transaction, so a failure partway
                // rolls back the whole batch. The result is the number of rows inserted, and an
                // empty collection gives 0.
                return await database.InsertAllAsync(item, true);
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(PostedTruckPushDataBase), "InsertAllItemAsync", ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            // Reached only after a caught exception, so 0 can mean either nothing to insert or a
            // failed insert.
            return 0;
        }

        /// <summary>
        /// get all posted truck data
        /// </summary>
        /// <returns></returns>
        public async Task<ObservableCollection<PostedTruckPushDataBaseModel>> GetAllItemAsync()
        {
            try
            {
                // Loads every row, with no filter by driver, and wraps the list in an
                // ObservableCollection for binding.
                return new ObservableCollection<PostedTruckPushDataBaseModel>(await database.Table<PostedTruckPushDataBaseModel>().ToListAsync());
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(PostedTruckPushDataBase), nameof(GetAllItemAsync), ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            // Null signals failure. An empty table still yields an empty collection.
            return null;
        }

        /// <summary>
        /// update posted truck search data to local database
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<int> UpdateItemAsync(PostedTruckPushDataBaseModel item)
        {
            try
            {
                if (item == null)
                {
                    return 0;
                }
                // Matches the row by the model's primary key and returns the rows changed, which
                // is 0 when no row has that key.
                return await database.UpdateAsync(item);

            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(PostedTruckPushDataBase), nameof(UpdateItemAsync), ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            return 0;
        }

        /// <summary>
        /// delete all posted truck search data to local database
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteAllItemAsync()
        {
            try
            {
                // Clears the whole table, whatever the driver, and returns how many rows were
                // removed.
                return await database.DeleteAllAsync<PostedTruckPushDataBaseModel>();
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(PostedTruckPushDataBase), nameof(DeleteAllItemAsync), ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            return 0;
        }
    }
}
