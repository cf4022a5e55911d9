/*
 * Provider services base that returns the provider manifest as ProviderManifestBase, looked up
 * either by token or by first reading the token from a connection.
 */
using System.Data.Common;

namespace Devart.Common.Entity
{
  public abstract class DbEntityProviderServices : DbProviderServices
  {
    protected DbEntityProviderServices()
    {
    }

    internal new ProviderManifestBase GetProviderManifest(string manifestToken)
    {
      return (ProviderManifestBase)GetDbProviderManifest(manifestToken);
    }

    internal ProviderManifestBase GetProviderManifestForConnection(DbConnection connection)
    {
      return GetProviderManifest(GetDbProviderManifestToken(connection));
    }
  }
}
