namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// A named work order requirement.
    /// </summary>
    public class Requirement
    {
        public string workOrderRequirementName { get; set; }
    }
}
