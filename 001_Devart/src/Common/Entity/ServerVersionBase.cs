/*
 * Wraps a required server Version and builds a description from it on first request:
 * ValidateVersion runs first, then a global feature flag picks either the subclass's extended
 * description or its formatted version, and the result is cached. GetShortVersion hides versions
 * whose major part marks them as unknown. ArgumentValidator gathers small guards that throw for
 * null, blank or empty arguments.
 */
using System;
using System.Data.Common;

namespace Devart.Common.Entity {
  internal abstract class ServerVersionBase {
    private string description;
    private Version serverVersion;

    internal const int UnknownMajorVersion = 999;

    protected abstract void ValidateVersion(Version version);

    protected abstract string FormatVersion(Version version);

    [System.Runtime.CompilerServices.SpecialName]
    protected abstract string GetExtendedDescription();

    protected ServerVersionBase(Version version) {
      // A null version fails here with ArgumentNullException, before any subclass hook can run.
      ArgumentValidator.RequireNotNull((object)version, "version");
      SetVersion(version);
    }

    private string BuildDescription(Version version) {
      ValidateVersion(version);
      if (ProviderRegistry.FeatureFlagsInstance().UseExtendedDescription()) {
        return this.GetExtendedDescription();
      }
      return this.FormatVersion(version);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Version GetVersion() {
      return serverVersion;
    }

    [System.Runtime.CompilerServices.SpecialName]
    private void SetVersion(Version version) {
      serverVersion = version;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetDescription() {
      // Built once and cached, so ValidateVersion runs only on the first call, and a later change
      // to the feature flag does not alter a description that is already built.
      if (description == null)
        description = BuildDescription(GetVersion());
      return description;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetShortVersion() {
      // The literal 999 equals UnknownMajorVersion; a version of 14.2 returns "14.2", while 999.0
      // returns an empty string.
      if (GetVersion().Major < 999) {
        return GetVersion().ToString();
      }
      else {
        return string.Empty;
      }
    }

    protected static NotSupportedException NotSupportedFor(string serverName) {
      return new NotSupportedException("ADO.NET Entity Framework is supported for " + serverName + ".");
    }
  }

  internal static class ArgumentValidator {

    public static void RequireNotNull(object value, string paramName) {
      if (value == null)
        throw new ArgumentNullException(paramName);
    }

    public static void RequireNotWhiteSpace(string value, string paramName) {
      if (string.IsNullOrWhiteSpace(value))
        throw new ArgumentNullException(paramName);
    }

    public static void RequireNotEmpty(string value, string paramName) {
      // Null passes, and so does whitespace such as " "; only a zero-length string throws, unlike
      // RequireNotWhiteSpace, which rejects all three.
      if (value != null && value.Length == 0)
        throw new ArgumentException(paramName);
    }

    public static T RequireNonNullValue<T>(T value, string paramName) {
      RequireNotNull((object)value, paramName);
      return value;
    }
  }
}
