/*
 * One requirement parameter: code, name, text value and optional configurable choices.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class RequirementParameters
    {
		/// <summary>
		/// The only constructor needs all three strings; param fills parameterTextValue, and
		/// configurableParameters starts null.
		/// </summary>
		public RequirementParameters(string code, string name, string param)
		{
			this.requirementParameterCode = code;
			this.parameterTextValue = param;
			this.requirementParameterName = name;
			this.configurableParameters = null;
		}

		public string requirementParameterCode { get; set; }
        public string parameterTextValue { get; set; }
        public string requirementParameterName { get; set; }
        public ConfigurableParameters[] configurableParameters { get; set; }
    }
}
