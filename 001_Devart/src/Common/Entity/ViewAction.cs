using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the View action.
  /// </summary>
  internal class ViewAction : CommandActionBase
  {
    /// <summary>
    /// Holds the view as a plain string and is null until it is set.
    /// </summary>
    private string view;

    /// <summary>
    /// Initializes a new instance of the ViewAction class.
    /// </summary>
    protected ViewAction() : base(SchemaActionKind.View)
    {
    }

    /// <summary>
    /// Creates a new instance of the ViewAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static ViewAction Create()
    {
      // Marked Obsolete so that direct calls warn, which steers callers to the factory.
      return new ViewAction();
    }

    public string View
    {
      get { return view; }
      set { view = value; }
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Accept(ActionVisitorBase visitor)
    {
      // Calls the Visit overload for ViewAction.
      visitor.Visit(this);
    }
  }
}
