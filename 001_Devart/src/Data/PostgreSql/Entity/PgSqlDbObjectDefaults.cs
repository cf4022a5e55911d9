/*
 * Shares one PostgreSQL Instance whose only change is the index default, a PgSqlIndexDefinition,
 * the type that PgSqlDdlGenerator.WriteCreateIndex casts to.
 */
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity {
  internal class PgSqlDbObjectDefaults : DbObjectDefaults {

    private PgSqlDbObjectDefaults()
      : base() {
    }

    internal override ObjectOptions DefaultIndex() {
      return new PgSqlIndexDefinition();
    }

    public static PgSqlDbObjectDefaults Instance = new PgSqlDbObjectDefaults();
  }
}
