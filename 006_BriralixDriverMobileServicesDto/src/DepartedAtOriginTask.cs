/*
 * A queued report of departure from an origin stop, tagged DEPARTED_AT_ORIGIN by its constructor.
 * It carries the pickup departure request and the stop's entered values.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using System;
    using Briralix.DriverMobile.Services.Dto.Loads;
    using Briralix.DriverMobile.Services.Dto.WebserviceModels;

    public class DepartedAtOriginTask : TaskDefinition
    {
        public DepartedAtOriginTask()
        {
            TaskType = TaskType.DEPARTED_AT_ORIGIN;
        }

        public PickUpDeparturesRequest PickUpDeparturesRequest { get; set; }

        public MoveDetail Move { get; set; }

        public DateTime departedOriginETA { get; set; }

        public int stopNumber { get; set; }

        public DateTime departedOriginlTime { get; set; }

        /// <summary>
        /// Nullable, unlike departedOriginETA, so a missing next-stop ETA stays null instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? nextStopEtaTime { get; set; }

        public string billOfLadingNumber { get; set; }

        public string comments { get; set; }

        /// <summary>
        /// These three are nullable so an unentered value stays null, matching the same nullable
        /// fields on PickUpDeparturesRequest.
        /// </summary>
        public decimal? temperature { get; set; }

        public int? quantity { get; set; }

        public int? weight { get; set; }
    }
}
