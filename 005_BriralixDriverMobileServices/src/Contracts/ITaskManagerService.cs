/*
 * Declares the same start, stop and running-check shape as ITaskManagerAutoStartMove.
 */
using System;

namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ITaskManagerService
    {
        void Start();
        void Stop();
        Boolean Isrunning();
    }
}
