/*
 * Fuel event storage: create, update, delete by id array, patch bindings on many events at once,
 * and fetch events between two times.
 */
using System;
using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IFuelEventsRepository
    {
        FuelEvent Create(FuelEvent fuelEvent);
		
        void Update(FuelEvent fuelEvent);
		
        void BindingsEdit(int[] fuelEventIds, FuelEventBindingsPatch patch);
		
        void Delete(int[] fuelEventIds);
		
        List<FuelEvent> GetByPeriod(DateTime fromTime, DateTime tillTime);
    }
}
