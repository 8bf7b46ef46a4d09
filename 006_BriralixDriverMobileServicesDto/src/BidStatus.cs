/*
 * Fixes integer codes 0 to 7 for bid states: four BID-prefixed states, then four CO-suffixed ones.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public enum BidStatus
    {
        BIDREVIEW = 0,
        BIDAPPROVED = 1,
        BIDDECLINED = 2,
        BIDEXPIRED = 3,
        OPENCO = 4,
        ACCEPTEDCO = 5,
        REJECTEDCO = 6,
        EXPIREDCO = 7,
    }
}
