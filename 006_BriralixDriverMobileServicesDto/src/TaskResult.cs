/*
 * The outcome of a task run: a success flag and untyped returned data.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class TaskResult
    {
        public TaskResult()
        {
        }

        public object ReturnData { get; set; }

        public bool TaskExecutionStatus { get; set; }
    }
}
