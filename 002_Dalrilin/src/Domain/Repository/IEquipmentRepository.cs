/*
 * Equipment storage with a Changed event and lookup by nullable long id; SetCounters writes an
 * entity's mileage and engine hours in one call.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IEquipmentRepository
    {
        event EventHandler Changed;
        void PerformChanged();
        void Add(Equipment entity);
        void Edit(Equipment entity);
        void Delete(Equipment entity);
        IEnumerable<Equipment> GetAll();
        Equipment GetById(long? id);
        void SetCounters(Equipment entity, double mileage, double engineHours);
    }
}
