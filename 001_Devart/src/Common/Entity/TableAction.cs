using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Table action.
  /// </summary>
  internal class TableAction : DdlAction
  {
    /// <summary>
    /// Null until it is set.
    /// </summary>
    private TableDefinition3 table;

    /// <summary>
    /// Initializes a new instance of the TableAction class.
    /// </summary>
    protected TableAction() : base(SchemaActionKind.Table)
    {
    }

    /// <summary>
    /// Creates a new instance of the TableAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static TableAction Create()
    {
      // Marked Obsolete so that calls made outside the factory produce a warning.
      return new TableAction();
    }

    public TableDefinition3 Table
    {
      get { return table; }
      set { table = value; }
    }

    /// <summary>
    /// Implements the Visitor pattern.
    /// </summary>
    /// <param name="visitor">An instance of an entity command visitor.</param>
    public override void Apply(ActionVisitorBase visitor)
    {
      // DdlAction subclasses override Apply rather than Accept, but the dispatch to Visit works
      // the same way.
      visitor.Visit(this);
    }
  }
}
