using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Parameter action.
  /// </summary>
  internal class ParameterAction : StatementActionBase
  {
    /// <summary>
    /// Initializes a new instance of the ParameterAction class.
    /// </summary>
    protected ParameterAction() : base(SchemaActionKind.Parameter)
    {
    }

    /// <summary>
    /// Creates a new instance of the ParameterAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static ParameterAction Create()
    {
      // Marked Obsolete so that direct calls warn, which steers callers to the factory.
      return new ParameterAction();
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      // Calls the Visit overload for ParameterAction.
      visitor.Visit(this);
    }

    /// <summary>
    /// Null until it is set, and nothing here checks it.
    /// </summary>
    private ColumnDefinition2 parameter;

    /// <summary>
    /// Gets or sets the parameter.
    /// </summary>
    public ColumnDefinition2 Parameter
    {
      get { return parameter; }
      set { parameter = value; }
    }
  }
}
