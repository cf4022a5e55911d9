using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Open action.
  /// </summary>
  internal class OpenAction : SequencedEntity
  {
    /// <summary>
    /// Initializes a new instance of the OpenAction class.
    /// </summary>
    protected OpenAction() : base(SchemaActionKind.Open)
    {
    }

    /// <summary>
    /// Creates a new instance of the OpenAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static OpenAction Create()
    {
      // Only this method and derived classes can create an instance, because the constructor is
      // protected.
      return new OpenAction();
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
