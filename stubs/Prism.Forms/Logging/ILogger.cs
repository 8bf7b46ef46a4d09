// Stand-in for Prism's ILogger (Prism.Logging): a logger the app passes to the time-zone helpers
// (as null, so far); it logs as ILoggerFacade does.
namespace Prism.Logging
{
    public interface ILogger : ILoggerFacade
    {
    }
}
