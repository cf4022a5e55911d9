/*
 * Driver storage with a Changed event, lookup by nullable id, and reading or linking the driver
 * for an equipment, where Link accepts a null driver id.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IDriverRepository
    {
        event EventHandler Changed;
        void PerformChanged();
        void Add(Driver driver);
        void Edit(Driver driver);
        void Delete(Driver driver);
        IEnumerable<Driver> GetAll();
        Driver GetById(long? id);
        Driver GetAssignedDriver(long equipmentId);
        void Link(long equipmentId, long? driverId);
    }
}
