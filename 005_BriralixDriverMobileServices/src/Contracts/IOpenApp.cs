/*
 * Declares opening another app and opening store pages, including a review page, by path.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IOpenApp
    {
        bool OpenExternalApp();
        void OpenAppstoreApp(string playStorePath);
        void OpenAppstoreAppReviewPage(string appStorePath);
    }
}
