/*
 * Codes 0 to 5 for tracking entries: a geo ping, arrival and departure events, and a driver status
 * update.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public enum TrackingHistoryEnum
    {
        GEOPING = 0,
        ARRIVEDATORIGIN = 1,
        DEPARTEDORIGIN = 2,
        ARRIVEDATDESTINATION = 3,
        DEPARTEDDESTINATION = 4,
        DRIVERSTAUSUPDATE = 5
    }
}
