using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Rollback action.
  /// </summary>
  internal class RollbackAction : RollbackActionBase
  {
    /// <summary>
    /// Initializes a new instance of the RollbackAction class.
    /// </summary>
    protected RollbackAction() : base(SchemaActionKind.Rollback)
    {
    }

    /// <summary>
    /// Creates a new instance of the RollbackAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static RollbackAction Create()
    {
      // The protected constructor leaves this method and derived classes as the only ways to
      // create an instance.
      return new RollbackAction();
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      // Calls the Visit overload for RollbackAction, so the visitor needs one.
      visitor.Visit(this);
    }
  }
}
