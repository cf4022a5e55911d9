namespace Devart.Common.Entity
{
  /// <summary>
  /// Process-wide switches of the provider: whether the configuration section is read under
  /// Code First, and the schema name substituted in generated scripts.
  /// </summary>
  internal static class ProviderFlags
  {
    private static bool configurationSectionEnabled = true;
    private static bool substituteSchema;
    private static string sourceSchemaName;
    private static string targetSchemaName;

    /// <summary>
    /// The default of the second feature flag: on.
    /// </summary>
    public static bool GetDefaultFlag()
    {
      return true;
    }

    public static bool ConfigurationSectionEnabled
    {
      get { return configurationSectionEnabled; }
      set { configurationSectionEnabled = value; }
    }

    public static bool SubstituteSchema
    {
      get { return substituteSchema; }
      set { substituteSchema = value; }
    }

    public static string SourceSchemaName
    {
      get { return sourceSchemaName; }
      set { sourceSchemaName = value; }
    }

    public static string TargetSchemaName
    {
      get { return targetSchemaName; }
      set { targetSchemaName = value; }
    }
  }
}
