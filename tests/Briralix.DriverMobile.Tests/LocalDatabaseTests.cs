/*
 * Checks that moves written to the local move-details store come back intact and that a recorded
 * arrival is copied across a consolidated stop group. The constructor sets the signed-in user and
 * license plate in the static AppConfiguration before each test, because a saved move is expected
 * to take its driver name and plate from there. SaveAndReadBack writes through
 * SaveItemIfExistsAsync and polls GetAssignedMovesAsync until the row appears. It is also used by
 * MyLoadsTests to put a move in the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class LocalDatabaseTests
    {
        /// <summary>
        /// Shared across test classes: MyLoadsTests and PaperworkTests also assign it as
        /// AppConfiguration.User, and the stored driverName is compared against its name.
        /// </summary>
        internal static readonly BriralixUser Driver = new BriralixUser("jdriver", "driver", "1");

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and resets
        /// static configuration that other test classes also change.
        /// </summary>
        public LocalDatabaseTests()
        {
            TestDevice.Start();
            AppConfiguration.User = Driver;
            AppConfiguration.LicensePlateNumber = "TRK-101";
        }

        /// <summary>
        /// Stops 11 and 12 are pickups with sequences 1 and 2, and 13 is the delivery. The grouping
        /// test maps 11 and 12 together, so changing these ids or their order breaks it.
        /// </summary>
        internal static MoveDetail NewMove(string loadIdentifier) => new MoveDetail
        {
            loadIdentifier = loadIdentifier,
            status = "Accepted",
            pickupWindowStart = "2026-12-01T08:00:00",
            services = new List<MoveService>
            {
                new MoveService { sequence = 1, serviceType = "Pickup", loadStopId = 11 },
                new MoveService { sequence = 2, serviceType = "Pickup", loadStopId = 12 },
                new MoveService { sequence = 3, serviceType = "Delivery", loadStopId = 13 },
            },
            referenceNumbers = new List<Reference>
            {
                new Reference { referenceNumberType = "PO", referenceNumber = "PO-77", isPickupNumber = "false" },
            },
        };

        /// <summary>
        /// Saving starts the write without waiting for it, so the read is retried for a moment.
        /// </summary>
        internal static async Task<MoveDetail> SaveAndReadBack(MoveDetail move)
        {
            await DatabaseInstance.MoveDetailsDatabase.SaveItemIfExistsAsync(move, Driver);
            // Up to 50 reads 20 ms apart, about one second in all, before giving up with null. The
            // null-conditional Count also covers a null list.
            for (int attempt = 0; attempt < 50; attempt++)
            {
                var stored = await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync(move.loadIdentifier);
                if (stored?.Count > 0) return stored[0];
                await Task.Delay(20);
            }
            return null;
        }

        [Fact]
        public async Task A_move_is_saved_with_its_stops_and_references_and_read_back()
        {
            var stored = await SaveAndReadBack(NewMove("L-100"));

            Assert.NotNull(stored);
            // The stops must come back in their sequence order, not in some other store order.
            Assert.Equal(new[] { 1, 2, 3 }, stored.services.Select(s => s.sequence));
            Assert.Equal("Delivery", stored.services[2].serviceType);
            Assert.Equal("PO-77", stored.referenceNumbers.Single().referenceNumber);
            Assert.Equal(Driver.name, stored.driverName);
            Assert.Equal("TRK-101", stored.licensePlateNumber);
        }

        [Fact]
        public async Task An_arrival_at_a_grouped_stop_is_recorded_on_every_stop_of_its_group()
        {
            var move = NewMove("L-101");
            // Stops 11 and 12 share mapping id 5; the delivery stop 13 is in no group.
            move.consolidatedServices = new List<ConsolidatedService>
            {
                new ConsolidatedService { loadStopId = 11, mappingId = 5 },
                new ConsolidatedService { loadStopId = 12, mappingId = 5 },
            };
            await SaveAndReadBack(move);

            // stopNumber 1 is the first service, stop 11. The assertions below expect the time to
            // be written on stop 12 as well, because it shares that stop's mapping id.
            await DatabaseInstance.MoveDetailsDatabase.UpdateCheckCallsTimeStamp(new ArrivedAtOriginTask
            {
                LoadIdentifier = "L-101",
                DriverName = Driver.name,
                stopNumber = 1,
                arrivedAtOriginlTime = new DateTime(2026, 12, 1, 8, 30, 0),
            }, "ARRIVED_AT_ORIGIN", false);

            // Read once without retrying, so this expects the update to be stored by the time its
            // await returns, unlike the save.
            var stored = (await DatabaseInstance.MoveDetailsDatabase.GetAssignedMovesAsync("L-101")).Single();
            Assert.Equal("2026-12-01T08:30:00", stored.services[0].actualArrival);
            Assert.Equal("2026-12-01T08:30:00", stored.services[1].actualArrival);
            // The delivery stop is outside the group and must stay untouched.
            Assert.Null(stored.services[2].actualArrival);
            // The move was saved as Accepted; recording an arrival advances it to Dispatched.
            Assert.Equal("Dispatched", stored.status);
        }
    }
}
