using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the ReadOnly action.
  /// </summary>
  internal class ReadOnlyAction : TransactionActionBase
  {
    /// <summary>
    /// False by default, so the action is not read-only until ReadOnly is set.
    /// </summary>
    private bool readOnly;

    /// <summary>
    /// Initializes a new instance of the ReadOnlyAction class.
    /// </summary>
    protected ReadOnlyAction() : base(SchemaActionKind.ReadOnly)
    {
    }

    /// <summary>
    /// Creates a new instance of the ReadOnlyAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static ReadOnlyAction Create()
    {
      // Only this method and derived classes can create an instance, because the constructor is
      // protected.
      return new ReadOnlyAction();
    }

    /// <summary>
    /// Gets or sets a value indicating whether the action is read-only.
    /// </summary>
    public bool ReadOnly
    {
      get { return readOnly; }
      set { readOnly = value; }
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      // Calls the Visit overload for ReadOnlyAction, so the visitor needs one.
      visitor.Visit(this);
    }
  }
}
