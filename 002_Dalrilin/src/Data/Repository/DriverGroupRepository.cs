/*
 * Driver-group repository: GroupRepositoryBase does all the work over the DriverGroup table of the
 * given DriverDataSet.
 */
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    public class DriverGroupRepository : GroupRepositoryBase<DriverGroup, DriverDataSet.DriverGroupRow>, IDriverGroupRepository
    {
        public DriverGroupRepository(DriverDataSet dataSet) : base(dataSet.DriverGroup)
        {
        }
    }
}
