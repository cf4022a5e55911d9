// Stand-in for Devart's Devart.Data.PostgreSql library (dotConnect for PostgreSQL; not served by any registry): connection, transaction, error, provider factory and helpers, handing on to Npgsql.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Devart.Common;
using Npgsql;
using Npgsql.PostgresTypes;
using Npgsql.TypeHandlers;
using Npgsql.TypeHandling;
using Npgsql.TypeMapping;

namespace Devart.Data.PostgreSql
{
    public class PgSqlConnection : DbConnectionBase
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();
        private readonly DbConnectionStringBuilder _cs = new DbConnectionStringBuilder();

        // PostGIS columns are read with Npgsql's bytea reader: their binary form is the EWKB that PostGisReader parses.
        static PgSqlConnection()
        {
            foreach (var name in new[] { "geometry", "geography" })
                NpgsqlConnection.GlobalTypeMapper.AddMapping(new NpgsqlTypeMappingBuilder
                    { PgTypeName = name, ClrTypes = new Type[0], TypeHandlerFactory = new WkbHandlerFactory() }.Build());
        }

        private class WkbHandlerFactory : NpgsqlTypeHandlerFactory<byte[]>
        {
            public override NpgsqlTypeHandler<byte[]> Create(PostgresType postgresType, NpgsqlConnection conn) => new ByteaHandler(postgresType);
        }

        public PgSqlConnection() { }
        public PgSqlConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get => _cs.ConnectionString;
            set { _cs.ConnectionString = value; Apply(); }
        }

        public new string Database { get => GetDatabase(); set => Set("Database", value); }
        protected override string GetDatabase() => _cs.TryGetValue("Database", out var v) ? (string)v : null;

        /// <summary>Comma-separated schema list; goes to Npgsql as the search path.</summary>
        public string Schema { get => _cs.TryGetValue("Schema", out var v) ? (string)v : null; set => Set("Schema", value); }

        private void Set(string key, string value)
        {
            if (string.IsNullOrEmpty(value)) _cs.Remove(key); else _cs[key] = value;
            Apply();
        }

        // Devart's keys that Npgsql names differently are renamed; keys Npgsql lacks (Unicode, ...) are dropped.
        private void Apply()
        {
            var b = new NpgsqlConnectionStringBuilder();
            foreach (string k in _cs.Keys)
            {
                string key;
                switch (k.ToLowerInvariant())
                {
                    case "user": key = "Username"; break;
                    case "connection timeout": key = "Timeout"; break;
                    case "schema": key = "Search Path"; break;
                    case "unicode": continue;
                    default: key = k; break;
                }
                try { b[key] = _cs[k]; } catch (ArgumentException) { }
            }
            Inner.ConnectionString = b.ConnectionString;
        }

        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void Open() => PgSqlException.Run(() => { Inner.Open(); return 0; });
        public override void Close() => Inner.Close();
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public static void ClearPool(PgSqlConnection connection) => NpgsqlConnection.ClearPool(connection.Inner);

        public new PgSqlCommand CreateCommand() => new PgSqlCommand(null, this);
        protected override DbCommand CreateDbCommand() => CreateCommand();
        public new PgSqlTransaction BeginTransaction(IsolationLevel isolationLevel) => (PgSqlTransaction)BeginDbTransaction(isolationLevel);
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new PgSqlTransaction(this, PgSqlException.Run(() => Inner.BeginTransaction(isolationLevel)));
        protected override DbProviderFactory DbProviderFactory => PgSqlProviderFactory.Instance;

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class PgSqlTransaction : DbTransaction
    {
        private readonly PgSqlConnection _connection;
        internal readonly NpgsqlTransaction Inner;
        internal PgSqlTransaction(PgSqlConnection connection, NpgsqlTransaction inner) { _connection = connection; Inner = inner; }
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => PgSqlException.Run(() => { Inner.Commit(); return 0; });
        public override void Rollback() => PgSqlException.Run(() => { Inner.Rollback(); return 0; });
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>A server error: ErrorCode is the SQLSTATE, ProcedureName the server routine, DetailMessage the DETAIL line.</summary>
    public class PgSqlException : DbException
    {
        public PgSqlException(PostgresException e) : base(e.MessageText, e)
        {
            ErrorCode = e.SqlState; ProcedureName = e.Routine; DetailMessage = e.Detail;
        }

        public new string ErrorCode { get; }
        public string ProcedureName { get; }
        public string DetailMessage { get; }

        /// <summary>
        /// Only PostgresException, a server-reported error, is wrapped. Npgsql's other exceptions,
        /// such as a failed connection or a timeout, pass through as NpgsqlException. Devart's
        /// provider reports those as PgSqlException too.
        /// </summary>
        internal static T Run<T>(Func<T> f)
        {
            try { return f(); }
            catch (PostgresException e) { throw new PgSqlException(e); }
        }
    }

    /// <summary>Registered (in the application's config) under the invariant name Devart.Data.PostgreSql.</summary>
    public sealed class PgSqlProviderFactory : DbProviderFactory, IServiceProvider
    {
        /// <summary>
        /// Only CreateConnection and CreateCommand are overridden. CreateParameter,
        /// CreateDataAdapter, CreateCommandBuilder and CreateConnectionStringBuilder therefore fall
        /// back to DbProviderFactory and return null, whereas Devart's factory builds its own PgSql
        /// types for each.
        /// </summary>
        public static readonly PgSqlProviderFactory Instance = new PgSqlProviderFactory();
        public override DbConnection CreateConnection() => new PgSqlConnection();
        public override DbCommand CreateCommand() => new PgSqlCommand();

        // Entity Framework asks for the provider services; they live in 001's assembly, which references this one.
        public object GetService(Type serviceType)
        {
            if (serviceType != typeof(DbProviderServices)) return null;
            var t = Type.GetType("Devart.Data.PostgreSql.Entity.PgSqlEntityProviderServices, Devart.Data.PostgreSql.Entity", false);
            return (object)t?.GetField("Instance")?.GetValue(null) ?? t?.GetProperty("Instance")?.GetValue(null);
        }
    }

    public static class PgSqlMetaDataCollectionNames
    {
        /// <summary>
        /// Only the Schemas name is declared here, while Devart's class lists many collection
        /// names. PgSqlConnection does not override GetSchema, so asking for this collection
        /// reaches DbConnection.GetSchema, which throws NotSupportedException.
        /// </summary>
        public const string Schemas = "Schemas";
    }

    public static class PgSqlUtils
    {
        /// <summary>"PostgreSQL 15.3 on x86_64 ..." or "15.3 (Debian 15.3-1)" gives "15.3".</summary>
        public static string NormalizeServerVersion(string version) => Regex.Match(version ?? "", @"\d+(\.\d+)*").Value;

        public static string QuoteIfNeed(string name) =>
            name == null || Regex.IsMatch(name, "^[a-z_][a-z0-9_$]*$") || IsQuoted(name) ? name : "\"" + name.Replace("\"", "\"\"") + "\"";

        public static string UnQuoteName(string name) =>
            name != null && IsQuoted(name) ? name.Substring(1, name.Length - 2).Replace("\"\"", "\"") : name;

        private static bool IsQuoted(string name) => name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"';
    }
}
