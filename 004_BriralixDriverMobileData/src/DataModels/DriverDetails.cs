/*
 * Holds a driver's ID, partner ID, name, phone and email, all set in one constructor that passes
 * the name through the UppercaseWords helper before storing it.
 */
using System;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class DriverDetails
    {
        public string DriverName { get; set; }

        public int DriverID { get; set; }

        public int DriverPartnerId { get; set; }

        public String MobilePhoneNumber { get; set; }

        public String DriverEmail { get; set; }

        /// <summary>
        /// Arguments are positional with the ID first, so callers must pass the ID before the name
        /// even though the properties list the name first.
        /// </summary>
        public DriverDetails(int driverID,string driverName, int driverPartnerId, String mobilePhoneNumber, String driverEmail)
        {
            DriverName = driverName.UppercaseWords();
            DriverID = driverID;
            DriverPartnerId = driverPartnerId;
            MobilePhoneNumber = mobilePhoneNumber;
            DriverEmail = driverEmail;
        }      
    }
}
