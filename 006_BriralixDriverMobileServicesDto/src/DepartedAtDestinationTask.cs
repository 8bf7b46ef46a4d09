/*
 * A queued report of departure from a destination stop, tagged DEPARTED_AT_DESTINATION by its
 * constructor. It carries the request, stop, departure time, ETA and move.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using Briralix.DriverMobile.Services.Dto.Loads;
    using Briralix.DriverMobile.Services.Dto.WebserviceModels;

    public class DepartedAtDestinationTask : TaskDefinition
    {
        public DepartedAtDestinationTask()
        {
            TaskType = TaskType.DEPARTED_AT_DESTINATION;
        }

        public DepartedDestinationRequest DepartedDestinationRequest { get; set; }

        public int stopNumber { get; set; }

        public System.DateTime departedDestinationTime { get; set; }

        /// <summary>
        /// Non-nullable, so an ETA that was never set reads as DateTime.MinValue.
        /// </summary>
        public System.DateTime departedDestinationETA { get; set; }

        public string comments { get; set; }

        public MoveDetail Move { get; set; }
    }
}
