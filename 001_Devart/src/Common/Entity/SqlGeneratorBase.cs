/*
 * Turns a list of schema and data actions into a script by acting as their visitor. Generate
 * creates a fresh writer and result, calls Apply on each action in list order, and each Visit
 * method writes text into the shared writer and then calls EndStatement, which moves that text
 * into the result as one statement and clears the writer. Write helpers and keyword methods are
 * virtual so a dialect subclass can change keywords or whole statements. Sequence and trigger
 * actions throw NotSupportedException unless a subclass overrides them. List separators and
 * assignment operators come from the connection provider in ProviderRegistry.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using Devart.Common.Entity;
using Devart.Common;

namespace Devart.Common.Entity {
  internal abstract class SqlGeneratorBase : ActionVisitorBase {
    private bool isBatch;
    /// <summary>
    /// Holds the text of the statement currently being built; EndStatement empties it after each
    /// statement.
    /// </summary>
    private SqlWriter sqlWriter;
    /// <summary>
    /// Collects the finished statements of the current Generate call and is replaced by a new
    /// object on every call.
    /// </summary>
    private ScriptResult scriptResult;

    protected abstract string CreateSchemaPrefix();

    protected abstract string DropSchemaPrefix();

    protected abstract string AddColumnKeyword();

    protected abstract string AlterColumnKeyword();

    protected abstract string DropColumnKeyword();

    protected abstract void WriteRenameIndex(ViewAction action);

    protected abstract ScriptResult CreateScriptResult();

    /// <summary>
    /// Server version given to the constructor; dialect subclasses cast it to their own manifest
    /// type to choose version-dependent syntax.
    /// </summary>
    protected ServerVersionBase ServerContext;

    public SqlGeneratorBase(ServerVersionBase serverVersion)
      : base() {
      ServerContext = serverVersion;
    }

    /// <summary>
    /// Runs at the start of every Generate, so each run gets a new writer and result from the
    /// overridable factories; both getters return null until the first run.
    /// </summary>
    private void Initialize() {
      SetSqlWriter(CreateSqlWriter());
      SetScriptResult(CreateScriptResult());
    }

    internal ScriptResult Generate(List<DdlAction> actions) {
      // Initialization comes before the null check, so even a null list replaces the previous
      // writer and result before the exception is thrown.
      Initialize();

      if (actions == null)
        throw new ArgumentNullException("actions");

      // Each action dispatches back to its matching Visit method, so statements appear in list
      // order; an exception from any action propagates out, and no result is returned.
      foreach (DdlAction current in actions) {
        current.Apply(this);
      }
      return GetScriptResult();
    }

    public override void VisitRawSql(RawSqlAction action) {
      // Raw text is written unchanged and closed as a statement of its own.
      GetSqlWriter().Append(action.Text());
      EndStatement();
    }

    /// <summary>
    /// Fragments get a line break but no EndStatement, so their text joins whatever statement the
    /// next action closes.
    /// </summary>
    public override void VisitSqlFragment(SqlFragmentAction action) {
      GetSqlWriter().AppendLine(action.Text());
    }

    public override void VisitCreateSchema(CreateSchemaAction action) {
      WriteCreateSchema(action.SchemaName());
      EndStatement();
    }

    /// <summary>
    /// Writes the prefix, one space and the name; with a prefix of CREATE SCHEMA and the name
    /// sales, the text is "CREATE SCHEMA sales".
    /// </summary>
    protected virtual void WriteCreateSchema(string schemaName) {
      GetSqlWriter().Append(CreateSchemaPrefix());
      GetSqlWriter().Append(' ');
      GetSqlWriter().Append(schemaName);
    }

    public override void VisitDropSchema(TransactionAction action) {
      WriteDropSchema(action.Name());
      EndStatement();
    }

    protected virtual void WriteDropSchema(string schemaName) {
      GetSqlWriter().Append(DropSchemaPrefix());
      GetSqlWriter().Append(' ');
      GetSqlWriter().Append(schemaName);
    }

    public override void VisitCreateTable(TableAction action) {
      WriteCreateTable(action);
      EndStatement();
    }

    public override void VisitDropTable(DropTableAction action) {
      WriteDropTable(action);
      EndStatement();
    }

    public override void VisitRenameTable(ExecuteAction action) {
      WriteRenameTable(action);
      EndStatement();
    }

    public override void VisitMoveTable(NameAction action) {
      WriteMoveTable(action);
      EndStatement();
    }

    /// <summary>
    /// Writes the header, " ( ", each column on its own indented line, then the primary key,
    /// foreign keys and unique indexes, each led by a comma and a line break, then a closing
    /// parenthesis on its own line and any dialect table options. Columns id and name on table t
    /// give "CREATE TABLE t ( ", "  id int,", "  name text" and ")" on successive lines.
    /// </summary>
    protected virtual void WriteCreateTable(TableAction action) {
      TableDefinition3 table = action.Table;
      WriteTableHeader(table);
      GetSqlWriter().Append(" ( ");
      int i;
      for (i = 0; i < table.Columns().Count; i++) {
        ColumnDefinition2 column = table.Columns()[i];
        GetSqlWriter().AppendLine();
        GetSqlWriter().Append("  ");
        WriteColumnDefinition(column);
        // The comma goes only between columns; each constraint part that follows writes its own
        // leading comma.
        if (i < table.Columns().Count - 1) {
          GetSqlWriter().Append(",");
        }
      }
      // Null checks only skip a part: an empty foreign key or index list writes nothing, and a
      // primary key with no column names writes nothing either.
      if (table.PrimaryKey() != null) {
        AppendPrimaryKeyClause(table.PrimaryKey());
      }
      if (table.ForeignKeys() != null) {
        WriteInlineForeignKeys(table);
      }
      if (table.Indexes() != null) {
        WriteInlineUniqueIndexes(table);
      }
      GetSqlWriter().AppendLine();
      GetSqlWriter().Append(")");
      GetSqlWriter().Append(GetTableOptions(action));
    }

    protected virtual void WriteTableHeader(TableDefinition3 table) {
      GetSqlWriter().Append(CreateTableKeyword());
      GetSqlWriter().Append(" ");
      GetSqlWriter().Append(table.Name());
    }

    protected virtual void WriteMoveTable(NameAction action) {
      // Throws for every dialect that does not override it.
      throw new NotSupportedException("MoveTableOperation is not supported.");
    }

    /// <summary>
    /// The header ends in a line break, so the result reads "ALTER TABLE old", then " RENAME TO
    /// new" on the next line.
    /// </summary>
    protected virtual void WriteRenameTable(ExecuteAction action) {
      WriteAlterTableHeader(action.OldName());
      GetSqlWriter().Append(" RENAME TO ");
      GetSqlWriter().Append(action.NewName());
    }

    /// <summary>
    /// DropTableKeyword receives the action, so a dialect can choose a variant from it, as the
    /// PostgreSQL IF EXISTS form does.
    /// </summary>
    protected virtual void WriteDropTable(DropTableAction action) {
      GetSqlWriter().Append(DropTableKeyword(action));
      GetSqlWriter().Append(" ");
      GetSqlWriter().Append(action.Name());
    }

    protected virtual string CreateTableKeyword() {
      return "CREATE TABLE";
    }

    protected virtual string DropTableKeyword(DropTableAction action) {
      return "DROP TABLE";
    }

    /// <summary>
    /// Appended straight after the closing parenthesis, so a non-empty value has to begin with its
    /// own space.
    /// </summary>
    protected virtual string GetTableOptions(TableAction action) {
      return string.Empty;
    }

    /// <summary>
    /// Ends with a line break, so every ALTER TABLE statement puts its clause on the next line, and
    /// callers supply their own spacing there.
    /// </summary>
    protected void WriteAlterTableHeader(string tableName) {
      GetSqlWriter().Append("ALTER TABLE ");
      GetSqlWriter().AppendLine(tableName);
    }

    /// <summary>
    /// AddColumnKeyword is written directly before the column name, so it has to carry its own
    /// trailing space, as the PostgreSQL "ADD COLUMN " does.
    /// </summary>
    public override void VisitAddColumn(ConnectAction action) {
      WriteAlterTableHeader(action.TableName());
      GetSqlWriter().Append(AddColumnKeyword());
      WriteColumnDefinition(action.Column());
      EndStatement();
    }

    public override void VisitAlterColumn(ParameterAction action) {
      WriteAlterTableHeader(action.TableName());
      GetSqlWriter().Append(AlterColumnKeyword());
      WriteColumnDefinition(action.Column());
      EndStatement();
    }

    public override void VisitRenameColumn(SqlAction action) {
      WriteAlterTableHeader(action.Sql);
      GetSqlWriter().Append("RENAME COLUMN ");
      GetSqlWriter().Append(action.OldName());
      GetSqlWriter().Append(" TO ");
      GetSqlWriter().Append(action.NewName());
      EndStatement();
    }

    public override void VisitDropColumn(RollbackAction action) {
      WriteAlterTableHeader(action.TableName());
      GetSqlWriter().Append(DropColumnKeyword());
      GetSqlWriter().Append(action.Name());
      EndStatement();
    }

    /// <summary>
    /// Clause order is name, type, optional extras, optional DEFAULT, nullability, then an inline
    /// CHECK when the dialect allows it. A non-null column qty int with default 0 and condition
    /// "&gt; 0" becomes "qty int DEFAULT 0 NOT NULL CHECK (qty &gt; 0)" where inline checks are
    /// supported.
    /// </summary>
    protected virtual void WriteColumnDefinition(ColumnDefinition2 column) {
      GetSqlWriter().Append(column.Name());
      GetSqlWriter().Append(" ");
      GetSqlWriter().Append(column.TypeName());

      string constraintClause = GetColumnExtras(column);
      if (!string.IsNullOrEmpty(constraintClause)) {
        GetSqlWriter().Append(" ");
        GetSqlWriter().Append(constraintClause);
      }

      // Only a null value skips the clause; the value is written as given, so it has to be SQL
      // text already, such as a quoted literal.
      if (column.DefaultValue() != null) {
        GetSqlWriter().Append(" DEFAULT ");
        GetSqlWriter().Append(column.DefaultValue());
      }

      WriteNullability(column);
      WriteCheckConstraint(column, true);
    }

    protected void WriteNullability(ColumnDefinition2 column) {
      GetSqlWriter().Append(" ");

      // A constraint name is written only for a NOT NULL column; a nullable column gets plain NULL
      // even when a name is set.
      if (!column.IsNullable() && !string.IsNullOrEmpty(column.NotNullConstraintName())) {
        GetSqlWriter().Append("CONSTRAINT ");
        GetSqlWriter().Append(column.NotNullConstraintName());
        GetSqlWriter().Append(" ");
      }

      GetSqlWriter().Append(NullabilityKeyword(column.IsNullable()));
    }

    protected void WriteCheckConstraint(ColumnDefinition2 column, bool inline) {
      // Inline checks are dropped without notice when the dialect reports no support; the base
      // class reports none, so by default column definitions carry no CHECK.
      if (inline && !SupportsInlineCheck())
        return;

      if (!String.IsNullOrEmpty(column.CheckExpression()) || !string.IsNullOrEmpty(column.CheckCondition())) {
        if (inline)
          GetSqlWriter().Append(" ");
        if (!string.IsNullOrEmpty(column.CheckConstraintName())) {
          GetSqlWriter().Append("CONSTRAINT ");
          GetSqlWriter().Append(column.CheckConstraintName());
          GetSqlWriter().Append(" ");
        }

        GetSqlWriter().Append("CHECK (");
        // A full CheckExpression takes precedence; otherwise the condition is prefixed with the
        // column name and a space.
        if (!string.IsNullOrEmpty(column.CheckExpression()))
          GetSqlWriter().Append(column.CheckExpression());
        else {
          GetSqlWriter().Append(column.Name());
          GetSqlWriter().Append(" ");
          GetSqlWriter().Append(column.CheckCondition());
        }

        GetSqlWriter().Append(")");
      }
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected virtual bool SupportsInlineCheck() {
      return false;
    }

    /// <summary>
    /// Joins names with the provider's list separator; an empty list gives an empty string, and a
    /// null list throws NullReferenceException from ToArray.
    /// </summary>
    protected virtual string Generate(List<string> names) {
      return string.Join(ProviderRegistry.ConnectionProvider().ListSeparator(), names.ToArray());
    }

    protected virtual string NullabilityKeyword(bool isNullable) {
      // true gives "NULL", false gives "NOT NULL".
      return (isNullable ? "" : "NOT ") + "NULL";
    }

    protected virtual string GetColumnExtras(ColumnDefinition2 column) {
      return string.Empty;
    }
    
    public override void VisitAddPrimaryKey(ColumnAction action) {
      WriteAddPrimaryKey(action.Column);
      EndStatement();
    }

    protected virtual void WriteAddPrimaryKey(PrimaryKeyDefinition primaryKey) {
      // A key without columns throws here, while the inline form in AppendPrimaryKeyClause skips
      // such a key without writing anything.
      if (primaryKey.Names().Count == 0)
        throw new InvalidOperationException();

      // Because the header ends in a line break, the statement reads "ALTER TABLE t", then " ADD
      // PRIMARY KEY (...)" on the next line.
      WriteAlterTableHeader(primaryKey.OwnerTable());
      GetSqlWriter().Append(" ADD ");

      WritePrimaryKeyConstraint(primaryKey);
    }

    protected virtual void AppendPrimaryKeyClause(PrimaryKeyDefinition primaryKey) {
      // A key without columns writes nothing, so CREATE TABLE stays valid when no key is given.
      if (primaryKey.Names().Count > 0) {
        GetSqlWriter().AppendLine(",");
        GetSqlWriter().Append("  ");

        WritePrimaryKeyConstraint(primaryKey);
      }
    }

    protected virtual void WritePrimaryKeyConstraint(PrimaryKeyDefinition primaryKey) {
      if (!string.IsNullOrEmpty(primaryKey.Name())) {
        GetSqlWriter().Append("CONSTRAINT ");
        GetSqlWriter().Append(primaryKey.Name());
        GetSqlWriter().Append(" ");
      }

      GetSqlWriter().Append("PRIMARY KEY (");
      GetSqlWriter().Append(Generate(primaryKey.Names()));
      GetSqlWriter().Append(")");
    }

    public override void VisitDropPrimaryKey(DropPrimaryKeyAction operation) {
      WriteDropPrimaryKey(operation);
      EndStatement();
    }

    protected virtual void WriteDropPrimaryKey(DropPrimaryKeyAction operation) {
      WriteAlterTableHeader(operation.TableName());
      WriteDropConstraintName(operation.Name());
    }

    /// <summary>
    /// Written straight after the header's line break, with no leading space.
    /// </summary>
    protected virtual void WriteDropConstraintName(string constraintName) {
      GetSqlWriter().Append("DROP CONSTRAINT ");
      GetSqlWriter().Append(constraintName);
    }

    public override void VisitCreateIndex(IndexAction action) {
      WriteCreateIndex(action.Index);
      EndStatement();
    }

    protected virtual void WriteCreateIndex(ObjectOptions index) {
      GetSqlWriter().Append("CREATE ");
      // IsEnabled is the uniqueness switch here, and WriteUniqueIndexConstraint reads the same
      // flag.
      if (index.IsEnabled()) {
        GetSqlWriter().Append("UNIQUE ");
      }
      GetSqlWriter().Append("INDEX ");
      GetSqlWriter().Append(index.Name());
      GetSqlWriter().Append(" ON ");
      GetSqlWriter().Append(index.OwnerTable());
      GetSqlWriter().Append(" (");
      GetSqlWriter().Append(Generate(index.Names()));
      GetSqlWriter().Append(")");
    }

    /// <summary>
    /// Every index on the table is written as an inline UNIQUE constraint; a non-unique one makes
    /// WriteUniqueIndexConstraint throw, so non-unique indexes can be emitted only through
    /// VisitCreateIndex.
    /// </summary>
    private void WriteInlineUniqueIndexes(TableDefinition3 table) {
      foreach (ObjectOptions current in table.Indexes()) {
        GetSqlWriter().AppendLine(",");
        GetSqlWriter().Append("  ");
        WriteUniqueIndexConstraint(current);
      }
    }

    protected virtual void WriteUniqueIndexConstraint(ObjectOptions index) {
      if (!index.IsEnabled()) {
        throw new NotSupportedException("Inlined non-unique indices are not supported.");
      }
      GetSqlWriter().Append("UNIQUE (");
      GetSqlWriter().Append(Generate(index.Names()));
      GetSqlWriter().Append(")");
    }

    public override void VisitDropIndex(DropIndexAction action) {
      WriteDropIndex(action);
      EndStatement();
    }

    protected virtual void WriteDropIndex(DropIndexAction action) {
      GetSqlWriter().Append("DROP INDEX ");
      GetSqlWriter().Append(action.Name());
    }

    public override void VisitRenameIndex(ViewAction action) {
      WriteRenameIndex(action);
      EndStatement();
    }

    public override void VisitAddForeignKey(ForeignKeyAction action) {
      WriteAddForeignKey(action.ForeignKey);
      EndStatement();
    }

    public override void VisitDropConstraint(DropConstraintAction action) {
      WriteDropConstraint(action.TableName(), action.Name());
      EndStatement();
    }

    protected virtual void WriteDropConstraint(string tableName, string constraintName) {
      // Header, then keyword, a space and the name, for example "ALTER TABLE t", then "DROP
      // CONSTRAINT fk_a" on the next line.
      WriteAlterTableHeader(tableName);
      GetSqlWriter().Append(DropConstraintKeyword());
      GetSqlWriter().Append(" ");
      GetSqlWriter().Append(constraintName);
    }

    protected virtual string DropConstraintKeyword() {
      return "DROP CONSTRAINT";
    }

    /// <summary>
    /// Unlike the inline form, this one always writes the name after ADD CONSTRAINT, so a foreign
    /// key added this way needs a name.
    /// </summary>
    protected virtual void WriteAddForeignKey(TableDefinition2 foreignKey) {
      GetSqlWriter().Append("ALTER TABLE ");
      GetSqlWriter().AppendLine(foreignKey.OwnerTable());
      GetSqlWriter().Append("  ADD CONSTRAINT ");
      GetSqlWriter().Append(foreignKey.Name());
      GetSqlWriter().Append(" ");
      WriteForeignKeyClause(foreignKey, false);
    }

    /// <summary>
    /// Each foreign key becomes one more entry in the column list, led by a comma and indentation;
    /// this base clause writes no constraint name, and the PostgreSQL override adds one.
    /// </summary>
    protected virtual void WriteInlineForeignKeys(TableDefinition3 table) {
      foreach (TableDefinition2 foreignKey in table.ForeignKeys()) {
        GetSqlWriter().AppendLine(",");
        GetSqlWriter().Append("  ");
        WriteForeignKeyClause(foreignKey, true);
      }
    }

    protected virtual void WriteForeignKeyClause(TableDefinition2 foreignKey, bool inline) {
      GetSqlWriter().Append("FOREIGN KEY (");
      GetSqlWriter().Append(Generate(foreignKey.Names()));
      GetSqlWriter().Append(") ");
      GetSqlWriter().Append("REFERENCES ");
      GetSqlWriter().Append(foreignKey.GetSecondName());
      GetSqlWriter().Append(" (");
      GetSqlWriter().Append(Generate(foreignKey.ReferencedColumns()));
      GetSqlWriter().Append(")");

      // Target drives ON DELETE and Source drives ON UPDATE, and Unspecified leaves a rule out.
      // Target From with Source Select adds a new indented line "ON DELETE CASCADE ON UPDATE NO
      // ACTION".
      bool hasDeleteRule = foreignKey.Target() != CommandPart.Unspecified;
      bool hasUpdateRule = foreignKey.Source() != CommandPart.Unspecified;
      if (hasDeleteRule || hasUpdateRule) {
        GetSqlWriter().AppendLine();
        GetSqlWriter().Append("  ");
      }
      if (hasDeleteRule) {
        GetSqlWriter().Append("ON DELETE ");
        GetSqlWriter().Append(GetActionKeyword(foreignKey.Target()));
        if (hasUpdateRule) {
          GetSqlWriter().Append(" ");
        }
      }
      if (hasUpdateRule) {
        GetSqlWriter().Append("ON UPDATE ");
        GetSqlWriter().Append(GetActionKeyword(foreignKey.Source()));
      }
    }

    /// <summary>
    /// Unspecified or any unlisted value throws; WriteForeignKeyClause calls this only after
    /// checking for Unspecified.
    /// </summary>
    protected virtual string GetActionKeyword(CommandPart rule) {
      switch (rule) {
        case CommandPart.From:
          return "CASCADE";
        case CommandPart.Select:
          return "NO ACTION";
        case CommandPart.Where:
          return "RESTRICT";
        case CommandPart.GroupBy:
          return "SET NULL";
        case CommandPart.OrderBy:
          return "SET DEFAULT";
        case CommandPart.Unspecified:
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Sequence visitors throw in the base class; the sequence Write helpers below serve dialects
    /// that override these visitors.
    /// </summary>
    public override void VisitCreateSequence(CloseAction action) {
      throw new NotSupportedException("CreateSequenceAction is not supported.");
    }

    public override void VisitAlterSequence(OpenAction action) {
      throw new NotSupportedException("AlterSequenceAction is not supported.");
    }

    public override void VisitRestartSequence(DisposeAction action) {
      throw new NotSupportedException("RestartSequenceAction is not supported.");
    }

    public override void VisitDropSequence(ReadOnlyAction action) {
      throw new NotSupportedException("DropSequenceAction is not supported.");
    }

    protected void WriteCreateSequence(SequenceInfo sequence) {
      GetSqlWriter().Append("CREATE ");
      WriteSequenceBody(sequence);
    }

    protected void WriteAlterSequence(SequenceInfo sequence) {
      GetSqlWriter().Append("ALTER ");
      WriteSequenceBody(sequence);
    }

    /// <summary>
    /// START WITH is written only above 1 and INCREMENT BY only above 1 or below 0, so a start value
    /// of 1 or lower, or an increment of 0 or 1, is left to the server default. Invariant culture keeps the digits free of group
    /// separators.
    /// </summary>
    private void WriteSequenceBody(SequenceInfo sequence) {
      GetSqlWriter().Append("SEQUENCE ");
      GetSqlWriter().Append(sequence.Name());
      if (sequence.StartValue() > 1L) {
        GetSqlWriter().Append(" START WITH ");
        GetSqlWriter().Append(sequence.StartValue().ToString(CultureInfo.InvariantCulture));
      }
      if (sequence.Increment() > 1 || sequence.Increment() < 0) {
        GetSqlWriter().Append(" INCREMENT BY ");
        GetSqlWriter().Append(sequence.Increment().ToString(CultureInfo.InvariantCulture));
      }
      if (sequence.IsCycled()) {
        GetSqlWriter().Append(" CYCLE");
      }
      if (sequence.MinValue().HasValue) {
        GetSqlWriter().Append(" MINVALUE ");
        GetSqlWriter().Append(sequence.MinValue().Value.ToString(CultureInfo.InvariantCulture));
      }
      if (sequence.MaxValue().HasValue) {
        GetSqlWriter().Append(" MAXVALUE ");
        GetSqlWriter().Append(sequence.MaxValue().Value.ToString(CultureInfo.InvariantCulture));
      }
    }

    /// <summary>
    /// With a start value of 1 or lower, only RESTART is written; a start of 100 on sequence s
    /// gives "ALTER SEQUENCE s RESTART WITH 100".
    /// </summary>
    protected void WriteRestartSequence(SequenceInfo sequence, bool supportsRestartWith) {
      GetSqlWriter().Append("ALTER SEQUENCE ");
      GetSqlWriter().Append(sequence.Name());
      GetSqlWriter().Append(" RESTART");
      if (sequence.StartValue() > 1L) {
        GetSqlWriter().Append(" WITH ");
        GetSqlWriter().Append(sequence.StartValue().ToString(CultureInfo.InvariantCulture));
      }
    }

    protected void WriteDropSequence(ReadOnlyAction action) {
      GetSqlWriter().AppendFormat("DROP SEQUENCE {0}", new object[] { action.Name() });
    }

    public override void VisitCreateTrigger(CreateTriggerAction action) {
      throw new NotSupportedException("CreateTriggerAction is not supported.");
    }

    public override void VisitDropTrigger(DropTriggerAction action) {
      throw new NotSupportedException("DropTriggerAction is not supported.");
    }

    /// <summary>
    /// Writes one INSERT statement per row of the two-dimensional values array, repeating the
    /// column list on each, or leaving it out when columns is null or empty, with the provider's
    /// list separator between items. A 2-by-2 array with columns a and b on table t gives two
    /// statements of the form "INSERT INTO t (a, b) VALUES (1, 2)".
    /// </summary>
    public override void VisitInsertRows(InsertRowsAction action) {
      string[,] values = action.Values();
      string[] columns = action.Columns();
      // Cells are appended unchanged, so each one has to be SQL literal text already.
      int rowCount = values.GetLength(0);
      int valueCount = values.GetLength(1);

      for (int row = 0; row < rowCount; row++) {
        GetSqlWriter().Append("INSERT INTO ").Append(action.TableName());
        if (columns != null && columns.Length != 0) {
          GetSqlWriter().Append(" (");
          bool firstColumn = true;
          foreach (string column in columns) {
            if (!firstColumn)
              GetSqlWriter().Append(ProviderRegistry.ConnectionProvider().ListSeparator());
            firstColumn = false;
            GetSqlWriter().Append(column);
          }
          GetSqlWriter().Append(")");
        }

        GetSqlWriter().Append(" VALUES (");
        for (int index = 0; index < valueCount; index++) {
          if (index > 0)
            GetSqlWriter().Append(ProviderRegistry.ConnectionProvider().ListSeparator());
          GetSqlWriter().Append(values[row, index]);
        }
        GetSqlWriter().Append(")");
        EndStatement();
      }
    }

    /// <summary>
    /// One UPDATE per row: SET pairs columns[i] with values[row, i], and WHERE pairs keyColumns[k]
    /// with keyValues[row, k] joined by AND. keyValues therefore needs at least as many rows as
    /// values, and columns at least as many entries as values has per row, or indexing throws
    /// IndexOutOfRangeException.
    /// </summary>
    public override void VisitUpdateRows(UpdateRowsAction action) {
      string[,] values = action.Values();
      string[] columns = action.Columns();
      string[] keyColumns = action.KeyColumns();
      string[,] keyValues = action.KeyValues();

      for (int row = 0; row < values.GetLength(0); row++) {
        GetSqlWriter().Append("UPDATE ").Append(action.TableName());
        GetSqlWriter().Append(" SET ");
        for (int index = 0; index < values.GetLength(1); index++) {
          if (index > 0)
            GetSqlWriter().Append(ProviderRegistry.ConnectionProvider().ListSeparator());
          GetSqlWriter().Append(columns[index])
            .Append(ProviderRegistry.ConnectionProvider().AssignmentOperator())
            .Append(values[row, index]);
        }

        GetSqlWriter().Append(" WHERE ");
        for (int key = 0; key < keyColumns.Length; key++) {
          if (key > 0)
            GetSqlWriter().Append(" AND ");
          GetSqlWriter().Append(keyColumns[key])
            .Append(ProviderRegistry.ConnectionProvider().AssignmentOperator())
            .Append(keyValues[row, key]);
        }
        EndStatement();
      }
    }

    /// <summary>
    /// The row count comes from keyValues; each row becomes its own DELETE with every key column
    /// joined by AND.
    /// </summary>
    public override void VisitDeleteRows(DeleteRowsAction action) {
      string[] keyColumns = action.KeyColumns();
      string[,] keyValues = action.KeyValues();

      for (int row = 0; row < keyValues.GetLength(0); row++) {
        GetSqlWriter().Append("DELETE FROM ").Append(action.TableName());
        GetSqlWriter().Append(" WHERE ");
        for (int key = 0; key < keyColumns.Length; key++) {
          if (key > 0)
            GetSqlWriter().Append(" AND ");
          GetSqlWriter().Append(keyColumns[key])
            .Append(ProviderRegistry.ConnectionProvider().AssignmentOperator())
            .Append(keyValues[row, key]);
        }
        EndStatement();
      }
    }

    protected virtual SqlWriter CreateSqlWriter() {
      return new SqlWriter();
    }

    /// <summary>
    /// Each Visit method calls this last; without it, the text would stay in the writer and merge
    /// into the next statement.
    /// </summary>
    protected void EndStatement() {
      GetScriptResult().AddStatement(GetSqlWriter().GetText());
      ResetWriter();
    }

    protected void ResetWriter() {
      GetSqlWriter().Clear();
    }

    internal bool GetIsBatch() {
      return isBatch;
    }

    internal void SetIsBatch(bool value) {
      isBatch = value;
    }

    protected SqlWriter GetSqlWriter() {
      return sqlWriter;
    }

    private void SetSqlWriter(SqlWriter value) {
      sqlWriter = value;
    }

    protected ScriptResult GetScriptResult() {
      return scriptResult;
    }

    private void SetScriptResult(ScriptResult value) {
      scriptResult = value;
    }
  }
}
