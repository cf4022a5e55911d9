/*
 * Entity Framework provider services for PostgreSQL. Commands are made by converting a command
 * tree and then building a command from it with the manifest's settings. The manifest token comes
 * from the server context resolved for a connection. Database creation, deletion, existence checks
 * and script generation all go through PgSqlDatabaseCreator. The static constructor sets up the
 * shared instance and the configuration before any member is used.
 */
using System.Data.Metadata.Edm;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using Devart.Common.Entity;
using Devart.Data.PostgreSql.Entity.Configuration;

namespace Devart.Data.PostgreSql.Entity
{
	/// <summary>
	/// A type that describes a Entity Framework services for PostgreSQL database access.
	/// </summary>
	public sealed class PgSqlEntityProviderServices : DbEntityProviderServices
	{
		/// <summary>
		/// Provides singleton instance of the provider services.
		/// </summary>
		public static readonly PgSqlEntityProviderServices Instance;

		/// <summary>
		/// Read and written through TypedNulls; the static constructor sets it to true again.
		/// </summary>
		static bool typedNulls = true;

		static PgSqlEntityProviderServices()
		{
			Instance = new PgSqlEntityProviderServices();
			TypedNulls = true;
			// The discarded read forces PgSqlEntityProviderConfig's static initialization whenever
			// this type is initialized.
			_ = PgSqlEntityProviderConfig.Instance;
		}
		
		public PgSqlEntityProviderServices()
		{ }

		private DbCommand CreateCommand(DbCommandTree commandTree, ProviderManifestBase providerManifest)
		{
			// The manifest must be a PostgreSqlProviderServices; any other manifest type makes
			// this cast throw InvalidCastException.
			PostgreSqlProviderServices manifest = (PostgreSqlProviderServices)providerManifest;
			PgSqlCommandTreeConverter converter = new PgSqlCommandTreeConverter(manifest);

			// Tree conversion runs first; the builder then makes the command from the converted
			// tree and the manifest's settings.
			PgSqlEntityCommandBuilder builder = new PgSqlEntityCommandBuilder(converter.ConvertTree(commandTree), manifest.GetSettings());
			return builder.Build();
		}

		protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
		{
			ArgumentValidator.RequireNotNull(providerManifest, "providerManifest");
			// Only the manifest is checked here; the command tree is passed on unchecked.
			DbCommand command = CreateCommand(commandTree, (ProviderManifestBase)providerManifest);
			return CreateCommandDefinition(command);
		}

		protected override string GetDbProviderManifestToken(DbConnection connection)
		{
			ArgumentValidator.RequireNotNull(connection, "connection");

			// The token is the description of the server context resolved from the connection.
			return PgSqlVersionResolver.Instance.ResolveServerContext(connection).GetDescription();
		}

		protected override DbProviderManifest GetDbProviderManifest(string versionHint)
		{
			return new PostgreSqlProviderServices(PgSqlVersionResolver.Instance.UnexpectedManifestTokenError(versionHint));
		}

		protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
		{
			// Operations on a live database use the constructor that takes the connection and
			// timeout. The script methods use the one that takes only the store items and a
			// manifest looked up from the token.
			PgSqlDatabaseCreator creator = new PgSqlDatabaseCreator(storeItemCollection, connection, commandTimeout, this.GetProviderManifestForConnection(connection));
			creator.aa();
		}

		protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
		{
			PgSqlDatabaseCreator creator = new PgSqlDatabaseCreator(storeItemCollection, this.GetProviderManifest(providerManifestToken));
			return creator.ab();
		}

		protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
		{
			new PgSqlDatabaseCreator(storeItemCollection, connection, commandTimeout, this.GetProviderManifestForConnection(connection)).ah();
		}

		protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
		{
			// Existence is reported as the result of CanDeleteObjects.
			return new PgSqlDatabaseCreator(storeItemCollection, connection, commandTimeout, this.GetProviderManifestForConnection(connection)).CanDeleteObjects();
		}

		public string DeleteDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
		{
			return new PgSqlDatabaseCreator(storeItemCollection, this.GetProviderManifest(providerManifestToken)).ai();
		}

		public static bool TypedNulls
		{
			get
			{
				return typedNulls;
			}
			set
			{
				typedNulls = value;
			}
		}
	}
}
