namespace Devart.Common.Entity
{
  /// <summary>
  /// A rename: the object's old and new names. Subclasses are visited through Accept.
  /// </summary>
  internal abstract class CommandActionBase : DdlAction
  {
    private string oldName;
    private string newName;

    public string OldName()
    {
      return oldName;
    }

    public void SetOldName(string value)
    {
      oldName = value;
    }

    public string NewName()
    {
      return newName;
    }

    public void SetNewName(string value)
    {
      newName = value;
    }

    protected CommandActionBase(SchemaActionKind kind)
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
