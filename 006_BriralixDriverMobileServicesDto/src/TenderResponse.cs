/*
 * Result of a tender call: a success flag, a business-exception flag, a list of errors, and the
 * order code and created id.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using System;
    using System.Collections.Generic;

    public class TenderResponse
    {
        public bool IsSuccess { get; set; }

        public bool IsBusinessException { get; set; }

        public List<Exception> Errors { get; set; }

        public string OrderCode { get; set; }

        public int CreatedId { get; set; }

        public int ErrorType { get; set; }
    }
}
