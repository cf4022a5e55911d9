/*
 * Describes dropping a named constraint from a table for the schema action visitor. The table name
 * and constraint name start null and are filled through their setters after Create; Apply hands
 * the action to the visitor's Visit overload.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// DROP CONSTRAINT of a table.
  /// </summary>
  internal class DropConstraintAction : DdlAction
  {
    private string tableName;
    private string name;

    public string TableName()
    {
      return tableName;
    }

    public void SetTableName(string value)
    {
      tableName = value;
    }

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    protected DropConstraintAction()
      : base(SchemaActionKind.DropConstraint)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static DropConstraintAction Create()
    {
      return new DropConstraintAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
