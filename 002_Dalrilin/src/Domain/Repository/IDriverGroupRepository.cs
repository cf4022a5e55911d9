/*
 * Driver group storage with add, edit, delete, list and fetch by integer id, plus a Changed event
 * and PerformChanged.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IDriverGroupRepository
    {
        event EventHandler Changed;
        void PerformChanged();
        void Add(DriverGroup entity);
        void Edit(DriverGroup entity);
        void Delete(DriverGroup entity);
        IEnumerable<DriverGroup> GetAll();
        DriverGroup GetById(int id);
    }
}
