/*
 * Schema action of kind RawSql that carries statement text set after construction. Apply passes it
 * to the visitor's Visit for this type.
 */
namespace Devart.Common.Entity
{
  /// <summary>
  /// A statement given as SQL text.
  /// </summary>
  internal class RawSqlAction : DdlAction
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

    public RawSqlAction()
      : base(SchemaActionKind.RawSql)
    {
    }

    public override void Apply(ActionVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }
}
