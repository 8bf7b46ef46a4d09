namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// Result of a rate confirmation request; check IsError before using Items.
    /// </summary>
    public class RateConResult
    {
        public LoadsList Items { get; set; }

        public bool IsError { get; set; }

        public string ErrorMessage { get; set; }

        public string OrderNumber { get; set; }
    }
}
