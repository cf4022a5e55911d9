/*
 * Checks for, creates and drops a PostgreSQL database and its schemas for a store model. Its
 * overrides give a shared creator base the PostgreSQL-specific quoting, filters, SQL generators
 * and metadata. CanDeleteObjects combines a check that the target of the delete behaviour exists
 * with a count over information_schema.tables. CreateDatabase and DropDatabase first probe whether
 * the target database accepts a connection. Database-level statements run from the postgres
 * database by temporarily rewriting the connection's Database and Schema, which are restored
 * afterwards. Schemas and extensions are then created in the new database. When there is no
 * connection, most steps return early.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Text;
using Devart.Common;
using Devart.Common.Entity;
using Devart.Data.PostgreSql.Entity.Configuration;
using PrimitiveTypeKind = System.Data.Metadata.Edm.PrimitiveTypeKind;
using DeleteDatabaseBehaviour = Devart.Common.Entity.DeleteDatabaseBehaviour;

namespace Devart.Data.PostgreSql.Entity
{
    internal class PgSqlDatabaseCreator : DatabaseCreatorBase
    {
        /// <summary>
        /// Passes no connection and no timeout, so GetConnection later returns null. DatabaseExists
        /// then reports true, and CreateDatabase, DropDatabase and DeleteTables do nothing.
        /// </summary>
        internal PgSqlDatabaseCreator(StoreItemCollection storeItemCollection, ProviderManifestBase manifest)
            : base(storeItemCollection, null, default(int?), manifest)
        {
        }

        internal PgSqlDatabaseCreator(StoreItemCollection storeItemCollection, DbConnection connection, int? commandTimeout, ProviderManifestBase manifest)
            : base(storeItemCollection, connection, commandTimeout, manifest)
        {
        }

        protected override string GetStoreTypeName(ColumnDefinition2 column, EdmProperty property, PrimitiveTypeKind typeKind)
        {
            string result = base.GetStoreTypeName(column, property, typeKind);
            // Only when the base gives no name, and the column is a server-generated Guid whose
            // data type is uuid, is the new-GUID SQL from the server manifest used. Otherwise the
            // base result, which may be null, is returned.
            if (result == null && column.IsServerGenerated() && typeKind == PrimitiveTypeKind.Guid && column.DataType() == "uuid")
            {
                result = PostgreSqlFunctionMapping.BuildNewGuidSql(GetDbConnectionWrapper());
            }
            return result;
        }

        protected override DbDataTable CreateDataTable()
        {
            return new PgSqlDataTable();
        }

        internal override bool CanDeleteObjects()
        {
            // Two conditions must both hold: the target of the configured delete behaviour exists,
            // and at least one matching table exists.
            return CanDropDatabase() && HasSchemaObjects();
        }

        internal bool CanDropDatabase()
        {
            // With Database behaviour, the database must accept a connection attempt; with Schema
            // behaviour, every schema listed on the connection must exist. Any other behaviour
            // passes.
            if (ProviderRegistry.MetadataProvider().DatabaseScript().DeleteBehaviour() == DeleteDatabaseBehaviour.Database && !DatabaseExists())
            {
                return false;
            }
            if (ProviderRegistry.MetadataProvider().DatabaseScript().DeleteBehaviour() == DeleteDatabaseBehaviour.Schema && !SchemasExist())
            {
                return false;
            }
            return true;
        }

        internal bool HasSchemaObjects()
        {
            List<EntitySet> entitySets = GetEntitySets();
            // When there are no entity sets, the check widens to the current schema. Unless the
            // behaviour is AllSchemaObjects, the method then assumes objects exist and runs no
            // query.
            bool allSchemas = entitySets.Count == 0;
            if (allSchemas && ProviderRegistry.MetadataProvider().DatabaseScript().DeleteBehaviour() != DeleteDatabaseBehaviour.AllSchemaObjects)
            {
                return true;
            }
            // For example, with entity sets for tables A and B, the count covers those two tables
            // in their schemas; a count of 0 makes the result false.
            string sql = BuildCountQuery(entitySets, allSchemas);
            return Convert.ToInt32(ExecuteScalar(sql)) > 0;
        }

        protected override string BuildCountQuery(IEnumerable<EntitySet> entitySets, bool allSchemas)
        {
            TypeFilter filter = CreateScriptBuilder();
            if (allSchemas)
            {
                filter.AddCurrentSchema();
            }
            foreach (EntitySet entitySet in entitySets)
            {
                string schema = GetSchemaName(entitySet);
                string table = GetTableName(entitySet);
                if (string.IsNullOrEmpty(schema))
                {
                    // An empty schema becomes the marker, so the filter matches the connection's
                    // current schema instead of an empty name.
                    schema = TypeFilter.CurrentSchemaMarker;
                }
                filter.AddValue(schema, table);
            }
            StringBuilder sql = new StringBuilder(200);
            sql.AppendLine("select count(*)");
            sql.AppendLine("  from information_schema.tables");
            sql.Append(" where ");
            // In all-schemas mode the filter matches table_schema alone; otherwise each schema and
            // table pair is matched.
            if (allSchemas)
            {
                sql.Append(filter.BuildFilter("table_schema"));
            }
            else
            {
                sql.Append(filter.BuildFilterExpression("table_schema", "table_name"));
            }
            return sql.ToString();
        }

        private bool DatabaseExists()
        {
            PgSqlConnection connection = GetConnection();
            if (connection == null)
            {
                // A missing connection is treated as an existing database, so CreateDatabase stops
                // at once.
                return true;
            }
            if (connection.State == ConnectionState.Open)
            {
                // An already open connection shows the database exists. It stays open, because
                // this return comes before the try block whose finally closes it.
                return true;
            }
            try
            {
                connection.Open();
                return true;
            }
            catch (PgSqlException ex)
            {
                // Error code 3D000 is read as the database being absent; any other PostgreSQL
                // error propagates.
                if (ex.ErrorCode == "3D000")
                {
                    return false;
                }
                throw ex;
            }
            finally
            {
                // The probe connection is closed and its pool cleared, so no idle pooled session
                // stays attached to a database that is about to be created or dropped.
                connection.Close();
                PgSqlConnection.ClearPool(connection);
            }
        }

        private bool SchemasExist()
        {
            string[] schemas = GetConnectionSchemas();
            if (schemas.Length == 0)
            {
                // A connection that lists no schemas counts as success.
                return true;
            }
            List<string> existingSchemas = GetExistingSchemas();
            foreach (string schema in schemas)
            {
                // List.Contains compares exactly and case-sensitively, which is why the
                // connection's names are normalized first. A single missing schema fails the whole
                // check.
                if (!existingSchemas.Contains(schema))
                {
                    return false;
                }
            }
            return true;
        }

        private string[] GetConnectionSchemas()
        {
            PgSqlConnection connection = GetConnection();
            if (connection == null || string.IsNullOrEmpty(connection.Schema))
            {
                // Returns an empty array rather than null, so callers can test Length directly.
                return new string[0];
            }
            // For example, a Schema value of "s1,,s2" yields two entries because empty pieces are
            // dropped; each entry then goes through NormalizeName.
            string[] schemas = connection.Schema.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < schemas.Length; i++)
            {
                string schema = schemas[i];
                schemas[i] = NormalizeName(schema);
            }
            return schemas;
        }

        public override string GetDeleteObjectsDescription()
        {
            return "Deleting all schema objects";
        }

        protected override void DeleteTables(List<string> schemas)
        {
            if (GetConnection() == null)
            {
                // Without a connection, no drop actions are queued.
                return;
            }
            TypeFilter filter = CreateScriptBuilder();
            filter.AddKeys(schemas);
            // Only base tables in the given schemas are listed, so views are never queued for
            // dropping.
            string sql = string.Concat("SELECT t.TABLE_SCHEMA, t.TABLE_NAME FROM information_schema.tables t WHERE table_type = 'BASE TABLE' AND ", filter.BuildFilter("t.TABLE_SCHEMA"));
            using (DbDataReader reader = ExecuteReader(sql))
            {
                while (reader.Read())
                {
                    string schema = reader.GetString(0);
                    string table = reader.GetString(1);
                    string quotedSchema = QuoteName(schema);
                    // The full name joins the quoted schema and table with a dot. The raw,
                    // unquoted names are also kept separately on the action.
                    string fullName = string.Concat(quotedSchema, ".", QuoteName(table));
                    DropTableAction action = ActionFactory().CreateCommandAction();
                    action.SetFullName(fullName);
                    action.SetQuotedSchema(quotedSchema);
                    action.SetSchemaName(schema);
                    action.SetTableName(table);
                    // Actions are only collected into the shared list here; nothing is executed in
                    // this method.
                    Actions.Add(action);
                }
            }
        }

        protected override List<string> GetExistingSchemas()
        {
            // Reads the name column of the Schemas metadata collection; SchemasExist uses the
            // result for its membership test.
            return base.GetMetaDataValues(PgSqlMetaDataCollectionNames.Schemas, "name");
        }

        protected override void CreateDatabase()
        {
            // Creation goes ahead only when the connection probe reports the database missing.
            if (DatabaseExists())
            {
                return;
            }
            PgSqlConnection connection = GetConnection();
            if (connection == null)
            {
                return;
            }
            string database = connection.Database;
            if (string.IsNullOrEmpty(database))
            {
                return;
            }
            // The schema list is read before ExecuteOnServer runs, because that method clears it
            // while the statement executes and then restores it.
            string schema = connection.Schema;
            string sql = BuildCreateDatabaseSql(database);
            // Schemas and extensions are created only after CREATE DATABASE succeeds, through the
            // connection that once again points at the new database.
            if (ExecuteOnServer(connection, sql))
            {
                if (!string.IsNullOrEmpty(schema))
                {
                    CreateSchemas(connection, schema);
                }
                if (PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema.Extensions.Count > 0)
                {
                    CreateExtensions(connection);
                }
            }
        }

        protected override void DropDatabase()
        {
            // Dropping is skipped when the database already appears to be missing.
            if (!DatabaseExists())
            {
                return;
            }
            PgSqlConnection connection = GetConnection();
            if (connection == null)
            {
                return;
            }
            string database = connection.Database;
            if (string.IsNullOrEmpty(database))
            {
                return;
            }
            string sql = BuildDropDatabaseSql(database);
            // Runs from the postgres database, because PostgreSQL cannot drop the database a
            // session is connected to.
            ExecuteOnServer(GetConnection(), sql);
        }

        private bool ExecuteOnServer(PgSqlConnection connection, string sql)
        {
            // The original database and schema are saved so that the outer finally can restore
            // them even if the open or the command fails.
            string database = connection.Database;
            string schema = connection.Schema;
            try
            {
                // Connects to the postgres database, because the target database may not exist yet
                // or may be about to be dropped.
                connection.Database = "postgres";
                connection.Schema = string.Empty;
                try
                {
                    connection.Open();
                }
                catch
                {
                    // A failed open is passed on to the caller as an exception, so callers skip
                    // the follow-up steps.
                    throw;
                }
                PgSqlCommand command = connection.CreateCommand();
                command.CommandText = sql;
                try
                {
                    command.ExecuteNonQuery();
                    // Returns true once the command has run; a failure surfaces as an exception,
                    // and the connection is closed in either case.
                    return true;
                }
                finally
                {
                    connection.Close();
                }
            }
            finally
            {
                connection.Database = database;
                connection.Schema = schema;
            }
        }

        private void CreateSchemas(PgSqlConnection connection, string schemas)
        {
            // The connection's schema setting is cleared while the schemas are created, since the
            // database is new, and it is restored in the outer finally.
            string schema = connection.Schema;
            try
            {
                connection.Schema = string.Empty;
                connection.Open();
                PgSqlCommand command = connection.CreateCommand();
                try
                {
                    // IF NOT EXISTS is added only when the resolved server context reports support
                    // for it; otherwise a schema that already exists makes its statement fail.
                    string ifNotExists = PgSqlVersionResolver.Instance.ResolveServerContext(connection).SupportsVersion93 ? "IF NOT EXISTS " : string.Empty;
                    foreach (string name in schemas.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // The public schema is skipped because a new PostgreSQL database already
                        // contains it. Other names are inserted as given, without quoting.
                        if (name != "public")
                        {
                            command.CommandText = string.Concat("CREATE SCHEMA ", ifNotExists, name);
                            command.ExecuteNonQuery();
                        }
                    }
                }
                finally
                {
                    command.Dispose();
                    connection.Close();
                }
            }
            finally
            {
                connection.Schema = schema;
            }
        }

        private void CreateExtensions(PgSqlConnection connection)
        {
            // Opens against the database restored by ExecuteOnServer, so the extensions listed in
            // the provider configuration are installed in the new database.
            connection.Open();
            PgSqlCommand command = connection.CreateCommand();
            try
            {
                foreach (string extension in PgSqlEntityProviderConfig.Instance.DatabaseScript.Schema.Extensions)
                {
                    command.CommandText = string.Concat("CREATE EXTENSION ", extension);
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                command.Dispose();
                connection.Close();
            }
        }

        private string BuildCreateDatabaseSql(string database)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("CREATE DATABASE ");
            // Quoted through QuoteName, in the same way as the drop statement, so that create and
            // drop refer to the same name.
            sql.Append(QuoteName(database));
            return sql.ToString();
        }

        private string BuildDropDatabaseSql(string database)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DROP DATABASE ");
            sql.Append(QuoteName(database));
            return sql.ToString();
        }

        protected override string[] GetAllSchemaNames()
        {
            // All schemas means only those listed on the connection, after normalization.
            return GetConnectionSchemas();
        }

        protected override string GetCreateSchemasDescription()
        {
            return "Creating all schemas";
        }

        protected override string GetDropSchemasDescription()
        {
            return "Deleting all schemas";
        }

        protected override string QuoteName(string name)
        {
            return PgSqlTypeHelper.QuoteNameIfNeeded(name);
        }

        protected override string NormalizeName(string name)
        {
            // Used to unquote the connection's schema names before SchemasExist compares them with
            // the existing schemas.
            return PgSqlTypeHelper.UnquoteName(name);
        }

        protected override SqlProviderBase GetSqlProvider()
        {
            return PgSqlSqlProvider.Instance;
        }

        protected override TypeFilter CreateScriptBuilder()
        {
            // The CurrentSchemaExpression returned here is the filter from which the count query
            // and the table listing build their WHERE clauses.
            return new CurrentSchemaExpression();
        }

        protected override SqlGeneratorBase CreateSchemaLoader()
        {
            // The cast assumes the provider manifest is a PostgreSqlProviderServices; any other
            // type makes it throw.
            return new PgSqlDdlGenerator(((PostgreSqlProviderServices)ProviderManifest()).GetSettings());
        }

        protected override DbObjectDefaults GetTypeMapping()
        {
            return PgSqlDbObjectDefaults.Instance;
        }

        protected override DbActionFactoryBase GetNameProvider()
        {
            return DbActionFactory.Instance;
        }

        protected override DefaultProviderBase CreateDefaultProvider()
        {
            return new PgSqlDefaultProvider(PgSqlSqlProvider.Instance);
        }

        protected PostgreSqlServerManifest GetDbConnectionWrapper()
        {
            return (PostgreSqlServerManifest)ServerManifest();
        }

        private PgSqlConnection GetConnection()
        {
            // A connection of any other type makes the cast throw; a null connection stays null,
            // and callers check for that.
            return (PgSqlConnection)Connection();
        }
    }
}
