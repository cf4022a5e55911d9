/*
 * Creates Entity Framework SensorDbContext instances wired to the PostgreSQL database through an
 * entity connection string; each call returns a new context.
 */
using Dalrilin.Data.Database;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Service
{
    public class SensorDbContextFactory : ISensorDbContextFactory
    {
        /// <summary>
        /// Seconds allowed for each database command, applied to the underlying ObjectContext.
        /// </summary>
        private const int CommandTimeout = 60;

        private readonly IConnectionStringProvider _connectionStringProvider;

        public SensorDbContextFactory(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public SensorDbContext GetContext(bool proxyCreationEnabled = true)
        {
            var entityConnectionStringBuilder = new System.Data.EntityClient.EntityConnectionStringBuilder();
            // Points at the conceptual, storage and mapping model resources embedded in the loaded
            // assemblies.
            entityConnectionStringBuilder.Metadata = "res://*/Data.Database.DalrilinModel.csdl|res://*/Data.Database.DalrilinModel.ssdl|res://*/Data.Database.DalrilinModel.msl";
            entityConnectionStringBuilder.Provider = "Devart.Data.PostgreSql";
            // Read per call, so changes to host or credentials apply to the next context created.
            entityConnectionStringBuilder.ProviderConnectionString = _connectionStringProvider.ConnectionString;

            var result = new SensorDbContext(entityConnectionStringBuilder.ToString(), proxyCreationEnabled);
            ((System.Data.Entity.Infrastructure.IObjectContextAdapter)result).ObjectContext.CommandTimeout = CommandTimeout;

            return result;
        }
    }
}
