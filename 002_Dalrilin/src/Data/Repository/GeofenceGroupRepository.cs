/*
 * Points GroupRepositoryBase's group logic at the GeofenceGroup table of the given geofence
 * DataSet and adds no behaviour of its own.
 */
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    public class GeofenceGroupRepository : GroupRepositoryBase<GeofenceGroup, GeofenceDataSet.GeofenceGroupRow>, IGeofenceGroupRepository
    {
        public GeofenceGroupRepository(GeofenceDataSet dataSet) : base(dataSet.GeofenceGroup)
        {
        }
    }
}
