/*
 * Describes dropping an index by name. Create makes an empty action of kind DropIndex, SetName
 * fills the name, and Apply hands the action to the visitor's Visit overload.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// DROP INDEX.
  /// </summary>
  internal class DropIndexAction : DdlAction
  {
    private string name;

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    protected DropIndexAction()
      : base(SchemaActionKind.DropIndex)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static DropIndexAction Create()
    {
      return new DropIndexAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
