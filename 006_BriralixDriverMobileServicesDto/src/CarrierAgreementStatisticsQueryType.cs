namespace Briralix.DriverMobile.Services.Dto
{
    /// <summary>
    /// The period a carrier-agreement statistics query covers.
    /// </summary>
    public enum CarrierAgreementStatisticsQueryType
    {
        Week,
        Month,
        Year
    }
}
