/*
 * Describes dropping a table's primary key for the schema action visitor. The full table name,
 * local table name, schema name and key name are four separate strings. All four are null after
 * Create until their setters run, and Apply hands the action to the visitor's Visit overload.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// DROP of a table's primary key: the table (quoted full name and local name) and its schema.
  /// </summary>
  internal class DropPrimaryKeyAction : DdlAction
  {
    private string tableName;
    private string localTableName;
    private string schemaName;
    private string name;

    public string TableName()
    {
      return tableName;
    }

    public void SetTableName(string value)
    {
      tableName = value;
    }

    public string LocalTableName()
    {
      return localTableName;
    }

    public void SetLocalTableName(string value)
    {
      localTableName = value;
    }

    public string SchemaName()
    {
      return schemaName;
    }

    public void SetSchemaName(string value)
    {
      schemaName = value;
    }

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    protected DropPrimaryKeyAction()
      : base(SchemaActionKind.DropPrimaryKey)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static DropPrimaryKeyAction Create()
    {
      return new DropPrimaryKeyAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
