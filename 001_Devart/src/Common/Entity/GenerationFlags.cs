/*
 * Holds two boolean flags, read and written through explicit get and set methods; the constructor
 * sets both to true through the setters, so a new instance starts with identifier quoting and
 * schema-name inclusion enabled.
 */
using System.Data.Common;
using Devart.Common;

namespace Devart.Common.Entity {
  internal class GenerationFlags {
    private bool quoteIdentifiers;
    private bool includeSchemaName;

    public GenerationFlags() {
      SetQuoteIdentifiers(true);
      SetIncludeSchemaName(true);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetQuoteIdentifiers() {
      return quoteIdentifiers;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetQuoteIdentifiers(bool value) {
      quoteIdentifiers = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIncludeSchemaName() {
      return includeSchemaName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIncludeSchemaName(bool value) {
      includeSchemaName = value;
    }
  }
}
