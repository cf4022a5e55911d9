/*
 * Wraps an Entity Framework context and its CalibrationPoint set to add, mark edited, remove,
 * filter and list points. No method here saves, so changes reach the database only when the shared
 * context is saved.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;

namespace Dalrilin.Data.Repository
{
    public class CalibrationPointRepository : ICalibrationPointRepository
    {
        private readonly DbContext _dbContext;
        private readonly IDbSet<CalibrationPoint> _dbSet;

        public CalibrationPointRepository(DbContext dbContext)
        {
            _dbContext = dbContext;
            _dbSet = _dbContext.Set<CalibrationPoint>();
        }

        public void Add(CalibrationPoint point)
        {
            _dbSet.Add(point);
        }

        public void Edit(CalibrationPoint point)
        {
            // Setting the entry to Modified attaches a detached point and makes the next save
            // update all of its columns.
            _dbContext.Entry(point).State = System.Data.EntityState.Modified;
        }

        public void Delete(CalibrationPoint point)
        {
            _dbSet.Remove(point);
        }

        public IQueryable<CalibrationPoint> Query(Expression<Func<CalibrationPoint, bool>> expression)
        {
            return _dbSet.Where(expression);
        }

        public IList<CalibrationPoint> GetLocal()
        {
            // Local holds only the points this context tracks, and ToList copies them so later
            // tracking changes don't alter the returned list.
            return _dbSet.Local.ToList();
        }
    }
}
