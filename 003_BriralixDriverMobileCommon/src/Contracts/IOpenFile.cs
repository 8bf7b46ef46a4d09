/*
 * Lets shared code ask the platform to open a file by path.
 */
namespace Briralix.DriverMobile.Common.Contracts
{
    public interface IOpenFile
    {
        void OpenFile(string filePath);
    }
}
