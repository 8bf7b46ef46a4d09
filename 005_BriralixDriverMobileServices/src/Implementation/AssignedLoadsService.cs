/*
 * Serves assigned brokerage loads from values built in memory, with no network or storage access.
 * SearchAssignedBrokerageLoads returns two summary rows. GetBrokerageAssignedLoadDetail returns
 * one detail record with reference numbers, stops and accessorial charges. Both methods wrap their
 * result in an already-completed task, so callers awaiting them through IAssignedLoadsService
 * continue synchronously. Every call builds new objects and reads the clock again, so schedule
 * times move with the current time. A caller may change a returned object without affecting later
 * calls, and the two methods share no state, so they can be called in any order.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto.Brokerage;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Linq;

namespace Briralix.DriverMobile.Services.Implementation
{
    /// <summary>
    /// Has no fields or constructor, so an instance carries nothing between calls and can be
    /// created or shared freely.
    /// </summary>
    public class AssignedLoadsService : IAssignedLoadsService
    {
        /// <summary>
        /// Returns two rows with the same origin and destination but different order numbers and
        /// equipment names. Every schedule time in the first row is about one day after the call,
        /// and every one in the second row is about two days after.
        /// </summary>
        public Task<IEnumerable<AssignedLoadBrokerageSearchItem>> SearchAssignedBrokerageLoads()
        {

            // Task<T> is not covariant, so Enumerable.AsEnumerable types the list as IEnumerable
            // before Task.FromResult sees it. Without it, FromResult would infer Task<List<...>>,
            // which does not convert to the declared return type.
            return Task.FromResult(
                Enumerable.AsEnumerable(
                    new List<AssignedLoadBrokerageSearchItem>
                    {
                        new AssignedLoadBrokerageSearchItem
                        {
                            // Initializers run top to bottom, and each DateTime.UtcNow read is
                            // separate. Early and late values therefore match only to within the
                            // ticks elapsed between reads. For example, a call at 10:00 UTC gives
                            // times at about 10:00 UTC the next day for this row.
                            EquipmentTypeName = "Van",
                            LoadIdentifier = "1-31288",
                            OrderNumber = "123456",
                            OrderStatus = "In Progress",
                            PayStatus = "Not Paid",
                            ScheduledDeliveryEarlyTimeUtc = DateTime.UtcNow.AddDays(1),
                            ScheduledDeliveryLateTimeUtc = DateTime.UtcNow.AddDays(1),
                            ScheduledPickupEarlyTimeUtc = DateTime.UtcNow.AddDays(1),
                            ScheduledPickupLateTimeUtc = DateTime.UtcNow.AddDays(1),
                            MoveType = "N/A",
                            OriginAddress = "123 Maple St.",
                            OriginCity = "Boston",
                            OriginState = "MA",
                            OriginPostalCode = "01841",
                            DestinationAddress = "123 Oak St.",
                            DestinationCity = "Charlotte",
                            DestinationState = "NC",
                            DestinationPostalCode = "28105"
                        },
                        new AssignedLoadBrokerageSearchItem
                        {
                            EquipmentTypeName = "Cargo Van",
                            LoadIdentifier = "1-31288",
                            OrderNumber = "98765",
                            OrderStatus = "In Progress",
                            PayStatus = "Not Paid",
                            ScheduledDeliveryEarlyTimeUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledDeliveryLateTimeUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledPickupEarlyTimeUtc = DateTime.UtcNow.AddDays(2),
                            ScheduledPickupLateTimeUtc = DateTime.UtcNow.AddDays(2),
                            MoveType = "N/A",
                            OriginAddress = "123 Maple St.",
                            OriginCity = "Boston",
                            OriginState = "MA",
                            OriginPostalCode = "01841",
                            DestinationAddress = "123 Oak St.",
                            DestinationCity = "Charlotte",
                            DestinationState = "NC",
                            DestinationPostalCode = "28105",
                        }
                    }
                )
            );
        }

        /// <summary>
        /// Returns one detail record whose amounts, contacts, reference numbers, stops and charges
        /// are fixed literals; only the schedule times depend on when it is called.
        /// </summary>
        public Task<AssignedLoadBrokerageDetailItem> GetBrokerageAssignedLoadDetail(string loadIdentifier)
        {
            // The paid and remaining amounts are decimal locals. Nothing derives one from the
            // other or from the accessorial charges: 100 paid and 20 remaining stand apart from
            // the charges below, which total 2200.00.
            decimal amountPaid = 100;
            decimal amountRemaining = 20;

            // The whole record is built in one object initializer. Each nested list is a new List
            // per call, so callers can add or remove entries without altering later results.
            return Task.FromResult(
                new AssignedLoadBrokerageDetailItem
                {

                    EquipmentType = "Van",
                    AmountPaid = amountPaid,
                    AmountRemaining = amountRemaining,
                    CarrierRepEmail = "john.doe@carrier.example",
                    CarrierRepFirstName = "John",
                    CarrierRepLastName = "Doe",
                    CarrierRepPhoneNumber = "888-888-8888",
                    InsuranceRequired = false,
                    Notes = "Test Note",
                    LoadIdentifier = "1-21356",
                    OrderNumber = "123456",
                    OrderStatus = "In Progress",
                    PayStatus = "Not Paid",
                    ScheduledDeliveryEarlyTimeUtc = DateTime.UtcNow.AddDays(1),
                    ScheduledDeliveryLateTimeUtc = DateTime.UtcNow.AddDays(1),
                    ScheduledPickupEarlyTimeUtc = DateTime.UtcNow.AddDays(1),
                    ScheduledPickupLateTimeUtc = DateTime.UtcNow.AddDays(1),
                    Weight = 20,
                    ReferenceNumbers = new List<AssignedLoadBrokerageDetailItem.ReferenceNumberDetail>()
                    {
                        new AssignedLoadBrokerageDetailItem.ReferenceNumberDetail
                        {
                            // Two reference numbers of different types; the first carries the same
                            // value as OrderNumber above.
                            ReferenceNumber = "123456",
                            ReferenceNumberTypeName = "Bill Of Lading"
                        },
                        new AssignedLoadBrokerageDetailItem.ReferenceNumberDetail
                        {
                            ReferenceNumber = "8993456",
                            ReferenceNumberTypeName = "Customer Reference Number"
                        }
                    },
                    Stops = new List<AssignedLoadBrokerageDetailItem.Stop>()
                    {
                        new AssignedLoadBrokerageDetailItem.Stop
                        {
                            // The stops appear in Sequence order 1, 2, 3, so code that reads list
                            // order and code that sorts by Sequence see the same route.
                            // StopTypeCode pairs with its name: L with Live and D with Drop.
                            // Actual arrival and departure times are set to null, so readers must
                            // handle the no-value case.
                            Address = "123 Maple St.",
                            City = "Hartford",
                            StateCode = "CT",
                            PostalCode = "06101",
                            Sequence = 1,
                            StopTypeCode = "L",
                            StopTypeName = "Live",
                            ScheduledArrivalEarlyTime = DateTime.UtcNow.AddDays(1),
                            ScheduledArrivalLateTime = DateTime.UtcNow.AddDays(1),
                            ScheduledDepartureEarlyTime = DateTime.UtcNow.AddDays(1),
                            ScheduledDepartureLateTime = DateTime.UtcNow.AddDays(1),
                            ActualArrivalTime = null,
                            ActualDepartureTime = null
                        },
                        new AssignedLoadBrokerageDetailItem.Stop
                        {
                            Address = "234 Main St.",
                            City = "Charlotte",
                            StateCode = "NC",
                            PostalCode = "28105",
                            Sequence = 2,
                            StopTypeCode = "L",
                            StopTypeName = "Live",
                            ScheduledArrivalEarlyTime = DateTime.UtcNow.AddDays(1),
                            ScheduledArrivalLateTime = DateTime.UtcNow.AddDays(1),
                            ScheduledDepartureEarlyTime = DateTime.UtcNow.AddDays(1),
                            ScheduledDepartureLateTime = DateTime.UtcNow.AddDays(1),
                            ActualArrivalTime = null,
                            ActualDepartureTime = null
                        },
                        new AssignedLoadBrokerageDetailItem.Stop
                        {
                            Address = "567 Oak St.",
                            City = "Atlanta",
                            StateCode = "GA",
                            PostalCode = "30301",
                            Sequence = 3,
                            StopTypeCode = "D",
                            StopTypeName = "Drop",
                            ScheduledArrivalEarlyTime = DateTime.UtcNow.AddDays(1),
                            ScheduledArrivalLateTime = DateTime.UtcNow.AddDays(1),
                            ScheduledDepartureEarlyTime = DateTime.UtcNow.AddDays(1),
                            ScheduledDepartureLateTime = DateTime.UtcNow.AddDays(1),
                            ActualArrivalTime = null,
                            ActualDepartureTime = null
                        }
                    },
                    Accessorials = new List<AssignedLoadBrokerageDetailItem.Accessorial>
                    {
                        new AssignedLoadBrokerageDetailItem.Accessorial
                        {
                            // The amounts use the m suffix, so they are decimal literals; a
                            // consumer summing them gets 2000.00 + 200.00 = 2200.00.
                            Name = "Drop Trailer",
                            Amount = 2000.00m
                        },
                        new AssignedLoadBrokerageDetailItem.Accessorial
                        {
                            Name = "Fuel Surcharge - CASS",
                            Amount = 200.00m
                        }
                    }
                }
            );
        }
    }
}
