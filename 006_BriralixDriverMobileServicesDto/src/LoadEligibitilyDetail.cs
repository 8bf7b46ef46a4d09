/*
 * Two flags telling whether a load allows buy-it-now and placing a bid.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class LoadEligibitilyDetail
    {
        public bool isEligibleForBuyItNow { get; set; }
        public bool isEligibleForPlaceBid { get; set; }
    }
}
