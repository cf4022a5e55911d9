/*
 * Describes a DELETE of rows by key for the schema action visitor. The table name, the key column
 * names and a two-dimensional array of key values are set one by one after Create, and Apply hands
 * the action to the visitor's Visit overload.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// DELETE of rows by key.
  /// </summary>
  internal class DeleteRowsAction : DdlAction
  {
    private string tableName;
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

    protected DeleteRowsAction()
      : base(SchemaActionKind.DeleteRows)
    {
    }

    /// <summary>
    /// Marked obsolete with the factory's warning text, so direct calls are flagged at build time.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static DeleteRowsAction Create()
    {
      return new DeleteRowsAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
