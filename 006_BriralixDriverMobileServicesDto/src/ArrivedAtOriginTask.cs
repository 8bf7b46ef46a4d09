/*
 * A task reporting arrival at an origin stop, tagged ARRIVED_AT_ORIGIN by its constructor. It
 * carries the request, the stop and the move.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using System.Collections.Generic;
    using Briralix.DriverMobile.Services.Dto.Loads;
    using Briralix.DriverMobile.Services.Dto.WebserviceModels;

    public class ArrivedAtOriginTask : TaskDefinition
    {
        public ArrivedAtOriginTask()
        {
            TaskType = TaskType.ARRIVED_AT_ORIGIN;
        }

        public ArrivalsRequest ArrivalsRequest { get; set; }

        /// <summary>
        /// Sits beside the single ArrivalsRequest so one task can hold arrival requests for several
        /// stops at once.
        /// </summary>
        public List<ArrivalsRequest> ArrivalslistRequest { get; set; }

        public MoveDetail Move { get; set; }

        public int stopNumber { get; set; }

        public System.DateTime arrivedAtOriginlTime { get; set; }

        public string arrivedAtOriginComments { get; set; }
    }
}
