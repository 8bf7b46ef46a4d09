 namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// A named order-level requirement.
    /// </summary>
    public class OrderRequirements
    {
        public string workOrderRequirementName { get; set; }
    }
}
