using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Dispose action.
  /// </summary>
  internal class DisposeAction : SequencedEntity
  {
    /// <summary>
    /// Initializes a new instance of the DisposeAction class.
    /// </summary>
    protected DisposeAction() : base(SchemaActionKind.Dispose)
    {
    }

    /// <summary>
    /// Creates a new instance of the DisposeAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static DisposeAction Create()
    {
      // Marked Obsolete so that direct calls warn, which steers callers to the factory.
      return new DisposeAction();
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Apply(ActionVisitorBase visitor)
    {
      // SequencedEntity subclasses dispatch through Apply.
      visitor.Visit(this);
    }
  }
}
