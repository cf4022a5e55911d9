/*
 * Holds the name of a schema to create and hands itself to the action visitor, whose overload for
 * this type does the work. The constructor is protected, so instances come from the Create
 * factory, which is marked Obsolete.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// CREATE SCHEMA.
  /// </summary>
  internal class CreateSchemaAction : DdlAction
  {
    private string schemaName;

    public string SchemaName()
    {
      return schemaName;
    }

    public void SetSchemaName(string value)
    {
      schemaName = value;
    }

    protected CreateSchemaAction()
      : base(SchemaActionKind.CreateSchema)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static CreateSchemaAction Create()
    {
      return new CreateSchemaAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
