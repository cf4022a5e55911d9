using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Sensor groups of the shared DbContext; staged changes are written when the owner saves the context.
    /// </summary>
    public class SensorGroupRepository : ISensorGroupRepository
    {
        private readonly DbContext _dbContext;
        private readonly IDbSet<SensorGroup> _dbSet;

        public SensorGroupRepository(DbContext dbContext)
        {
            _dbContext = dbContext;
            _dbSet = _dbContext.Set<SensorGroup>();
        }

        public void Add(SensorGroup sensorGroup)
        {
            _dbSet.Add(sensorGroup);
        }

        public void Edit(SensorGroup sensorGroup)
        {
            // A group added to this context and not saved yet stays added, as in SensorRepository.Edit.
            var entry = _dbContext.Entry(sensorGroup);
            if (entry.State != System.Data.EntityState.Added)
                entry.State = System.Data.EntityState.Modified;
        }

        public void Delete(SensorGroup sensorGroup)
        {
            _dbSet.Remove(sensorGroup);
        }

        public IQueryable<SensorGroup> Query(Expression<Func<SensorGroup, bool>> expression)
        {
            return _dbSet.Where(expression);
        }

        public IList<SensorGroup> GetLocal()
        {
            return _dbSet.Local.ToList();
        }
    }
}
