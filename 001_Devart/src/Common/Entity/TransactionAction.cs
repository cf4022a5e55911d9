using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Transaction action.
  /// </summary>
  internal class TransactionAction : TransactionActionBase
  {
    /// <summary>
    /// Initializes a new instance of the TransactionAction class.
    /// </summary>
    protected TransactionAction() : base(SchemaActionKind.Transaction)
    {
    }

    /// <summary>
    /// Creates a new instance of the TransactionAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static TransactionAction Create()
    {
      // Only this method and derived classes can create an instance, because the constructor is
      // protected.
      return new TransactionAction();
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      // Calls the Visit overload for TransactionAction; the action holds no state here.
      visitor.Visit(this);
    }
  }
}
