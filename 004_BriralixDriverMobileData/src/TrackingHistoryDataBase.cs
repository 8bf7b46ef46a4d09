/*
 * Records tracking history per user in a SQLite file opened with a key. The user key is the
 * track-a-load phone number when one is set, and otherwise the logged-in user's name. As in the
 * other stores, the constructor replaces a static connection shared by all instances under a lock
 * and blocks until the table exists. Saving inserts an entry only when that user has no row with
 * the same OrderTimeKey, so repeated saves of one entry add it once. Reading returns that user's
 * rows or null, and the clean-up method deletes rows whose UTCTime is more than 24 hours old.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data.DataModels;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Data
{
    public class TrackingHistoryDatabase
    {
        /// <summary>
        /// Static, so every instance works through the connection the most recent constructor
        /// opened.
        /// </summary>
        static SQLiteAsyncConnection database;
        static readonly object _lockConstructor = new object();
        public TrackingHistoryDatabase(string newCipheredDbPath)
        {
            lock (_lockConstructor)
            {
                try
                {
                    // The true argument stores DateTime values as ticks, and the third argument is
                    // the key.
                    database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, true, "<database-password>"));
                    // Waits synchronously so the table exists before any save or read runs.
                    database.CreateTableAsync<TrackingHistoryDataBaseModel>().Wait();
                    AppConfiguration.CountDBConnection += 1;
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3}", nameof(TrackingHistoryDatabase), "Constructor", ex.Message, ex.StackTrace) + " countDBConnection= " + AppConfiguration.CountDBConnection }, "LogMsg");

                }
            }
        }

        /// <summary>
        /// ihnsert tracking history data
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<int> SaveItemAsync(TrackingHistoryDataBaseModel item)
        {
            try
            {
                if (item == null)
                {
                    return 0;
                }
                try
                {
                    // The read method makes the same user choice. For example, with
                    // TrackALoadPhoneNumber set, the duplicate check looks for rows under that
                    // number rather than the account name.
                    var user = string.Empty;
                    if (!string.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
                    {
                        user = AppConfiguration.TrackALoadPhoneNumber;
                    }
                    else
                    {
                        user = AppConfiguration.User.name;
                    }

                    // Blocks on Result instead of awaiting. The duplicate check compares
                    // DriverName with the chosen user, not with item.DriverName.
                    var trackStore = database.Table<TrackingHistoryDataBaseModel>().Where(i => i.DriverName == user && i.OrderTimeKey == item.OrderTimeKey)?.ToListAsync()?.Result;
                    // With no matching row, the item is inserted and the inserted count, 1, is
                    // returned. With a match, control falls through to return 0, so 0 covers a
                    // duplicate, a null item and a failure.
                    if (trackStore == null || trackStore.Count == 0)
                    {
                        return await database.InsertAsync(item);
                    }
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" {0}:{1} {2} {3} countDBConnection= {4}: {5}", nameof(TrackingHistoryDatabase), "InsertNewItemAsync", ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString()) }, "LogMsg");
                }
            }
            catch (Exception ex)
            {
                // The outer handler logs nothing, and the method returns 0.
                string msg = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// get tracking history data
        /// </summary>
        /// <returns></returns>
        public async Task<List<TrackingHistoryDataBaseModel>> GetTrackingHistoryData()
        {
            try
            {
                var user = string.Empty;
                if (!string.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
                {
                    user = AppConfiguration.TrackALoadPhoneNumber;
                }
                else
                {
                    user = AppConfiguration.User.name;
                }

                // Reads only the rows whose DriverName equals the chosen user key.
                var trackingHistory = await database.Table<TrackingHistoryDataBaseModel>().Where(i => i.DriverName == user).ToListAsync();
                // An empty result becomes null, just as a failure does.
                if (trackingHistory != null && trackingHistory.Count != 0)
                {
                    return trackingHistory;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LoggerMessage message = new LoggerMessage();
                message.LogMessage = " " + nameof(TrackingHistoryDataBaseModel) + ":" + nameof(GetTrackingHistoryData) + " " + ex.Message + " " + ex.StackTrace + " : " + DateTime.Now.ToString();
                MessagingCenter.Send(message, "LogMsg");
            }
            return null;
        }

        /// <summary>
        /// delete more than 24 hours tracking history data
        /// </summary>
        /// <returns></returns>
        public async Task DeleteTrackingHistoryData()
        {
            try
            {
                var user = string.Empty;
                if (!string.IsNullOrEmpty(AppConfiguration.TrackALoadPhoneNumber))
                {
                    user = AppConfiguration.TrackALoadPhoneNumber;
                }
                else
                {
                    user = AppConfiguration.User.name;
                }
                // The cut-off is the current UTC time minus 24 hours. For example, at 10:00 UTC it
                // removes rows with UTCTime before 10:00 UTC the previous day.
                var offsetHours = DateTime.UtcNow.Add(new TimeSpan(-24, 0, 0));
                // Filters on UTCTime alone, so old rows are removed for every DriverName. This
                // matches the 24-hour window only if UTCTime values are stored in UTC.
                await database.Table<TrackingHistoryDataBaseModel>().Where(o => o.UTCTime < offsetHours)?.DeleteAsync();
            }
            catch(Exception ex)
            {
                LoggerMessage message = new LoggerMessage();
                message.LogMessage = " " + nameof(TrackingHistoryDataBaseModel) + ":" + nameof(DeleteTrackingHistoryData) + " " + ex.Message + " " + ex.StackTrace + " : " + DateTime.Now.ToString();
                MessagingCenter.Send(message, "LogMsg");
            }
        }
    }
}
