using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// A primary key: constraint name, its columns (Names) and its table.
  /// </summary>
  internal class PrimaryKeyDefinition : ListEntityBase
  {

    protected PrimaryKeyDefinition()
    {
    }

    [Obsolete(DbObjectDefaults.ConstructorWarning)]
    public static PrimaryKeyDefinition Create()
    {
      return new PrimaryKeyDefinition();
    }
  }
}
