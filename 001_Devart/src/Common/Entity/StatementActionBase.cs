namespace Devart.Common.Entity
{
  /// <summary>
  /// An ALTER of one column of a table. Subclasses are visited through Accept.
  /// </summary>
  internal abstract class StatementActionBase : DdlAction
  {
    private string tableName;
    private ColumnDefinition2 column;

    public string TableName()
    {
      return tableName;
    }

    public void SetTableName(string value)
    {
      tableName = value;
    }

    public ColumnDefinition2 Column()
    {
      return column;
    }

    public void SetColumn(ColumnDefinition2 value)
    {
      column = value;
    }

    protected StatementActionBase(SchemaActionKind kind)
      : base(kind)
    {
    }

    public abstract void Accept(ActionVisitorBase visitor);

    public override void Apply(ActionVisitorBase visitor)
    {
      Accept(visitor);
    }
  }
}
