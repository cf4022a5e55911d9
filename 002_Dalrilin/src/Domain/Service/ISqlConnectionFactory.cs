/*
 * Produces a PostgreSQL connection of the Devart PgSqlConnection type.
 */
using Devart.Data.PostgreSql;

namespace Dalrilin.Domain.Service
{
    public interface ISqlConnectionFactory
    {
        PgSqlConnection OpenConnection();
    }
}
