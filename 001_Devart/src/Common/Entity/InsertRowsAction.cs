/*
 * A schema action that describes inserting literal rows. It holds a table name, column names and a
 * two-dimensional grid of value strings, all set after creation. The constructor is protected, so
 * instances come from the static Create factory. Apply hands the action to the visitor's overload
 * for this type.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// INSERT of rows of literal values.
  /// </summary>
  internal class InsertRowsAction : DdlAction
  {
    private string tableName;
    private string[] columns;
    private string[,] values;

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

    public void SetValues(string[,] value)
    {
      values = value;
    }

    /// <summary>
    /// The kind is always InsertRows.
    /// </summary>
    protected InsertRowsAction()
      : base(SchemaActionKind.InsertRows)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static InsertRowsAction Create()
    {
      return new InsertRowsAction();
    }

    /// <summary>
    /// Dispatch picks the visitor overload for this type, so the visitor decides how the rows
    /// become SQL.
    /// </summary>
    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
