namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Defines an attachment type document
    /// </summary>
    public class AttachmentFile
    {
        /// <summary>
        /// Content bytes
        /// </summary>
        public byte[] ContentBytes { get; set; }

        /// <summary>
        /// Media Type for the file.
        /// </summary>
        public string MediaType { get; set; }

        /// <summary>
        /// Name for the file.
        /// </summary>
        public string Name { get; set; }
    }
}
