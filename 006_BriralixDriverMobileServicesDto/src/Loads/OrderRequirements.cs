 namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// A named order-level requirement.
    /// </summary>
    public class OrderRequirements
    {
        public string workOrderRequirementName { get; set; }

        // A requirement by category with its parameters, as the move details page lists them.
        public string requirementCategoryName { get; set; }

        public RequirementParameters[] requirementParameters { get; set; }
    }
}
