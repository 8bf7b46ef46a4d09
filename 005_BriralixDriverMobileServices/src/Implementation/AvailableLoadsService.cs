/*
 * Supplies available loads from values built in memory, without network or storage access.
 * SearchAvailableLoads returns eight summary rows drawn from three routes, and
 * GetAvailableLoadDetail returns one detail record with three stops. Each result is wrapped in an
 * already-completed task, so awaiting it through IAvailableLoadsService finishes synchronously.
 * Schedules are computed from the clock on each call, which keeps pickup and delivery windows a
 * fixed number of whole days after the current time. The methods share no state and may be called
 * in any order or at the same time.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Contracts;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Linq;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Holds no fields, so instances keep no data between calls and need no setup or disposal.
    /// </summary>
    public class AvailableLoadsService: IAvailableLoadsService
    {
        /// <summary>
        /// Builds eight rows in interleaved order: Hartford to Atlanta four times, Dallas to New
        /// York twice and Boston to Charlotte twice. Apart from route and distance, every row has
        /// the same rate, deadhead miles, stop count, move type and day offsets.
        /// </summary>
        public Task<IEnumerable<AvailableLoadSearchItem>> SearchAvailableLoads()
        {
            // Rows come back in list order with no sorting or filtering. The list is passed
            // through Enumerable.AsEnumerable so the completed task has the IEnumerable element
            // type that the interface method declares, not List.
            return Task.FromResult(
                Enumerable.AsEnumerable(
                    new List<AvailableLoadSearchItem>
                    {
                        new AvailableLoadSearchItem
                        {
                            // Origin and Destination are single "City, ST" strings. The windows
                            // step by whole days from the call: pickup early is now, pickup late
                            // is +1 day, delivery early is +2 and delivery late is +3. A call at
                            // noon UTC therefore gives pickup from noon today to noon tomorrow,
                            // and delivery from noon in two days to noon in three. Only
                            // ScheduledDeliveryEarlyUtc has a Utc suffix, yet all four values come
                            // from DateTime.UtcNow, so all four are UTC.
                            Origin = "Boston, MA",
                            Destination = "Charlotte, NC",
                            Distance = 839,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        },
                        new AvailableLoadSearchItem
                        {
                            Origin = "Hartford, CT",
                            Destination = "Atlanta, GA",
                            Distance = 980,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        },
                        new AvailableLoadSearchItem
                        {
                            Origin = "Dallas, TX",
                            Destination = "New York, NY",
                            Distance = 1373,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        },
                        new AvailableLoadSearchItem
                        {
                            Origin = "Hartford, CT",
                            Destination = "Atlanta, GA",
                            Distance = 980,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        },
                        new AvailableLoadSearchItem
                        {
                            Origin = "Dallas, TX",
                            Destination = "New York, NY",
                            Distance = 1373,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        },
                        new AvailableLoadSearchItem
                        {
                            Origin = "Hartford, CT",
                            Destination = "Atlanta, GA",
                            Distance = 980,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        },
                        new AvailableLoadSearchItem
                        {
                            Origin = "Boston, MA",
                            Destination = "Charlotte, NC",
                            Distance = 839,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        },
                        new AvailableLoadSearchItem
                        {
                            Origin = "Hartford, CT",
                            Destination = "Atlanta, GA",
                            Distance = 980,
                            MoveType = "N/A",
                            RatePerMile = 12,
                            DeadheadMiles = 1300,
                            NumberOfStops = 2,
                            ScheduledPickupEarly = DateTime.UtcNow,
                            ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3)
                        }
                    }
                )
            );
        }

        /// <summary>
        /// Returns one record covering distance, rate, schedule, equipment, contact, value, weight,
        /// commodity and stops. It uses the same 980-mile distance and day offsets as the Hartford
        /// to Atlanta search rows, and it sets no origin, destination or stop count.
        /// </summary>
        public Task<AvailableLoadDetailItem> GetAvailableLoadDetail(string loadIdentifier)
        {
            // LoadValue and Weight are written as double literals without the m suffix, unlike the
            // decimal money amounts on assigned loads. Keep that in mind before mixing them with
            // decimal values.
            return Task.FromResult(
                new AvailableLoadDetailItem
                {
                    Distance = 980,
                    MoveType = "N/A",
                    RatePerMile = 12,
                    DeadheadMiles = 1300,
                    ScheduledPickupEarly = DateTime.UtcNow,
                    ScheduledPickupLate = DateTime.UtcNow.AddDays(1),
                    ScheduledDeliveryEarlyUtc = DateTime.UtcNow.AddDays(2),
                    ScheduledDeliveryLate = DateTime.UtcNow.AddDays(3),
                    EquipmentType = "Van",
                    CarrierRepFirstName = "John",
                    CarrierRepLastName = "Doe",
                    CarrierRepPhoneNumber = "1-800-888-9999",
                    LoadValue = 123.00,
                    Weight = 100.00,
                    CommodityName = "Plumbing",
                    Stops = new List<AvailableLoadDetailItem.Stop>
                    {
                        new AvailableLoadDetailItem.Stop
                        {
                            // These stops carry only place, sequence and type; street address and
                            // scheduled or actual times are left unset here. Sequence runs 1 to 3
                            // in list order, and the type code pairs with its name: L with Live
                            // and D with Drop.
                            City = "Hartford",
                            StateCode = "CT",
                            PostalCode = "06101",
                            Sequence = 1,
                            StopTypeCode = "L",
                            StopTypeName = "Live",
                        },
                        new AvailableLoadDetailItem.Stop
                        {
                            City = "Charlotte",
                            StateCode = "NC",
                            PostalCode = "28105",
                            Sequence = 2,
                            StopTypeCode = "L",
                            StopTypeName = "Live",
                        },
                        new AvailableLoadDetailItem.Stop
                        {
                            City = "Atlanta",
                            StateCode = "GA",
                            PostalCode = "30301",
                            Sequence = 3,
                            StopTypeCode = "D",
                            StopTypeName = "Drop",
                        }
                    }
                }
           );
        }
    }
}
