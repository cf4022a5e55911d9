/*
 * Add, edit, delete and filtered query for any Entity type; Query returns an IQueryable callers
 * can extend.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IGenericRepository<T> where T : Entity
    {
        void Add(T entity);
        void Edit(T entity);
        void Delete(T entity);
        IQueryable<T> Query(Expression<Func<T, bool>> expression);
    }
}
