namespace Briralix.DriverMobile.Services.Dto
{
    using System.ComponentModel;

    /// <summary>
    /// Defines the Task Type.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Defines the NOT_SPECIFIED.
        /// </summary>
        [Description("Not Specified")]
        NOT_SPECIFIED,

        /// <summary>
        /// Get Assigned Moves.
        /// </summary>
        [Description("Get Assigned Moves")]
        GET_ASSIGNED_MOVES,

        /// <summary>
        /// Get Load Details.
        /// </summary>
        [Description("Get Load Details")]
        GET_LOAD_DETAILS,

        /// <summary>
        /// Defines the Start Move.
        /// </summary>
        [Description("Start Move")]
        START_MOVE,

        /// <summary>
        /// Show stop Information.
        /// </summary>
        [Description("Show Stop Information")]
        SHOW_STOP_INFORMATION,

        /// <summary>
        /// Departed At Origin.
        /// </summary>
        [Description("Departed Origin")]
        DEPARTED_AT_ORIGIN,

        /// <summary>
        /// Arrived At Destination.
        /// </summary>
        [Description("Arrived At Destination")]
        ARRIVED_AT_DESTINATION,

        /// <summary>
        /// Arrived At Origin.
        /// </summary>
        [Description("Arrived At Origin")]
        ARRIVED_AT_ORIGIN,

        /// <summary>
        /// Departed At Destination.
        /// </summary>
        [Description("Departed At Destination")]
        DEPARTED_AT_DESTINATION
    }
}
