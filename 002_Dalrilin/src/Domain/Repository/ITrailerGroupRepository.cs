/*
 * Trailer group storage with add, edit, delete, list and fetch by integer id, plus a Changed event
 * and PerformChanged.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface ITrailerGroupRepository
    {
        event EventHandler Changed;
        void PerformChanged();
        void Add(TrailerGroup entity);
        void Edit(TrailerGroup entity);
        void Delete(TrailerGroup entity);
        IEnumerable<TrailerGroup> GetAll();
        TrailerGroup GetById(int id);
    }
}
