/*
 * Fuel card group storage: Create returns the stored group, Delete takes an id array.
 */
using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IFuelCardGroupsRepository
    {
		FuelCardGroup Create(FuelCardGroup fuelCardGroup);

		void Update(FuelCardGroup fuelCardGroup);

		void Delete(int[] fuelCardGroupIds);

        List<FuelCardGroup> GetAll();
    }
}
