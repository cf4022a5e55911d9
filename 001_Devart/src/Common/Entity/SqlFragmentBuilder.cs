using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// A piece of SQL made of strings and nested fragments; the nested ones are written only when
  /// the whole statement is written, so aliases chosen late still reach them.
  /// </summary>
  internal class SqlFragmentBuilder : IExpressionVisitorHandler
  {
    private List<object> parts;
    private SqlContext context;

    public SqlFragmentBuilder(SqlContext context)
    {
      this.context = context;
    }

    public void AppendFragment(string text)
    {
      Append(text);
    }

    public void AppendFragment(IExpressionVisitorHandler fragment)
    {
      Append(fragment);
    }

    public void Append(object part)
    {
      if (part == null)
        return;
      if (parts == null)
        parts = new List<object>();
      parts.Add(part);
    }

    public bool IsEmpty()
    {
      return parts == null || parts.Count == 0;
    }

    public void Handle(IndentedSqlWriter writer, SqlContext context)
    {
      if (parts == null)
        return;
      foreach (object part in parts)
      {
        string text = part as string;
        if (text != null)
          writer.Write(text);
        else
          ((IExpressionVisitorHandler)part).Handle(writer, context);
      }
    }
  }
}
