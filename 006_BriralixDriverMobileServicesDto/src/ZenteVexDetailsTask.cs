/*
 * A task tagged GET_LOAD_DETAILS that names one work order and carries a FetchFromBackend flag.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class ZenteVexDetailsTask : TaskDefinition
    {
        public ZenteVexDetailsTask()
        {
            TaskType = TaskType.GET_LOAD_DETAILS;
        }

        public string WorkOrderIdentifier { get; set; }

        public bool FetchFromBackend { get; set; }
    }
}
