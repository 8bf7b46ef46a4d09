/*
 * A task tagged GET_ASSIGNED_MOVES whose MoveDetails list holds the moves it carries or returns.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using System.Collections.Generic;
    using Briralix.DriverMobile.Services.Dto.Loads;

    public class GetAssignedMovesTask : TaskDefinition
    {
        public GetAssignedMovesTask()
        {
            TaskType = TaskType.GET_ASSIGNED_MOVES;
        }

        public List<MoveDetail> MoveDetails { get; set; }
    }
}
