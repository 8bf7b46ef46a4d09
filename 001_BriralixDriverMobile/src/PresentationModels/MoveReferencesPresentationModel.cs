using System.Collections.ObjectModel;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// One group of a move's reference numbers on the move details page: its type and the numbers
    /// shown under it (none for an empty placeholder group).
    /// </summary>
    public class MoveReferencesPresentationModel
    {
        public string ReferenceNumberType { get; set; }

        public ObservableCollection<string> ReferenceNumbers { get; set; }
    }
}
