/*
 * Sends paperwork by email: sender, subject, recipient and a list of attachment files, with a
 * region flag.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Models
{
    public class SubmitPaperworkRequest
    {
        public string EmailId { get; set; }
        public string Subject { get; set; }
        public string RecipientAddress { get; set; }
        /// <summary>
        /// Null unless set, so a consumer must handle a missing list.
        /// </summary>
        public List<AttachmentFile> AttachmentFiles { get; set; }
        public bool IsEurope { get; set; }
    }
}
