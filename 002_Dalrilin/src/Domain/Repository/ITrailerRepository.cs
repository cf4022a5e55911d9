/*
 * Trailer storage with add, edit, delete, list and fetch by long id, plus a Changed event and
 * PerformChanged.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface ITrailerRepository
    {
        void Add(Trailer entity);
        void Edit(Trailer entity);
        void Delete(Trailer entity);
        IEnumerable<Trailer> GetAll();
        Trailer GetById(long id);
        event EventHandler Changed;
        void PerformChanged();
    }
}
