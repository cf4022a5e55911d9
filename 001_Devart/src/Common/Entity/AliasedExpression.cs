/*
 * Renders an expression and, when needed, " AS alias" into a SQL writer. Handle formats the
 * expression and the alias separately into one private buffer, compares the two strings, and then
 * writes the result to the caller's writer. The alias is either a plain string or a handler
 * rendered the same way. The expression must be set before Handle runs.
 */
using System;
using System.Text;

namespace Devart.Common.Entity
{
  internal class AliasedExpression : IExpressionVisitorHandler
  {
    private StringBuilder buffer;
    private IndentedSqlWriter bufferWriter;
    private IExpressionVisitorHandler expression;
    private object alias;

    public AliasedExpression()
    {
    }

    public IExpressionVisitorHandler GetAliasExpression()
    {
      return expression;
    }

    public void SetAliasExpression(IExpressionVisitorHandler value)
    {
      expression = value;
    }

    public object GetAlias()
    {
      return alias;
    }

    public void SetAlias(object value)
    {
      alias = value;
    }

    public void Handle(IndentedSqlWriter writer, SqlContext context)
    {
      string expressionText = FormatExpression(context);
      writer.Write(expressionText);

      // With no alias only the expression is written, since FormatAlias would throw on null.
      if (GetAlias() == null)
        return;

      string aliasText = FormatAlias(context);
      if (string.IsNullOrEmpty(aliasText))
        return;

      // AS is skipped when the alias equals the whole expression, or when the expression is a
      // once-qualified name ending in it. For "t.Name" with alias "Name", index 1 is '.' and no
      // dot comes before it, so nothing more is written. "s.t.Name" finds a second dot and gets "
      // AS Name".
      if (expressionText.EndsWith(aliasText))
      {
        if (expressionText.Length > aliasText.Length)
        {
          int dotIndex = expressionText.Length - aliasText.Length - 1;
          if (expressionText[dotIndex] == '.')
          {
            bool singleQualifier = true;
            int i = dotIndex - 1;
            while (i >= 0)
            {
              if (expressionText[i--] == '.')
              {
                singleQualifier = false;
                break;
              }
            }
            if (singleQualifier)
              return;
          }
        }
        else
          return;
      }

      writer.Write(" AS ");
      writer.Write(aliasText);
    }

    private string FormatExpression(SqlContext context)
    {
      if (GetAliasExpression() == null)
        throw new ArgumentNullException("Expression");

      return Format(GetAliasExpression(), context);
    }

    private string FormatAlias(SqlContext context)
    {
      if (GetAlias() == null)
        throw new ArgumentNullException("Alias");

      if (GetAlias() is string)
        return (string)GetAlias();

      if (GetAlias() is IExpressionVisitorHandler)
        return Format((IExpressionVisitorHandler)GetAlias(), context);

      throw new InvalidOperationException(string.Format("Unexpected alias type '{0}'.", GetAlias().GetType().FullName));
    }

    private string Format(IExpressionVisitorHandler handler, SqlContext context)
    {
      IndentedSqlWriter writer = GetWriter();
      handler.Handle(writer, context);
      return writer.ToString();
    }

    /// <summary>
    /// The buffer is created once and cleared on later calls, so each Format starts empty; the
    /// expression text is already its own string before the alias reuses the buffer.
    /// </summary>
    private IndentedSqlWriter GetWriter()
    {
      if (bufferWriter == null)
      {
        buffer = new StringBuilder(64);
        bufferWriter = new IndentedSqlWriter(buffer);
      }
      else
        buffer.Clear();

      return bufferWriter;
    }
  }
}
