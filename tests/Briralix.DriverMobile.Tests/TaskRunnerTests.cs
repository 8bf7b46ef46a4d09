/*
 * Checks that an arrival at origin processed while the device reports no network is recorded
 * locally as a pending check call on the right stop, and that merging a freshly built server copy
 * of the move keeps that flag. The constructor sets the device, signed-in user and plate through
 * static configuration that other test classes also use. The test saves a move, turns the network
 * off, runs the task, turns the network back on in a finally, then reads the pending moves back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Dto;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class TaskRunnerTests
    {
        public TaskRunnerTests()
        {
            // Start returns at once after its first call, so every test class can call it from its
            // constructor.
            TestDevice.Start();
            AppConfiguration.User = LocalDatabaseTests.Driver;
            AppConfiguration.LicensePlateNumber = "TRK-101";
        }

        [Fact]
        public async Task An_arrival_made_offline_is_kept_as_a_pending_check_call()
        {
            await LocalDatabaseTests.SaveAndReadBack(LocalDatabaseTests.NewMove("L-200"));
            TestDevice.Online = false;
            try
            {
                // Stop number 2 is checked below as services[1], with services[0] left untouched,
                // so stop numbers are one-based against the services list.
                var result = await TaskRunner.ProcessTask(new ArrivedAtOriginTask
                {
                    LoadIdentifier = "L-200",
                    stopNumber = 2,
                    arrivedAtOriginlTime = new DateTime(2026, 12, 1, 9, 15, 0),
                    arrivedAtOriginComments = "at the dock",
                });

                // The task reports success offline even though nothing has reached a server yet.
                Assert.True(result.TaskExecutionStatus);
            }
            finally
            {
                // Done in finally because device.json is shared, and a failed assertion must not
                // leave later tests offline.
                TestDevice.Online = true;
            }

            // Read through the pending-sync query, so Single fails if the move was never flagged
            // or is held twice.
            var pending = await DatabaseInstance.MoveDetailsDatabase.GetAllAssignedMovesPendingSync(AppConfiguration.User);
            var move = pending.Single(m => m.loadIdentifier == "L-200");
            Assert.True(move.arrivedAtOriginPending);
            var stop = move.services[1];
            Assert.True(stop.isArrivalCheckCallPending);
            Assert.True(stop.arrivedAtStopPendingOffline);
            Assert.Equal("at the dock", stop.commentsArrivalOffline);
            Assert.False(move.services[0].arrivedAtStopPendingOffline);

            // The server's copy, fetched before the check call reaches it, keeps the arrival pending,
            // so it is still shown in the stop's time.
            var merged = await TaskRunner.PreserveLocalMoveActionsAndMergeWebserviceTMSData(LocalDatabaseTests.NewMove("L-200"), null);
            Assert.True(merged.services[1].isArrivalCheckCallPending);
        }
    }
}
