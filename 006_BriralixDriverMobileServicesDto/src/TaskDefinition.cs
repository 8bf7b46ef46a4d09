/*
 * Base for every queued task. It gives each instance a fresh Guid and zero executions, and records
 * its type and result. Execute is called before a run to count it and stamp the time; Executed
 * stores the outcome afterwards.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using System;

    public class TaskDefinition
    {
        public TaskDefinition()
        {
            // A new Guid per instance, so two tasks built for the same load still differ by
            // TaskId.
            TaskId = Guid.NewGuid();
            ExecutionTimes = 0;
        }

        public Guid TaskId { get; set; }

        public string LoadIdentifier { get; set; }

        public string DriverName { get; set; }

        public virtual TaskType TaskType { get; set; }

        /// <summary>
        /// Not set here, so it stays DateTime.MinValue until a caller assigns it.
        /// </summary>
        public DateTime RegisteredDate { get; set; }

        /// <summary>
        /// Starts at construction time in UTC and is moved forward by each Execute.
        /// </summary>
        public DateTime ExecutionDate { get; set; } = DateTime.UtcNow;

        public bool Completed { get; set; }

        public int StatusCode { get; set; }

        public int ExecutionTimes { get; set; }

        public int ResultCode { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Executed is called before the task is run
        /// </summary>
        public void Execute()
        {
            // Each call adds one and restamps the time: after two runs ExecutionTimes is 2 and
            // ExecutionDate is the second call's UTC time.
            ExecutionTimes += 1;
            ExecutionDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Executes the specified result code.
        /// </summary>
        /// <param name="resultCode">The result code.</param>
        /// <param name="message">The message.</param>
        public void Executed(int resultCode, string message = null)
        {
            // Overwrites the previous result; omitting message clears it to null.
            ResultCode = resultCode;
            Message = message;
        }
    }
}
