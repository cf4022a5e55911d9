/*
 * Expression handler holding the left and right name entries of a join as public fields.
 */
namespace Devart.Common.Entity
{
  internal class JoinExpression : IExpressionVisitorHandler
  {
    public NameEntry Right;
    public NameEntry Left;

    public JoinExpression(NameEntry left, NameEntry right)
    {
      Left = left;
      Right = right;
    }

    public void Handle(IndentedSqlWriter writer, SqlContext context)
    {
    }
  }
}
