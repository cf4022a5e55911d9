/*
 * Contract for writing refuel events one at a time and reading those within a time window,
 * implemented by RefuelEventRepository.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IRefuelEventRepository
    {
        void Add(RefuelEvent entity);
        void Edit(RefuelEvent entity);
        void Delete(RefuelEvent entity);

        IList<RefuelEvent> Get(DateTime fromTime, DateTime tillTime);
    }
}
