using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// A named database object without an owner table (a sequence).
  /// </summary>
  internal abstract class OptionsBase2
  {
    private string name;

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    protected OptionsBase2()
    {
    }
  }
}
