using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Close action.
  /// </summary>
  internal class CloseAction : SequencedEntity
  {
    /// <summary>
    /// Initializes a new instance of the CloseAction class.
    /// </summary>
    protected CloseAction() : base(SchemaActionKind.Close)
    {
    }

    /// <summary>
    /// Creates a new instance of the CloseAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static CloseAction Create()
    {
      // Marked Obsolete so that calls made outside the factory produce a warning.
      return new CloseAction();
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Apply(ActionVisitorBase visitor)
    {
      // SequencedEntity subclasses dispatch through Apply rather than Accept.
      visitor.Visit(this);
    }
  }
}
