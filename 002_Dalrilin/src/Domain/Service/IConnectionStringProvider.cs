/*
 * Supplies the database connection string as a read-only property.
 */
namespace Dalrilin.Domain.Service
{
    public interface IConnectionStringProvider
    {
        string ConnectionString { get; }
    }
}
