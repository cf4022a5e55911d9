/*
 * Read side for fuel cards, returning all of them as snapshots.
 */
using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IFuelCardQueries
    {
        List<FuelCardSnapshot> GetAll();
    }
}
