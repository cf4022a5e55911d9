/*
 * Configuration elements read through System.Configuration, where each property lives in the
 * element's base property bag under its attribute name, and each getter casts the stored value
 * back to its type. The DML element nests the batch-update element under "BatchUpdates", and that
 * element carries the Enabled switch and the BatchSize. The workaround element carries two
 * independent switches. When an attribute is absent from the configuration, its declared default
 * is what the getter returns.
 */
namespace Devart.Common.Entity
{
  /// <summary>
  /// Bases of the provider's configuration elements (section "Devart.Data.PostgreSql.Entity");
  /// the PostgreSQL elements declare their own properties and copy them to the live config.
  /// </summary>
  public abstract class EntityProviderCaseInsensitiveQueryConfigurationSection : System.Configuration.ConfigurationElement
  {
    protected EntityProviderCaseInsensitiveQueryConfigurationSection()
    {
    }
  }

  public abstract class EntityProviderCodeFirstConfigurationSection : System.Configuration.ConfigurationElement
  {
    protected EntityProviderCodeFirstConfigurationSection()
    {
    }
  }

  public class EntityProviderCommonBatchUpdateConfigurationSection : System.Configuration.ConfigurationElement
  {
    public EntityProviderCommonBatchUpdateConfigurationSection()
    {
    }

    /// <summary>
    /// Defaults to false, so batching stays off unless the configuration turns it on.
    /// </summary>
    [System.Configuration.ConfigurationProperty("Enabled", DefaultValue = false)]
    public bool Enabled
    {
      get { return (bool)base["Enabled"]; }
      set { base["Enabled"] = value; }
    }

    /// <summary>
    /// Used when the attribute is absent. For example, BatchUpdates with Enabled set to true and no
    /// BatchSize reads back 30.
    /// </summary>
    [System.Configuration.ConfigurationProperty("BatchSize", DefaultValue = 30)]
    public int BatchSize
    {
      get { return (int)base["BatchSize"]; }
      set { base["BatchSize"] = value; }
    }
  }

  public abstract class EntityProviderDmlConfigurationSection : System.Configuration.ConfigurationElement
  {
    protected EntityProviderDmlConfigurationSection()
    {
    }

    /// <summary>
    /// No default is declared. System.Configuration creates nested element properties itself, so
    /// this getter still returns an element when the section has no BatchUpdates, and that
    /// element's own defaults apply.
    /// </summary>
    [System.Configuration.ConfigurationProperty("BatchUpdates")]
    public EntityProviderCommonBatchUpdateConfigurationSection BatchUpdates
    {
      get { return (EntityProviderCommonBatchUpdateConfigurationSection)base["BatchUpdates"]; }
      set { base["BatchUpdates"] = value; }
    }
  }

  public class EntityProviderWorkaroundConfigurationSection : System.Configuration.ConfigurationElement
  {
    public EntityProviderWorkaroundConfigurationSection()
    {
    }

    /// <summary>
    /// The two switches are stored separately, and each defaults to false when its attribute is
    /// absent.
    /// </summary>
    [System.Configuration.ConfigurationProperty("IgnoreSchemaName", DefaultValue = false)]
    public bool IgnoreSchemaName
    {
      get { return (bool)base["IgnoreSchemaName"]; }
      set { base["IgnoreSchemaName"] = value; }
    }

    [System.Configuration.ConfigurationProperty("DisableQuoting", DefaultValue = false)]
    public bool DisableQuoting
    {
      get { return (bool)base["DisableQuoting"]; }
      set { base["DisableQuoting"] = value; }
    }
  }
}
