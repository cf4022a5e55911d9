/*
 * Reads the server version string from a store connection and parses it into a Version for
 * subclasses. The connection is opened only if it was closed and is closed again afterwards. A
 * connection the caller left open stays open.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Devart.Common.Entity
{
  internal abstract class ServerVersionResolver
  {
    protected ServerVersionResolver()
    {
    }

    protected Version GetServerVersion(DbConnection storeConnection)
    {
      return ReadServerVersion(storeConnection);
    }

    private Version ReadServerVersion(DbConnection storeConnection)
    {
      bool flag = storeConnection.State == ConnectionState.Closed;
      if (flag)
      {
        try
        {
          storeConnection.Open();
        }
        catch
        {
          // If opening fails and the metadata provider's delete behaviour is Database, the default
          // version is returned instead of rethrowing.
          if ((ProviderRegistry.MetadataProvider().DatabaseScript().DeleteBehaviour() == DeleteDatabaseBehaviour.Database))
          {
            return DefaultServerVersion();
          }

          throw;
        }
      }

      string serverVersion = null;

      try
      {
        serverVersion = storeConnection.ServerVersion;
      }
      finally
      {
        if (flag)
        {
          storeConnection.Close();
        }
      }

      // A null string yields the default version. A string that Version.TryParse rejects, such as
      // "abc", yields null and ends in UnexpectedServerVersionError.
      Version result = ParseServerVersion(serverVersion);

      if (result == null)
      {
        throw UnexpectedServerVersionError(serverVersion);
      }
      return result;
    }

    protected virtual Version ParseServerVersion(string token)
    {
      if (token == null)
        return DefaultServerVersion();

      Version actualVersion;
      if (Version.TryParse(token, out actualVersion))
        return actualVersion;

      return null;
    }

    protected static Version DefaultServerVersion()
    {
      return new Version(999, 0);
    }

    protected static Exception UnexpectedServerVersionError(string serverVersion)
    {
      return new InvalidOperationException(string.Format("Unexpected server version '{0}'. Could not determine storage version; a valid storage connection is required.", serverVersion));
    }

    protected static Exception UnexpectedManifestTokenError(string token)
    {
      return new InvalidOperationException(string.Format("Unexpected provider manifest token '{0}'. Could not determine storage version; a valid version hint is required.", token));
    }
  }
}
