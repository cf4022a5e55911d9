/*
 * Each call creates and opens a new PostgreSQL connection through the Devart provider, using the
 * provider's current connection string. The caller gets it already open and is responsible for
 * closing it.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Service {
    public class SqlConnectionFactory : ISqlConnectionFactory {
        private readonly IConnectionStringProvider _connectionStringProvider;
        public SqlConnectionFactory(IConnectionStringProvider connectionStringProvider) {
            _connectionStringProvider = connectionStringProvider;
        }
        public PgSqlConnection OpenConnection() {
            var connection = new PgSqlConnection(_connectionStringProvider.ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
