namespace Briralix.DriverMobile.Services.Dto.Loads
{
    /// <summary>
    /// A note as returned on a load detail.
    /// </summary>
    public class Note
    {
        public string noteType { get; set; }

        public string text { get; set; }

        public string createdDate { get; set; }
    }
}
