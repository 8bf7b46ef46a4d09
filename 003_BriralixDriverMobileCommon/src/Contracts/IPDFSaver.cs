/*
 * Writes a byte array to a named file, returning a string; the flag defaults to false.
 */
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Common.Contracts
{
    public interface IPDFSaver
    {
        Task<string> SaveFiles(string filename, byte[] bytes, bool isDownloadFile = false);

    }
}
