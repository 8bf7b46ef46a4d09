/*
 * A queued report of arrival at a destination stop. The constructor tags it
 * ARRIVED_AT_DESTINATION, and it carries the arrival request, stop number, time, comments and the
 * move.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using WebserviceModels;
    using Briralix.DriverMobile.Services.Dto.Loads;

    public class ArrivedAtDestinationTask : TaskDefinition
    {
        public ArrivedAtDestinationTask()
        {
            TaskType = TaskType.ARRIVED_AT_DESTINATION;
        }

        public ArrivalsRequest ArrivalsRequest { get; set; }

        public int stopNumber { get; set; }

        public System.DateTime arrivedAtDestinationTime { get; set; }

        public string comments { get; set; }

        public MoveDetail Move { get; set; }
    }
}
