/*
 * Describes one available load in detail: distance, rate per mile and deadhead miles as numbers,
 * pickup and delivery times, cargo and equipment facts, carrier contact strings, and a list of
 * stops held in the nested Stop type. Nothing here computes or checks values; it only carries
 * them.
 */
using System;
using System.Collections.Generic;

namespace Briralix.DriverMobile.Services.Dto
{
    public class AvailableLoadDetailItem
    {
        public int Distance { get; set; }

        public string MoveType { get; set; }

        public double RatePerMile { get; set; }

        public double DeadheadMiles { get; set; }

        public DateTime ScheduledPickupEarly { get; set; }

        public DateTime ScheduledPickupLate { get; set; }

        public DateTime ScheduledDeliveryEarlyUtc { get; set; }

        public DateTime ScheduledDeliveryLate { get; set; }

        public List<Stop> Stops { get; set; }

        public string CommodityName { get; set; }

        public string EquipmentType { get; set; }

        public double Weight { get; set; }

        public double LoadValue { get; set; }

        public string CarrierRepFirstName { get; set; }

        public string CarrierRepLastName { get; set; }

       public string CarrierRepPhoneNumber { get; set; }
       
		public class Stop
        {
            public string City { get; set; }
            public string StateCode { get; set; }
            public string PostalCode { get; set; }
            public string StopTypeCode { get; set; }
            public string StopTypeName { get; set; }
            /// <summary>
            /// Sequence gives each stop's place in the trip; this class does not sort the Stops
            /// list by it.
            /// </summary>
            public int Sequence { get; set; }
        }
    }
}
