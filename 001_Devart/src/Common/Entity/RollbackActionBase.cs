namespace Devart.Common.Entity
{
  /// <summary>
  /// A drop of a named column of a table. Subclasses are visited through Accept.
  /// </summary>
  internal abstract class RollbackActionBase : DdlAction
  {
    private string tableName;
    private string name;

    public string TableName()
    {
      return tableName;
    }

    public void SetTableName(string value)
    {
      tableName = value;
    }

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    protected RollbackActionBase(SchemaActionKind kind)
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
