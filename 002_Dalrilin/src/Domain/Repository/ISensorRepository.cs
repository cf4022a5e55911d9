/*
 * Sensor storage with add, edit, delete, an extendable filtered query and a local list;
 * LoadReference and LoadCollection take a sensor and an expression selecting which navigation
 * property or collection of it to load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Sensors;

namespace Dalrilin.Domain.Repository
{
    public interface ISensorRepository
    {
        void Add(SensorBase sensor);
        void Edit(SensorBase sensor);
        void Delete(SensorBase sensor);
        IQueryable<SensorBase> Query(Expression<System.Func<SensorBase, bool>> expression);
        IList<SensorBase> GetLocal();
        void LoadReference(SensorBase sensor, Expression<Func<SensorBase, object>> navigationProperty);
        void LoadCollection(SensorBase sensor, Expression<Func<SensorBase, ICollection<object>>> collection);
    }
}
