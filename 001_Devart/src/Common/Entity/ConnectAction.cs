using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Connect action.
  /// </summary>
  internal class ConnectAction : StatementActionBase
  {
    /// <summary>
    /// Initializes a new instance of the ConnectAction class.
    /// </summary>
    protected ConnectAction() : base(SchemaActionKind.Connect)
    {
    }

    /// <summary>
    /// Creates a new instance of the ConnectAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static ConnectAction Create()
    {
      // The constructor is protected, so Create is the only way for code outside a derived class
      // to build this action.
      return new ConnectAction();
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      // Each subclass overrides this method so that the overload of Visit chosen matches its own
      // type; removing the override would send the call to a base-type overload.
      visitor.Visit(this);
    }
  }
}
