using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// The action factory used by the PostgreSql provider.
  /// </summary>
  internal class DbActionFactory : DbActionFactoryBase
  {
    /// <summary>
    /// A private constructor keeps Instance as the only way to obtain this factory.
    /// </summary>
    private DbActionFactory()
    {
    }

    /// <summary>
    /// The single shared factory instance used by the PostgreSql provider.
    /// </summary>
    internal static DbActionFactory Instance = new DbActionFactory();
  }
}
