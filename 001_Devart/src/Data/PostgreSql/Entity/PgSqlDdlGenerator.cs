/*
 * Specializes the base generator for PostgreSQL. It supplies PostgreSQL keywords, splits a column
 * change into three ALTER statements, enables inline CHECK constraints, and writes tablespace,
 * CASCADE, IF EXISTS and index-method clauses. Manifest version flags choose between syntax
 * variants, such as a DO block for dropping a primary key by lookup, or IF NOT EXISTS on new
 * schemas. Writer() and Manifest() cast the base writer and server context; the casts hold because
 * CreateSqlWriter returns a PgSqlWriter and the constructor takes a PostgreSqlServerManifest. Drop
 * statements mark certain server error codes as ignorable on the statement being built.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using Devart.Common.Entity;
using Devart.Data.PostgreSql.Entity.Configuration;

namespace Devart.Data.PostgreSql.Entity {
  internal class PgSqlDdlGenerator : SqlGeneratorBase {

    internal PgSqlDdlGenerator(PostgreSqlServerManifest manifest)
      : base(manifest) {
    }

    protected override string AddColumnKeyword() {
      return "ADD COLUMN ";
    }

    protected override string AlterColumnKeyword() {
      return "ALTER COLUMN ";
    }

    protected override string DropColumnKeyword() {
      return "DROP COLUMN ";
    }

    /// <summary>
    /// Emits three statements in order: SET DATA TYPE, then DROP or SET NOT NULL, then DROP or SET
    /// DEFAULT. A null default always issues DROP DEFAULT, which removes any existing default, and
    /// no CHECK clause is written here.
    /// </summary>
    public override void VisitAlterColumn(ParameterAction action) {
      ColumnDefinition2 column = action.Column();

      WriteAlterTableHeader(action.TableName());
      Writer().Append(AlterColumnKeyword());
      Writer().Append(column.Name());
      Writer().Append(" SET DATA TYPE ");
      Writer().Append(column.TypeName());
      EndStatement();

      WriteAlterTableHeader(action.TableName());
      Writer().Append(AlterColumnKeyword());
      Writer().Append(column.Name());
      if (column.IsNullable()) {
        Writer().Append(" DROP NOT NULL");
      }
      else {
        Writer().Append(" SET NOT NULL");
      }
      EndStatement();

      WriteAlterTableHeader(action.TableName());
      Writer().Append(AlterColumnKeyword());
      Writer().Append(column.Name());
      if (column.DefaultValue() == null) {
        Writer().Append(" DROP DEFAULT");
      }
      else {
        Writer().Append(" SET DEFAULT ");
        Writer().Append(column.DefaultValue());
      }
      EndStatement();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool SupportsInlineCheck() {
      return true;
    }

    /// <summary>
    /// Returns " TABLESPACE name" when a tablespace is set and an empty string otherwise; the
    /// leading space separates it from the closing parenthesis.
    /// </summary>
    protected override string GetTableOptions(TableAction action) {
      TableDefinition3 table = action.Table;
      StringBuilder stringBuilder = new StringBuilder(100);
      if (!string.IsNullOrEmpty(table.Tablespace())) {
        stringBuilder.Append(" TABLESPACE ");
        stringBuilder.Append(table.Tablespace());
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// CASCADE follows the base text, so dependent objects are dropped too, and the listed error
    /// codes are recorded as ignorable on this statement.
    /// </summary>
    protected override void WriteDropTable(DropTableAction action) {
      base.WriteDropTable(action);
      Writer().Append(" CASCADE");
      Writer().CurrentStatement().IgnoredErrors().Add("42P01");
      Writer().CurrentStatement().IgnoredErrors().Add("3F000");
    }

    protected override string DropTableKeyword(DropTableAction action) {
      if (action.IfExists()) {
        return "DROP TABLE IF EXISTS";
      }
      return "DROP TABLE";
    }

    protected override void WriteDropPrimaryKey(DropPrimaryKeyAction action) {
      // From SupportsVersion9 on, a DO block looks up the table's primary key in
      // information_schema and drops it, so the constraint's own name is not needed; older
      // versions use DROP CONSTRAINT with the name from the action.
      if (Manifest().SupportsVersion9) {
        Writer().AppendLine("DO $$");
        Writer().AppendLine("DECLARE r record;");
        Writer().AppendLine("BEGIN");
        Writer().AppendLine("    FOR r IN");
        Writer().AppendLine("      SELECT c.table_schema, c.table_name, c.constraint_name FROM information_schema.table_constraints c");
        Writer().AppendLine("       WHERE c.constraint_type = 'PRIMARY KEY'");
        // Names go into string literals with quotes doubled by EscapeLiteral; with
        // case-insensitive names both sides are lowered, and without a schema the session's
        // current_schema() is matched.
        if (!String.IsNullOrEmpty(action.SchemaName())) {
          if(ProviderRegistry.FeatureFlagsInstance().CaseInsensitiveNames())
            Writer().AppendLine("         AND LOWER(c.table_schema) = '" + EscapeLiteral(action.SchemaName().ToLower(CultureInfo.InvariantCulture)) + "'");
          else
            Writer().AppendLine("         AND c.table_schema = '" + EscapeLiteral(action.SchemaName()) + "'");
        }
        else {
          Writer().AppendLine("         AND c.table_schema = current_schema()");
        }
        if (ProviderRegistry.FeatureFlagsInstance().CaseInsensitiveNames())
          Writer().AppendLine("         AND LOWER(c.table_name) = '" + EscapeLiteral(action.LocalTableName().ToLower(CultureInfo.InvariantCulture)) + "'");
        else
          Writer().AppendLine("         AND c.table_name = '" + EscapeLiteral(action.LocalTableName()) + "'");
        Writer().AppendLine("    LOOP");
        // quote_ident quotes each part as needed, so mixed-case or special names stay intact
        // inside the dynamic EXECUTE.
        Writer().AppendLine("        EXECUTE 'ALTER TABLE ' || quote_ident(r.table_schema) || '.' || quote_ident(r.table_name) || ' DROP CONSTRAINT ' || quote_ident(r.constraint_name);");
        Writer().AppendLine("    END LOOP;");
        Writer().Append("END$$");
      } else {
        base.WriteDropPrimaryKey(action);
      }
    }

    /// <summary>
    /// Doubles single quotes, so it's becomes it''s; null stays null.
    /// </summary>
    private static string EscapeLiteral(string value) {
      return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// The name is added only in the inline form, because WriteAddForeignKey already writes it
    /// after ADD CONSTRAINT.
    /// </summary>
    protected override void WriteForeignKeyClause(TableDefinition2 foreignKey, bool inline) {
      if (inline && !string.IsNullOrEmpty(foreignKey.Name())) {
        Writer().Append("CONSTRAINT ");
        Writer().Append(foreignKey.Name());
        Writer().Append(" ");
      }
      base.WriteForeignKeyClause(foreignKey, inline);
    }

    protected override void WriteDropConstraint(string tableName, string constraintName) {
      base.WriteDropConstraint(tableName, constraintName);
      Writer().CurrentStatement().IgnoredErrors().Add("42P01");
      Writer().CurrentStatement().IgnoredErrors().Add("42704");
      Writer().CurrentStatement().IgnoredErrors().Add("3F000");
    }

    protected override void WriteCreateIndex(ObjectOptions index) {
      // The cast expects the PgSqlIndexDefinition that PgSqlDbObjectDefaults.DefaultIndex creates;
      // any other ObjectOptions type throws InvalidCastException.
      var pgIndex = (PgSqlIndexDefinition)index;

      Writer().Append("CREATE ");
      if (pgIndex.IsEnabled()) {
        Writer().Append("UNIQUE ");
      }
      Writer().Append("INDEX ");
      Writer().Append(pgIndex.Name());
      Writer().Append(" ON ");
      Writer().Append(pgIndex.OwnerTable());

      // The default type writes only a space, giving "ON t (col)"; Gin gives "ON t USING
      // GIN(col)".
      if (pgIndex.IndexType() == PgSqlIndexType.Default) {
        Writer().Append(" ");
      }
      else {
        Writer().Append(" USING ");
        switch (pgIndex.IndexType()) {
          case PgSqlIndexType.Btree:
            Writer().Append("BTREE");
            break;
          case PgSqlIndexType.Hash:
            Writer().Append("HASH");
            break;
          case PgSqlIndexType.Gin:
            Writer().Append("GIN");
            break;
          case PgSqlIndexType.Gist:
            Writer().Append("GIST");
            break;
          default:
            throw new InvalidOperationException();
        }
      }

      Writer().Append("(");
      // A non-empty expression replaces the column list entirely; otherwise columns can be wrapped
      // in to_tsvector, so configuration english and column body give to_tsvector('english',
      // body).
      if (!String.IsNullOrEmpty(pgIndex.Expression())) {
        Writer().Append(pgIndex.Expression());
      }
      else {
        var columnNames = pgIndex.Names();

        if (pgIndex.UseTsVector()) {
          if (string.IsNullOrEmpty(pgIndex.TsVectorConfigName()))
            throw new InvalidOperationException("Unexpected empty ToTsVectorConfigName.");
          columnNames = columnNames.Select(name => "to_tsvector('" + pgIndex.TsVectorConfigName() + "', " + name + ')').ToList();
        }

        Writer().Append(Generate(columnNames));
      }
      Writer().Append(")");

      // A non-empty Comment value is written as the index's WHERE predicate, which makes it a
      // partial index.
      if (!String.IsNullOrEmpty(pgIndex.Comment())) {
        Writer().Append(" WHERE ");
        Writer().Append(pgIndex.Comment());
      }
    }

    protected override void WriteRenameIndex(ViewAction action) {
      Writer().Append("ALTER INDEX ");
      Writer().Append(action.OldName());
      Writer().Append(" RENAME TO ");
      Writer().Append(action.NewName());
    }

    public override void VisitCreateSequence(CloseAction action) {
      WriteCreateSequence(action.Sequence());
      EndStatement();
    }

    public override void VisitAlterSequence(OpenAction action) {
      WriteAlterSequence(action.Sequence());
      EndStatement();
    }

    public override void VisitRestartSequence(DisposeAction action) {
      if (Manifest().SupportsVersion84)
        WriteRestartSequence(action.Sequence(), true);
      else
        WriteRestartSequence(action.Sequence(), false);
      EndStatement();
    }

    public override void VisitDropSequence(ReadOnlyAction action) {
      WriteDropSequence(action);
      EndStatement();
    }

    /// <summary>
    /// Writes the whole statement here, and WriteCreateSchema and CreateSchemaPrefix throw in this
    /// class, so this is the only path to CREATE SCHEMA. IF NOT EXISTS needs SupportsVersion93, and
    /// AUTHORIZATION is added when a username is configured.
    /// </summary>
    public override void VisitCreateSchema(CreateSchemaAction action) {
      string schemaName = action.SchemaName();
      bool ifNotExists = Manifest().SupportsVersion93;

      Writer().Append("CREATE SCHEMA")
        .Append(ifNotExists ? " IF NOT EXISTS" : string.Empty).Append(' ')
        .Append(schemaName);

      if (!string.IsNullOrEmpty(PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema.AuthorizationUsername)) {
        Writer()
          .Append(" AUTHORIZATION ")
          .Append(PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema.AuthorizationUsername);
      }

      EndStatement();
    }

    /// <summary>
    /// Throws because VisitCreateSchema writes its statement directly and never calls this.
    /// </summary>
    protected override void WriteCreateSchema(string schemaName) {
      throw new InvalidOperationException();
    }

    protected override string CreateSchemaPrefix() {
      throw new InvalidOperationException();
    }

    protected override void WriteDropSchema(string schemaName) {
      base.WriteDropSchema(schemaName);
      Writer().Append(" CASCADE");
    }

    protected override string DropSchemaPrefix() {
      // IF EXISTS is added only with SupportsVersion82, and WriteDropSchema then appends CASCADE,
      // for example "DROP SCHEMA IF EXISTS s CASCADE".
      return "DROP SCHEMA" + (Manifest().SupportsVersion82 ? " IF EXISTS" : string.Empty);
    }

    protected override ScriptResult CreateScriptResult() {
      return new PgSqlScriptResult(Manifest());
    }

    protected override SqlWriter CreateSqlWriter() {
      return new PgSqlWriter();
    }

    PgSqlWriter Writer() {
      return (PgSqlWriter)GetSqlWriter();
    }

    PostgreSqlServerManifest Manifest() {
      return (PostgreSqlServerManifest)ServerContext;
    }
  }
}
