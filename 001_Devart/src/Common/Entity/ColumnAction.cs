using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Column action.
  /// </summary>
  internal class ColumnAction : DdlAction
  {
    /// <summary>
    /// The field type is PrimaryKeyDefinition, even though the property is named Column.
    /// </summary>
    private PrimaryKeyDefinition column;

    /// <summary>
    /// Initializes a new instance of the ColumnAction class.
    /// </summary>
    protected ColumnAction() : base(SchemaActionKind.Column)
    {
    }

    /// <summary>
    /// Creates a new instance of the ColumnAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static ColumnAction Create()
    {
      // Only this method and derived classes can create an instance, because the constructor is
      // protected.
      return new ColumnAction();
    }

    public PrimaryKeyDefinition Column
    {
      get { return column; }
      set { column = value; }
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
