using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;

namespace Briralix.DriverMobile.Services.BackgroundServices
{
    /// <summary>
    /// Finds the accepted moves whose pickup window has opened and asks the app to open their
    /// start move ("NavigateToStartMove").
    /// </summary>
    public class AutoStartMoveTask
    {
        private static AutoStartMoveTask Current { get; set; }

        /// <summary>
        /// One shared instance, as the other background tasks keep.
        /// </summary>
        public static AutoStartMoveTask InitTaskManager()
        {
            if (Current == null)
            {
                Current = new AutoStartMoveTask();
            }

            return Current;
        }

        public async Task ExecuteTask(CancellationTokenSource cancellationTokenSource)
        {
            if (AppConfiguration.User == null)
                return;

            var moves = await DatabaseInstance.MoveDetailsDatabase.GetAllAssignedMovesNearStartWindowSync();
            if (moves == null)
                return;

            foreach (var move in moves)
            {
                if (DateTime.TryParse(move.pickupWindowStart, CultureInfo.InvariantCulture, DateTimeStyles.None, out var pickupWindowStart)
                    && pickupWindowStart <= DateTime.Now)
                {
                    MessagingCenter.Send(new NavigationMoveDeatailsMessage(), "NavigateToStartMove",
                        new Dictionary<string, object> { { "loadId", move.loadIdentifier } });
                }
            }
        }
    }
}
