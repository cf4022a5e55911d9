/*
 * Holds raw SQL text as a schema action; applying the action passes it to the visitor's Visit
 * overload for this type.
 */
namespace Devart.Common.Entity
{
  /// <summary>
  /// SQL text added to the current statement.
  /// </summary>
  internal class SqlFragmentAction : DdlAction
  {
    private string text;

    public string Text()
    {
      return text;
    }

    public void SetText(string value)
    {
      text = value;
    }

    public SqlFragmentAction()
      : base(SchemaActionKind.SqlFragment)
    {
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      // Calls the visitor directly, with no abstract Accept step as in the rename and drop
      // actions.
      visitor.Visit(this);
    }
  }
}
