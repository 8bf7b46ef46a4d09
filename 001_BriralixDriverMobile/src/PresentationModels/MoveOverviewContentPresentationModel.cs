namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// The overview section of the move details page.
    /// </summary>
    public class MoveOverviewContentPresentationModel
    {
        public string OrderNumber { get; set; }

        public string LoadRequirements { get; set; }

        public string Equipment { get; set; }
    }
}
