/*
 * Stores saved-search push records in a SQLite file opened with a key, through a static async
 * connection shared across all instances. Each constructor locks, replaces that connection, waits
 * synchronously for the table to be created, and increments the app-wide connection counter. The
 * other methods insert a batch, read all rows, update one row, or clear the table, always through
 * the connection opened last. Each method logs its exceptions as a MessagingCenter "LogMsg"
 * message and returns 0 or null rather than rethrowing.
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
    public class SavedSearchPushDataBase
    {
        /// <summary>
        /// One connection for the class, not per instance, so a later constructor switches earlier
        /// instances over to the new connection as well.
        /// </summary>
        static SQLiteAsyncConnection database;
        /// <summary>
        /// Keeps concurrent constructors from interleaving the connection swap and the table
        /// creation.
        /// </summary>
        static readonly object _lockConstructor = new object();

        public SavedSearchPushDataBase(string newCipheredDbPath)
        {
            lock (_lockConstructor)
            {
                try
                {
                    // The true argument stores DateTime values as ticks, and the third argument is
                    // the key the file is opened with.
                    database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, true, "<database-password>"));
                    // Blocking here guarantees the table exists before the constructor returns. A
                    // failure surfaces as an exception handled below.
                    database.CreateTableAsync<SavedSearchPushDataBaseModel>().Wait();
                    // Incremented only on success. Log lines report this value to show how many
                    // connections have been opened.
                    AppConfiguration.CountDBConnection += 1;
                }
                catch (Exception ex)
                {
                    // After a failure the field may be null or may hold an earlier connection, and
                    // the data methods will then fail into their own handlers.
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3}", nameof(SavedSearchPushDataBase), "Constructor", ex.Message, ex.StackTrace) + " countDBConnection= " + AppConfiguration.CountDBConnection }, "LogMsg");


                }
            }
        }

        /// <summary>
        /// save saved searchpush data to a local database
        /// </summary>
        /// <param name="item">collection of saved searchpush databasemodel</param>
        /// <returns></returns>
        public async Task<int> SaveItemAsync(ObservableCollection<SavedSearchPushDataBaseModel> item)
        {
            try
            {
                // Null input does nothing and returns 0.
                if (item == null)
                {
                    return 0;
                }
                // Inserts the whole collection in one transaction, so either every row is added or
                // none is. The result is the inserted count, 0 for an empty collection.
                return await database.InsertAllAsync(item, true);
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(SavedSearchPushDataBase), "InsertAllItemAsync", ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            // Reached only through the catch, which makes 0 ambiguous between an empty or null
            // batch and a failure.
            return 0;
        }


        /// <summary>
        /// get all saved search data
        /// </summary>
        /// <returns></returns>
        public async Task<ObservableCollection<SavedSearchPushDataBaseModel>> GetAllItemAsync()
        {
            try
            {
                // Returns every row in the table, with no per-driver filter, wrapped for UI
                // binding.
                return new ObservableCollection<SavedSearchPushDataBaseModel>(await database.Table<SavedSearchPushDataBaseModel>().ToListAsync());
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(SavedSearchPushDataBase), nameof(GetAllItemAsync), ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            // Failure yields null, while an empty table yields an empty collection.
            return null;
        }

        /// <summary>
        /// update saved searchpush data to local database
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<int> UpdateItemAsync(SavedSearchPushDataBaseModel item)
        {
            try
            {
                if (item == null)
                {
                    return 0;
                }
                // Updates the row with the item's primary key and returns the number of rows
                // changed, 0 when no row has that key.
                return await database.UpdateAsync(item);

            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(SavedSearchPushDataBase), nameof(UpdateItemAsync), ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            return 0;
        }

        /// <summary>
        /// delete all saved searchpush data to local database
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteAllItemAsync()
        {
            try
            {
                // Deletes every row in the table and returns the count removed.
                return await database.DeleteAllAsync<SavedSearchPushDataBaseModel>();
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(SavedSearchPushDataBase), nameof(DeleteAllItemAsync), ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
            }
            return 0;
        }
    }
}
