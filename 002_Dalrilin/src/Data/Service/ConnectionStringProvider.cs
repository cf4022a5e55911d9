/*
 * Builds the database connection string on every read from the application context's server host
 * and credentials plus the session account id.
 */
using Dalrilin.Data.Network;
using Dalrilin.Domain.Service;
using Dalrilin.Options;

namespace Dalrilin.Data.Service
{
    public class ConnectionStringProvider : IConnectionStringProvider
    {
        private readonly Connection _connection;

        public ConnectionStringProvider(Connection connection)
        {
            _connection = connection;
        }

        public string ConnectionString
        {
            get
            {
                var host = DalrilinApplicationContext.Instance.ServerHost;
                var userId = _connection.Session.Account.Id;
                var login = DalrilinApplicationContext.Instance.Login;
                var password = DalrilinApplicationContext.Instance.Password;
                // The user name joins account id and login with an underscore, e.g. account 42 and
                // login ops give User=42_ops; Session and Account must be set or the read throws.
                var connectionString = "Host={0};User={1}_{2};Password={3};Connection Timeout=30;Database=dalrilin;Unicode=True;Pooling=true";

                return string.Format(connectionString, host, userId, login, password);
            }
        }
    }
}
