namespace Devart.Common.Entity
{
  /// <summary>
  /// Maps a property of a metadata query predicate to the SQL column it filters; a non-negative
  /// ordinal ties the property to one owner.
  /// </summary>
  internal class ColumnMatcher
  {
    private string propertyName;
    private int ordinal;
    private string columnReference;

    public ColumnMatcher(string propertyName, int ordinal, string columnReference)
    {
      this.propertyName = propertyName;
      this.ordinal = ordinal;
      this.columnReference = columnReference;
    }

    public string GetPropertyName()
    {
      return propertyName;
    }

    public int GetOrdinal()
    {
      return ordinal;
    }

    public string GetColumnReference()
    {
      return columnReference;
    }
  }
}
