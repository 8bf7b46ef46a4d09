/*
 * Maps a database name to a file path, leaving the platform-specific location to implementers.
 */
namespace Briralix.DriverMobile.Common.Clients
{
    public interface IBriralixDBHelper
    {
        string GetDatabaseFilePath(string dbName);
    }
}
