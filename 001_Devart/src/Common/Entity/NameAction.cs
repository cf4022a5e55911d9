using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Name action.
  /// </summary>
  internal class NameAction : CommandActionBase
  {
    /// <summary>
    /// Null until it is set; the Name setter does not check the value.
    /// </summary>
    private string name;

    /// <summary>
    /// Initializes a new instance of the NameAction class.
    /// </summary>
    protected NameAction() : base(SchemaActionKind.Name)
    {
    }

    /// <summary>
    /// Creates a new instance of the NameAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static NameAction Create()
    {
      // Marked Obsolete so that direct calls warn, which steers callers to the factory.
      return new NameAction();
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
