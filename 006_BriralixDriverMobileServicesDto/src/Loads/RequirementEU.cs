namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// A requirement category with its parameters.
    /// </summary>
    public class RequirementEU
    {
        public string requirementCategoryCode { get; set; }

        public string requirementCategoryName { get; set; }

        public RequirementParameters[] requirementParameters { get; set; }
    }
}
