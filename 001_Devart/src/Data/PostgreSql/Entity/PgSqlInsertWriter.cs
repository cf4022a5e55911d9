/*
 * Adapts the shared command builder to PostgreSQL by supplying the double-quoting identifier
 * quoter, a RETURNING clause writer and typed PgSqlDbParameter creation.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// PostgreSQL data-change commands: quoted names, typed parameters and RETURNING for the values
  /// the framework reads back.
  /// </summary>
  internal class PgSqlInsertWriter : CommandTextBuilder
  {
    private PostgreSqlServerManifest manifest;
    private List<string> returningColumns = new List<string>();

    public PgSqlInsertWriter(PostgreSqlServerManifest manifest)
    {
      this.manifest = manifest;
    }

    public List<string> ReturningColumns
    {
      get { return returningColumns; }
    }

    protected override IdentifierQuoter Quoter()
    {
      return PgSqlIdentifierQuoter.Instance;
    }

    protected override void WriteReturning(StringBuilder sql, List<string> columns)
    {
      // For columns id and Name this appends a line break, then RETURNING "id", "Name"; each name
      // goes through the quoter's c, which wraps it in double quotes and doubles any quote inside.
      sql.Append("\r\nRETURNING ");
      for (int i = 0; i < columns.Count; i++)
      {
        if (i > 0)
          sql.Append(", ");
        sql.Append(Quoter().c(columns[i]));
        // Names are recorded unquoted, in the order they are written.
        returningColumns.Add(columns[i]);
      }
    }

    protected override DbParameter CreateParameter(string name, object value, TypeFacetBase type)
    {
      PgSqlDbParameter parameter = new PgSqlDbParameter();
      parameter.ParameterName = name;
      // The type facet's primitive kind and provider type code set the parameter's type before the
      // value is assigned.
      PgSqlParameterBuilder.Instance.InitializeParameter(parameter, type);
      parameter.Value = value;
      return parameter;
    }
  }
}
