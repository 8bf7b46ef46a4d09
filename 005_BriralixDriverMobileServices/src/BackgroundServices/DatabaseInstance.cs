/*
 * Gives the rest of the app shared access to its local SQLite stores, keeping one static instance
 * per store. Each store is created on first access, at a path that the platform IFetchFiles
 * service builds from a store-specific file name. The MoveDetailsDatabase and pODDataBase stores
 * are created under a lock with a second null check, so concurrent first callers end up sharing
 * one instance; the other stores use a plain null check. The sign-up store can be reached through
 * both an instance method and a static property, which share one field.
 */
using Xamarin.Forms;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Services.BackgroundServices
{
    /// <summary>
    /// All storage is static, so every DatabaseInstance object, including one used through
    /// IDatabaseInstance, sees the same database objects as the static properties.
    /// </summary>
    public class DatabaseInstance : IDatabaseInstance
    {
        private static MoveDetailsDatabase moveDetailsDatabase;
        private static SignUpConfirmationDatabase signUpDatabse;
        private static PODDataBase podDataBase;
        private static RecentSearchDatabase recentSearchDatabase;
        private static SavedSearchPushDataBase savedSearchPushDataBase;
        private static PostedTruckPushDataBase postedTruckPushDataBase;
        private static MyFleetStartMoveDatabase myFleetStartMoveDatabase;
        private static TrackingHistoryDatabase trackingHistoryDatabase;
        /// <summary>
        /// _lock guards only the creation of MoveDetailsDatabase, and _podlock only the creation of
        /// pODDataBase, so creating one of these two never waits on the other.
        /// </summary>
        private static readonly object _lock = new object();
        private static readonly object _podlock = new object();

        /// <summary>Whether the next equipment details download refreshes the stored download time; the move details page clears it.</summary>
        public static bool UpdateDownloadTimeAfterGetEquipmentDetails { get; set; }

        /// <summary>
        /// Double-checked creation. The unlocked read returns an existing instance without taking
        /// the lock, and the check inside the lock stops two threads that both saw null from each
        /// constructing a separate MoveDetailsDatabase.
        /// </summary>
        public static MoveDetailsDatabase MoveDetailsDatabase
        {
            get
            {
                if (moveDetailsDatabase != null)
                    return moveDetailsDatabase;
                else
                    lock (_lock)
                    {
                        if (moveDetailsDatabase != null)
                        {
                            return moveDetailsDatabase;
                        }
                        moveDetailsDatabase = new MoveDetailsDatabase(DependencyService.Get<IFetchFiles>().
                        GetSQLiteDatabasePath("DriveBriralixSQLiteCiphered.db3"));
                        return moveDetailsDatabase;
                    }
            }
        }

        /// <summary>
        /// Passes two sign-up file paths, one plain and one ciphered, to the constructor, and
        /// stores the result in the same field that SignUpDatabase uses.
        /// </summary>
        public SignUpConfirmationDatabase GetSignUpConfirmationDatabase()
        {
            if (signUpDatabse == null)
            {
                signUpDatabse = new SignUpConfirmationDatabase(DependencyService.Get<IFetchFiles>().
                                      GetSQLiteDatabasePath("SignUpSQLite.db3"), DependencyService.Get<IFetchFiles>().
                                      GetSQLiteDatabasePath("SignUpSQLiteCiphered.db3"));
            }
            return signUpDatabse;
        }

        /// <summary>
        /// Returns null until GetSignUpConfirmationDatabase or SignUpDatabase has created the
        /// store; this method never creates the store itself.
        /// </summary>
        public async System.Threading.Tasks.Task<SignUpConfirmationRecord> GetUserPreferences(string userName = "")
        {
            if (signUpDatabse != null)
            {
                return await signUpDatabse.GetUserPreferences("");
            }
            return null;
        }

        /// <summary>
        /// Same field and construction as GetSignUpConfirmationDatabase, so whichever runs first
        /// creates the instance that the other returns.
        /// </summary>
        public static SignUpConfirmationDatabase SignUpDatabase
        {
            get
            {
                if (signUpDatabse == null)
                {
                    signUpDatabse = new SignUpConfirmationDatabase(DependencyService.Get<IFetchFiles>().
                                          GetSQLiteDatabasePath("SignUpSQLite.db3"), DependencyService.Get<IFetchFiles>().
                                          GetSQLiteDatabasePath("SignUpSQLiteCiphered.db3"));
                }
                return signUpDatabse;
            }
        }

        /// <summary>
        /// Created with a plain null check and no lock, as are the saved search, posted truck,
        /// fleet start move and tracking history stores below.
        /// </summary>
        public static RecentSearchDatabase RecentSearchDatabase
        {
            get
            {
                if (recentSearchDatabase == null)
                {
                    recentSearchDatabase = new RecentSearchDatabase(DependencyService.Get<IFetchFiles>().
                                                                    GetSQLiteDatabasePath("RecentSearchSQLiteCiphered.db3"));
                }
                return recentSearchDatabase;
            }
        }

        /// <summary>
        /// Same double-checked creation as MoveDetailsDatabase, but under _podlock.
        /// </summary>
        public static PODDataBase pODDataBase
        {
            get
            {
                if (podDataBase != null)
                    return podDataBase;
                else
                    lock (_podlock)
                    {
                        if (podDataBase == null)
                        {
                            podDataBase = new PODDataBase(DependencyService.Get<IFetchFiles>().
                                                                         GetSQLiteDatabasePath("PODSQLiteCiphered.db3"));
                        }
                        return podDataBase;
                    }
            }
        }

        public static SavedSearchPushDataBase SavedSearchPushDataBase
        {
            get
            {
                if (savedSearchPushDataBase == null)
                {
                    savedSearchPushDataBase = new SavedSearchPushDataBase(DependencyService.Get<IFetchFiles>().
                                                                          GetSQLiteDatabasePath("SavedSearchSQLiteCiphered.db3"));
                }
                return savedSearchPushDataBase;
            }
        }

        public static PostedTruckPushDataBase PostedTruckPushDataBase
        {
            get
            {
                if (postedTruckPushDataBase == null)
                {
                    postedTruckPushDataBase = new PostedTruckPushDataBase(DependencyService.Get<IFetchFiles>().
                                                                          GetSQLiteDatabasePath("PostedTruckSQLiteCiphered.db3"));
                }
                return postedTruckPushDataBase;
            }
        }

        public static MyFleetStartMoveDatabase MyFleetStartMoveDatabase
        {
            get
            {
                if (myFleetStartMoveDatabase == null)
                {
                    myFleetStartMoveDatabase = new MyFleetStartMoveDatabase(DependencyService.Get<IFetchFiles>().
                                                                            GetSQLiteDatabasePath("MyFLeetStartMoveSQLiteCiphered.db3"));
                }
                return myFleetStartMoveDatabase;
            }
        }

        public static TrackingHistoryDatabase TrackingHistoryDatabase
        {
            get
            {
                if (trackingHistoryDatabase == null)
                {
                    trackingHistoryDatabase = new TrackingHistoryDatabase(DependencyService.Get<IFetchFiles>().
                                                                          GetSQLiteDatabasePath("TrackingHistorySQLiteCiphered.db3"));
                }
                return trackingHistoryDatabase;
            }
        }
    }
}
