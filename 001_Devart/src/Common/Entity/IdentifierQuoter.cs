namespace Devart.Common.Entity
{
  /// <summary>
  /// Quotes identifiers (aliases, column, table and schema names) for the SQL text.
  /// </summary>
  internal abstract class IdentifierQuoter
  {
    public abstract string c(string name);
  }
}
