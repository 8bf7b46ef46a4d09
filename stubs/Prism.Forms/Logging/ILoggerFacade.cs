// Stand-in for Prism's logging contract (Prism.Logging): ILoggerFacade with its Category and
// Priority. The parts import the namespace; no caller logs through it yet.
namespace Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn,
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low,
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
