namespace Briralix.DriverMobile.Services.Dto.WebserviceModels
{
    /// <summary>
    /// Says whether entering a weight is mandatory.
    /// </summary>
    public class WeightMandate
    {
        public bool isMandatoryWeight { get; set; }
    }
}
