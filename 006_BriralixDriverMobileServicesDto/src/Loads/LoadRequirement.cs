/*
 * A load requirement held only by its name.
 */
namespace Briralix.DriverMobile.Services.Dto.Loads
{
    public class LoadRequirement
    {
        public string requirementName { get; set; }
    }
}
