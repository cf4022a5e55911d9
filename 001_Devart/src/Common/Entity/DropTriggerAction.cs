/*
 * An action of kind DropTrigger that carries no data. Create makes it and Apply hands it to the
 * visitor's Visit overload.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// DROP TRIGGER (not supported by the generators).
  /// </summary>
  internal class DropTriggerAction : DdlAction
  {

    protected DropTriggerAction()
      : base(SchemaActionKind.DropTrigger)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static DropTriggerAction Create()
    {
      return new DropTriggerAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
