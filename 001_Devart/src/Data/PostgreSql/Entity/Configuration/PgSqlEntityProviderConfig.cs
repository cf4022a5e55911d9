using System.Collections.Generic;
using System.Configuration;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity.Configuration
{
  /// <summary>
  /// Specifies settings of the $PROVIDER_CONFIG_FULL EF provider.
  /// </summary>
  /// <seealso cref="PgSqlEntityProviderSqlFormattingConfig"/>
  /// <seealso cref="PgSqlEntityProviderQueryConfig"/>
  /// <seealso cref="PgSqlEntityProviderDmlConfig"/>
  /// <seealso cref="PgSqlEntityProviderDatabaseScriptConfig"/>
  /// <seealso cref="PgSqlEntityProviderWorkaroundConfig"/>
  /// <seealso cref="PgSqlEntityProviderCodeFirstConfig"/>
  public class PgSqlEntityProviderConfig
  {
    private static PgSqlEntityProviderConfig instance;
    private PgSqlEntityProviderSqlFormattingConfig sqlFormatting;
    private PgSqlEntityProviderQueryConfig queryOptions;
    private PgSqlEntityProviderDmlConfig dmlOptions;
    private PgSqlEntityProviderDatabaseScriptConfig databaseScript;
    private PgSqlEntityProviderWorkaroundConfig workarounds;
    private PgSqlEntityProviderCodeFirstConfig codeFirstOptions;

    private PgSqlEntityProviderConfig()
    {
      this.SqlFormatting = new PgSqlEntityProviderSqlFormattingConfig();
      this.QueryOptions = new PgSqlEntityProviderQueryConfig();
      this.DmlOptions = new PgSqlEntityProviderDmlConfig();
      this.DatabaseScript = new PgSqlEntityProviderDatabaseScriptConfig();
      this.Workarounds = new PgSqlEntityProviderWorkaroundConfig();
      this.CodeFirstOptions = new PgSqlEntityProviderCodeFirstConfig();
    }

    /// <summary>
    /// The instance is created before the configuration section is read. Code reached while the
    /// section is read can therefore already get Instance.
    /// </summary>
    static PgSqlEntityProviderConfig()
    {
      instance = new PgSqlEntityProviderConfig();

      // The configuration section is read unless running under Code First without the
      // configuration section enabled.
      if (HostDetector.Current != RuntimeKind.CodeFirst || ProviderFlags.ConfigurationSectionEnabled)
      {
        PgSqlEntityProviderConfigurationSection section = (PgSqlEntityProviderConfigurationSection)ConfigurationManager.GetSection("Devart.Data.PostgreSql.Entity");
      }
    }


    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderConfig"/> object.
    /// </summary>
    public static PgSqlEntityProviderConfig Instance
    {
      get { return instance; }
    }


    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderSqlFormattingConfig"/> class,
    /// which specifies settings of SQL code generation by the $PROVIDER_CONFIG_FULL EF provider.
    /// </summary>
    public PgSqlEntityProviderSqlFormattingConfig SqlFormatting
    {
      get { return this.sqlFormatting; }
      private set { this.sqlFormatting = value; }
    }


    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderQueryConfig"/> class,
    /// which specifies settings of executing queries by the $PROVIDER_CONFIG_FULL EF provider.
    /// </summary>
    public PgSqlEntityProviderQueryConfig QueryOptions
    {
      get { return this.queryOptions; }
      private set { this.queryOptions = value; }
    }


    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderDmlConfig"/> class,
    /// which specifies settings of executing DML operations by the $PROVIDER_CONFIG_FULL EF provider.
    /// </summary>
    public PgSqlEntityProviderDmlConfig DmlOptions
    {
      get { return this.dmlOptions; }
      private set { this.dmlOptions = value; }
    }


    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderDatabaseScriptConfig"/> class,
    /// which specifies settings of generating a database script by the $PROVIDER_CONFIG_FULL EF provider.
    /// </summary>
    public PgSqlEntityProviderDatabaseScriptConfig DatabaseScript
    {
      get { return this.databaseScript; }
      private set { this.databaseScript = value; }
    }


    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderWorkaroundConfig"/> class,
    /// which specifies workaround settings of the $PROVIDER_CONFIG_FULL EF provider.
    /// </summary>
    public PgSqlEntityProviderWorkaroundConfig Workarounds
    {
      get { return this.workarounds; }
      private set { this.workarounds = value; }
    }


    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderCodeFirstConfig"/> class,
    /// which specifies Code First settings of the $PROVIDER_CONFIG_FULL EF provider.
    /// </summary>
    public PgSqlEntityProviderCodeFirstConfig CodeFirstOptions
    {
      get { return this.codeFirstOptions; }
      private set { this.codeFirstOptions = value; }
    }
  }

  /// <summary>
  /// Specifies database script generation settings for the $BRAND_NAME Entity Framework Provider.
  /// </summary>
  /// <seealso cref="PgSqlEntityProviderConfig"/>
  /// <seealso cref="PgSqlEntityProviderSchemaConfig"/>
  /// <seealso cref="PgSqlEntityProviderTableConfig"/>
  /// <seealso cref="PgSqlEntityProviderForeignKeyConfig"/>
  public class PgSqlEntityProviderDatabaseScriptConfig : DbEntityProviderConfig
  {
    private PgSqlEntityProviderSchemaConfig schema;
    private PgSqlEntityProviderTableConfig table;
    private PgSqlEntityProviderForeignKeyConfig foreignKey;

    internal PgSqlEntityProviderDatabaseScriptConfig()
    {
      this.Schema = new PgSqlEntityProviderSchemaConfig();
      this.Table = new PgSqlEntityProviderTableConfig();
      this.ForeignKey = new PgSqlEntityProviderForeignKeyConfig();
    }

    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderSchemaConfig"/> class,
    /// which specifies settings applied when providing multiple schema.
    /// </summary>
    public PgSqlEntityProviderSchemaConfig Schema
    {
      get { return this.schema; }
      private set { this.schema = value; }
    }

    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderTableConfig"/> class,
    /// which specifies settings of appearance tables in database script generated by the $BRAND_NAME Entity Framework Provider.
    /// </summary>
    public PgSqlEntityProviderTableConfig Table
    {
      get { return this.table; }
      private set { this.table = value; }
    }

    /// <summary>
    /// Gets an instance of the <see cref="PgSqlEntityProviderForeignKeyConfig"/> class,
    /// which specifies settings of appearance foreign keys in database script generated by the $BRAND_NAME Entity Framework Provider.
    /// </summary>
    public PgSqlEntityProviderForeignKeyConfig ForeignKey
    {
      get { return this.foreignKey; }
      private set { this.foreignKey = value; }
    }
  }

  /// <summary>
  /// Specifies schema settings for the $BRAND_NAME Entity Framework Provider.
  /// </summary>
  /// <seealso cref="PgSqlEntityProviderDatabaseScriptConfig"/>
  public class PgSqlEntityProviderSchemaConfig : DbEntityProviderConfig, IAuthorizedConfiguration
  {
    private string authorizationUsername;

    internal PgSqlEntityProviderSchemaConfig()
    {
      // Defaults to an empty string.
      AuthorizationUsername = string.Empty;
      this.Extensions = new List<string>();
    }

    /// <summary>
    /// Gets or sets a value that specifies database object deletion behaviour for $BRAND_NAME Entity Framework Provider.
    /// </summary>
    /// <value>
    /// One of the <b>DeleteDatabaseBehaviour</b> values.
    /// The default value is <b>ModelObjectsOnly</b>.
    /// </value>
    public DeleteDatabaseBehaviour DeleteDatabaseBehaviour
    {
      // Reads and writes the shared DeleteOptions of the metadata provider, not a field of this
      // object. Every instance therefore sees the same value.
      get { return (DeleteDatabaseBehaviour)ProviderRegistry.MetadataProvider().DeleteOptions.GetBehaviour(); }
      set { ProviderRegistry.MetadataProvider().DeleteOptions.SetBehaviour((Devart.Common.Entity.DeleteDatabaseBehaviour)value); }
    }

    /// <summary>
    /// Gets or sets string that specifies the authorization user name that should be specified
    /// when creating Database model. If this property is specified, schema tables are
    /// created as AUTHORIZATION tables with corresponding user name.
    /// </summary>
    public string AuthorizationUsername
    {
      get { return authorizationUsername; }
      set { authorizationUsername = value; }
    }

    /// <summary>
    /// Gets a generic <see cref="List"/> of <see cref="String"/> objects,
    /// which specifies list of extensions, that should be created on database before creating objects.
    /// </summary>
    public List<string> Extensions { get; private set; }
  }
}
