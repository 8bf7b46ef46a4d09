/*
 * Reports the outcome of saving a search. It gives a success flag, whether the failure was a
 * business exception, a list of error details and the filter id.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public class SavedSearchResponse
    {
        public bool IsSuccess { get; set; }
        public bool IsBusinessException { get; set; }
        public List<Error> Errors { get; set; }
        public int FilterId { get; set; }
    }

    /// <summary>
    /// Field names follow the ones System.Exception uses when serialised, but every value here,
    /// including InnerException and Data, is a plain string or int.
    /// </summary>
    public class Error
    {
        public string ClassName { get; set; }
        public string Message { get; set; }
        public string Data { get; set; }

        public string InnerException { get; set; }
        public string HelpURL { get; set; }
        public string StackTracestring { get; set; }
        public string RemoteStackTracestring { get; set; }
        public int RemoteStackIndex { get; set; }
        public string ExceptionMethod { get; set; }
        /// <summary>
        /// An int, matching the type of Exception.HResult.
        /// </summary>
        public int HResult { get; set; }
        public string Source { get; set; }
        public string WatsonBuckets { get; set; }
    }
}
