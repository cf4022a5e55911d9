/*
 * Builds a PostgreSqlServerManifest either from a live connection or from a manifest token. With a
 * connection, it opens the connection if closed, reads ServerVersion to tell Redshift from
 * PostgreSQL, closes the connection only if it opened it, and parses the version text, throwing
 * when parsing yields null. With a token, it accepts a server name, optionally followed by a comma
 * and a version, and uses the default server version when none is given.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity {
  internal class PgSqlVersionResolver : ServerVersionResolver {
    public static PgSqlVersionResolver Instance = new PgSqlVersionResolver();

    private PgSqlVersionResolver()
      : base() {
    }

    public new PostgreSqlServerManifest ResolveServerContext(DbConnection connection) {
      ConnectionInfo info = GetConnectionInfo(connection);
      return new PostgreSqlServerManifest(info.ServerType, info.Version);
    }

    private ConnectionInfo GetConnectionInfo(DbConnection connection) {
      return ReadConnectionInfo(connection);
    }

    private ConnectionInfo ReadConnectionInfo(DbConnection connection) {
      ConnectionInfo info = new ConnectionInfo();
      info.ServerType = PgSqlServerType.PostgreSql;

      // Records whether this method opens the connection, so the finally block closes only what it
      // opened, and a connection the caller left open stays open.
      bool closed = connection.State == ConnectionState.Closed;
      if (closed)
        try {
          connection.Open();
        }
        catch {
          // When opening fails and the delete behaviour is Database, the default version is
          // returned instead; any other setting rethrows the original exception.
          if (ProviderRegistry.MetadataProvider().DatabaseScript().DeleteBehaviour() == DeleteDatabaseBehaviour.Database) {
            info.Version = ServerVersionResolver.DefaultServerVersion();
            return info;
          }
          else
            throw;
        }
      string str = null;
      try
      {
        str = connection.ServerVersion;
        // Any version text containing Redshift marks the server as Amazon Redshift.
        info.ServerType = str.Contains("Redshift") ? PgSqlServerType.AmazonRedshift : PgSqlServerType.PostgreSql;
      }
      finally
      {
        if (closed)
          connection.Close();
      }

      info.Version = ParseServerVersion(str);
      if (info.Version == null) {
        throw ServerVersionResolver.UnexpectedServerVersionError(str);
      }
      return info;
    }

    public PostgreSqlServerManifest UnexpectedManifestTokenError(string manifestToken) {
      if (string.IsNullOrEmpty(manifestToken))
        throw ServerVersionResolver.UnexpectedManifestTokenError(manifestToken);

      // A token is a name alone, or a generic name plus ",version". "PostgreSQL,9.6" yields
      // PostgreSql with the parsed version, while "PostgreSQL83,9.6" throws because the name
      // already fixed 8.3, and more than one comma throws as well.
      string[] array = manifestToken.Split(new char[] { ',' });
      if (array.Length > 2)
        throw ServerVersionResolver.UnexpectedManifestTokenError(manifestToken);

      Version version;
      PgSqlServerType serverType = PgSqlServerType.PostgreSql;
      switch (array[0]) {
        case "PostgreSQL":
        case "PostgreSql":
          version = null;
          break;
        case "Amazon Redshift":
          serverType = PgSqlServerType.AmazonRedshift;
          version = null;
          break;
        case "PostgreSQL8":
          version = new Version(8, 0);
          break;
        case "PostgreSQL81":
          version = new Version(8, 1);
          break;
        case "PostgreSQL82":
          version = new Version(8, 2);
          break;
        case "PostgreSQL83":
          version = new Version(8, 3);
          break;
        default:
          throw ServerVersionResolver.UnexpectedManifestTokenError(manifestToken);
      }

      if (array.Length == 2) {
        if (version != null)
          throw ServerVersionResolver.UnexpectedManifestTokenError(manifestToken);

        string str = array[1];
        version = ParseServerVersion(str);
        if (version == null)
          throw ServerVersionResolver.UnexpectedManifestTokenError(manifestToken);
      }

      // A generic name with no version part falls back to the default server version.
      if (version == null)
        version = ServerVersionResolver.DefaultServerVersion();

      return new PostgreSqlServerManifest(serverType, version);
    }

    protected override Version ParseServerVersion(string versionString) {
      // Leading whitespace is trimmed; text that still contains a space goes through
      // PgSqlUtils.NormalizeServerVersion before the base parser reads it.
      string str = versionString.TrimStart(new char[0]);
      if (str != null && str.Contains(" ")) {
        str = PgSqlUtils.NormalizeServerVersion(versionString);
      }
      return base.ParseServerVersion(str);
    }

    /// <summary>
    /// Pairs the detected server type with its parsed version.
    /// </summary>
    private class ConnectionInfo {
      public PgSqlServerType ServerType;

      public Version Version;
    }
  }
}
