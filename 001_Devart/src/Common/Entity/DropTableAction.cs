/*
 * Describes a DROP TABLE for the schema action visitor. It holds an if-exists flag plus the full
 * name, quoted schema, schema name and table name, each set separately after Create. Apply hands
 * the action to the visitor's Visit overload.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// DROP TABLE: the quoted full name (Name), schema and table.
  /// </summary>
  internal class DropTableAction : DdlAction
  {
    /// <summary>
    /// False unless SetIfExists is called, since a new action leaves it unset.
    /// </summary>
    private bool ifExists;
    private string fullName;
    /// <summary>
    /// Kept apart from schemaName; nothing here derives one from the other.
    /// </summary>
    private string quotedSchema;
    private string schemaName;
    private string tableName;

    public bool IfExists()
    {
      return ifExists;
    }

    public void SetIfExists(bool value)
    {
      ifExists = value;
    }

    public string FullName()
    {
      return fullName;
    }

    public void SetFullName(string value)
    {
      fullName = value;
    }

    public string QuotedSchema()
    {
      return quotedSchema;
    }

    public void SetQuotedSchema(string value)
    {
      quotedSchema = value;
    }

    public string SchemaName()
    {
      return schemaName;
    }

    public void SetSchemaName(string value)
    {
      schemaName = value;
    }

    public string TableName()
    {
      return tableName;
    }

    public void SetTableName(string value)
    {
      tableName = value;
    }

    /// <summary>
    /// The quoted full name of the table.
    /// </summary>
    public string Name()
    {
      // Reads the same field as FullName, so SetFullName changes both results.
      return fullName;
    }

    protected DropTableAction()
      : base(SchemaActionKind.DropTable)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static DropTableAction Create()
    {
      return new DropTableAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
