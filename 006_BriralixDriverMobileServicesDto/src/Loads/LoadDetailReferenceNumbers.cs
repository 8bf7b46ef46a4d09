/*
 * One reference number on a load, held as a code, description and value.
 */
namespace Briralix.DriverMobile.Services.Dto.Loads
{
    public class LoadDetailReferenceNumbers
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }
    }
}
