/*
 * Same fields as OrderRequirements in a separate type, so the two aren't interchangeable without
 * copying.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class StopRequirements  
    {
        public string requirementCategoryName { get; set; }
        public string stopLevelCode { get; set; }
        public string requirementCategoryCode { get; set; }
        public RequirementParameters[] requirementParameters { get; set; }
    }
}
