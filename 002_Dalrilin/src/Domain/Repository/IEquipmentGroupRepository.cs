/*
 * Equipment group storage with add, edit, delete, list and fetch by integer id, plus a Changed
 * event and PerformChanged.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IEquipmentGroupRepository
    {
        event EventHandler Changed;
        void PerformChanged();
        void Add(EquipmentGroup entity);
        void Edit(EquipmentGroup entity);
        void Delete(EquipmentGroup entity);
        IEnumerable<EquipmentGroup> GetAll();
        EquipmentGroup GetById(int id);
    }
}
