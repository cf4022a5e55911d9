using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// PostgreSQL identifiers are written in double quotes, a quote inside doubled, so names keep
  /// their case.
  /// </summary>
  internal class PgSqlIdentifierQuoter : IdentifierQuoter
  {
    internal static readonly PgSqlIdentifierQuoter Instance = new PgSqlIdentifierQuoter();

    private PgSqlIdentifierQuoter()
    {
    }

    public override string c(string name)
    {
      return "\"" + name.Replace("\"", "\"\"") + "\"";
    }
  }
}
