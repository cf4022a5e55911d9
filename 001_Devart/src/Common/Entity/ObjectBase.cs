using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// A named database object and the table it belongs to (for constraints and indexes).
  /// </summary>
  internal abstract class ObjectBase
  {
    private string name;
    private string ownerTable;

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    public string OwnerTable()
    {
      return ownerTable;
    }

    public void SetOwnerTable(string value)
    {
      ownerTable = value;
    }

    protected ObjectBase()
    {
    }
  }
}
