/*
 * Declares path lookups for the assets folder and for a SQLite database file by name.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IFetchFiles
    {
        string GetAssetsPath();

        string GetSQLiteDatabasePath(string filename);
    }
    
}
