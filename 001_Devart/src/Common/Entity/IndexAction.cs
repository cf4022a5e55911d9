using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Index action.
  /// </summary>
  internal class IndexAction : DdlAction
  {
    /// <summary>
    /// The field type is ObjectOptions; it is null until it is set.
    /// </summary>
    private ObjectOptions index;

    /// <summary>
    /// Initializes a new instance of the IndexAction class.
    /// </summary>
    protected IndexAction() : base(SchemaActionKind.Index)
    {
    }

    /// <summary>
    /// Creates a new instance of the IndexAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static IndexAction Create()
    {
      // Only this method and derived classes can create an instance, because the constructor is
      // protected.
      return new IndexAction();
    }

    public ObjectOptions Index
    {
      get { return index; }
      set { index = value; }
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Apply(ActionVisitorBase visitor)
    {
      // Dispatched through Apply because the base type is DdlAction.
      visitor.Visit(this);
    }
  }
}
