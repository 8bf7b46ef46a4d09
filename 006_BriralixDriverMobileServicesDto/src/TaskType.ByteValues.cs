/*
 * Names driver task steps as byte-sized codes 0 to 6, from starting a move through departing the
 * destination.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public enum TaskType : byte
    {
        START_MOVE = 0,
        GET_ASSIGNED_MOVES = 1,
        GET_LOAD_DETAILS = 2,
        ARRIVED_AT_ORIGIN = 3,
        DEPARTED_AT_ORIGIN = 4,
        ARRIVED_AT_DESTINATION = 5,
        DEPARTED_AT_DESTINATION = 6
    }
}
