/*
 * Declares access to the sign-up confirmation database and an async lookup of a user's stored
 * preferences record.
 */
using System.Threading.Tasks;
using Briralix.DriverMobile.Data;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IDatabaseInstance
    {
        SignUpConfirmationDatabase GetSignUpConfirmationDatabase();

        Task<SignUpConfirmationRecord> GetUserPreferences(string userName = "");
    }
}
