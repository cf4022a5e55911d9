/*
 * Contract for adding, editing, deleting and listing fuel cards, implemented by FuelCardRepository
 * through stored procedures.
 */
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IFuelCardRepository
    {
        void Add(FuelCard fuelCard);
        void Edit(FuelCard fuelCard);
        void Delete(FuelCard fuelCard);

        List<FuelCard> GetAll();
    }
}
