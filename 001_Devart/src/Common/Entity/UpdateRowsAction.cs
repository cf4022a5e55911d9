/*
 * Describes an UPDATE as a table name, column names, a two-dimensional array of literal values,
 * key column names and a two-dimensional array of key values, all set after creation through
 * setter methods. The protected constructor fixes the kind to UpdateRows, so instances come from
 * Create, and Apply hands the action to the visitor's Visit overload for this type.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// UPDATE of rows by key, with literal values.
  /// </summary>
  internal class UpdateRowsAction : DdlAction
  {
    private string tableName;
    private string[] columns;
    private string[,] values;
    private string[] keyColumns;
    private string[,] keyValues;

    public string TableName()
    {
      return tableName;
    }

    public void SetTableName(string value)
    {
      tableName = value;
    }

    public string[] Columns()
    {
      return columns;
    }

    public void SetColumns(string[] value)
    {
      columns = value;
    }

    public string[,] Values()
    {
      return values;
    }

    /// <summary>
    /// No check here ties the array's dimensions to Columns or to KeyValues.
    /// </summary>
    public void SetValues(string[,] value)
    {
      values = value;
    }

    public string[] KeyColumns()
    {
      return keyColumns;
    }

    public void SetKeyColumns(string[] value)
    {
      keyColumns = value;
    }

    public string[,] KeyValues()
    {
      return keyValues;
    }

    public void SetKeyValues(string[,] value)
    {
      keyValues = value;
    }

    protected UpdateRowsAction()
      : base(SchemaActionKind.UpdateRows)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static UpdateRowsAction Create()
    {
      return new UpdateRowsAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
