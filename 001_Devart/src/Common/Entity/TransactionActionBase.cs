namespace Devart.Common.Entity
{
  /// <summary>
  /// An action on a named object (schema, sequence). Subclasses are visited through Accept.
  /// </summary>
  internal abstract class TransactionActionBase : DdlAction
  {
    private string name;

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    protected TransactionActionBase(SchemaActionKind kind)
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
