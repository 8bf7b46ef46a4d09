/*
 * Carries a work order identifier and a sequence number as a plain data object.
 */
using System;

namespace Briralix.DriverMobile.Common.Models
{
    public class CheckCallMessage
    {
        public String WorkOrderIdentifier { get; set; }

        public int Sequence { get; set; }

        public CheckCallMessage()
        {

        }
    }
}
