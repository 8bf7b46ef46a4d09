namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// A load's details as the load pages show them; here the delivery end that the reload search
    /// (QueryParametersHepler) starts from.
    /// </summary>
    public partial class LoadDetailsPresentationModel
    {
        public string deliveryWindowStart { get; set; }
        public string deliveryWindowEnd { get; set; }
        public string deliveryCity { get; set; }
        public string deliveryState { get; set; }
        public double? deliveryLatitude { get; set; }
        public double? deliveryLongitude { get; set; }
    }
}
