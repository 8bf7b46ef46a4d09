/*
 * Declares a task that can be started, stopped and asked whether it is running.
 */
using System;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ITaskManagerAutoStartMove
    {
        void Start();
        void Stop();
        Boolean Isrunning();
    }
}
