/*
 * One configurable parameter of a requirement: a code, a display name and a text value.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class ConfigurableParameters
    {
        public string configurableTextValue { get; set; }
        public string configurableParameterCode { get; set; }
        public string configurableParameterName { get; set; }

    }
}
