using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Execute action.
  /// </summary>
  internal class ExecuteAction : CommandActionBase
  {
    /// <summary>
    /// Initializes a new instance of the ExecuteAction class.
    /// </summary>
    protected ExecuteAction() : base(SchemaActionKind.Execute)
    {
    }

    /// <summary>
    /// Creates a new instance of the ExecuteAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static ExecuteAction Create()
    {
      // Only this method and derived classes can construct an instance, because the constructor is
      // protected.
      return new ExecuteAction();
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      // Calls the Visit overload for ExecuteAction; the action carries no data of its own.
      visitor.Visit(this);
    }
  }
}
