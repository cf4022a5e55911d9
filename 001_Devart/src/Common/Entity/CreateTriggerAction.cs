/*
 * A schema action for creating a trigger that carries nothing beyond its kind. Apply passes it to
 * the visitor's overload for this type, and Create is the only public way to build one.
 */
using System;

namespace Devart.Common.Entity
{
  /// <summary>
  /// CREATE TRIGGER (not supported by the generators).
  /// </summary>
  internal class CreateTriggerAction : DdlAction
  {

    protected CreateTriggerAction()
      : base(SchemaActionKind.CreateTrigger)
    {
    }

    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static CreateTriggerAction Create()
    {
      return new CreateTriggerAction();
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
