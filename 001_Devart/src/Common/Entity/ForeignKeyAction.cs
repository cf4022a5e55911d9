using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the ForeignKey action.
  /// </summary>
  internal class ForeignKeyAction : DdlAction
  {
    /// <summary>
    /// The field type is TableDefinition2; it is null until it is set.
    /// </summary>
    private TableDefinition2 foreignKey;

    /// <summary>
    /// Initializes a new instance of the ForeignKeyAction class.
    /// </summary>
    protected ForeignKeyAction() : base(SchemaActionKind.ForeignKey)
    {
    }

    /// <summary>
    /// Creates a new instance of the ForeignKeyAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static ForeignKeyAction Create()
    {
      // Marked Obsolete so that calls made outside the factory produce a warning.
      return new ForeignKeyAction();
    }

    public TableDefinition2 ForeignKey
    {
      get { return foreignKey; }
      set { foreignKey = value; }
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
