/*
 * Takes the DbSet of T from the given context once. Any instance built on that context therefore
 * works on the same tracked entities.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Repository over one entity set of the context; changes are written when the context is saved.
    /// </summary>
    public class GenericRepository<T> : IGenericRepository<T> where T : Entity
    {
        private readonly DbContext _dbContext;
        private readonly IDbSet<T> _dbSet;

        public GenericRepository(DbContext dbContext)
        {
            _dbContext = dbContext;
            _dbSet = _dbContext.Set<T>();
        }

        public void Add(T entity)
        {
            _dbSet.Add(entity);
        }

        public void Edit(T entity)
        {
            // Setting the state attaches a detached entity and flags all of its mapped properties
            // as modified, so the save writes every column.
            _dbContext.Entry(entity).State = System.Data.EntityState.Modified;
        }

        public void Delete(T entity)
        {
            _dbSet.Remove(entity);
        }

        public IQueryable<T> Query(Expression<Func<T, bool>> expression)
        {
            // The filter is translated and run by the database when the result is enumerated.
            // Entities that were only added to the context are not included.
            return _dbSet.Where(expression);
        }
    }
}
