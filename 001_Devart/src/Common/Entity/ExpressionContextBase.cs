/*
 * Keeps the expression list it was built with. GetExpressions returns that same list, so callers
 * who edit the list change the context's expressions too.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// The expressions an expression context holds.
  /// </summary>
  internal abstract class ExpressionContextBase
  {
    private List<DbExpression> expressions;

    protected ExpressionContextBase(List<DbExpression> expressions)
    {
      this.expressions = expressions;
    }

    public List<DbExpression> GetExpressions()
    {
      return expressions;
    }
  }
}
