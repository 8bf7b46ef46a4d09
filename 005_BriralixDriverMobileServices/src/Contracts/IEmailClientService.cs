/*
 * Declares three void email calls: paperwork images, a registration message, and load details with
 * the user's profile.
 */
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface IEmailClientService
    {
        void SendPaperworkInEmail(List<string> paperworkImagePathList, string emailSubject, string carrierRepEmail, bool isMTLoad);

        void SendRegistrationEmail(string driverInformation, string emailSubject);

        void SendLoadDetailsEmail(string recipientEmail, string emailBody, Dto.UserPreference userProfile,string emailSubject);
    }
}
