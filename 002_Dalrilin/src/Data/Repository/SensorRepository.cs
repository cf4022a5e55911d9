using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Sensors of the shared DbContext; staged changes are written when the owner saves the context.
    /// </summary>
    public class SensorRepository : ISensorRepository
    {
        private readonly DbContext _dbContext;
        private readonly IDbSet<SensorBase> _dbSet;

        public SensorRepository(DbContext dbContext)
        {
            _dbContext = dbContext;
            _dbSet = _dbContext.Set<SensorBase>();
        }

        public void Add(SensorBase sensor)
        {
            _dbSet.Add(sensor);
        }

        public void Edit(SensorBase sensor)
        {
            // A sensor added to this context and not saved yet stays added: marked modified it
            // would be written as an update of a row that does not exist.
            var entry = _dbContext.Entry(sensor);
            if (entry.State != System.Data.EntityState.Added)
                entry.State = System.Data.EntityState.Modified;
        }

        public void Delete(SensorBase sensor)
        {
            _dbSet.Remove(sensor);
        }

        public IQueryable<SensorBase> Query(Expression<Func<SensorBase, bool>> expression)
        {
            return _dbSet.Where(expression);
        }

        public IList<SensorBase> GetLocal()
        {
            return _dbSet.Local.ToList();
        }

        public void LoadReference(SensorBase sensor, Expression<Func<SensorBase, object>> navigationProperty)
        {
            ((IObjectContextAdapter)_dbContext).ObjectContext.LoadProperty(sensor, PropertyName(navigationProperty.Body));
        }

        public void LoadCollection(SensorBase sensor, Expression<Func<SensorBase, ICollection<object>>> collection)
        {
            // The selector casts the sensor to its subclass and the collection to ICollection<object>;
            // only the name of the navigation property is taken from it.
            ((IObjectContextAdapter)_dbContext).ObjectContext.LoadProperty(sensor, PropertyName(collection.Body));
        }

        private static string PropertyName(Expression expression)
        {
            while (expression is UnaryExpression unary)
            {
                expression = unary.Operand;
            }
            return ((MemberExpression)expression).Member.Name;
        }
    }
}
