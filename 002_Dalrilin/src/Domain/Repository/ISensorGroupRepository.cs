/*
 * Sensor group storage: Query takes a filter expression and returns an IQueryable callers can
 * extend before it runs, while GetLocal returns a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Sensors;

namespace Dalrilin.Domain.Repository
{
    public interface ISensorGroupRepository
    {
        void Add(SensorGroup sensorGroup);
        void Edit(SensorGroup sensorGroup);
        void Delete(SensorGroup sensorGroup);
        IQueryable<SensorGroup> Query(Expression<System.Func<SensorGroup, bool>> expression);
        IList<SensorGroup> GetLocal();
    }
}
