/*
 * Pairs the driver and driver group repositories with load and save steps and a Rollback event.
 */
using System;

namespace Dalrilin.Domain.Repository
{
    public interface IDriverUnitOfWork
    {
        IDriverRepository DriverRepository { get; }
        IDriverGroupRepository DriverGroupRepository { get; }
        event EventHandler Rollback;
        void LoadDrivers();
        void SaveDrivers();
    }
}
