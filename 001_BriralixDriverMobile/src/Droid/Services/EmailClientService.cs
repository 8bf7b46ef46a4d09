/*
 * Turns each e-mail request into one console line starting with "[device]", giving the recipient
 * where one is passed, the subject, and the body or attachment paths.
 */
using System;
using System.Collections.Generic;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Xamarin.Forms;

[assembly: Dependency(typeof(EmailClientService))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// The phone's e-mail app, opened with a message ready to send; the phone prints the message.
    /// </summary>
    public class EmailClientService : IEmailClientService
    {
        public void SendPaperworkInEmail(List<string> paperworkImagePathList, string emailSubject, string carrierRepEmail, bool isMTLoad)
        {
            // Paths are joined with ", ", so "a.jpg" and "b.jpg" print as "(attached: a.jpg,
            // b.jpg)"; an empty list prints "(attached: )".
            Console.WriteLine($"[device] e-mail to {carrierRepEmail}: {emailSubject} (attached: {string.Join(", ", paperworkImagePathList)})");
        }

        public void SendRegistrationEmail(string driverInformation, string emailSubject)
        {
            Console.WriteLine($"[device] e-mail: {emailSubject}: {driverInformation}");
        }

        public void SendLoadDetailsEmail(string recipientEmail, string emailBody, UserPreference userProfile, string emailSubject)
        {
            Console.WriteLine($"[device] e-mail to {recipientEmail}: {emailSubject}: {emailBody}");
        }
    }
}
