using System.Collections.Generic;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// The statement the PostgreSQL DDL generator is writing, with the server error codes that
  /// running it may ignore (a table or constraint already gone).
  /// </summary>
  internal class PgSqlStatement
  {
    private List<string> ignoredErrors = new List<string>();

    public List<string> IgnoredErrors()
    {
      return ignoredErrors;
    }
  }

  internal class PgSqlWriter : SqlWriter
  {
    private PgSqlStatement currentStatement = new PgSqlStatement();

    public PgSqlWriter()
    {
    }

    public PgSqlStatement CurrentStatement()
    {
      return currentStatement;
    }

    public override void Clear()
    {
      base.Clear();
      currentStatement = new PgSqlStatement();
    }
  }

  internal class PgSqlScriptResult : ScriptResult
  {
    private PostgreSqlServerManifest manifest;

    public PgSqlScriptResult(PostgreSqlServerManifest manifest)
    {
      this.manifest = manifest;
    }
  }

  /// <summary>
  /// PostgreSQL names in DDL: quoted where needed.
  /// </summary>
  internal class PgSqlSqlProvider : SqlProviderBase
  {
    internal static readonly PgSqlSqlProvider Instance = new PgSqlSqlProvider();

    private PgSqlSqlProvider()
    {
    }

    public override string QuoteName(string name)
    {
      return PgSqlTypeHelper.QuoteNameIfNeeded(name);
    }
  }

  internal class PgSqlDefaultProvider : DefaultProviderBase
  {
    public PgSqlDefaultProvider(SqlProviderBase sqlProvider)
      : base(sqlProvider)
    {
    }
  }

  /// <summary>
  /// A PostgreSQL index: method, expression, full-text configuration and the partial-index
  /// condition (Comment).
  /// </summary>
  internal class PgSqlIndexDefinition : ObjectOptions
  {
    private PgSqlIndexType indexType;
    private string expression;
    private bool useTsVector;
    private string tsVectorConfigName;

    public PgSqlIndexDefinition()
    {
    }

    public PgSqlIndexType IndexType() { return indexType; }
    public void SetIndexType(PgSqlIndexType value) { indexType = value; }
    public string Expression() { return expression; }
    public void SetExpression(string value) { expression = value; }
    public bool UseTsVector() { return useTsVector; }
    public void SetUseTsVector(bool value) { useTsVector = value; }
    public string TsVectorConfigName() { return tsVectorConfigName; }
    public void SetTsVectorConfigName(string value) { tsVectorConfigName = value; }
  }
}
