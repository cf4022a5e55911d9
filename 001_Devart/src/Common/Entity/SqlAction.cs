using System;


namespace Devart.Common.Entity
{
  /// <summary>
  /// A class that defines the Sql action.
  /// </summary>
  internal class SqlAction : CommandActionBase
  {
    /// <summary>
    /// Null until it is set; this class does not validate it.
    /// </summary>
    private string sql;

    /// <summary>
    /// Initializes a new instance of the SqlAction class.
    /// </summary>
    protected SqlAction() : base(SchemaActionKind.Sql)
    {
    }

    /// <summary>
    /// Creates a new instance of the SqlAction class.
    /// </summary>
    [Obsolete(DbActionFactoryBase.ConstructorWarning)]
    public static SqlAction Create()
    {
      // Only this method and derived classes can create an instance, because the constructor is
      // protected.
      return new SqlAction();
    }

    /// <summary>
    /// Gets or sets the SQL text.
    /// </summary>
    public string Sql
    {
      get { return sql; }
      set { sql = value; }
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
