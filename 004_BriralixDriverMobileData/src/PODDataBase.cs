/*
 * Keeps paperwork records in an encrypted SQLite file and looks them up by load identifier and,
 * optionally, customer order number. The constructor opens a connection that all instances share,
 * drops the table if it looks like an older layout, then creates it; this must finish before any
 * other method runs. SaveItemIfExistsAsync chooses between UpdateExistingItemAsync and
 * InsertNewItemAsync under a one-at-a-time semaphore. The two read methods load matching records
 * together with their child rows. Errors are logged through the messaging center and not rethrown,
 * so the reads return null on failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Services.Dto;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Data
{
    public class PODDataBase
    {
        static object _lock = new object();
        static object _lockConstructor = new object();
        private static SQLiteAsyncConnection database;
        /// <summary>
        /// Lets one caller at a time into SaveItemIfExistsAsync, so two saves for the same load and
        /// order cannot both find no row and both insert.
        /// </summary>
        static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        public PODDataBase(string newCipheredDbPath)
        {
            lock (_lockConstructor)
            {
                try
                {
                    database = new SQLiteAsyncConnection(new SQLiteConnectionString(newCipheredDbPath, true, "DB_ENCRYPTION_KEY_PLACEHOLDER"));

                    // Becomes true only if a query filtering on loadIdentifier succeeds, which
                    // means the table exists with that column.
                    bool oldTableExist = false;
                    try
                    {

                        // cath old table if exist, 16 jul 2021
                        var test = database.Table<PODDataModel>().FirstOrDefaultAsync(i => i.loadIdentifier != null).Result;
                        oldTableExist = true;
                        // Runs only after the loadIdentifier query succeeded and checks that the
                        // Id column can be queried as well.
                        var test1 = database.Table<PODDataModel>().FirstOrDefaultAsync(i => i.Id > -1).Result;
                    }
                    catch (Exception oldTableEx)
                    {
                        // A failure after the loadIdentifier query succeeded is taken to mean an
                        // older layout, so the table and all its rows are dropped before being
                        // recreated; if the first query fails, as when no table exists yet,
                        // nothing is dropped.
                        if (oldTableExist == true)
                        {
                            MessagingCenter.Send(new LoggerMessage { LogMessage = " PODDataBase:oldTableExist " + oldTableEx.Message + " " + oldTableEx.StackTrace }, "LogMsg");
                            database.DropTableAsync<PODDataModel>().Wait();
                        }
                    }

                    // Creates the table when it does not exist, which includes right after the
                    // drop above.
                    database.CreateTableAsync<PODDataModel>().Wait();

                    AppConfiguration.CountDBConnection++;
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send(new LoggerMessage { LogMessage = string.Format(" PODDataBase:Constructor {0} {1} countDBConnection= {2}",
                                    ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection) }, "LogMsg");
                    try
                    {
                        // Recovery path: retries creating the table if it is missing, keeping any
                        // stored paperwork.
                        database.CreateTableAsync<PODDataModel>().Wait();
                        MessagingCenter.Send(new LoggerMessage
                        {
                            LogMessage = " PODDataBase created at " + newCipheredDbPath
                        }, "LogMsg");
                    }
                    catch (Exception retryEx)
                    {
                        // A second failure is only logged; the constructor still completes, and
                        // later calls use whatever connection the static field holds.
                        MessagingCenter.Send(new LoggerMessage
                        {
                            LogMessage = string.Format(" PODDataBase:Constructor failed again at at {0} message: {1} {2} countDBConnection= {3}",
                                newCipheredDbPath, retryEx.Message, retryEx.StackTrace, AppConfiguration.CountDBConnection)
                        }, "LogMsg");
                    }

                }
            }
        }
        /// <summary>
        /// Returns 0 in every case. The semaphore is taken before the null check, and the finally
        /// block releases it on every path, including that early return.
        /// </summary>
        public async Task<int> SaveItemIfExistsAsync(PODDataModel item)
        {
            await semaphoreSlim.WaitAsync();

            try
            {
                if (item == null)
                {
                    return 0;
                }
                var check = 0;

                Task<List<PODDataModel>> matchingPods;
                // With an order number, a row must match both load and order; without one, any row
                // of the load matches. Example: an item for load L7 with no order number, and
                // stored rows (L7, A1) and (L7, B2), gives two matches, so the item takes the Id
                // of whichever row is listed first and overwrites that row.
                if (!string.IsNullOrEmpty(item.customerOrderNumber))
                {
                    matchingPods = database.Table<PODDataModel>().Where(i => i.loadIdentifier == item.loadIdentifier && i.customerOrderNumber == item.customerOrderNumber).ToListAsync();
                }
                else
                {
                    matchingPods = database.Table<PODDataModel>().Where(i => i.loadIdentifier == item.loadIdentifier).ToListAsync();
                }
                if (matchingPods != null)
                {
                    // .Result blocks this method until the query finishes; one of the branches
                    // above always assigns matchingPods.
                    check = matchingPods.Result.Count;
                }
                // Any match, even several rows, sends the item to update, which takes the primary
                // key of the first row found by the load and order keys queried above.
                if (check != 0)
                {
                    // Copying the Id makes the update overwrite that stored row instead of being
                    // keyed by the item's own Id.
                    item.Id = matchingPods.Result[0].Id;
                    await UpdateExistingItemAsync(item);
                }
                else
                {
                    await InsertNewItemAsync(item);
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                MessagingCenter.Send(new LoggerMessage
                {
                    LogMessage = string.Format(" PODDataBase:SaveItemIfExistsAsync {0} {1} countDBConnection= {2}: {3}",
                                            ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString())
                }, "LogMsg");
            }
            finally
            {
                semaphoreSlim.Release();
            }
            return 0;
        }
        /// <summary>
        /// Writes the item and its related child rows by primary key; it takes no semaphore, so
        /// direct calls are not serialized with SaveItemIfExistsAsync.
        /// </summary>
        public async Task UpdateExistingItemAsync(PODDataModel item)
        {
            try
            {
                if (item == null)
                {
                    return;
                }
                await database.UpdateWithChildrenAsync(item);
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage
                {
                    LogMessage = string.Format(" PODDataBase:UpdateExistingItemAsync {0} {1} countDBConnection= {2}",
                                            ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection)
                }, "LogMsg");
            }
        }
        /// <summary>
        /// Unlike the update, this method has no null check, so a null item goes straight to the
        /// insert and the resulting exception is logged.
        /// </summary>
        public async Task InsertNewItemAsync(PODDataModel item)
        {
            try
            {
                await database.InsertWithChildrenAsync(item);
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage
                {
                    LogMessage = string.Format(" PODDataBase:InsertNewItemAsync {0} {1} countDBConnection= {2}: {3}",
                                            ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString())
                }, "LogMsg");
            }
        }
        /// <summary>
        /// A null or empty order number returns every record of the load; no matches gives an empty
        /// list, and an exception gives null.
        /// </summary>
        public async Task<List<PODDataModel>> GetPaperworksBasedOnOrderNumber(string LoadId, string CustomerOrderNumber)
        {
            try
            {
                var paperwork = new List<PODDataModel>();
                if (string.IsNullOrEmpty(CustomerOrderNumber))
                {
                    paperwork = await database.GetAllWithChildrenAsync<PODDataModel>(i => i.loadIdentifier == LoadId);
                }
                else
                {
                    paperwork = await database.GetAllWithChildrenAsync<PODDataModel>(i => i.loadIdentifier == LoadId && i.customerOrderNumber == CustomerOrderNumber);
                }
                return paperwork;
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage
                {
                    LogMessage = string.Format(" PODDataBase:GetPaperworksBasedOnOrderNumber {0} {1} countDBConnection = {2} : {3}",
                                                ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString())
                }, "LogMsg");
                return null;
            }
        }
        public async Task<List<PODDataModel>> GetPODsBasedOnOrderNumbers(string LoadId, List<string> customerOrderNumbers)
        {
            try
            {
                var paperwork = new List<PODDataModel>();
                // A null or empty list widens the query to the whole load; otherwise Contains
                // keeps only the records whose order number is in the list.
                if (customerOrderNumbers == null || customerOrderNumbers?.Count == 0)
                {
                    paperwork = await database.GetAllWithChildrenAsync<PODDataModel>(i => i.loadIdentifier == LoadId);
                }
                else
                {
                    paperwork = await database.GetAllWithChildrenAsync<PODDataModel>(i => i.loadIdentifier == LoadId && customerOrderNumbers.Contains(i.customerOrderNumber));
                }
                return paperwork;
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage
                {
                    LogMessage = string.Format(" PODDataBase:GetPODsBasedOnOrderNumbers {0} {1} countDBConnection = {2} : {3}",
                                                ex.Message, ex.StackTrace, AppConfiguration.CountDBConnection, DateTime.Now.ToString())
                }, "LogMsg");
                return null;
            }
        }
    }
}
