namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// The level of a row in the flattened order requirements: category, parameter, configurable
    /// parameter.
    /// </summary>
    public enum IndentLevel
    {
        Heading,
        SubHeading,
        SubSubHeading
    }

    /// <summary>
    /// One row of the move's order requirements, shown with the bullet of its level.
    /// </summary>
    public class RequirementsPresentationModel
    {
        public RequirementsPresentationModel(string displayText, IndentLevel indentLevel)
        {
            DisplayText = displayText;
            IndentLevel = indentLevel;
        }

        public string DisplayText { get; }

        public IndentLevel IndentLevel { get; }

        public bool IsHeading => IndentLevel == IndentLevel.Heading;

        public bool IsSubHeading => IndentLevel == IndentLevel.SubHeading;

        public bool IsSubSubHeading => IndentLevel == IndentLevel.SubSubHeading;
    }
}
