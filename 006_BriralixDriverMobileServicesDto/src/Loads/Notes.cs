namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// A load or stop note; TripStopNoteId may be null.
    /// </summary>
    public class Notes
    {
        public string Text { get; set; }

        public string ModificationDate { get; set; }

        public string ModificationTime { get; set; }

        public bool IsHot { get; set; }

        public string OrderType { get; set; }

        public string NoteType { get; set; }

        public long? TripStopNoteId { get; set; }

        public System.Collections.Generic.List<long> loadStopLineItemIds { get; set; }
    }
}
