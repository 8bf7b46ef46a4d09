/*
 * Declares start, stop and a running check, plus an awaitable restart, for the tracking reminder.
 */
using System.Threading.Tasks;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ITrackingReminderService
    {
        void Start();
        void Stop();
        bool Isrunning();
        Task Restart();
    }
}
