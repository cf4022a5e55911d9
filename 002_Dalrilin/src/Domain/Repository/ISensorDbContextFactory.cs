/*
 * Creates a SensorDbContext, with proxy creation on unless false is passed.
 */
using Dalrilin.Data.Database;

namespace Dalrilin.Domain.Repository
{
    public interface ISensorDbContextFactory
    {
        SensorDbContext GetContext(bool proxyCreationEnabled = true);
    }
}
