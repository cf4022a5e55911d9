/*
 * Turns a store model into DDL statements and runs them against a connection, to create, script or
 * delete the model's objects. GetEntitySets collects the model's tables, and BuildCreateActions or
 * BuildDeleteActions refill the shared Actions list. The subclass's schema loader turns that list
 * into a ScriptResult, which Execute runs one statement at a time or GetScript joins into text.
 * Each builder clears Actions first, so a new build replaces the previous one's actions. The
 * connection helpers open the connection only when it is closed and close it only if they opened
 * it, while the abstract members supply the provider-specific SQL, names and type details.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Linq;
using System.Text;
using Devart.Common;
using EdmPrimitiveTypeKind = System.Data.Metadata.Edm.PrimitiveTypeKind;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Creates and deletes the database objects of a store model (DbCreateDatabase,
  /// DbCreateDatabaseScript, DbDeleteDatabase, DbDatabaseExists). The model's tables, keys and
  /// foreign keys become schema actions, which the provider's DDL generator writes as SQL; what
  /// "delete" removes follows the DeleteDatabaseBehaviour of the configuration.
  /// </summary>
  internal abstract class DatabaseCreatorBase
  {
    private StoreItemCollection storeItemCollection;
    private DbConnection connection;
    /// <summary>
    /// Null leaves each command at the provider's default timeout; a value is copied onto every
    /// command these methods create.
    /// </summary>
    private int? commandTimeout;
    private ProviderManifestBase providerManifest;
    /// <summary>
    /// Shared by the builders and the run methods, so one instance should run one operation at a
    /// time.
    /// </summary>
    private List<DdlAction> actions = new List<DdlAction>();

    protected DatabaseCreatorBase(StoreItemCollection storeItemCollection, DbConnection connection, int? commandTimeout, ProviderManifestBase providerManifest)
    {
      this.storeItemCollection = storeItemCollection;
      this.connection = connection;
      this.commandTimeout = commandTimeout;
      this.providerManifest = providerManifest;
    }

    #region Provider parts

    protected abstract DbDataTable CreateDataTable();
    protected abstract string BuildCountQuery(IEnumerable<EntitySet> entitySets, bool allSchemas);
    protected abstract TypeFilter CreateScriptBuilder();
    protected abstract void DeleteTables(List<string> schemas);
    protected abstract void CreateDatabase();
    protected abstract void DropDatabase();
    protected abstract string[] GetAllSchemaNames();
    protected abstract string GetCreateSchemasDescription();
    protected abstract string GetDropSchemasDescription();
    protected abstract string QuoteName(string name);
    protected abstract string NormalizeName(string name);
    protected abstract SqlProviderBase GetSqlProvider();
    protected abstract SqlGeneratorBase CreateSchemaLoader();
    protected abstract DbObjectDefaults GetTypeMapping();
    protected abstract DbActionFactoryBase GetNameProvider();
    protected abstract DefaultProviderBase CreateDefaultProvider();

    /// <summary>
    /// Whether the model's objects exist (DbDatabaseExists).
    /// </summary>
    internal abstract bool CanDeleteObjects();

    public virtual string GetDeleteObjectsDescription()
    {
      return "Deleting model objects";
    }

    /// <summary>
    /// The default of a server-generated column that is not an identity; null when it has none.
    /// </summary>
    protected virtual string GetStoreTypeName(ColumnDefinition2 column, EdmProperty property, EdmPrimitiveTypeKind typeKind)
    {
      // CreateColumn passes this result to SetDefaultValue, so in the base class computed columns
      // get no default.
      return null;
    }

    protected virtual List<string> GetExistingSchemas()
    {
      return new List<string>();
    }

    #endregion

    #region State

    internal ProviderManifestBase ProviderManifest()
    {
      return providerManifest;
    }

    internal ServerVersionBase ServerManifest()
    {
      // Read from the provider manifest on each call and not cached here.
      return providerManifest.GetStorage();
    }

    internal DbConnection Connection()
    {
      return connection;
    }

    internal DbActionFactoryBase ActionFactory()
    {
      // GetNameProvider is asked again on every call, and the builders call this once per action.
      return GetNameProvider();
    }

    /// <summary>
    /// The actions to run, in order.
    /// </summary>
    protected List<DdlAction> Actions
    {
      get { return actions; }
    }

    /// <summary>
    /// The model's tables (entity sets without a defining query).
    /// </summary>
    internal List<EntitySet> GetEntitySets()
    {
      List<EntitySet> result = new List<EntitySet>();
      // Walks every entity container, so sets from several containers are merged in container
      // order.
      foreach (EntityContainer container in storeItemCollection.GetItems<EntityContainer>())
      {
        foreach (EntitySet entitySet in container.BaseEntitySets.OfType<EntitySet>())
        {
          MetadataProperty definingQuery;
          // Sets with a non-null DefiningQuery are backed by a query, not a table, so no DDL is
          // built for them; a DefiningQuery that is present but null still counts as a table.
          if (entitySet.MetadataProperties.TryGetValue("DefiningQuery", false, out definingQuery) && definingQuery.Value != null)
            continue;
          result.Add(entitySet);
        }
      }
      return result;
    }

    internal string GetSchemaName(EntitySet entitySet)
    {
      MetadataProperty schema;
      // Null when the Schema property is missing or is not a string.
      return entitySet.MetadataProperties.TryGetValue("Schema", false, out schema) ? schema.Value as string : null;
    }

    internal string GetTableName(EntitySet entitySet)
    {
      MetadataProperty table;
      string name = entitySet.MetadataProperties.TryGetValue("Table", false, out table) ? table.Value as string : null;
      // Falls back to the set's own name when Table is missing, empty or not a string, e.g. a set
      // Orders with no Table gives Orders.
      return string.IsNullOrEmpty(name) ? entitySet.Name : name;
    }

    private string GetFullName(EntitySet entitySet)
    {
      // A new default provider is created for every name, and it combines the two lookups above.
      return CreateDefaultProvider().FullName(GetSchemaName(entitySet), GetTableName(entitySet));
    }

    #endregion

    #region Database work

    /// <summary>
    /// DbCreateDatabase: the database (if missing), then the model's schemas, tables and keys.
    /// </summary>
    internal void aa()
    {
      // The database is created first, because the DDL needs it to exist.
      CreateDatabase();
      BuildCreateActions();
      Execute(CreateSchemaLoader().Generate(Actions));
    }

    /// <summary>
    /// DbCreateDatabaseScript: the statements that create the model's objects.
    /// </summary>
    internal string ab()
    {
      // Builds the same actions as aa, but creates and executes nothing and only returns the text.
      BuildCreateActions();
      return CreateSchemaLoader().Generate(Actions).GetScript();
    }

    /// <summary>
    /// DbDeleteDatabase: the database, the schemas, all tables of the schemas or the model's
    /// tables, as the configuration says.
    /// </summary>
    internal void ah()
    {
      // Database drops the whole database and returns before any generated statements run.
      // AllSchemaObjects hands the model's schemas to DeleteTables. Any other setting drops only
      // the model's tables.
      switch (ProviderRegistry.MetadataProvider().DatabaseScript().DeleteBehaviour())
      {
        case DeleteDatabaseBehaviour.Database:
          DropDatabase();
          return;
        case DeleteDatabaseBehaviour.AllSchemaObjects:
          DeleteTables(GetModelSchemas());
          break;
        default:
          BuildDeleteActions();
          break;
      }
      Execute(CreateSchemaLoader().Generate(Actions));
    }

    /// <summary>
    /// The statements that delete the model's objects.
    /// </summary>
    internal string ai()
    {
      // Always builds the per-table drop actions, whatever behaviour is configured, and only
      // returns their text.
      BuildDeleteActions();
      return CreateSchemaLoader().Generate(Actions).GetScript();
    }

    private List<string> GetModelSchemas()
    {
      // Distinct non-empty schema names, e.g. sets in sales, sales and no schema give [sales].
      // When no set names a schema, every schema the provider reports is used instead.
      List<string> schemas = GetEntitySets().Select(GetSchemaName).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
      if (schemas.Count == 0)
        schemas.AddRange(GetAllSchemaNames());
      return schemas;
    }

#pragma warning disable 618
    /// <summary>
    /// Warning 618, the use of an Obsolete member, is turned off for both builders.
    /// </summary>
    private void BuildCreateActions()
    {
      // Actions is filled in three passes: schemas, then tables, then foreign keys. Every foreign
      // key therefore follows both of its tables in the list handed to the generator.
      Actions.Clear();
      // One CREATE SCHEMA per distinct named schema. The public schema is skipped, and the match
      // is case-sensitive, so Public would still get an action.
      foreach (string schema in GetEntitySets().Select(GetSchemaName).Where(s => !string.IsNullOrEmpty(s) && s != "public").Distinct())
      {
        CreateSchemaAction action = ActionFactory().CreateCommitAction();
        action.SetSchemaName(QuoteName(schema));
        Actions.Add(action);
      }

      foreach (EntitySet entitySet in GetEntitySets())
      {
        TableDefinition3 table = GetTypeMapping().DefaultTable();
        table.SetName(GetFullName(entitySet));
        table.SetTablespace(ProviderRegistry.MetadataProvider().b().GetValue());
        foreach (EdmProperty property in entitySet.ElementType.Properties)
          table.Columns().Add(CreateColumn(property));
        PrimaryKeyDefinition primaryKey = GetTypeMapping().DefaultPrimaryKey();
        // Uses the name just set, so the key's owner is the schema-qualified, quoted table name.
        primaryKey.SetOwnerTable(table.Name());
        primaryKey.SetNames(entitySet.ElementType.KeyMembers.Select(m => QuoteName(m.Name)).ToList());
        table.SetPrimaryKey(primaryKey);
        // Foreign keys come later as separate actions and indexes are not generated, so both are
        // cleared on the table.
        table.SetForeignKeys(null);
        table.SetIndexes(null);
        TableAction tableAction = ActionFactory().CreateTableAction();
        tableAction.Table = table;
        Actions.Add(tableAction);
      }

      foreach (EntityContainer container in storeItemCollection.GetItems<EntityContainer>())
      {
        foreach (AssociationSet associationSet in container.BaseEntitySets.OfType<AssociationSet>())
        {
          AssociationType association = associationSet.ElementType;
          // Associations without a referential constraint get no foreign key, and only the first
          // constraint of an association is used.
          if (association.ReferentialConstraints.Count == 0)
            continue;
          ReferentialConstraint constraint = association.ReferentialConstraints[0];
          // FromRole is the principal end and ToRole the dependent end, so the key is owned by the
          // dependent table and points at the principal's columns.
          EntitySet principal = associationSet.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
          EntitySet dependent = associationSet.AssociationSetEnds[constraint.ToRole.Name].EntitySet;
          TableDefinition2 foreignKey = GetTypeMapping().DefaultForeignKey();
          foreignKey.SetName(QuoteName(association.Name));
          foreignKey.SetOwnerTable(GetFullName(dependent));
          foreignKey.SetNames(constraint.ToProperties.Select(p => QuoteName(p.Name)).ToList());
          foreignKey.SetTableName(GetFullName(principal));
          foreignKey.SetColumns(constraint.FromProperties.Select(p => QuoteName(p.Name)).ToList());
          // A Cascade delete behaviour on the principal end maps to CommandPart.From in SetTarget;
          // any other behaviour, and SetSource in every case, gets Unspecified.
          foreignKey.SetTarget(((AssociationEndMember)constraint.FromRole).DeleteBehavior == OperationAction.Cascade ? CommandPart.From : CommandPart.Unspecified);
          foreignKey.SetSource(CommandPart.Unspecified);
          ForeignKeyAction action = ActionFactory().CreateForeignKeyAction();
          action.ForeignKey = foreignKey;
          Actions.Add(action);
        }
      }
    }

    private void BuildDeleteActions()
    {
      Actions.Clear();
      foreach (EntitySet entitySet in GetEntitySets())
      {
        // Creates one drop per model table, with IfExists set on each.
        DropTableAction action = ActionFactory().CreateCommandAction();
        action.SetIfExists(true);
        action.SetFullName(GetFullName(entitySet));
        action.SetSchemaName(GetSchemaName(entitySet));
        // QuotedSchema stays null when the set has no schema, so an empty name is never quoted.
        action.SetQuotedSchema(string.IsNullOrEmpty(GetSchemaName(entitySet)) ? null : QuoteName(GetSchemaName(entitySet)));
        action.SetTableName(GetTableName(entitySet));
        Actions.Add(action);
      }
    }
#pragma warning restore 618

    /// <summary>
    /// A column: quoted name, store type (serial types for identities), nullability and the
    /// default of other server-generated columns.
    /// </summary>
    private ColumnDefinition2 CreateColumn(EdmProperty property)
    {
      ColumnDefinition2 column = GetTypeMapping().DefaultColumn();
      column.SetName(QuoteName(property.Name));
      // The EDM type name, e.g. int, stays the column's data type even when the type name below
      // becomes a serial type.
      string typeName = property.TypeUsage.EdmType.Name;
      column.SetDataType(typeName);
      StoreGeneratedPattern pattern = StoreGeneratedPattern.None;
      Facet generated;
      // A missing or null StoreGeneratedPattern facet counts as None.
      if (property.TypeUsage.Facets.TryGetValue("StoreGeneratedPattern", false, out generated) && generated.Value != null)
        pattern = (StoreGeneratedPattern)generated.Value;
      column.SetIsServerGenerated(pattern != StoreGeneratedPattern.None);
      column.SetIsNullable(property.Nullable);
      // Identity int, bigint and smallint become serial, bigserial and smallserial, e.g. an
      // identity bigint column gets bigserial. An identity of any other type keeps its store type
      // name.
      if (pattern == StoreGeneratedPattern.Identity && (typeName == "int" || typeName == "bigint" || typeName == "smallint"))
        column.SetTypeName(typeName == "bigint" ? "bigserial" : typeName == "smallint" ? "smallserial" : "serial");
      else
        column.SetTypeName(StoreTypeName(property.TypeUsage));
      PrimitiveType primitive = property.TypeUsage.EdmType as PrimitiveType;
      // Only computed columns, which are generated but not identity, take a default from
      // GetStoreTypeName; identity columns get none.
      if (pattern != StoreGeneratedPattern.None && pattern != StoreGeneratedPattern.Identity && primitive != null)
        column.SetDefaultValue(GetStoreTypeName(column, property, primitive.PrimitiveTypeKind));
      return column;
    }

    /// <summary>
    /// The store type with its length, precision and scale where the model sets them.
    /// </summary>
    private static string StoreTypeName(TypeUsage type)
    {
      string name = type.EdmType.Name;
      Facet facet;
      // MaxLength is checked first and wins, e.g. nvarchar with MaxLength 50 gives nvarchar(50).
      // Facets fixed by the type (IsConstant) and non-int values are skipped.
      if (type.Facets.TryGetValue(FacetNames.MaxLengthFacet, false, out facet) && !facet.Description.IsConstant && facet.Value is int)
        return name + "(" + facet.Value + ")";
      Facet scale;
      if (type.Facets.TryGetValue(FacetNames.PrecisionFacet, false, out facet) && !facet.Description.IsConstant && facet.Value is byte)
      {
        // Precision 18 with scale 2 on decimal gives decimal(18,2).
        if (type.Facets.TryGetValue(FacetNames.ScaleFacet, false, out scale) && !scale.Description.IsConstant && scale.Value is byte)
          return name + "(" + facet.Value + "," + scale.Value + ")";
        // Without a scale, decimal and numeric stay bare while other types take the precision
        // alone, e.g. timestamp with precision 3 gives timestamp(3).
        if (name != "decimal" && name != "numeric")
          return name + "(" + facet.Value + ")";
      }
      return name;
    }

    private void Execute(ScriptResult script)
    {
      // The connection is opened here only if it is closed, and closed in finally only in that
      // case, so a connection the caller opened stays open.
      bool opened = false;
      if (connection.State != ConnectionState.Open)
      {
        connection.Open();
        opened = true;
      }
      try
      {
        // Each statement runs on its own command in script order. This method starts no
        // transaction, so if one statement throws, the earlier ones have already run and the rest
        // are skipped.
        foreach (string statement in script.Statements())
        {
          using (DbCommand command = connection.CreateCommand())
          {
            command.CommandText = statement;
            if (commandTimeout.HasValue)
              command.CommandTimeout = commandTimeout.Value;
            command.ExecuteNonQuery();
          }
        }
      }
      finally
      {
        if (opened)
          connection.Close();
      }
    }

    internal object ExecuteScalar(string sql)
    {
      bool opened = false;
      if (connection.State != ConnectionState.Open)
      {
        connection.Open();
        opened = true;
      }
      try
      {
        using (DbCommand command = connection.CreateCommand())
        {
          command.CommandText = sql;
          if (commandTimeout.HasValue)
            command.CommandTimeout = commandTimeout.Value;
          // Returns the first column of the first row; the finally block still closes a connection
          // that was opened here.
          return command.ExecuteScalar();
        }
      }
      finally
      {
        if (opened)
          connection.Close();
      }
    }

    /// <summary>
    /// A reader over the query; the connection is closed when the reader is.
    /// </summary>
    internal DbDataReader ExecuteReader(string sql)
    {
      CommandBehavior behavior = CommandBehavior.Default;
      if (connection.State != ConnectionState.Open)
      {
        connection.Open();
        // CloseConnection is used only when this method opened the connection; otherwise closing
        // the reader leaves the caller's connection open.
        behavior = CommandBehavior.CloseConnection;
      }
      DbCommand command = connection.CreateCommand();
      command.CommandText = sql;
      if (commandTimeout.HasValue)
        command.CommandTimeout = commandTimeout.Value;
      return command.ExecuteReader(behavior);
    }

    /// <summary>
    /// The values of one column of a schema collection of the connection.
    /// </summary>
    internal List<string> GetMetaDataValues(string collectionName, string columnName)
    {
      List<string> result = new List<string>();
      bool opened = false;
      if (connection.State != ConnectionState.Open)
      {
        connection.Open();
        opened = true;
      }
      try
      {
        // Each row yields one string. Convert.ToString turns a DBNull cell into an empty string,
        // and a missing column name makes the row indexer throw.
        DataTable table = connection.GetSchema(collectionName);
        foreach (DataRow row in table.Rows)
          result.Add(Convert.ToString(row[columnName]));
      }
      finally
      {
        if (opened)
          connection.Close();
      }
      return result;
    }

    #endregion
  }

  /// <summary>
  /// Names of the generated DDL: quoting of identifiers.
  /// </summary>
  internal abstract class SqlProviderBase
  {
    /// <summary>
    /// FullName calls this for both the schema part and the table part.
    /// </summary>
    public abstract string QuoteName(string name);
  }

  /// <summary>
  /// Builds the names the DDL uses for model objects: schema-qualified table names.
  /// </summary>
  internal abstract class DefaultProviderBase
  {
    private SqlProviderBase sqlProvider;

    protected DefaultProviderBase(SqlProviderBase sqlProvider)
    {
      this.sqlProvider = sqlProvider;
    }

    public virtual string FullName(string schema, string table)
    {
      string name = sqlProvider.QuoteName(table);
      // Example: schema sales and table Orders give QuoteName(sales) + "." + QuoteName(Orders); a
      // null or empty schema gives only the quoted table.
      return string.IsNullOrEmpty(schema) ? name : sqlProvider.QuoteName(schema) + "." + name;
    }
  }

  /// <summary>
  /// The statements a DDL generator wrote.
  /// </summary>
  internal class ScriptResult
  {
    /// <summary>
    /// Filled by the generator in run order. Statements returns this list itself, so changes made
    /// through it show up in GetScript and Execute.
    /// </summary>
    private List<string> statements = new List<string>();

    public void AddStatement(string statement)
    {
      statements.Add(statement);
    }

    public List<string> Statements()
    {
      return statements;
    }

    /// <summary>
    /// The statements as one script, each ended by a semicolon.
    /// </summary>
    public virtual string GetScript()
    {
      // Example: statements A and B give A; then a newline and a blank line, then B; then a
      // newline and a blank line. An empty list gives an empty string.
      StringBuilder sb = new StringBuilder();
      foreach (string statement in statements)
      {
        sb.Append(statement);
        sb.AppendLine(";");
        sb.AppendLine();
      }
      return sb.ToString();
    }
  }

  /// <summary>
  /// The text of the statement a DDL generator is writing.
  /// </summary>
  internal class SqlWriter
  {
    /// <summary>
    /// One buffer reused across statements; Clear empties it without creating a new builder.
    /// </summary>
    private StringBuilder text = new StringBuilder();

    public SqlWriter()
    {
    }

    /// <summary>
    /// Each Append returns the writer itself, so calls can be chained.
    /// </summary>
    public SqlWriter Append(string value)
    {
      text.Append(value);
      return this;
    }

    public SqlWriter Append(char value)
    {
      text.Append(value);
      return this;
    }

    public SqlWriter AppendLine()
    {
      text.AppendLine();
      return this;
    }

    public SqlWriter AppendLine(string value)
    {
      text.AppendLine(value);
      return this;
    }

    public SqlWriter AppendFormat(string format, object[] args)
    {
      // Invariant culture makes formatted numbers independent of the current culture, e.g. 1.5
      // never becomes 1,5.
      text.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, format, args);
      return this;
    }

    public virtual void Clear()
    {
      // Setting Length to zero drops the text but keeps the buffer's capacity.
      text.Length = 0;
    }

    public string GetText()
    {
      return text.ToString();
    }
  }
}
