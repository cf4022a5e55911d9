/*
 * Fuel policy storage: Create returns the stored policy, Delete takes an id array.
 */
using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IFuelPoliciesRepository
    {
		FuelPolicy Create(FuelPolicy fuelPolicy);

		void Update(FuelPolicy fuelPolicy);

		void Delete(int[] fuelPolicyIds);

        List<FuelPolicy> GetAll();
    }
}
