/*
 * Expression context holding only the expression list passed to the base.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  internal class SimpleExpressionContext : ExpressionContextBase
  {
    internal SimpleExpressionContext(List<DbExpression> expressions)
      : base(expressions)
    {
    }
  }
}
