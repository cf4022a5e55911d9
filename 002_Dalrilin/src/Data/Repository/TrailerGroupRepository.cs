/*
 * Points GroupRepositoryBase's group logic at the TrailerGroup table of the given trailer DataSet
 * and adds no behaviour of its own.
 */
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    public class TrailerGroupRepository : GroupRepositoryBase<TrailerGroup, TrailerDataSet.TrailerGroupRow>, ITrailerGroupRepository
    {
        public TrailerGroupRepository(TrailerDataSet dataSet) : base(dataSet.TrailerGroup)
        {
        }
    }
}
