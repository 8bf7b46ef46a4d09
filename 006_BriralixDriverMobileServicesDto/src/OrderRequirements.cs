/*
 * Groups requirement parameters under one category code and name with a stop level code.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class OrderRequirements
    {
        public string requirementCategoryName { get; set; }
        public string stopLevelCode { get; set; }
        public string requirementCategoryCode { get; set; }
        public RequirementParameters[] requirementParameters { get; set; }
    }
}
